using System;
using System.Windows.Forms;
using System.Data;
using QuanoLix.easySuite.CommonFunctions;
using QuanoLix.easySuite.IOFunctions;


namespace QuanoLix.easySuite.SystemDAO
{
	/// <summary>
	/// Summary description for Config.
	/// </summary>
	public class Configs
	{ 
		// Name of this class module.
		private const string MODULENAME = "Configs.cs";

		/// <summary>
		/// Holds the table from the last load, or the one passed to a Find overload; every Find
		/// searches it.
		/// </summary>
		public DataTable currentDataTable;

		/// <summary>
		/// Database Constants
		/// </summary>

		public readonly string TABLE_NAME = "CONFIG";
		public readonly string PLURAL_TABLE_NAME = "CONFIGS";
		/// <summary>
		/// KEYID identifies a single setting, and MODULEID groups the settings that belong to one
		/// module.
		/// </summary>
		public readonly string FIELD_KEYID = "KEYID";
		public readonly string FIELD_MODULEID = "MODULEID";
		public readonly string FIELD_KEYNAME = "KEYNAME";
		public readonly string FIELD_KEYVALUE = "KEYVALUE";

		/// <summary>
		/// Object constructor.
		/// </summary>
		public Configs()
		{

		}
		
	 
		/// <summary>
		/// Returns the Configs table.
		/// </summary>        
		public DataTable Load()
		{
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_KEYID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_MODULEID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYNAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME;
			DataTable dataTable = objeasySuiteSQLDAO_Handler.GetSystemDataTable(strSqlCommand, TABLE_NAME);
			// Only the full load renames the table; the filtered loads keep the handler's name.
			dataTable.TableName = TABLE_NAME;

			objeasySuiteSQLDAO_Handler = null;

			currentDataTable = dataTable;
			return dataTable;
		}   
       
	 
		/// <summary>
		/// Returns the Config record.
		/// </summary>   
		public DataTable Load(int id)
		{
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			// The id is an int, so it is appended directly to the SQL.
			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_KEYID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_MODULEID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYNAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_WHERE + FIELD_KEYID + " = " + id;
			DataTable dataTable = objeasySuiteSQLDAO_Handler.GetSystemDataTable(strSqlCommand, TABLE_NAME);

			objeasySuiteSQLDAO_Handler = null;

			currentDataTable = dataTable;
			return dataTable;
		}   

		/// <summary>
		/// Returns the Config record.
		/// </summary>   
		public DataTable Load(string name)
		{
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			// Doubling single quotes keeps a key name with an apostrophe inside one SQL literal; a
			// null name becomes ''.
			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_KEYID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_MODULEID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYNAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_WHERE + FIELD_KEYNAME + " = '" + (name == null ? null : name.Replace("'", "''")) + "'";
			DataTable dataTable = objeasySuiteSQLDAO_Handler.GetSystemDataTable(strSqlCommand, TABLE_NAME);

			objeasySuiteSQLDAO_Handler = null;

			currentDataTable = dataTable;
			return dataTable;
		}  
	 
		/// <summary>
		/// Returns the Config record.
		/// </summary>   
		public DataTable LoadByModule(int moduleid)
		{
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			// Loads every setting of one module; the result also replaces the cached table.
			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_KEYID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_MODULEID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYNAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_WHERE + FIELD_MODULEID + " = " + moduleid;
			DataTable dataTable = objeasySuiteSQLDAO_Handler.GetSystemDataTable(strSqlCommand, TABLE_NAME);

			objeasySuiteSQLDAO_Handler = null;

			currentDataTable = dataTable;
			return dataTable;
		}       
	    
		/// <summary>
		/// Returns the DataRow with the matching id.
		/// </summary>  
		public DataRow Find(DataTable dataTable, int id)
		{
			currentDataTable = dataTable;
			DataRow dataRow = Find(id);
			return dataRow;
		}

		/// <summary>
		/// Returns the DataRow with the matching id.
		/// </summary>  
		public DataRow Find(int id)
		{
			DataRow dataRow = null;
            
			// Loads the whole table; that table then stays cached for every later Find.
			if (currentDataTable == null)
			{
				currentDataTable = Load();
			}

			// The Convert makes the key id compare as a number, whatever type the column has.
			DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_KEYID + ", 'System.Int32') = " + id);

			if (dataRows.Length > 0)
			{
				dataRow = dataRows[0];
			}

			return dataRow;
		}

		/// <summary>
		/// Returns the DataRow with the matching name.
		/// </summary>  
		public DataRow Find(DataTable dataTable, string name)
		{
			currentDataTable = dataTable;
			DataRow dataRow = Find(name);
			return dataRow;
		}

	 
		/// <summary>
		/// Returns the DataRow with the matching name.
		/// </summary>  
		public DataRow Find(string name)
		{
			DataRow dataRow = null;

			if (currentDataTable == null)
			{
				// Loads the whole table, and that table then stays cached.
				currentDataTable = Load();
			}

			DataRow[] dataRows = currentDataTable.Select(FIELD_KEYNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");

			// When the exact name finds nothing, the name is tried again in its
			// FormatStringForSave form.
			if (dataRows.Length == 0) 
			{
				CommonFormatFunctions objCommonFormatFunctions = new CommonFormatFunctions();

				dataRows = currentDataTable.Select(FIELD_KEYNAME + " = '" + objCommonFormatFunctions.FormatStringForSave(name) + "'");

				objCommonFormatFunctions = null;
			}

			if (dataRows.Length > 0)
			{
				dataRow = dataRows[0];
			}

			return dataRow;
		}     
	 
		/// <summary>
		/// Returns the DataRow[] with the matching id.
		/// </summary>  
		public DataRow[] FindByModuleID(DataTable dataTable, int id)
		{
			currentDataTable = dataTable;
			DataRow[] dataRows = FindByModuleID(id);
			return dataRows;
		}

		/// <summary>
		/// Returns the DataRow[] with the matching id.
		/// </summary>  
		public DataRow[] FindByModuleID(int id)
		{
			// On an empty cache, only this module's rows are loaded.
			if (currentDataTable == null)
			{
				currentDataTable = LoadByModule(id);
			}

			// Returns all matching rows, never null; zero matches gives an empty array.
			DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_MODULEID + ", 'System.Int32') = " + id);

			return dataRows;
		}

	} 
}
