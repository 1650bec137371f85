/*
 * Reads the BUNDLEPACK table through easySuiteSQLDAO_Handler and answers lookups against an
 * in-memory copy. Each Load overload builds a SELECT of the same five columns from the field
 * constants, optionally narrowed by id or name, and stores the resulting DataTable in
 * currentDataTable before returning it. Every Find overload filters whatever table is in
 * currentDataTable with DataTable.Select, and loads the whole table first when that field is null.
 * Loads by id or name also overwrite the cache, so a later Find sees only the rows those loads
 * returned.
 */
using System;
using System.Data;
using System.Data.OleDb;

using QuanoLix.easySuite.CommonFunctions;

namespace QuanoLix.easySuite.SystemDAO
{
    public class BundlePacks
    {
        #region private class members
        #region string constants
        /// <summary>
        /// The SQL text and every Select filter are built from these table and column names, so
        /// renaming a column here changes both the query and the filters.
        /// </summary>
        public readonly string TABLE_NAME = "BUNDLEPACK";
        public readonly string PLURAL_TABLE_NAME = "BUNDLEPACKS";
        public readonly string FIELD_BUNDLEPACKID = "BUNDLEPACKID";
        public readonly string FIELD_BUNDLEPACKNAME = "BUNDLEPACKNAME";
        public readonly string FIELD_BUNDLEPACKIMAGEINDEXVALUE = "BUNDLEPACKIMAGEINDEXVALUE";
        public readonly string FIELD_BUNDLEPACKSHORTCUT = "BUNDLEPACKSHORTCUT";
        public readonly string FIELD_BUNDLEPACKISACTIVE = "BUNDLEPACKISACTIVE";
        #endregion

        #region misc class members
        /// <summary>
        /// Public cache shared by all Load and Find methods. It is null until the first load or
        /// assignment, and every Load, and every Find overload taking a DataTable, replaces it
        /// wholesale.
        /// </summary>
        public System.Data.DataTable currentDataTable;
        #endregion

        #endregion
        #region public class members
        #region functional areas methods
        /// <summary>
        /// The query is the handler's select keyword, the five column names joined by its field
        /// delimiter, then its from keyword and BUNDLEPACK, with no WHERE clause, so every row is
        /// read.
        /// </summary>
        public System.Data.DataTable Load()
        {
            easySuiteSQLDAO_Handler currentSQLHander = new easySuiteSQLDAO_Handler();

            string currentSQLScript;
            currentSQLScript = currentSQLHander.SQLSCRIPT_SELECT + FIELD_BUNDLEPACKID + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKNAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKSHORTCUT + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKIMAGEINDEXVALUE + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKISACTIVE + " " +
                                currentSQLHander.SQLSCRIPT_FROM + TABLE_NAME;

            System.Data.DataTable currentDataTable = currentSQLHander.GetSystemDataTable(currentSQLScript, TABLE_NAME);
            currentDataTable.TableName = TABLE_NAME;

            currentSQLHander = null;

            // Keeping the full table here lets later Find calls search it without another database
            // read.
            this.currentDataTable = currentDataTable;

            return currentDataTable;
        }

        /// <summary>
        /// Filters in SQL on the ID column; because id is an int, its text is only digits and an
        /// optional minus sign, so id 12 ends the query with "BUNDLEPACKID = 12".
        /// </summary>
        public System.Data.DataTable Load(int id)
        {
            easySuiteSQLDAO_Handler currentSQLHander = new easySuiteSQLDAO_Handler();

            string currentSQLScript;
            currentSQLScript = currentSQLHander.SQLSCRIPT_SELECT + FIELD_BUNDLEPACKID + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKNAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKSHORTCUT + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKIMAGEINDEXVALUE + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKISACTIVE + " " +
                                currentSQLHander.SQLSCRIPT_FROM + TABLE_NAME + " " +
                                currentSQLHander.SQLSCRIPT_WHERE + FIELD_BUNDLEPACKID + " = " + id;

            System.Data.DataTable currentDataTable = currentSQLHander.GetSystemDataTable(currentSQLScript, TABLE_NAME);

            currentSQLHander = null;

            // From here on the cache holds only this id's rows, so Find(int) for another id
            // returns null until Load() runs or a table is passed in.
            this.currentDataTable = currentDataTable;

            return currentDataTable;
        }

