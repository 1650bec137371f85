/*
 * Reads ACTIVATIONKEYFORMAT rows through the upgrade DAO handler and looks rows up by id, pack
 * type, pack or key type. Each Load method appends a WHERE filter to the common select built by
 * getMainSelectScript, fetches a DataTable and stores it in currentDataTable. The Find methods
 * share that field: they load with the matching filter only when it is null, and otherwise filter
 * whatever table is already held. A table loaded for one key is therefore reused for later
 * searches. Overloads taking a DataTable replace the held table first.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{
	using System;
	using System.Data;
	
	using QuanoLix.easySuite.DALController;
	using QuanoLix.easySuite.IOFunctions;
	/// <summary>
	/// Summary description for ActivationKeyFormats.
	/// </summary>
	public class ActivationKeyFormats
	{
		/// <summary>
		/// Shared by every Load and Find call. Whichever method ran last decides what later Find
		/// calls search, and the table stays held until it is replaced.
		/// </summary>
		public DataTable currentDataTable;

		public readonly string TABLE_NAME = "ACTIVATIONKEYFORMAT";
		public readonly string PLURAL_TABLE_NAME = "ACTIVATIONKEYFORMATS";

		public readonly string FIELD_ACTIVATIONKEYFORMATID = "ACTIVATIONKEYFORMATID";
		public readonly string FIELD_ACTIVATIONKEYFORMATPACKTYPEID = "ACTIVATIONKEYFORMATPACKTYPEID";
		public readonly string FIELD_ACTIVATIONKEYFORMATPACKID = "ACTIVATIONKEYFORMATPACKID";
		public readonly string FIELD_ACTIVATIONKEYFORMATKEYTYPEID = "ACTIVATIONKEYFORMATKEYTYPEID";
		public readonly string FIELD_ACTIVATIONKEYFORMATACTIVATIONKEY = "ACTIVATIONKEYFORMATACTIVATIONKEY";
		public readonly string FIELD_ACTIVATIONKEYFORMATCONFIRMATIONCODE = "ACTIVATIONKEYFORMATCONFIRMATIONCODE";
		
		public ActivationKeyFormats(){
		}

		#region Load Data Table
		/// <summary>
		/// Loads every row of the table, unfiltered, and keeps it as the current table.
		/// </summary>
		public System.Data.DataTable Load(){
			easySuiteUpgradeDAO_Handler dao = new easySuiteUpgradeDAO_Handler();
			
			string sql_statement = getMainSelectScript();
			DataTable table = dao.GetSystemDataTable(sql_statement, TABLE_NAME);
			table.TableName = TABLE_NAME;
			this.currentDataTable = table;
			// AcceptChanges marks every loaded row Unchanged, so row states afterwards reflect
			// only edits made after loading.
			this.currentDataTable.AcceptChanges();
			dao = null ;
			return table;
		}

		public System.Data.DataTable Load(int id){
			easySuiteUpgradeDAO_Handler dao = new easySuiteUpgradeDAO_Handler();

			string sql_statement = getMainSelectScript();
			// For id 7 the statement becomes the main select, then the handler's WHERE text, then
			// ACTIVATIONKEYFORMATID = 7. The id is written into the SQL as its decimal digits.
			sql_statement+= dao.SQLSCRIPT_WHERE + FIELD_ACTIVATIONKEYFORMATID + " = " + id;
			DataTable table = dao.GetSystemDataTable(sql_statement, TABLE_NAME);
			table.TableName = TABLE_NAME;
			this.currentDataTable = table;
			this.currentDataTable.AcceptChanges();

			dao = null ;
			return table;
		}
		public System.Data.DataTable LoadByPackType( int packtypeid){
			easySuiteUpgradeDAO_Handler dao = new easySuiteUpgradeDAO_Handler();

			string sql_statement = getMainSelectScript();
			sql_statement+= dao.SQLSCRIPT_WHERE + FIELD_ACTIVATIONKEYFORMATPACKTYPEID + " = " + packtypeid;
			DataTable table = dao.GetSystemDataTable(sql_statement, TABLE_NAME);
			table.TableName = TABLE_NAME;
			this.currentDataTable = table;
			this.currentDataTable.AcceptChanges();

			dao = null ;
			return table;
		}
		public System.Data.DataTable LoadByPack( int packtypeid, int packid){
			easySuiteUpgradeDAO_Handler dao = new easySuiteUpgradeDAO_Handler();

			string sql_statement = getMainSelectScript();
			sql_statement+= dao.SQLSCRIPT_WHERE + FIELD_ACTIVATIONKEYFORMATPACKTYPEID + " = " + packtypeid;
			// The handler's AND text joins the second condition, so only rows matching both the
			// pack type and the pack are returned.
			sql_statement+= dao.SQLSCRIPT_AND + FIELD_ACTIVATIONKEYFORMATPACKID + " = " + packid;
			DataTable table = dao.GetSystemDataTable(sql_statement, TABLE_NAME);
			table.TableName = TABLE_NAME;
			this.currentDataTable = table;
			this.currentDataTable.AcceptChanges();

			dao = null ;
			return table;
		}
		public System.Data.DataTable LoadByKeyType( int keytypeid){
			easySuiteUpgradeDAO_Handler dao = new easySuiteUpgradeDAO_Handler();

			string sql_statement = getMainSelectScript();
			sql_statement+= dao.SQLSCRIPT_WHERE + FIELD_ACTIVATIONKEYFORMATKEYTYPEID + " = " + keytypeid;
			DataTable table = dao.GetSystemDataTable(sql_statement, TABLE_NAME);
			table.TableName = TABLE_NAME;
			this.currentDataTable = table;
			this.currentDataTable.AcceptChanges();

			dao = null ;
			return table;
		}
		private string getMainSelectScript(){
			easySuiteUpgradeDAO_Handler dao = new easySuiteUpgradeDAO_Handler();
			
			// Lists the six columns in a fixed order, separated by the handler's field delimiter.
			// It ends with the table name and a trailing space so that an appended clause does not
			// run into the name.
			string sql_statement =dao.SQLSCRIPT_SELECT  +
						FIELD_ACTIVATIONKEYFORMATID + dao.SQLSCRIPT_FIELDDELIMITER +
						FIELD_ACTIVATIONKEYFORMATPACKTYPEID + dao.SQLSCRIPT_FIELDDELIMITER +
						FIELD_ACTIVATIONKEYFORMATPACKID + dao.SQLSCRIPT_FIELDDELIMITER +
						FIELD_ACTIVATIONKEYFORMATKEYTYPEID + dao.SQLSCRIPT_FIELDDELIMITER +
						FIELD_ACTIVATIONKEYFORMATACTIVATIONKEY + dao.SQLSCRIPT_FIELDDELIMITER +
						FIELD_ACTIVATIONKEYFORMATCONFIRMATIONCODE +
						dao.SQLSCRIPT_FROM + TABLE_NAME + " ";

			dao= null;

			return sql_statement ;
		}
		#endregion
		#region Find Row
		/// <summary>
		/// Replaces the held table with the one passed in before searching. The search goes to the
		/// database only if dataTable is null.
		/// </summary>
		public System.Data.DataRow Find(DataTable dataTable, int id){
			this.currentDataTable = dataTable ;
			DataRow foundRow = Find (id);
			return foundRow;
		}
		public System.Data.DataRow Find(int id){
			DataRow foundRow = null;
			// A missing table is loaded filtered to this id. A table already held is searched as
			// it is, even if it was loaded for another filter.
			if(this.currentDataTable == null){
				this.currentDataTable = Load(id);
			}
			if(this.currentDataTable != null ){
				if (this.currentDataTable.Columns.Contains(FIELD_ACTIVATIONKEYFORMATID)){
					// The filter converts the column to Int32 before comparing, so the match does
					// not depend on the column's stored type. Only the first matching row is kept;
					// null is returned when the column is absent or nothing matches.
					DataRow[] foundRows = this.currentDataTable.Select("Convert(" + FIELD_ACTIVATIONKEYFORMATID + ", 'System.Int32') = " + id);
					if (foundRows.Length != 0) {
						foundRow = foundRows[0];
					}
				}
			}
		
			return foundRow;
		}

		public System.Data.DataRow FindByPackType(DataTable dataTable, int packtypeid){
			this.currentDataTable = dataTable ;
			DataRow foundRow = FindByPackType (packtypeid);
			return foundRow;
		}
		public System.Data.DataRow FindByPackType(int packtypeid){
			DataRow foundRow = null;
			if(this.currentDataTable == null){
				this.currentDataTable = LoadByPackType(packtypeid);
			}
			if(this.currentDataTable != null ){
				if (this.currentDataTable.Columns.Contains(FIELD_ACTIVATIONKEYFORMATPACKTYPEID)){
					DataRow[] foundRows = this.currentDataTable.Select("Convert(" + FIELD_ACTIVATIONKEYFORMATPACKTYPEID + ", 'System.Int32') = " + packtypeid);
					if (foundRows.Length != 0) {
						foundRow = foundRows[0];
					}
				}
			}
		
			return foundRow;
		}
		public System.Data.DataRow FindByPack(DataTable dataTable, int packtypeid, int packid){
			this.currentDataTable = dataTable ;
			DataRow foundRow = FindByPack (packtypeid, packid);
			return foundRow;
		}
		public System.Data.DataRow FindByPack(int packtypeid, int packid){
			DataRow foundRow = null;
			if(this.currentDataTable == null){
				this.currentDataTable = LoadByPack(packtypeid, packid);
			}
			if(this.currentDataTable != null ){
				if (this.currentDataTable.Columns.Contains(FIELD_ACTIVATIONKEYFORMATPACKTYPEID)
					&& this.currentDataTable.Columns.Contains(FIELD_ACTIVATIONKEYFORMATPACKID)){
					// Both columns must be present. For pack type 2 and pack 5, the filter ANDs
					// Convert(ACTIVATIONKEYFORMATPACKTYPEID, 'System.Int32') = 2 with
					// Convert(ACTIVATIONKEYFORMATPACKID, 'System.Int32') = 5.
					DataRow[] foundRows = this.currentDataTable.Select("Convert(" + FIELD_ACTIVATIONKEYFORMATPACKTYPEID + ", 'System.Int32') = " + packtypeid
						+ " And Convert(" + FIELD_ACTIVATIONKEYFORMATPACKID + ", 'System.Int32') = " + packid);
					if (foundRows.Length != 0) {
						foundRow = foundRows[0];
					}
				}
			}
		
			return foundRow;
		}
		public System.Data.DataRow[] FindByKeyType(DataTable dataTable, int keytypeid){
			this.currentDataTable = dataTable ;
			DataRow[] foundRow = FindByKeyType (keytypeid);
			return foundRow;
		}
		public System.Data.DataRow[] FindByKeyType(int keytypeid){
			DataRow[] foundRow = null;
			if(this.currentDataTable == null){
				this.currentDataTable = LoadByKeyType(keytypeid);
			}
			if(this.currentDataTable != null ){
				if (this.currentDataTable.Columns.Contains(FIELD_ACTIVATIONKEYFORMATKEYTYPEID)){
					// Unlike the single-row finders, this returns every matching row. The result
					// is null when the column is missing and an empty array when nothing matches.
					foundRow = this.currentDataTable.Select("Convert(" + FIELD_ACTIVATIONKEYFORMATKEYTYPEID
						+ ", 'System.Int32') = " + keytypeid);
				}
			}
		
			return foundRow;
		}
		/// <summary>
		/// Loads the whole table, unfiltered, when none is held. It then filters by key type and
		/// pack id together; the pack type is not part of the filter.
		/// </summary>
		public System.Data.DataRow[] FindByPackAndKeyType(int packID, int keytypeid){
			DataRow[] foundRow = null;
			if(this.currentDataTable == null){
				this.currentDataTable = Load();
			}
			foundRow = this.currentDataTable.Select("Convert(" + FIELD_ACTIVATIONKEYFORMATKEYTYPEID
				+ ", 'System.Int32') = " + keytypeid 
				+ "And Convert(" + FIELD_ACTIVATIONKEYFORMATPACKID
				+ ", 'System.Int32') = " + packID);
			return foundRow;
		}
		#endregion
	}

}
