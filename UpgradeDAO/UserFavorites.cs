/*
 * Moves favorite records between an in-memory DataTable and the FAVORITE table of the user
 * database, using easySuiteUpgradeDAO_Handler for every query and script. The Load overloads build
 * one SELECT from getMainSelectScript, optionally narrowed by id or name, and pass the fetched
 * rows to the handler's LoadUserData together with the caller's table. Saving works two ways. The
 * bulk Save gives parameterized OleDb insert, update and delete commands to the handler's
 * SaveTable. The single-row Save overloads find one row and route it by RowState to Create, Update
 * or Delete, which build literal SQL text and run it. Deleting a favorite also removes its threads
 * through UserFavoriteThreads.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;

using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
	public class UserFavorites
	{
		#region Properties

		public DataTable currentDataTable;
		/// <summary>
		/// The table name used in every generated SELECT, INSERT, UPDATE and DELETE, and passed to
		/// GetUserDataTable as the name of the result table.
		/// </summary>
		public readonly string TABLE_NAME = "FAVORITE";
		public readonly string PLURAL_TABLE_NAME = "FAVORITES";

		/// <summary>
		/// The key column. Every single-row lookup, update and delete filters on it, and it is the
		/// key handed to LoadUserData.
		/// </summary>
		public readonly string FIELD_FAVORITEID = "FAVORITEID";
		public readonly string FIELD_FAVORITENAME = "FAVORITENAME";
		public readonly string FIELD_FAVORITEIMAGEFILENAME = "FAVORITEIMAGEFILENAME";
		public readonly string FIELD_FAVORITEEMBEDDEDIMAGE = "FAVORITEEMBEDDEDIMAGE";
		public readonly string FIELD_FAVORITELASTUPDATED = "FAVORITELASTUPDATED";
		public readonly string FIELD_FAVORITENOTES = "FAVORITENOTES";
		public readonly string FIELD_FAVORITESORT = "FAVORITESORT";
		/// <summary>
		/// Never written by the insert or update scripts. The SELECT produces a constant false
		/// under this name, so every loaded row starts as not deleted. Update reads it to turn a
		/// change into a delete.
		/// </summary>
		public readonly string FIELD_FAVORITEISDELETED = "FAVORITEISDELETED";

		#endregion

		#region Constructor

		/// <summary>
		/// Holds no state. Every method creates its own handler and formatter objects.
		/// </summary>
		public UserFavorites()
		{
		}

		#endregion

		#region User Database functions

		/// <summary>
		/// Fetches every favorite with the unfiltered main SELECT. The table that LoadUserData
		/// returns, not the one passed in, is what the caller gets back.
		/// </summary>
		public DataTable Load(DataTable systemDataTable)
		{
            QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler databaseHandler = new QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler();
			string selectScript = getMainSelectScript();
            DataTable userDataTable = databaseHandler.GetUserDataTable(selectScript, this.TABLE_NAME);
            systemDataTable = databaseHandler.LoadUserData(systemDataTable, userDataTable, FIELD_FAVORITEID, "");
			databaseHandler = null;
			userDataTable = null;
			return systemDataTable;
		}

		/// <summary>
		/// Appends the WHERE clause directly to the main SELECT, which ends with a space. For id 7
		/// the script ends with the handler's WHERE text followed by "FAVORITEID = 7". The same id
		/// is also passed on to LoadUserData.
		/// </summary>
		public DataTable Load(DataTable systemDataTable, int id)
		{
            QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler databaseHandler = new QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler();
			string selectScript = getMainSelectScript();
            selectScript += databaseHandler.SQLSCRIPT_WHERE + this.FIELD_FAVORITEID + " = " + id;
            DataTable userDataTable = databaseHandler.GetUserDataTable(selectScript, this.TABLE_NAME);
            systemDataTable = databaseHandler.LoadUserData(systemDataTable, userDataTable, FIELD_FAVORITEID, "", id);
			databaseHandler = null;
			userDataTable = null;
			return systemDataTable;
		}

		/// <summary>
		/// Looks a favorite up by its name. The name goes through FormatStringForSave before it is
		/// placed in single quotes, and the lookup is handed to LoadUserData keyed on both
		/// FAVORITEID and FAVORITENAME.
		/// </summary>
		public DataTable Load(DataTable systemDataTable, string name)
		{
            QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler databaseHandler = new QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler(); 
			CommonFormatFunctions commonFormatter = new CommonFormatFunctions();
			string selectScript = getMainSelectScript();
            selectScript += databaseHandler.SQLSCRIPT_WHERE + this.FIELD_FAVORITENAME + " = '" + commonFormatter.FormatStringForSave(name) + "'";
            DataTable userDataTable = databaseHandler.GetUserDataTable(selectScript, this.TABLE_NAME);
            systemDataTable = databaseHandler.LoadUserData(systemDataTable, userDataTable, FIELD_FAVORITEID, FIELD_FAVORITENAME, "", name);
			databaseHandler = null;
			userDataTable = null;
			commonFormatter = null;
			return systemDataTable;
		}

		/// <summary>
		/// Lists the selected columns in a fixed order and ends with the FROM clause plus a
		/// trailing space, so callers can append a WHERE clause without adding a separator.
		/// </summary>
		private string getMainSelectScript()
		{
            QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler databaseHandler = new QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler(); 
			string selectScript = databaseHandler.SQLSCRIPT_SELECT
                                    + FIELD_FAVORITEID + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                    + FIELD_FAVORITENAME + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                    + FIELD_FAVORITEIMAGEFILENAME + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                    + FIELD_FAVORITEEMBEDDEDIMAGE + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                    + FIELD_FAVORITELASTUPDATED + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                    + FIELD_FAVORITENOTES + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                    + FIELD_FAVORITESORT + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                    + "false" + databaseHandler.SQLSCRIPT_AS + FIELD_FAVORITEISDELETED + " "
									+ databaseHandler.SQLSCRIPT_FROM + TABLE_NAME + " ";
			databaseHandler = null;
			return selectScript;
		}

		/// <summary>
		/// Bulk save: the handler applies the insert, update and delete commands to every changed
		/// row, then AcceptChanges resets row states so the same edits are not sent twice. Returns
		/// false when the handler returns null, which it does when the save failed.
		/// </summary>
		public Boolean Save(DataTable systemDataTable)
		{
            QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler databaseHandler = new QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler(); 
			// The three commands are built without a connection. The handler receives
			// UserConnectionString alongside them.
			System.Data.OleDb.OleDbCommand insertCommand = createInsertCommand();
			System.Data.OleDb.OleDbCommand updateCommand = createUpdateCommand();
			System.Data.OleDb.OleDbCommand deleteCommand = createDeleteCommand();
            systemDataTable = databaseHandler.SaveTable(systemDataTable, databaseHandler.UserConnectionString, insertCommand, updateCommand, deleteCommand);
            if (systemDataTable != null)
            {
                systemDataTable.AcceptChanges();
            }
			databaseHandler = null;
			return systemDataTable != null;
		}

		/// <summary>
		/// Saves only the first row whose id matches. If the table is null, the column is missing
		/// or nothing matches, the table is returned untouched.
		/// </summary>
		public DataTable Save(DataTable systemDataTable, int id)
		{
			if (systemDataTable != null)
			{
				if (systemDataTable.Columns.Contains(FIELD_FAVORITEID))
				{
					// Including DataViewRowState.Deleted is what lets a row removed with
					// DataRow.Delete still be found here; a default Select would skip it. For id 7
					// the filter is "FAVORITEID = 7".
					DataRow[] foundDataRow = systemDataTable.Select(FIELD_FAVORITEID + " = " + id, "", DataViewRowState.CurrentRows | DataViewRowState.Deleted);
					if (foundDataRow != null)
					{
						if (foundDataRow.Length > 0)
						{
							systemDataTable = this.SaveData(systemDataTable, foundDataRow[0]);
							// On an Added or Modified row this makes the row Unchanged. On a
							// Deleted row it detaches the row from the table.
							foundDataRow[0].AcceptChanges();
						}
					}
				}
			}
			return systemDataTable;
		}

		/// <summary>
		/// Finds the row by its formatted name. Unlike the id overload, it does not call
		/// AcceptChanges on the saved row.
		/// </summary>
		public DataTable Save(DataTable systemDataTable, string name)
		{
			CommonFormatFunctions commonFormatter = new CommonFormatFunctions();
			if (systemDataTable != null)
			{
				if (systemDataTable.Columns.Contains(FIELD_FAVORITENAME))
				{
					// A Select without a row-state argument returns only current rows, so a row in
					// the Deleted state cannot be matched by name.
					DataRow[] foundDataRow = systemDataTable.Select(FIELD_FAVORITENAME + " = '" + commonFormatter.FormatStringForSave(name) + "'");
					if (foundDataRow != null)
					{
						if (foundDataRow.Length > 0)
						{
							systemDataTable = this.SaveData(systemDataTable, foundDataRow[0]);
						}
					}
				}
			}
			commonFormatter = null;
			return systemDataTable;
		}

		/// <summary>
		/// Chooses the write from RowState. Unchanged or Detached rows match no case, and the table
		/// is returned as it came in.
		/// </summary>
		private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
		{
			if (systemDataRow != null)
			{
                switch (systemDataRow.RowState)
                {
                    case DataRowState.Added:
                        userDataTable = Create(userDataTable, systemDataRow);
                        break;
                    case DataRowState.Modified:
                        userDataTable = Update(userDataTable, systemDataRow);
                        break;
                    case DataRowState.Deleted:
                        userDataTable = Delete(userDataTable, systemDataRow);
                        break;
                };
			}

			return userDataTable;
		}

		/// <summary>
		/// Passes the upper-cased name of ChangeCode.ADD down to the three-argument Create.
		/// </summary>
		private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
		{
            string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
			userDataTable = this.Create(userDataTable, systemDataRow, currentChangeCodeText);
			return userDataTable;
		}

		/// <summary>
		/// Exists queries the database first, so adding an id that is already stored becomes an
		/// Update with the same change code. The id is read by converting the cell's text, so a
		/// DBNull id gives an empty string and Convert.ToInt32 throws a FormatException.
		/// </summary>
		private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
		{
            Int32 id = Convert.ToInt32(systemDataRow[FIELD_FAVORITEID].ToString());
            QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler databaseHandler = new QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler(); 
			CommonFormatFunctions commonFormatter = new CommonFormatFunctions();
			Boolean exists = this.Exists(id);
			if (exists)
			{
				userDataTable = this.Update(userDataTable, systemDataRow, currentChangeCodeText);
			}
			else
			{
				// The value list must follow the column list. The id is written unquoted, and the
				// other six values are single-quoted after FormatStringForSave, including
				// LASTUPDATED, which is taken from the row as it stands. For id 7 named Home, the
				// VALUES part begins with 7 followed by 'Home'.
				string insertScript = databaseHandler.SQLSCRIPT_CREATE + TABLE_NAME + " ("
                                + FIELD_FAVORITEID + databaseHandler.SQLSCRIPT_FIELDDELIMITER
								+ FIELD_FAVORITENAME + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                + FIELD_FAVORITEIMAGEFILENAME + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                + FIELD_FAVORITEEMBEDDEDIMAGE + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                + FIELD_FAVORITELASTUPDATED + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                + FIELD_FAVORITENOTES + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                + FIELD_FAVORITESORT + ") " + databaseHandler.SQLSCRIPT_VALUES + "("
                                + systemDataRow[FIELD_FAVORITEID].ToString() + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                + "'" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITENAME].ToString()) + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
								+ " '" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITEIMAGEFILENAME].ToString()) + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
								+ " '" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITEEMBEDDEDIMAGE].ToString()) + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
                                + " '" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITELASTUPDATED].ToString()) + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
								+ "'" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITENOTES].ToString()) + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
								+ " '" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITESORT].ToString()) + "' ) " + databaseHandler.SQLSCRIPT_END;
				Boolean userUpdated = databaseHandler.ExecuteScript(insertScript, databaseHandler.UserConnectionString);
			}
			databaseHandler = null;
			commonFormatter = null;
			return userDataTable;
		}

		/// <summary>
		/// Passes the upper-cased name of ChangeCode.CHANGE down to the three-argument Update.
		/// </summary>
		private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
		{
            string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
			userDataTable = this.Update(userDataTable, systemDataRow, currentChangeCodeText);
			return userDataTable;
		}

		/// <summary>
		/// There are four outcomes. A missing row that is not flagged deleted is inserted through
		/// Create. A missing row that is flagged deleted is skipped. A stored row that is not
		/// flagged is updated. A stored row that is flagged is deleted. Create and Update each
		/// query Exists before handing off to the other, so the hand-off ends after one step unless
		/// the row appears or disappears between the two queries.
		/// </summary>
		private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
		{
            Int32 id = Convert.ToInt32(systemDataRow[FIELD_FAVORITEID].ToString());
            QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler databaseHandler = new QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler();
			CommonFormatFunctions commonFormatter = new CommonFormatFunctions();
			Boolean exists = this.Exists(id);
            // The flag is parsed from the cell's text by the handler. Rows filled by Load carry
            // the constant false from the SELECT.
            Boolean isDeleted = databaseHandler.ConvertStringToBoolean(systemDataRow[FIELD_FAVORITEISDELETED].ToString());
			if (exists == false)
			{
				if (isDeleted == false)
				{
					userDataTable = this.Create(userDataTable, systemDataRow, currentChangeCodeText);
				}
			}
			else
			{
				if (isDeleted == false)
				{
					// FAVORITEID is also set to its own value. The WHERE clause uses the id parsed
					// at the top of the method.
					string updateScript = databaseHandler.SQLSCRIPT_UPDATE + TABLE_NAME
						+ " " + databaseHandler.SQLSCRIPT_SET
						+ FIELD_FAVORITEID + " = " + systemDataRow[FIELD_FAVORITEID].ToString() + databaseHandler.SQLSCRIPT_FIELDDELIMITER
						+ " " + FIELD_FAVORITENAME + " = '" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITENAME].ToString()) + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
						+ " " + FIELD_FAVORITEIMAGEFILENAME + " = '" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITEIMAGEFILENAME].ToString()) + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
						+ " " + FIELD_FAVORITEEMBEDDEDIMAGE + " = '" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITEEMBEDDEDIMAGE].ToString()) + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
						+ " " + FIELD_FAVORITELASTUPDATED + " = '" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
						+ " " + FIELD_FAVORITENOTES + " = '" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITENOTES].ToString()) + "'" + databaseHandler.SQLSCRIPT_FIELDDELIMITER
						+ " " + FIELD_FAVORITESORT + " = '" + commonFormatter.FormatStringForSave(systemDataRow[FIELD_FAVORITESORT].ToString()) + "' "
						+ databaseHandler.SQLSCRIPT_WHERE + this.FIELD_FAVORITEID + " = " + id + databaseHandler.SQLSCRIPT_END;
					Boolean userUpdated = databaseHandler.ExecuteScript(updateScript, databaseHandler.UserConnectionString);
				}
				else
				{
					userDataTable = this.Delete(userDataTable, systemDataRow);
				}
			}
			databaseHandler = null;
			commonFormatter = null;
			return userDataTable;
		}

		/// <summary>
		/// Deletes the stored favorite by id and returns the table unchanged.
		/// </summary>
		private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
		{
            string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
            // A row in the Deleted state throws DeletedRowInaccessibleException if its current
            // value is read, so the Original version is used for it. A Modified row reaching this
            // method from Update is read through Default.
            Int32 id = Convert.ToInt32(systemDataRow[FIELD_FAVORITEID, systemDataRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default].ToString());
            QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler databaseHandler = new QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler(); 
			string deleteScript = databaseHandler.SQLSCRIPT_DELETE + TABLE_NAME + " " + databaseHandler.SQLSCRIPT_WHERE
									 + FIELD_FAVORITEID + " = " + id + databaseHandler.SQLSCRIPT_END;
			Boolean userDeleted = databaseHandler.ExecuteScript(deleteScript, databaseHandler.UserConnectionString);
			// The favorite's threads are removed only after ExecuteScript reports that the
			// favorite itself was deleted.
			if (userDeleted) { userDeleted = this.deleteFavoriteThreads(id); }
			return userDataTable;
		}

		/// <summary>
		/// Delegates to UserFavoriteThreads.DeleteByFavorite and returns its success flag.
		/// </summary>
		private Boolean deleteFavoriteThreads(Int32 favoriteid)
		{
			UserFavoriteThreads currentUserFavoriteThreads = new UserFavoriteThreads();
			Boolean boolSuccess = currentUserFavoriteThreads.DeleteByFavorite(favoriteid);
			currentUserFavoriteThreads = null;
			return boolSuccess;
		}

		/// <summary>
		/// Queries the database for the id and then filters the fetched table again in memory. It
		/// returns null when the handler gives no table or the table lacks the key column, and
		/// otherwise an array that may be empty.
		/// </summary>
		public DataRow[] Find(Int32 id)
		{
            QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler databaseHandler = new QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler(); 
			string selectScript = getMainSelectScript();
            selectScript += databaseHandler.SQLSCRIPT_WHERE + this.FIELD_FAVORITEID + " = " + id;
            DataTable userDataTable = databaseHandler.GetUserDataTable(selectScript, this.TABLE_NAME);
			DataRow[] foundRows = null;
			if (userDataTable != null)
			{
				if (userDataTable.Columns.Contains(FIELD_FAVORITEID))
				{
					foundRows = userDataTable.Select(FIELD_FAVORITEID + " = " + id);
				}
			}
			databaseHandler = null;
			userDataTable = null;
			return foundRows;
		}

		/// <summary>
		/// True when Find returns at least one row. Each call runs a fresh database query, and
		/// Create and Update both call it.
		/// </summary>
		public Boolean Exists(Int32 id)
		{
			Boolean blnExists = false;
			DataRow[] foundRows = this.Find(id);
			if (foundRows.Length > 0) { blnExists = true; }
			return blnExists;
		}

		#endregion

		#region Database create commands

        /// <summary>
        /// OleDb binds the ? placeholders by position, not by the @ names, so the parameters must
        /// be added in the same order as the column list. The last argument of each Add sets
        /// SourceColumn, which is how a DataAdapter takes each value from the row column of that
        /// name.
        /// </summary>
        private System.Data.OleDb.OleDbCommand createInsertCommand()
		{
			string insertScript = "INSERT INTO " + TABLE_NAME + " (" + FIELD_FAVORITEID + ", " 
                                    + FIELD_FAVORITENAME + ", " 
                                    + FIELD_FAVORITEIMAGEFILENAME + ", " 
                                    + FIELD_FAVORITEEMBEDDEDIMAGE + ", " 
                                    + FIELD_FAVORITELASTUPDATED + ", " 
                                    + FIELD_FAVORITENOTES + ", " 
                                    + FIELD_FAVORITESORT + ") VALUES (?, ?, ?, ?, ?, ?, ?)";

            System.Data.OleDb.OleDbCommand insertCommand = new System.Data.OleDb.OleDbCommand(insertScript);

            insertCommand.Parameters.Add("@" + FIELD_FAVORITEID, System.Data.OleDb.OleDbType.Integer, 5, FIELD_FAVORITEID);
			insertCommand.Parameters.Add("@" + FIELD_FAVORITENAME, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITENAME);
			insertCommand.Parameters.Add("@" + FIELD_FAVORITEIMAGEFILENAME, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITEIMAGEFILENAME);
			// The embedded image text is given a size of 63999, while every other text field uses
			// 255.
			insertCommand.Parameters.Add("@" + FIELD_FAVORITEEMBEDDEDIMAGE, System.Data.OleDb.OleDbType.Char, 63999, FIELD_FAVORITEEMBEDDEDIMAGE);
			insertCommand.Parameters.Add("@" + FIELD_FAVORITELASTUPDATED, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITELASTUPDATED);
			insertCommand.Parameters.Add("@" + FIELD_FAVORITENOTES, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITENOTES);
			insertCommand.Parameters.Add("@" + FIELD_FAVORITESORT, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITESORT);

			return insertCommand;
		}

        /// <summary>
        /// The SET list leaves out the id, and the id is bound only in the WHERE clause.
        /// </summary>
        private System.Data.OleDb.OleDbCommand createUpdateCommand()
		{
			string updateScript = "UPDATE " + TABLE_NAME + " SET " 
                                    + FIELD_FAVORITENAME + " = ?, " 
                                    + FIELD_FAVORITEIMAGEFILENAME + " = ?, " 
                                    + FIELD_FAVORITEEMBEDDEDIMAGE + " = ?, " 
                                    + FIELD_FAVORITELASTUPDATED + " = ?, " 
                                    + FIELD_FAVORITENOTES + " = ?, " 
                                    + FIELD_FAVORITESORT + " = ? "
                                    + " WHERE " + FIELD_FAVORITEID + " = ?";

            System.Data.OleDb.OleDbCommand updateCommand = new System.Data.OleDb.OleDbCommand(updateScript);

            updateCommand.Parameters.Add("@" + FIELD_FAVORITENAME, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITENAME);
			updateCommand.Parameters.Add("@" + FIELD_FAVORITEIMAGEFILENAME, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITEIMAGEFILENAME);
			updateCommand.Parameters.Add("@" + FIELD_FAVORITEEMBEDDEDIMAGE, System.Data.OleDb.OleDbType.Char, 63999, FIELD_FAVORITEEMBEDDEDIMAGE);
			updateCommand.Parameters.Add("@" + FIELD_FAVORITELASTUPDATED, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITELASTUPDATED);
			updateCommand.Parameters.Add("@" + FIELD_FAVORITENOTES, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITENOTES);
			updateCommand.Parameters.Add("@" + FIELD_FAVORITESORT, System.Data.OleDb.OleDbType.Char, 255, FIELD_FAVORITESORT);
            // Added last because its ? is the final placeholder in the WHERE clause. Adding it
            // earlier would shift every value into the wrong column.
            updateCommand.Parameters.Add("@" + FIELD_FAVORITEID, System.Data.OleDb.OleDbType.Integer, 5, FIELD_FAVORITEID);

			return updateCommand;
		}

        private System.Data.OleDb.OleDbCommand createDeleteCommand()
		{
			// A single positional parameter carries the id of the row to remove.
			string deleteScript = "DELETE FROM " + TABLE_NAME + " WHERE " + FIELD_FAVORITEID + " = ?";
			System.Data.OleDb.OleDbCommand deleteCommand = new System.Data.OleDb.OleDbCommand(deleteScript);
			deleteCommand.Parameters.Add("@" + FIELD_FAVORITEID, System.Data.OleDb.OleDbType.Integer, 5, FIELD_FAVORITEID);
			return deleteCommand;
		}

        #endregion
    }
}
