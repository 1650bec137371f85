using System;
using System.Data;
using QuanoLix.easySuite.CommonFunctions;
using System.Windows.Forms;
using QuanoLix.easySuite.IOFunctions;

namespace QuanoLix.easySuite.SystemDAO
{
	/// <summary>
	/// Summary description for WebsiteURLs.
	/// </summary>
	public class WebsiteURLs
	{
		/// <summary>
		/// Database Constants
		/// </summary>

		public readonly string TABLE_NAME = "WEBSITEURL";
		public readonly string PLURAL_TABLE_NAME = "WEBSITEURLS";
		public readonly string FIELD_WEBSITEURLID = "WEBSITEURLID";
		public readonly string FIELD_WEBSITEURLNAME = "WEBSITEURLNAME";  
		public readonly string FIELD_WEBSITEURLVALUE = "WEBSITEURLVALUE";  

		/// <summary>
		/// Holds the table from the last Load or from the Find overloads that take a table; Find
		/// searches it rather than querying again.
		/// </summary>
		public DataTable currentDataTable;

		/// <summary>
		/// Object constructor.
		/// </summary>
		public WebsiteURLs()
		{
		}

		/// <summary>
		/// Returns the webiste URL list.
		/// </summary>        
		public DataTable Load()
		{ 
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_WEBSITEURLID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLNAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME;
			DataTable dataTable = objeasySuiteSQLDAO_Handler.GetSystemDataTable(strSqlCommand, TABLE_NAME);
			// Only the full-list load sets the table name; the filtered loads keep the name the
			// handler returns.
			dataTable.TableName = TABLE_NAME;

			objeasySuiteSQLDAO_Handler = null;

			currentDataTable = dataTable;
			return dataTable;
		}

		/// <summary>
		/// Returns the webiste URL.
		/// </summary>   
		public DataTable Load(int id)
		{ 
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			// The id is an int, so it is appended to the WHERE clause as a bare number.
			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_WEBSITEURLID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLNAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_WHERE + FIELD_WEBSITEURLID + " = " + id;
			DataTable dataTable = objeasySuiteSQLDAO_Handler.GetSystemDataTable(strSqlCommand, TABLE_NAME);

			objeasySuiteSQLDAO_Handler = null;

			currentDataTable = dataTable;
			return dataTable;
		}   

		/// <summary>
		/// Returns the webiste URL.
		/// </summary>   
		public DataTable Load(string name)
		{ 
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			// Quotes are doubled so a name like Bob's Site stays one SQL literal; a null name
			// gives an empty literal.
			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_WEBSITEURLID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLNAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_WHERE + FIELD_WEBSITEURLNAME + " = '" + (name == null ? null : name.Replace("'", "''")) + "'";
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
            
			// The full list is loaded here, and that table stays cached for every later Find.
			if (currentDataTable == null)
			{
				currentDataTable = Load();
			}

			// The Convert makes the comparison numeric whatever type the id column arrived as.
			DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_WEBSITEURLID + ", 'System.Int32') = " + id);

			if (dataRows.Length > 0)
			{
				// Ids should be unique; with duplicates, the first row wins.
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

			// Loads the full list, which then remains the cached table.
			if (currentDataTable == null)
			{
				currentDataTable = Load();
			}

			// The first attempt matches the name exactly as given.
			DataRow[] dataRows = currentDataTable.Select(FIELD_WEBSITEURLNAME + " = '" + (name == null ? null : name.Replace("'", "''")) + "'");

			// Retries with the saved form of the name from FormatStringForSave before giving up
			// and returning null.
			if (dataRows.Length == 0) 
			{
				CommonFormatFunctions objCommonFormatFunctions = new CommonFormatFunctions();

				dataRows = currentDataTable.Select(FIELD_WEBSITEURLNAME + " = '" + objCommonFormatFunctions.FormatStringForSave(name) + "'");

				objCommonFormatFunctions = null;
			}

			if (dataRows.Length > 0)
			{
				dataRow = dataRows[0];
			}

			return dataRow;
		}      

	}
}
