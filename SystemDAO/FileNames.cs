using System;
using System.Data;
using QuanoLix.easySuite.CommonFunctions;
using System.Windows.Forms;
using QuanoLix.easySuite.IOFunctions;

namespace QuanoLix.easySuite.SystemDAO
{
	/// <summary>
	/// Summary description for FileName.
	/// </summary>
	public class FileNames
	{

		/// <summary>
		/// Database Constants
		/// </summary>

		public  readonly string TABLE_NAME = "FILENAME";
		public  readonly string PLURAL_TABLE_NAME = "FILENAMES";
		public  readonly string FIELD_FILENAMEID = "FILENAMEID";
		public  readonly string FIELD_FILENAMENAME = "NAME";  
		public  readonly string FIELD_FILENAMEVALUE = "VALUE";  

		/// <summary>
		/// Holds the table from the last Load or from the Find overloads that take a table; each
		/// later Find searches this table rather than the database.
		/// </summary>
		public DataTable currentDataTable;

		/// <summary>
		/// Object constructor.
		/// </summary>
		public FileNames()
		{
		}

		/// <summary>
		/// Returns the file name list.
		/// </summary>        
		public DataTable Load()
		{ 
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			// The query lists the three columns by name, so the returned DataTable has only these
			// columns.
			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_FILENAMEID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMENAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMEVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME;
			DataTable dataTable = objeasySuiteSQLDAO_Handler.GetSystemDataTable(strSqlCommand, TABLE_NAME);
			// Only this overload renames the table; the id and name overloads leave whatever name
			// the handler gave it.
			dataTable.TableName = TABLE_NAME;

			objeasySuiteSQLDAO_Handler = null;

			currentDataTable = dataTable;
			return dataTable;
		}

		/// <summary>
		/// Returns the file name.
		/// </summary>   
		public DataTable Load(int id)
		{ 
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			// The id is an int, so it can be appended to the WHERE clause directly as a number.
			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_FILENAMEID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMENAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMEVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_WHERE + FIELD_FILENAMEID + " = " + id;
			DataTable dataTable = objeasySuiteSQLDAO_Handler.GetSystemDataTable(strSqlCommand, TABLE_NAME);

			objeasySuiteSQLDAO_Handler = null;

			currentDataTable = dataTable;
			return dataTable;
		}   

		/// <summary>
		/// Returns the file name.
		/// </summary>   
		public DataTable Load(string name)
		{ 
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();

			// Single quotes are doubled so a name such as O'Neil stays inside the SQL string
			// literal; a null name becomes an empty literal.
			string strSqlCommand = objeasySuiteSQLDAO_Handler.SQLSCRIPT_SELECT + FIELD_FILENAMEID + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMENAME + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMEVALUE + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME + " " + objeasySuiteSQLDAO_Handler.SQLSCRIPT_WHERE + FIELD_FILENAMENAME + " = '" + (name == null ? null : name.Replace("'", "''")) + "'";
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
            
			// With no cached table, the whole list is loaded; that table then stays cached for
			// later Find calls, including calls with other ids.
			if (currentDataTable == null)
			{
				currentDataTable = Load();
			}

			// Convert to Int32 makes the filter compare numbers even when the column was read as
			// text or another numeric type.
			DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_FILENAMEID + ", 'System.Int32') = " + id);

			if (dataRows.Length > 0)
			{
				// Ids are expected to be unique; if several rows match, the first one is returned.
				dataRow = dataRows[0];
			}

			// Null when no row matches.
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
				// With no cached table, the whole list is loaded and then stays cached
				// for later lookups.
				currentDataTable = Load();
			}

			// Single quotes in the name are doubled for the filter expression, so the first attempt
			// matches the stored text exactly.
			DataRow[] dataRows = currentDataTable.Select(FIELD_FILENAMENAME + " = '" + (name == null ? null : name.Replace("'", "''")) + "'");

			// When the plain name finds nothing, a second attempt uses FormatStringForSave, so
			// names stored in their saved form are still found.
			if (dataRows.Length == 0) 
			{
				CommonFormatFunctions objCommonFormatFunctions = new CommonFormatFunctions();

				dataRows = currentDataTable.Select(FIELD_FILENAMENAME + " = '" + objCommonFormatFunctions.FormatStringForSave(name) + "'");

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