        /// <summary>
        /// Null becomes an empty string and each single quote is doubled, so O'Hara is sent as
        /// 'O''Hara' and stays one SQL string literal; the match is on the exact name.
        /// </summary>
        public System.Data.DataTable Load(string name)
        {
            easySuiteSQLDAO_Handler currentSQLHander = new easySuiteSQLDAO_Handler();

            string currentSQLScript;
            currentSQLScript = currentSQLHander.SQLSCRIPT_SELECT + FIELD_BUNDLEPACKID + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKNAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKSHORTCUT + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKIMAGEINDEXVALUE + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_BUNDLEPACKISACTIVE + " " +
                                currentSQLHander.SQLSCRIPT_FROM + TABLE_NAME + " " +
                                currentSQLHander.SQLSCRIPT_WHERE + FIELD_BUNDLEPACKNAME + " = " + "'" + (name ?? string.Empty).Replace("'", "''") + "'";

            System.Data.DataTable currentDataTable = currentSQLHander.GetSystemDataTable(currentSQLScript, TABLE_NAME);

            currentSQLHander = null;

            this.currentDataTable = currentDataTable;

            return currentDataTable;
        }
        #endregion

        #region find methods
        /// <summary>
        /// Passing null here makes Find(int) load the full table from the database.
        /// </summary>
        public System.Data.DataRow Find(DataTable dataTable, int id)
        {
            currentDataTable = dataTable;
            System.Data.DataRow currentDataRow = Find(id);
            return currentDataRow;
        }

        public System.Data.DataRow Find(int id)
        {
            System.Data.DataRow currentDataRow = null;

            // Only with no cached table is the database read, and then the full table is loaded.
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            System.Data.DataRow[] resultDataRows;
            // Converting to Int32 makes the comparison numeric whatever type the column was read
            // as; id 7 gives "Convert(BUNDLEPACKID, 'System.Int32') = 7", and when several rows
            // match only the first is returned.
            resultDataRows = this.currentDataTable.Select("Convert(" + FIELD_BUNDLEPACKID + ", 'System.Int32') = " + id);

            if (resultDataRows.Length > 0)
            {
                currentDataRow = resultDataRows[0];
            }

            return currentDataRow;
        }

        public System.Data.DataRow Find(DataTable dataTable, string name)
        {
            currentDataTable = dataTable;
            System.Data.DataRow currentDataRow = Find(name);
            return currentDataRow;
        }

        public System.Data.DataRow Find(string name)
        {
            System.Data.DataRow currentDataRow = null;

            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            System.Data.DataRow[] resultDataRows;
            // Each single quote in the name is doubled so it stays one filter literal.
            resultDataRows = this.currentDataTable.Select(FIELD_BUNDLEPACKNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");

            // When the quoted name finds nothing, a second filter tries the text that
            // CommonFormatFunctions.FormatStringForSave returns for the name, and a row found
            // either way is returned.
            if (resultDataRows.Length == 0)
            {
                CommonFormatFunctions currentCommonFormatFunctions = new CommonFormatFunctions();
                resultDataRows = this.currentDataTable.Select(FIELD_BUNDLEPACKNAME + " = '" + currentCommonFormatFunctions.FormatStringForSave(name) + "'");
                currentCommonFormatFunctions = null;
            }

            if (resultDataRows.Length > 0)
            {
                currentDataRow = resultDataRows[0];
            }

            return currentDataRow;
        }

        public System.Data.DataRow[] Find(DataTable dataTable, bool isActive)
        {
            currentDataTable = dataTable;
            System.Data.DataRow[] isActiveResults = Find(isActive);
            return isActiveResults;
        }

        /// <summary>
        /// Select returns an empty array when no row matches, so callers get an array, not null.
        /// </summary>
        public System.Data.DataRow[] Find(bool isActive)
        {
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            string selectExpression;
            // bool.ToString gives True or False, so the filter reads e.g.
            // "Convert(BUNDLEPACKISACTIVE, 'System.Boolean') = True".
            selectExpression = "Convert(" + FIELD_BUNDLEPACKISACTIVE + ", 'System.Boolean') = " + isActive;

            System.Data.DataRow[] isActiveResults;
            isActiveResults = currentDataTable.Select(selectExpression);

            return isActiveResults;
        }
        #endregion
        #endregion
    }
}
