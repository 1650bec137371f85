using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
	public class UserDesignCharts
	{
		public DataTable currentDataTable;
		private bool saveFailed;

		public readonly string TABLE_NAME = "DESIGNCHART";
		public readonly string PLURAL_TABLE_NAME = "DESIGNCHARTS";
 
		public readonly string FIELD_DESIGNCHARTID = "CHARTID";
		public readonly string FIELD_DESIGNCHARTNAME = "CHARTNAME";
		public readonly string FIELD_DESIGNCHARTPATTERNNAME = "PATTERNNAME";
		public readonly string FIELD_DESIGNCHARTDESIGNEDBY = "DESIGNEDBY";
		public readonly string FIELD_DESIGNCHARTCOMPANY = "COMPANY";
		public readonly string FIELD_DESIGNCHARTCOPYRIGHT = "COPYRIGHT";
		public readonly string FIELD_DESIGNCHARTIMAGEFILENAME = "IMAGEFILENAME";
 		public readonly string FIELD_DESIGNCHARTEMBEDDEDIMAGE = "EMBEDDEDIMAGE";		
		public readonly string FIELD_DESIGNCHARTLASTUPDATED = "LASTUPDATED";
		public readonly string FIELD_DESIGNCHARTNOTES = "NOTES";
		public readonly string FIELD_DESIGNCHARTSORT = "SORT";
		public readonly string FIELD_DESIGNCHARTISDELETED = "ISDELETED"; 
        public readonly string FIELD_DESIGNCHARTFILEPATH = "FILEPATH"; 

		public UserDesignCharts()
		{ 
		} 

		#region Load

		/// <summary>
		/// Get all dataTable data and load it into the system table.
		/// </summary>
		/// <param name="systemDataTable">The system table object in memory</param>
		/// <returns>The system table in memory with additions or updates from the user database.</returns>
		public DataTable Load(DataTable systemDataTable)
		{
			//first get or create a user connection string
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();

			//initialize the SELECT
			string selectScript = getMainSelectScript();

			//retrieve the current user data
			DataTable userDataTable = dal.GetUserDataTable(selectScript, TABLE_NAME);

			//fill in the system dataTable with user data
			systemDataTable = dal.LoadUserData(systemDataTable, userDataTable, FIELD_DESIGNCHARTID, "");
 
			dal = null;
			userDataTable = null;

			return systemDataTable;
		}

		/// <summary>
		/// Get specific dataTable data and load it into the current dataTable
		/// </summary>
		/// <param name="systemDataTable">The system dataTable to load the data into</param>
		/// <param name="id">The surrogate key value of the datatable row being retrieved</param>
		/// <returns>The user dataTable in memory</returns>
		public DataTable Load(DataTable systemDataTable, int id)
		{
			//get or create a userDAL connection string
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();

			//initialize the SELECT
			string selectScript = getMainSelectScript();
			selectScript += dal.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTID + " = " + id;

			//retrieve the current user data
			DataTable userDataTable = dal.GetUserDataTable(selectScript, TABLE_NAME);

			//fill in the system dataTable with user data
			systemDataTable = dal.LoadUserData(systemDataTable, userDataTable, FIELD_DESIGNCHARTID, "" , id);
 
			dal = null;
			userDataTable = null;

			return systemDataTable;
		}

		/// <summary>
		/// Get specific dataTable data and load it into the current dataTable
		/// </summary>
		/// <param name="systemDataTable">The system dataTable to load the data into</param>
		/// <param name="name">The chart name to search for in the sql WHERE statement</param>
		/// <returns>The user dataTable in memory</returns>
		public DataTable Load(DataTable systemDataTable, string name)
		{
			//get or create a userDAL connection string
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();
			CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

			//initialize the SELECT
			string selectScript = getMainSelectScript();
			selectScript += dal.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'";

			//retrieve the current user data
			DataTable userDataTable = dal.GetUserDataTable(selectScript, TABLE_NAME);

			//fill in the system dataTable with user data
			systemDataTable = dal.LoadUserData(systemDataTable, userDataTable, FIELD_DESIGNCHARTID, FIELD_DESIGNCHARTNAME, "" , name);
 
			dal = null;
			userDataTable = null;
			commonFormatFunctions = null;

			return systemDataTable;
		}

		/// <summary>
		/// Builds the SELECT statement for the design chart table.
		/// </summary>
		/// <returns>Returns the select statement to get a design chart datatable.</returns>
		private string getMainSelectScript()
		{
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();

			//get the SELECT script
			string selectScript = dal.SQLSCRIPT_SELECT 
				+ FIELD_DESIGNCHARTID + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTNAME + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTPATTERNNAME + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTDESIGNEDBY + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTCOMPANY + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTCOPYRIGHT + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTIMAGEFILENAME + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTEMBEDDEDIMAGE + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTLASTUPDATED + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTNOTES + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTSORT + dal.SQLSCRIPT_FIELDDELIMITER 
                + FIELD_DESIGNCHARTFILEPATH + dal.SQLSCRIPT_FIELDDELIMITER 
 				+ "false" + dal.SQLSCRIPT_AS + FIELD_DESIGNCHARTISDELETED + " "
				+ dal.SQLSCRIPT_FROM + TABLE_NAME + " ";

			dal = null;

			return selectScript;
		}
		#endregion
		#region Save

		public bool Save(DataTable systemDataTable)
		{
			saveFailed = false;
			if(systemDataTable!=null)
			{
				foreach (DataRow systemDataRow in systemDataTable.Rows) 
				{
					systemDataTable = SaveData(systemDataTable, systemDataRow);
				} 
				systemDataTable.AcceptChanges();
			} 

			return !saveFailed;
		}

		public DataTable Save(DataTable systemDataTable, int id)
		{
			if(systemDataTable!=null)
			{
				if (systemDataTable.Columns.Contains(FIELD_DESIGNCHARTID))
				{
					DataRow[] systemDataRows = systemDataTable.Select(FIELD_DESIGNCHARTID + " = " + id);
					if(systemDataRows!=null)
					{
						if(systemDataRows.Length > 0)
						{
							systemDataTable = SaveData(systemDataTable, systemDataRows[0]);
						} 
					} 
				}  
			}  
		
			return systemDataTable;
		}

		public DataTable Save(DataTable systemDataTable, string name)
		{
			CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

			if(systemDataTable!=null)
			{
				if (systemDataTable.Columns.Contains(FIELD_DESIGNCHARTNAME))
				{
					DataRow[] systemDataRows = systemDataTable.Select(FIELD_DESIGNCHARTNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'");
					if(systemDataRows!=null)
					{
						if(systemDataRows.Length > 0)
						{
							systemDataTable = SaveData(systemDataTable, systemDataRows[0]);
						} 
					} 
				}  

			}  

			commonFormatFunctions = null;

			return systemDataTable;
		}

		private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
		{
			switch(systemDataRow.RowState)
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
			} 

			return userDataTable;
		}

		private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
		{
 			string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
			userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
			
			return userDataTable;
		}

		private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
		{
			//initialize the CommonFunctions
			CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

			//set general variables
			int int_id = 0;
			
			if(systemDataRow[FIELD_DESIGNCHARTID].ToString()!="")
			{
				int_id = Convert.ToInt32(systemDataRow[FIELD_DESIGNCHARTID].ToString());
			}

			//get or create a userDAL connection string
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();
			
			//now determine whether row already exists; if it does, then it will be updated
			bool exists = Exists(int_id);

			//if it does not exist, then create it
			if (exists==true)
			{
				//run an update statement
				userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
			}
			else
			{
				//if it does not exist, then the row needs to be added
				string sql = dal.SQLSCRIPT_CREATE + TABLE_NAME + " ("+FIELD_DESIGNCHARTID + dal.SQLSCRIPT_FIELDDELIMITER
					+ FIELD_DESIGNCHARTNAME + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTPATTERNNAME + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTDESIGNEDBY + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTCOMPANY + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTCOPYRIGHT + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTIMAGEFILENAME + dal.SQLSCRIPT_FIELDDELIMITER 
                    + FIELD_DESIGNCHARTEMBEDDEDIMAGE + dal.SQLSCRIPT_FIELDDELIMITER 
                    + FIELD_DESIGNCHARTLASTUPDATED + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTNOTES + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTSORT + dal.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_DESIGNCHARTFILEPATH + ") " 
					+ dal.SQLSCRIPT_VALUES + "(" + systemDataRow[FIELD_DESIGNCHARTID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER 
					+ "'" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTNAME].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER 
					+ " '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTPATTERNNAME].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER 
					+ " '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTDESIGNEDBY].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER 
					+ " '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTCOMPANY].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER 
					+ " '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTCOPYRIGHT].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER 
					+ " '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTIMAGEFILENAME].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER 
					+ " '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTEMBEDDEDIMAGE].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER 
					+ " '" + System.DateTime.Now.ToLongDateString() + " " + System.DateTime.Now.ToLongTimeString() + "'" + dal.SQLSCRIPT_FIELDDELIMITER 
					+ "'" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTNOTES].ToString()) +"'" + dal.SQLSCRIPT_FIELDDELIMITER 
					+ " '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTSORT].ToString()) + "' " 
					+ dal.SQLSCRIPT_FIELDDELIMITER 
                    + " '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTFILEPATH].ToString()) + "' "
					+ ") " + dal.SQLSCRIPT_END;
				
				bool success = dal.ExecuteScript(sql, dal.UserConnectionString);
				if (!success) { saveFailed = true; }
			}
			
			commonFormatFunctions = null;

			return userDataTable;
		}

		private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
		{
 			string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
			userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);

			return userDataTable;
		}

		private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
		{
			//initialize the CommonFunctions
			CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

			//set general variables
			int int_id = Convert.ToInt32(systemDataRow[FIELD_DESIGNCHARTID].ToString()); 
			
			//get or create a userDAL connection string
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();


			//now determine whether row already exists; if it does, then it will be updated
			bool exists = Exists(int_id);
			bool isDeleted = dal.ConvertStringToBoolean(systemDataRow[FIELD_DESIGNCHARTISDELETED].ToString());

			//if it does not exist, then create it
			if (exists==false)
			{
				if(isDeleted==false)
				{
					//then create the user row
					userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
				}
			}
			else
			{
				//if it does exist, then the row needs to be marked as changed

				if(isDeleted==false)
				{
					//run the update
					string sql = dal.SQLSCRIPT_UPDATE + TABLE_NAME + " " + dal.SQLSCRIPT_SET 
						+ FIELD_DESIGNCHARTID + " = " + systemDataRow[FIELD_DESIGNCHARTID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTNAME + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTNAME].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTPATTERNNAME + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTPATTERNNAME].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTDESIGNEDBY + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTDESIGNEDBY].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTCOMPANY + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTCOMPANY].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTCOPYRIGHT + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTCOPYRIGHT].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTIMAGEFILENAME + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTIMAGEFILENAME].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTEMBEDDEDIMAGE + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTEMBEDDEDIMAGE].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTLASTUPDATED + " = '" + System.DateTime.Now.ToLongDateString() + " " + System.DateTime.Now.ToLongTimeString() + "'" + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTNOTES + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTNOTES].ToString()) + "'" + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTSORT + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTSORT].ToString()) + "' "
                        + dal.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_DESIGNCHARTFILEPATH
                        + " = '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_DESIGNCHARTFILEPATH].ToString()) + "' "
						+ dal.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTID + " = " + int_id + dal.SQLSCRIPT_END;

					bool success = dal.ExecuteScript(sql, dal.UserConnectionString);
					if (!success) { saveFailed = true; }
				}
				else
				{
					//if isDeleted, then delete the user row
					userDataTable = Delete(userDataTable, systemDataRow);
				}
			}
 
			return userDataTable;
		}

		private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
		{
 			string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
 
			//get the new id
			int int_id = Convert.ToInt32((systemDataRow.RowState == DataRowState.Deleted ? systemDataRow[FIELD_DESIGNCHARTID, DataRowVersion.Original] : systemDataRow[FIELD_DESIGNCHARTID]).ToString()); 
 
			//get or create a userDAL connection string
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();
			
 			//delete from the user table
			string sql = dal.SQLSCRIPT_DELETE + TABLE_NAME + " " + dal.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTID + " = " + int_id + dal.SQLSCRIPT_END;
			bool success = dal.ExecuteScript(sql, dal.UserConnectionString);
			if (!success) { saveFailed = true; }

			return userDataTable;
		}

		public DataRow[] Find(int id)
		{
			//get the userConnection and reload the design chart table
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();
 
			//initialize the SELECT
			string selectScript = getMainSelectScript();
			selectScript += dal.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTID + " = " + id;

			//retrieve the current user data
			DataTable userDataTable = dal.GetUserDataTable(selectScript, TABLE_NAME);
			
 			DataRow[] userDataRows = null;

			if(userDataTable!=null)
			{ 
				if(userDataTable.Columns.Contains(FIELD_DESIGNCHARTID))
				{
					userDataRows = userDataTable.Select(FIELD_DESIGNCHARTID + " = " + id);
				} 
			} 

			dal = null;
			userDataTable = null;
  
			return userDataRows;
		}

		public bool Exists(int id)
		{ 
			bool exists = false;

			DataRow[] currentDataRows = Find(id);

			if(currentDataRows!=null && currentDataRows.Length > 0)
			{ 
				exists = true;
			} 

			return exists;
		}
		#endregion
	} 
}
