/*
 * Reads and edits the FAVORITE table through a DataTable kept in currentDataTable. Load builds a
 * SELECT from getMainSelectScript and fetches it through the handler. Find, Add, Change and Remove
 * work on currentDataTable and load the full table first when it is null. Each overload that takes
 * a DataTable replaces the table before delegating. Favourite edits stay in memory until Save
 * hands the table to UserFavorites, but removing a favourite saves its linked threads at once
 * through FavoriteThreads.
 */
using System;
using System.Data;
using System.Windows.Forms;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
	public class Favorites
	{
		/// <summary>
		/// Shared by every method and replaced by each Load, each DataTable overload and the lazy
		/// loads, so a call works on whichever table was set last.
		/// </summary>
		public DataTable currentDataTable;
		public readonly string TABLE_NAME = "FAVORITE";
		public readonly string PLURAL_TABLE_NAME = "FAVORITES";
		/// <summary>
		/// Column names are readonly instance fields. The SELECT, the Select filters and the row
		/// indexers all use them, so renaming one changes the query and every lookup together.
		/// </summary>
		public readonly string FIELD_FAVORITEID = "FAVORITEID";
		public readonly string FIELD_FAVORITENAME = "FAVORITENAME";
		public readonly string FIELD_FAVORITEIMAGEFILENAME = "FAVORITEIMAGEFILENAME";
		public readonly string FIELD_FAVORITEEMBEDDEDIMAGE = "FAVORITEEMBEDDEDIMAGE";
		public readonly string FIELD_FAVORITELASTUPDATED = "FAVORITELASTUPDATED";
		public readonly string FIELD_FAVORITENOTES = "FAVORITENOTES";
		public readonly string FIELD_FAVORITESORT = "FAVORITESORT";
		public readonly string FIELD_FAVORITEISDELETED = "FAVORITEISDELETED";



		#region Constructors

		public Favorites()
		{
		}
		#endregion


		#region Load
		public DataTable Load()
		{
			//loads FAVORITE
			easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

			string returnString = getMainSelectScript();

			DataTable newDataTable = handler.GetUserDataTable(returnString, TABLE_NAME);
			newDataTable.TableName = TABLE_NAME;
			currentDataTable = newDataTable;

			handler = null;

			return newDataTable;
		}

		public DataTable Load(int id)
		{
			//loads FAVORITE
			easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

			string returnString = getMainSelectScript();
			// The id is an int, so it is appended with no quoting; for example, id 7 appends
			// FAVORITEID = 7 after the WHERE keyword.
			returnString += handler.SQLSCRIPT_WHERE + FIELD_FAVORITEID + " = " + id;

			DataTable newDataTable = handler.GetUserDataTable(returnString, TABLE_NAME);
			newDataTable.TableName = TABLE_NAME;
			currentDataTable = newDataTable;

			handler = null;

			return newDataTable;
		}

		public DataTable Load(string name)
		{
			//loads FAVORITE
			easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
			CommonFormatFunctions cff = new CommonFormatFunctions();
			string returnString = getMainSelectScript();
			// A null name is read as an empty string, and single quotes are doubled, so a name
			// like it's becomes the SQL literal 'it''s'.
			returnString += handler.SQLSCRIPT_WHERE + FIELD_FAVORITENAME + " = '" + (name ?? "").Replace("'", "''") + "'";

			DataTable newDataTable = handler.GetUserDataTable(returnString, TABLE_NAME);
			newDataTable.TableName = TABLE_NAME;
			currentDataTable = newDataTable;

			handler = null;
			cff = null;

			return newDataTable;
		}

		private string getMainSelectScript()
		{
			easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
			// FAVORITEISDELETED is not read from the table. The literal false is selected under
			// that alias, so every loaded table has the column with every row false, ready for Add
			// and Remove to set. The trailing space after the table name lets the Load overloads
			// append a WHERE clause directly.
			string returnString = handler.SQLSCRIPT_SELECT 
				+ FIELD_FAVORITEID + handler.SQLSCRIPT_FIELDDELIMITER 
				+ FIELD_FAVORITENAME + handler.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_FAVORITEIMAGEFILENAME + handler.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_FAVORITEEMBEDDEDIMAGE + handler.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_FAVORITELASTUPDATED + handler.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_FAVORITENOTES + handler.SQLSCRIPT_FIELDDELIMITER 
				+ FIELD_FAVORITESORT + handler.SQLSCRIPT_FIELDDELIMITER 
				+ "false" + handler.SQLSCRIPT_AS + FIELD_FAVORITEISDELETED + " "
				+ handler.SQLSCRIPT_FROM 
				+ TABLE_NAME + " ";
			handler = null;
			return returnString;
		}

		#endregion

		#region Save
		public bool Save()
		{
			bool isSaved = false;
			UserFavorites userFavorites = new UserFavorites();
			// The result is whatever UserFavorites.Save returns for the current table; Add, Change
			// and Remove alter favourite rows only in memory.
			isSaved = userFavorites.Save(currentDataTable);
			userFavorites = null;

			return isSaved;
		}
		public bool Save(DataTable dataTable)
		{
			bool isSaved = false;
			// Replacing the shared table here means later calls on this object also use dataTable.
			currentDataTable = dataTable;
			isSaved = Save();
			return isSaved;
		}
		#endregion


		#region Find
		public DataRow Find(DataTable dataTable, int id)
		{
			currentDataTable = dataTable;
			DataRow returnRow = Find(id);
			return returnRow;
		}
		public DataRow Find(int id)
		{
			DataRow returnRow = null;
			if (currentDataTable == null)
			{
				// With no table loaded, all favourites are fetched, so later calls work on the full
				// table.
				currentDataTable = Load();
			}
			if (currentDataTable.Columns.Contains(FIELD_FAVORITEID))
			{
				// Convert to Int32 in the filter compares numerically whatever type the column
				// holds. Only the first match is returned, and a table without the column yields
				// null.
				DataRow[] rows = currentDataTable.Select("Convert(" + FIELD_FAVORITEID + ", 'System.Int32') = " + id);
				if (rows.Length > 0)
				{
					returnRow = rows[0];
				}
			}
			return returnRow;
		}

		public DataRow Find(DataTable dataTable, string name)
		{
			currentDataTable = dataTable;
			DataRow returnRow = Find(name);
			return returnRow;
		}
		public DataRow Find(string name)
		{
			DataRow returnRow = null;
			CommonFormatFunctions cff = new CommonFormatFunctions();
			if (currentDataTable == null)
			{
				currentDataTable = Load();
			}
			// A name containing a quote goes through FormatStringForSave before the first lookup.
			// If that finds nothing, the name is formatted once more and tried again, so both the
			// once-formatted and twice-formatted forms can match.
			if (name.IndexOf("'") != -1)
			{
				name = cff.FormatStringForSave(name);
			}
			if (currentDataTable.Columns.Contains(FIELD_FAVORITENAME))
			{
				DataRow[] rows = currentDataTable.Select(FIELD_FAVORITENAME + " = '" + name + "'");
				if (rows.Length > 0)
				{
					returnRow = rows[0];
				}
				else
				{
					string formattedName = cff.FormatStringForSave(name);
					rows = currentDataTable.Select(FIELD_FAVORITENAME + " = '" + formattedName + "'");
					if (rows.Length > 0)
					{
						returnRow = rows[0];
					}
				}
			}
			cff = null;
			return returnRow;
		}
		#endregion

		#region Add
		public bool Add(DataTable dataTable, string name, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort)
		{
			bool isAdded = false;
			currentDataTable = dataTable;
			isAdded = Add(name, imagefilename, embeddedimage, lastupdated, notes, sort);
			return isAdded;
		}
		public bool Add(string name, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort)
		{
			bool isAdded = false;
			if (currentDataTable == null)
			{
				currentDataTable = Load();
			}
			DataRow newRow = currentDataTable.NewRow();
			if (currentDataTable.Columns.Contains(FIELD_FAVORITEID))
			{
				// The ID is the larger of the next ID from the in-memory table and from a fresh
				// load of FAVORITE, so neither unsaved local rows nor stored rows are reused. For
				// example, local IDs up to 500010 and stored IDs up to 500004 give 500011.
				newRow[FIELD_FAVORITEID] = Math.Max(GetNextID(currentDataTable), GetNextID(new easySuiteUpgradeDAO_Handler().GetUserDataTable(getMainSelectScript(), TABLE_NAME)));
			}
			if (currentDataTable.Columns.Contains(FIELD_FAVORITENAME))
			{
				// Name, image file name and notes are stored with quotes doubled; embedded image
				// and sort are stored unchanged.
				newRow[FIELD_FAVORITENAME] = name.Replace("'", "''");
			}
			if (currentDataTable.Columns.Contains(FIELD_FAVORITEIMAGEFILENAME))
			{
				newRow[FIELD_FAVORITEIMAGEFILENAME] = imagefilename.Replace("'", "''");
			}
			if (currentDataTable.Columns.Contains(FIELD_FAVORITEEMBEDDEDIMAGE))
			{
				newRow[FIELD_FAVORITEEMBEDDEDIMAGE] = embeddedimage;
			}
			if (currentDataTable.Columns.Contains(FIELD_FAVORITELASTUPDATED))
			{
				newRow[FIELD_FAVORITELASTUPDATED] = lastupdated;
			}
			if (currentDataTable.Columns.Contains(FIELD_FAVORITENOTES))
			{
				newRow[FIELD_FAVORITENOTES] = notes.Replace("'", "''");
			}
			if (currentDataTable.Columns.Contains(FIELD_FAVORITESORT))
			{
				newRow[FIELD_FAVORITESORT] = sort;
			}
			if (currentDataTable.Columns.Contains(FIELD_FAVORITEISDELETED))
			{
				newRow[FIELD_FAVORITEISDELETED] = false;
			}
			// Rows.Add throws, for example, when the new row breaks a constraint the table
			// enforces; that is reported as false instead of being raised.
			try
			{
				currentDataTable.Rows.Add(newRow);
				isAdded = true;
			}
			catch (Exception)
			{
				isAdded = false;
			}

			return isAdded;
		}
		#endregion

		#region Change
		public bool Change(DataTable dataTable, int id, string name, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort)
		{
			bool isChanged = false; 
			currentDataTable = dataTable;
			isChanged = Change(id, name, imagefilename, embeddedimage, lastupdated, notes, sort);
			return isChanged;
		}
		public bool Change(int id, string name, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort)
					{
			bool isChanged = false;
			easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
			DataRow foundRow = Find(id);
			if (foundRow == null)
			{
				// When no row has this id, a new row is added under a generated ID. It is then
				// taken as the last row of the table and given the requested id.
				isChanged = Add(name, imagefilename, embeddedimage, lastupdated, notes, sort);
				// Rows.Add appends, so the new row is the last one.
				foundRow = isChanged ? currentDataTable.Rows[currentDataTable.Rows.Count - 1] : null;
				if (isChanged)
				{
					isChanged = handler.SetField(currentDataTable, foundRow, FIELD_FAVORITEID, id);
				}				
			}
			else
			{
					// Fields are set in a fixed order, and the chain stops at the first SetField
					// that returns false, leaving earlier fields changed and later ones untouched.
					// FAVORITEID and FAVORITEISDELETED are never changed on an existing row.
					isChanged = handler.SetField(currentDataTable, foundRow, FIELD_FAVORITENAME, name.Replace("'", "''"));
			if (isChanged)
			{
				isChanged = handler.SetField(currentDataTable, foundRow, FIELD_FAVORITEIMAGEFILENAME, imagefilename.Replace("'", "''"));
			}
			if (isChanged)
			{
				isChanged = handler.SetField(currentDataTable, foundRow, FIELD_FAVORITEEMBEDDEDIMAGE, embeddedimage);
			}
			if (isChanged)
			{
				isChanged = handler.SetField(currentDataTable, foundRow, FIELD_FAVORITELASTUPDATED, lastupdated);
			}
			if (isChanged)
			{
				isChanged = handler.SetField(currentDataTable, foundRow, FIELD_FAVORITENOTES, notes.Replace("'", "''"));
			}
			if (isChanged)
			{
				isChanged = handler.SetField(currentDataTable, foundRow, FIELD_FAVORITESORT, sort);
			}
			}
			handler = null;
			return isChanged;
					}
		#endregion

		#region Remove
		public bool Remove(DataTable dataTable, int id)
		{
			bool isRemoved = false;
			currentDataTable = dataTable;
			isRemoved = Remove(id);
			return isRemoved;
		}
		public bool Remove(int id)
		{
			bool isRemoved = false;
			DataRow foundRow = Find(id);
			if (foundRow != null)
			{
				easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
				isRemoved = handler.SetField(currentDataTable, foundRow, FIELD_FAVORITEISDELETED, true);
				// The ID is read before Delete because a deleted row's current values can no
				// longer be read.
				int favoriteID = System.Convert.ToInt32(foundRow[FIELD_FAVORITEID].ToString());
				// This overwrites the result of setting the flag. The method's return value
				// reflects only whether the linked threads were removed and saved.
				isRemoved = removeFavoriteThreads(favoriteID);

				// Delete drops a row still in the Added state outright and otherwise marks it
				// Deleted, which GetNextID then skips.
				foundRow.Delete();
				handler = null;
			}

			return isRemoved;
		}

		public bool Remove(DataTable dataTable, string name)
		{
			bool isRemoved = false;
			currentDataTable = dataTable;

			isRemoved = Remove(name);

			return isRemoved;
		}
		public bool Remove(string name)
		{
			bool isRemoved = false;
			DataRow foundRow = Find(name);
			if (foundRow != null)
			{
				easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
				isRemoved = handler.SetField(currentDataTable, foundRow, FIELD_FAVORITEISDELETED, true);
				int favoriteID = System.Convert.ToInt32(foundRow[FIELD_FAVORITEID].ToString());
				// These are the same steps as Remove(int), but the row is found by name, so the
				// same rule for the result applies.
				isRemoved = removeFavoriteThreads(favoriteID);

				foundRow.Delete();
				handler = null;
			}
			return isRemoved;
		}


		#endregion

		#region Private Methods
		private bool removeFavoriteThreads(int favoriteid)
		{
			FavoriteThreads favoriteThreads = new FavoriteThreads();
			// The && skips Save when RemoveByFavorite returns false. When both run, the linked
			// threads are saved at once, whether or not the favourite table is saved later.
			bool isRemoved = favoriteThreads.RemoveByFavorite(favoriteid) && favoriteThreads.Save();
			favoriteThreads = null;

			return isRemoved;
		}
		/// <summary>
		/// The parameter hides the field of the same name, so the shared table is neither read nor
		/// replaced here unless it is passed in.
		/// </summary>
		public int GetNextID(DataTable currentDataTable)
		{
			int maxID = 0;
			foreach (DataRow dataRow in currentDataTable.Rows)
			{
				// Deleted rows are skipped because their current values cannot be read.
				if (dataRow.RowState != DataRowState.Deleted)
				{
					maxID = Math.Max(maxID, System.Convert.ToInt32(dataRow[FIELD_FAVORITEID].ToString()));
				}
			}
			//do not go below 500000
			if (maxID < 500000)
			{
				maxID = maxID + 500000;
			}
			int nextID = maxID + 1;
			return nextID;
		}
		#endregion




	}
}
