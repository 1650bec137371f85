using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
	public class UserDesignChartThreads
	{
		public DataTable currentDataTable;
		private bool saveFailed;

		public readonly string TABLE_NAME = "DESIGNCHARTTHREAD";
		public readonly string PLURAL_TABLE_NAME = "DESIGNCHARTTHREADS";
		public readonly string DESIGNCHART_TABLE_NAME = "DESIGNCHART";
		public readonly string BRAND_TABLE_NAME = "BRAND";
		public readonly string THREAD_TABLE_NAME = "THREAD";

		public readonly string FIELD_DESIGNCHARTTHREADID = "DESIGNCHARTTHREADID";

		public readonly string FIELD_DESIGNCHARTTHREADDESIGNCHARTID = "DESIGNCHARTTHREADDESIGNCHARTID";
		public readonly string FIELD_DESIGNCHARTNAME = "DESIGNCHARTNAME";

		public readonly string FIELD_DESIGNCHARTTHREADBRANDID = "THREADTYPEID";
		public readonly string FIELD_BRANDNAME = "BRANDNAME";

		public readonly string FIELD_DESIGNCHARTTHREADTHREADID = "THREADID";
		public readonly string FIELD_THREADNAME = "THREADNAME";

		public readonly string FIELD_DESIGNCHARTTHREADMATCHBRANDID = "MATCHTHREADTYPEID";
		public readonly string FIELD_MATCHBRANDNAME = "BRANDNAME";

		public readonly string FIELD_DESIGNCHARTTHREADMATCHTHREADID = "MATCHTHREADID";
		public readonly string FIELD_MATCHTHREADNAME = "THREADNAME";

		public readonly string FIELD_DESIGNCHARTTHREADISDELETED = "DESIGNCHARTTHREADISDELETED";

		public readonly string FIELD_DESIGNCHARTID = "DESIGNCHARTID";
		public readonly string FIELD_BRANDID = "BRANDID";
		public readonly string FIELD_THREADID = "THREADID";

		public UserDesignChartThreads()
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
			systemDataTable = dal.LoadUserData(systemDataTable, userDataTable, FIELD_DESIGNCHARTTHREADID, "");
 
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
			selectScript += dal.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTTHREADID + " = " + id;

			//retrieve the current user data
			DataTable userDataTable = dal.GetUserDataTable(selectScript, TABLE_NAME);

			//fill in the system dataTable with user data
			systemDataTable = dal.LoadUserData(systemDataTable, userDataTable, FIELD_DESIGNCHARTTHREADID, "" , id);
 
			dal = null;
			userDataTable = null;

			return systemDataTable;
		}

		/// <summary>
		/// Builds the SELECT statement for the design chart thread table.
		/// </summary>
		/// <returns>Returns the select statement to get a design chart thread datatable.</returns>
		private string getMainSelectScript()
		{
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();

			//get the SELECT script
			string selectScript = dal.SQLSCRIPT_SELECT 
				+ FIELD_DESIGNCHARTTHREADID + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTTHREADDESIGNCHARTID + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTTHREADBRANDID + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTTHREADTHREADID + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTTHREADMATCHBRANDID + dal.SQLSCRIPT_FIELDDELIMITER
				+ FIELD_DESIGNCHARTTHREADMATCHTHREADID + dal.SQLSCRIPT_FIELDDELIMITER
				+ "false" + dal.SQLSCRIPT_AS + FIELD_DESIGNCHARTTHREADISDELETED + " "
				+ dal.SQLSCRIPT_FROM + TABLE_NAME + " ";

			dal = null;

			return selectScript;
		}
		#endregion
		#region Save

		public bool Save(DataTable systemDataTable)
		{ 	
			saveFailed = false;
			foreach (DataRow systemDataRow in systemDataTable.Rows) 
			{
				systemDataTable = SaveData(systemDataTable, systemDataRow);
			} 
			systemDataTable.AcceptChanges();

			return !saveFailed;
		}

		public DataTable Save(DataTable systemDataTable, int id)
		{
			if(systemDataTable!=null)
			{
				if (systemDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADID))
				{
					DataRow[] systemDataRows = systemDataTable.Select(FIELD_DESIGNCHARTTHREADID + " = " + id);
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
			//set general variables
			int int_id = Convert.ToInt32(systemDataRow[FIELD_DESIGNCHARTTHREADID].ToString());
			
			//get or create a userDAL connection string
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();
			
			//now determine whether row already exists; if it does, then it will be updated
			bool exists = Exists(int_id, Convert.ToInt32(systemDataRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID].ToString()));

			//if it does not exist, then create it
			if (exists==true)
			{
				//if it does exist, then it needs to be marked as changed
				userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
			}
			else
			{
				//if it does not exist, then the row needs to be added
				string sql = dal.SQLSCRIPT_CREATE + TABLE_NAME + " ("
					+ FIELD_DESIGNCHARTTHREADID + dal.SQLSCRIPT_FIELDDELIMITER
					+ FIELD_DESIGNCHARTTHREADDESIGNCHARTID + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTTHREADBRANDID + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTTHREADTHREADID + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTTHREADMATCHBRANDID + dal.SQLSCRIPT_FIELDDELIMITER 
					+ FIELD_DESIGNCHARTTHREADMATCHTHREADID + ") " 
					+ dal.SQLSCRIPT_VALUES + "(" + systemDataRow[FIELD_DESIGNCHARTTHREADID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER 
					+ systemDataRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER 
					+ systemDataRow[FIELD_DESIGNCHARTTHREADBRANDID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER 
					+ systemDataRow[FIELD_DESIGNCHARTTHREADTHREADID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER 
					+ systemDataRow[FIELD_DESIGNCHARTTHREADMATCHBRANDID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER 
					+ systemDataRow[FIELD_DESIGNCHARTTHREADMATCHTHREADID].ToString() + ") "
					+ dal.SQLSCRIPT_END;

				bool success = dal.ExecuteScript(sql, dal.UserConnectionString);
				if (!success) { saveFailed = true; }
			}

			dal = null;
 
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
		
			//set general variables
			int int_id = Convert.ToInt32(systemDataRow[FIELD_DESIGNCHARTTHREADID].ToString()); 
			
			//get or create a userDAL connection string
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();


			//now determine whether row already exists; if it does, then it will be updated
			bool exists = Exists(int_id, Convert.ToInt32(systemDataRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID].ToString()));
			bool isDeleted = dal.ConvertStringToBoolean(systemDataRow[FIELD_DESIGNCHARTTHREADISDELETED].ToString());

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
						+ FIELD_DESIGNCHARTTHREADID + " = " + systemDataRow[FIELD_DESIGNCHARTTHREADID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTTHREADDESIGNCHARTID + " = " + systemDataRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTTHREADBRANDID + " = " + systemDataRow[FIELD_DESIGNCHARTTHREADBRANDID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTTHREADTHREADID + " = " + systemDataRow[FIELD_DESIGNCHARTTHREADTHREADID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTTHREADMATCHBRANDID + " = " + systemDataRow[FIELD_DESIGNCHARTTHREADMATCHBRANDID].ToString() + dal.SQLSCRIPT_FIELDDELIMITER + " "
						+ FIELD_DESIGNCHARTTHREADMATCHTHREADID + " = " + systemDataRow[FIELD_DESIGNCHARTTHREADMATCHTHREADID].ToString() + dal.SQLSCRIPT_WHERE
						+ FIELD_DESIGNCHARTTHREADID + " = " + int_id + dal.SQLSCRIPT_AND + FIELD_DESIGNCHARTTHREADDESIGNCHARTID + " = " + systemDataRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID].ToString() + dal.SQLSCRIPT_END;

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

			DataRowVersion idVersion = (systemDataRow.RowState == DataRowState.Deleted) ? DataRowVersion.Original : DataRowVersion.Default;

			if(systemDataRow.RowState != DataRowState.Deleted || systemDataRow.HasVersion(DataRowVersion.Original))
			{
				//get the new id
				int int_id = Convert.ToInt32(systemDataRow[FIELD_DESIGNCHARTTHREADID, idVersion].ToString()); 
 
				//get or create a userDAL connection string
				easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();
			
				//delete from the user table
				string sql = dal.SQLSCRIPT_DELETE + TABLE_NAME + " " + dal.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTTHREADID + " = " + int_id + dal.SQLSCRIPT_AND + FIELD_DESIGNCHARTTHREADDESIGNCHARTID + " = " + systemDataRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID, idVersion].ToString() + dal.SQLSCRIPT_END;
				bool success = dal.ExecuteScript(sql, dal.UserConnectionString);
				if (!success) { saveFailed = true; }

			} 
 			return userDataTable;
		}

		public DataRow[] Find(int id, int chartid)
		{ 
			//get the userConnection and reload the design chart thread table
			easySuiteUpgradeDAO_Handler dal = new easySuiteUpgradeDAO_Handler();
 
			//initialize the SELECT
			string selectScript = getMainSelectScript();
			selectScript += dal.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTTHREADID + " = " + id + dal.SQLSCRIPT_AND + FIELD_DESIGNCHARTTHREADDESIGNCHARTID + " = " + chartid;

			//retrieve the current user data
			DataTable userDataTable = dal.GetUserDataTable(selectScript, TABLE_NAME);
			
 			DataRow[] userDataRows = null;

			if(userDataTable!=null)
			{ 
				if(userDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADID))
				{
					userDataRows = userDataTable.Select(FIELD_DESIGNCHARTTHREADID + " = " + id);
				} 
			} 

			dal = null;
			userDataTable = null;
  
			return userDataRows;
		}

		public bool Exists(int id, int chartid)
		{ 
			bool exists = false;

			DataRow[] currentDataRows = Find(id, chartid);

			if(currentDataRows!=null && currentDataRows.Length > 0)
			{ 
				exists = true;
			} 

			return exists;
		}
		#endregion
	} 
}
