/*
 * Reads rows of the USER table through easySuiteUpgradeDAO_Handler into the shared
 * currentDataTable, and lets callers find, add, change, flag as deleted and save user rows in that
 * in-memory table. Each overload that takes a DataTable first replaces currentDataTable and then
 * calls the version without it, so every operation works on that one field. Find and Add query the
 * database only while currentDataTable is null. Edits stay in memory until Save passes the table
 * to UserUsers. Call order matters: a first Find on a null table loads only the rows for that
 * name, and later calls keep working on that filtered table.
 */
using System;
using System.Data;

using QuanoLix.easySuite;


namespace QuanoLix.easySuite.UpgradeDAO
{
	public class Users
	{
		/// <summary>
		/// Shared state for every method. It stays null until a Load, a DataTable overload, or a
		/// Find or Add on an empty object fills it, and each later call replaces it.
		/// </summary>
		public DataTable currentDataTable;
		
		/// <summary>
		/// Used both inside the brackets of the FROM clause and as the TableName of every table
		/// returned by Load.
		/// </summary>
		public readonly string TABLE_NAME = "USER";
		public readonly string PLURAL_TABLE_NAME = "USERS";
		
		/// <summary>
		/// Each name serves both as a column in the SELECT list and as a DataRow column key.
		/// FIELD_USERISDELETED is not in the SELECT list; only Remove uses it.
		/// </summary>
		public readonly string FIELD_USERNAME = "USERNAME";
		public readonly string FIELD_USEREMAIL = "USEREMAIL";
		public readonly string FIELD_USERCOMPANY = "USERCOMPANY";
		public readonly string FIELD_USERADDRESS = "USERADDRESS";
		public readonly string FIELD_USERCITY = "USERCITY";
		public readonly string FIELD_USERSTATE = "USERSTATE";
		public readonly string FIELD_USERZIP = "USERZIP";
		public readonly string FIELD_USERCOUNTRY = "USERCOUNTRY";
		public readonly string FIELD_USERPHONE = "USERPHONE";
		public readonly string FIELD_USERPURCHASEDFROM = "USERPURCHASEDFROM";
		public readonly string FIELD_USERCOMPUTERNAME = "USERCOMPUTERNAME";
		public readonly string FIELD_USERISDELETED = "USERISDELETED";
		
		
		public Users()
		{
		}

		/// <summary>
		/// AcceptChanges marks every loaded row as Unchanged, so later Add, Change and Remove edits
		/// are the only pending changes.
		/// </summary>
		public DataTable Load()
		{
			easySuiteUpgradeDAO_Handler lclDAO_Handler = new easySuiteUpgradeDAO_Handler();
			
			string script = getMainSelectScript();

			DataTable userDataTable = lclDAO_Handler.GetUserDataTable(script, TABLE_NAME);
			// TableName is set here whatever the handler returned, so the returned table is always
			// named after TABLE_NAME.
			userDataTable.TableName = TABLE_NAME;

			currentDataTable = userDataTable;
			currentDataTable.AcceptChanges();
			
			lclDAO_Handler = null;
			return userDataTable;
		}

		/// <summary>
		/// The quote doubling turns a name like O'Neil into 'O''Neil' inside the SQL literal. A
		/// null name becomes an empty string and matches users with an empty USERNAME.
		/// </summary>
		public DataTable Load(string name)
		{
			easySuiteUpgradeDAO_Handler lclDAO_Handler = new easySuiteUpgradeDAO_Handler();
			
			string script = getMainSelectScript();

			// The trailing space left by getMainSelectScript separates the FROM clause from the
			// handler's WHERE text.
			script = script + lclDAO_Handler.SQLSCRIPT_WHERE + FIELD_USERNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'";
			
			DataTable userDataTable = lclDAO_Handler.GetUserDataTable(script, TABLE_NAME);
			userDataTable.TableName = TABLE_NAME;

			currentDataTable = userDataTable;
			currentDataTable.AcceptChanges();
			
			lclDAO_Handler = null;
			return userDataTable;
		}

		/// <summary>
		/// Joins the eleven selected user columns with the handler's field delimiter, then adds
		/// FROM and the table name between the handler's bracket strings. The trailing space lets
		/// Load(name) append a WHERE clause directly.
		/// </summary>
		private string getMainSelectScript()
		{
			easySuiteUpgradeDAO_Handler lclDAO_Handler = new easySuiteUpgradeDAO_Handler();

			string script =   lclDAO_Handler.SQLSCRIPT_SELECT 
							+ FIELD_USERNAME
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USEREMAIL 
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USERCOMPANY
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USERADDRESS
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USERCITY 
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USERSTATE
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USERZIP
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USERCOUNTRY
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USERPHONE
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USERPURCHASEDFROM
							+ lclDAO_Handler.SQLSCRIPT_FIELDDELIMITER
							+ FIELD_USERCOMPUTERNAME 
							+ " " 
							+ lclDAO_Handler.SQLSCRIPT_FROM 
							+ lclDAO_Handler.SQLSCRIPT_LEFT_BRACKET 
							+ TABLE_NAME 
							+ lclDAO_Handler.SQLSCRIPT_RIGHT_BRACKET 
							+ " ";
			lclDAO_Handler = null;
			return script;
		}

		/// <summary>
		/// Replaces currentDataTable with the given table, so this search and later calls on this
		/// object use it.
		/// </summary>
		public DataRow Find(DataTable dataTable, string name)
		{
			currentDataTable = dataTable;
			DataRow dr = Find(name);
			return dr;
		}

		/// <summary>
		/// Returns the first row whose USERNAME equals name, or null when the table is empty, has
		/// no USERNAME column, or has no match. The database is queried only when currentDataTable
		/// is null, and then only for this name. Otherwise the search runs against whatever is
		/// already in memory.
		/// </summary>
		public DataRow Find(string name)
		{
			DataRow dataRow = null;

			if (currentDataTable == null)
			{
				currentDataTable = Load(name);
			}
			
			if (currentDataTable.Rows.Count > 0)
			{
				if (currentDataTable.Columns.Contains(FIELD_USERNAME))
				{
					// DataTable.Select uses its own expression syntax, which also needs single
					// quotes doubled inside a string literal.
					DataRow[] dRs = currentDataTable.Select(FIELD_USERNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");
					if (dRs.Length > 0)
					{
						dataRow = dRs[0];
					}
				}
			}
			return dataRow;
		}

		/// <summary>
		/// Returns whatever UserUsers.Save reports for currentDataTable, which is passed as it is,
		/// even if still null.
		/// </summary>
		public bool Save()
		{
			bool changed = false;
			UserUsers lclControlObject = new UserUsers();
			changed = lclControlObject.Save(currentDataTable);
			lclControlObject = null;
			return changed;
		}
		
		/// <summary>
		/// Replaces currentDataTable before saving, so later calls on this object also use the
		/// given table.
		/// </summary>
		public bool Save(DataTable dataTable)
		{
			bool changed = false;
			currentDataTable = dataTable;
			changed = Save();
			return changed;
		}

		public bool Add(
					  DataTable dataTable
					, string username 
					, string useremail
					, string usercompany 
					, string useraddress 
					, string usercity 
					, string userstate 
					, string userzip 
					, string usercountry 
					, string userphone 
					, string userpurchasedfrom 
					, string usercomputername )
		{
			bool changed = false;
			currentDataTable = dataTable;

			changed = Add(
					  username
					, useremail
					, usercompany 
					, useraddress 
					, usercity 
					, userstate 
					, userzip 
					, usercountry 
					, userphone 
					, userpurchasedfrom 
					, usercomputername
					);
			return changed;
		}

		/// <summary>
		/// A null currentDataTable is first filled with all users. Each value is written only if
		/// its column exists, so columns missing from the table are skipped without error. Any
		/// exception from Rows.Add, such as a constraint violation, is caught and reported as
		/// false.
		/// </summary>
		public bool Add(
					  string username 
					, string useremail
					, string usercompany 
					, string useraddress 
					, string usercity 
					, string userstate 
					, string userzip 
					, string usercountry 
					, string userphone 
					, string userpurchasedfrom 
					, string usercomputername )
		{
			bool changed = false;

			if (currentDataTable == null)
			{
				currentDataTable = Load();
			}
			
			DataRow newDataRow = currentDataTable.NewRow();
			
			if (currentDataTable.Columns.Contains(FIELD_USERNAME))
			{
				newDataRow[FIELD_USERNAME] = username;
			}
			if (currentDataTable.Columns.Contains(FIELD_USEREMAIL))
			{
				newDataRow[FIELD_USEREMAIL] = useremail;
			}
			if (currentDataTable.Columns.Contains(FIELD_USERCOMPANY))
			{
				newDataRow[FIELD_USERCOMPANY] = usercompany;
			}
			if (currentDataTable.Columns.Contains(FIELD_USERADDRESS))
			{
				newDataRow[FIELD_USERADDRESS] = useraddress;
			}
			if (currentDataTable.Columns.Contains(FIELD_USERCITY))
			{
				newDataRow[FIELD_USERCITY] = usercity;
			}
			if (currentDataTable.Columns.Contains(FIELD_USERSTATE))
			{
				newDataRow[FIELD_USERSTATE] = userstate;
			}
			if (currentDataTable.Columns.Contains(FIELD_USERZIP))
			{
				newDataRow[FIELD_USERZIP] = userzip;
			}
			if (currentDataTable.Columns.Contains(FIELD_USERCOUNTRY))
			{
				newDataRow[FIELD_USERCOUNTRY] = usercountry;
			}
			if (currentDataTable.Columns.Contains(FIELD_USERPHONE))
			{
				newDataRow[FIELD_USERPHONE] = userphone;
			}
			if (currentDataTable.Columns.Contains(FIELD_USERPURCHASEDFROM))
			{
				newDataRow[FIELD_USERPURCHASEDFROM] = userpurchasedfrom;
			}
			if (currentDataTable.Columns.Contains(FIELD_USERCOMPUTERNAME))
			{
				newDataRow[FIELD_USERCOMPUTERNAME] = usercomputername;
			}
			try
			{
				currentDataTable.Rows.Add(newDataRow);
				changed = true;
			}
			catch (Exception)
			{
				changed = false;
			}
			return changed;
		}
		
		public bool Change(
					  DataTable dataTable
					, string username 
					, string useremail
					, string usercompany 
					, string useraddress 
					, string usercity 
					, string userstate 
					, string userzip 
					, string usercountry 
					, string userphone 
					, string userpurchasedfrom 
					, string usercomputername )
		{
			bool changed = false;
			currentDataTable = dataTable;

			changed = Change(
					  username
					, useremail
					, usercompany 
					, useraddress 
					, usercity 
					, userstate 
					, userzip 
					, usercountry 
					, userphone 
					, userpurchasedfrom 
					, usercomputername
					);
			return changed;
		}
		
		/// <summary>
		/// Looks the user up by username. A user that is not found is added as a new row. A user
		/// that is found gets each column set through the handler.
		/// </summary>
		public bool Change(
					  string username 
					, string useremail
					, string usercompany 
					, string useraddress 
					, string usercity 
					, string userstate 
					, string userzip 
					, string usercountry 
					, string userphone 
					, string userpurchasedfrom 
					, string usercomputername )
		{
			bool changed = false;

			DataRow lclDataRow = Find(username);
			
			if (lclDataRow == null)
			{
				// Replaces currentDataTable with a full reload before adding. Any filtered or
				// caller-supplied table, with its unsaved edits, is no longer referenced by this
				// object.
				currentDataTable = Load();
				Add(
					  username
					, useremail
					, usercompany 
					, useraddress 
					, usercity 
					, userstate 
					, userzip 
					, usercountry 
					, userphone 
					, userpurchasedfrom 
					, usercomputername
					);
			}
			else
			{
				easySuiteUpgradeDAO_Handler lclDAO_Handler = new easySuiteUpgradeDAO_Handler();
				
				// The SetField calls are chained: each one runs only while the previous returned
				// true. The first false stops the remaining fields and becomes the result.
				changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERNAME,  username);
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USEREMAIL,  useremail);
				}
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERCOMPANY,  usercompany);
				}
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERADDRESS,  useraddress);
				}
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERCITY,  usercity);
				}
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERSTATE,  userstate);
				}
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERZIP,  userzip);
				}
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERCOUNTRY,  usercountry);
				}
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERPHONE,  userphone);
				}
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERPURCHASEDFROM,  userpurchasedfrom);
				}
				if (changed)
				{
					changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERCOMPUTERNAME,  usercomputername);
				}
				lclDAO_Handler = null;
			}
			return changed;
		}

		public bool Remove(DataTable dataTable, string name)
		{
			bool changed = false;
			currentDataTable = dataTable;
			changed = Remove(name);
			return changed;
		}

		/// <summary>
		/// Only flags the row through USERISDELETED set to true and leaves the row in the table.
		/// Returns false when no row matches name.
		/// </summary>
		public bool Remove(string name)
		{
			bool changed = false;

			DataRow lclDataRow = Find(name);
			
			if (lclDataRow != null)
			{
				easySuiteUpgradeDAO_Handler lclDAO_Handler = new easySuiteUpgradeDAO_Handler();
				changed = lclDAO_Handler.SetField(currentDataTable, lclDataRow, FIELD_USERISDELETED,  true);
				lclDAO_Handler = null;
			}
			return changed;
		}
		
		/// <summary>
		/// Returns true when Find returns a row. On a null currentDataTable this loads only that
		/// name's rows, which then stay in currentDataTable for later calls.
		/// </summary>
		public bool Exists(string name)
		{
			bool exists = false;
			
			DataRow lclDataRow = Find(name);
			
			if (lclDataRow != null)
			{
				exists = true;
			}
			return exists;
		}
	}
}
