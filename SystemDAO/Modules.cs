/*
 * Loads MODULE rows through easySuiteSQLDAO_Handler, selecting thirteen columns named by the field
 * constants: all rows, rows for one id or rows for one exact name. Each load returns its DataTable
 * and also stores it as the cache that the Find methods filter in memory with DataTable.Select.
 * Lookups by id or name return the first matching row or null; lookups by active flag or module
 * pack return every match as an array. Loads by id or name also record their result in
 * partialDataTable, which FindByModulePack checks; searches by id, name or active flag use the
 * narrowed cache as it is.
 */
using System;
using System.Data;
using System.Data.OleDb;

using QuanoLix.easySuite.CommonFunctions;

namespace QuanoLix.easySuite.SystemDAO
{
    /// <summary>
    /// Reads modules from the system database; the last table loaded or passed in is kept in
    /// currentDataTable and reused by every Find overload; FindByModulePack reloads it when it
    /// came from a load by id or name.
    /// </summary>
    public class Modules
    {
        #region private class members
        #region string constants
        /// <summary>
        /// These constants feed both the SQL text and the Select filters, so a column renamed here
        /// changes the query and the in-memory searches together.
        /// </summary>
        public readonly string TABLE_NAME = "MODULE";
        public readonly string PLURAL_TABLE_NAME = "MODULES";
        public readonly string FIELD_MODULEID = "MODULEID";
        public readonly string FIELD_MODULEPACKID = "MODULEPACKID";
        public readonly string FIELD_MODULENAME = "MODULENAME";
        public readonly string FIELD_MODULEDESCRIPTION = "MODULEDESCRIPTION";
        public readonly string FIELD_MODULEIMAGEINDEXVALUE = "MODULEIMAGEINDEXVALUE";
        public readonly string FIELD_MODULESHORTCUT = "MODULESHORTCUT";
        public readonly string FIELD_MODULECOMPONENTNAME = "MODULECOMPONENTNAME";
        public readonly string FIELD_MODULESEQUENCE = "MODULESEQUENCE";
        public readonly string FIELD_MODULETRIALFILENAME = "MODULETRIALFILENAME";
        public readonly string FIELD_MODULEVERSION = "MODULEVERSION";
        public readonly string FIELD_MODULEBUILD = "MODULEBUILD";
        public readonly string FIELD_MODULEISINCLUDED = "MODULEISINCLUDED";
        public readonly string FIELD_MODULEISACTIVE = "MODULEISACTIVE";
        #endregion

        #region misc class members
        /// <summary>
        /// Public cache shared by all loads and finds. Every Load replaces it, and so does every
        /// Find overload that takes a DataTable.
        /// </summary>
        public System.Data.DataTable currentDataTable;

        /// <summary>
        /// Set only by Load(int) and Load(string), to the same object they put in currentDataTable,
        /// so FindByModulePack can tell by reference whether the cache is still that narrowed
        /// result. Load() does not clear it; the new full table is a different object, so the
        /// reference check no longer matches.
        /// </summary>
        private System.Data.DataTable partialDataTable;
        #endregion

        #endregion
        #region public class members
        #region functional areas methods
        public System.Data.DataTable Load()
        {
            easySuiteSQLDAO_Handler currentSQLHander = new easySuiteSQLDAO_Handler();

            string currentSQLScript;
            // All rows: the handler's select keyword, the thirteen columns joined by its field
            // delimiter, then its from keyword and MODULE, with no WHERE clause.
            currentSQLScript = currentSQLHander.SQLSCRIPT_SELECT + FIELD_MODULEID + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEPACKID + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULENAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEDESCRIPTION + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEIMAGEINDEXVALUE + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULESHORTCUT + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULECOMPONENTNAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULESEQUENCE + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULETRIALFILENAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEVERSION + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEBUILD + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEISINCLUDED + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEISACTIVE + " " +
                                currentSQLHander.SQLSCRIPT_FROM + TABLE_NAME;

            System.Data.DataTable currentDataTable = currentSQLHander.GetSystemDataTable(currentSQLScript, TABLE_NAME);
            // The table is named TABLE_NAME whatever name the handler returned it with.
            currentDataTable.TableName = TABLE_NAME;

            currentSQLHander = null;

            this.currentDataTable = currentDataTable;

            return currentDataTable;
        }

        /// <summary>
        /// The id is appended as an int, so id 9 ends the query with "MODULEID = 9"; zero matching
        /// rows give an empty table, which still becomes the cache.
        /// </summary>
        public System.Data.DataTable Load(int id)
        {
            easySuiteSQLDAO_Handler currentSQLHander = new easySuiteSQLDAO_Handler();

            string currentSQLScript;
            currentSQLScript = currentSQLHander.SQLSCRIPT_SELECT + FIELD_MODULEID + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEPACKID + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULENAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEDESCRIPTION + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEIMAGEINDEXVALUE + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULESHORTCUT + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULECOMPONENTNAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULESEQUENCE + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULETRIALFILENAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEVERSION + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEBUILD + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEISINCLUDED + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEISACTIVE + " " +
                                currentSQLHander.SQLSCRIPT_FROM + TABLE_NAME + " " +
                                currentSQLHander.SQLSCRIPT_WHERE + FIELD_MODULEID + " = " + id;

            System.Data.DataTable currentDataTable = currentSQLHander.GetSystemDataTable(currentSQLScript, TABLE_NAME);

            currentSQLHander = null;

            this.currentDataTable = currentDataTable;
            // Marking the result as partial makes the next FindByModulePack reload the full table
            // rather than search this one, which holds only the module with this id.
            this.partialDataTable = currentDataTable;

            return currentDataTable;
        }

        public System.Data.DataTable Load(string name)
        {
            easySuiteSQLDAO_Handler currentSQLHander = new easySuiteSQLDAO_Handler();

            string currentSQLScript;
            // Null becomes an empty string and each single quote is doubled, so Bob's Tools is
            // sent as 'Bob''s Tools' and the WHERE clause keeps one literal.
            currentSQLScript = currentSQLHander.SQLSCRIPT_SELECT + FIELD_MODULEID + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEPACKID + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULENAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEDESCRIPTION + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEIMAGEINDEXVALUE + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULESHORTCUT + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULECOMPONENTNAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULESEQUENCE + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULETRIALFILENAME + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEVERSION + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEBUILD + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEISINCLUDED + currentSQLHander.SQLSCRIPT_FIELDDELIMITER +
                                                                   FIELD_MODULEISACTIVE + " " +
                                currentSQLHander.SQLSCRIPT_FROM + TABLE_NAME + " " +
                                currentSQLHander.SQLSCRIPT_WHERE + FIELD_MODULENAME + " = " + "'" + (name ?? string.Empty).Replace("'", "''") + "'";

            System.Data.DataTable currentDataTable = currentSQLHander.GetSystemDataTable(currentSQLScript, TABLE_NAME);

            currentSQLHander = null;

            this.currentDataTable = currentDataTable;
            // As with the id load, the result is marked partial so a pack lookup does not search
            // this narrowed table.
            this.partialDataTable = currentDataTable;

            return currentDataTable;
        }
        #endregion

        #region find methods
        /// <summary>
        /// The given table becomes the cache; a null table makes Find(int) load every row from the
        /// database.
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
            // Convert to Int32 compares numbers whatever the column's stored type; id 5 gives
            // "Convert(MODULEID, 'System.Int32') = 5", and only the first of several matches is
            // returned.
            resultDataRows = this.currentDataTable.Select("Convert(" + FIELD_MODULEID + ", 'System.Int32') = " + id);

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

        /// <summary>
        /// Returns the first row matching the name, or null when neither filter matches.
        /// </summary>
        public System.Data.DataRow Find(string name)
        {
            System.Data.DataRow currentDataRow = null;

            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            System.Data.DataRow[] resultDataRows;
            // Single quotes in the name are doubled so it stays one filter literal.
            resultDataRows = this.currentDataTable.Select(FIELD_MODULENAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");

            // With no match on the quoted name, the search is repeated with the text that
            // CommonFormatFunctions.FormatStringForSave returns for the name, and either result is
            // used.
            if (resultDataRows.Length == 0)
            {
                CommonFormatFunctions currentCommonFormatFunctions = new CommonFormatFunctions();
                resultDataRows = this.currentDataTable.Select(FIELD_MODULENAME + " = '" + currentCommonFormatFunctions.FormatStringForSave(name) + "'");
                currentCommonFormatFunctions = null;
            }

            if (resultDataRows.Length > 0)
            {
                currentDataRow = resultDataRows[0];
            }

            return currentDataRow;
        }

        /// <summary>
        /// Makes the given table the cache, then returns its rows with the requested active flag.
        /// </summary>
        public System.Data.DataRow[] Find(DataTable dataTable, bool isActive)
        {
            currentDataTable = dataTable;
            System.Data.DataRow[] isActiveResults = Find(isActive);
            return isActiveResults;
        }

        public System.Data.DataRow[] Find(bool isActive)
        {
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            string selectExpression;
            // bool.ToString yields True or False, so the filter reads e.g.
            // "Convert(MODULEISACTIVE, 'System.Boolean') = True"; an empty array, not null, comes
            // back when nothing matches.
            selectExpression = "Convert(" + FIELD_MODULEISACTIVE + ", 'System.Boolean') = " + isActive;

            System.Data.DataRow[] isActiveResults;
            isActiveResults = currentDataTable.Select(selectExpression);

            return isActiveResults;
        }

        /// <summary>
        /// The given table replaces the cache first. If it is the very object a load by id or name
        /// stored, or null, the next call discards it and loads the full table.
        /// </summary>
        public System.Data.DataRow[] FindByModulePack(DataTable dataTable, int modulepackid)
        {
            currentDataTable = dataTable;
            System.Data.DataRow[] moudlepackResults = FindByModulePack(modulepackid);
            return moudlepackResults;
        }

        /// <summary>
        /// Returns every module row whose pack ID equals modulepackid, as an array that is empty
        /// when none match.
        /// </summary>
        public System.Data.DataRow[] FindByModulePack(int modulepackid)
        {
            // The check compares references, so only the exact table a load by id or name stored
            // triggers a reload. A copy of it, or another narrowed table passed in by a caller, is
            // searched as it is.
            if (currentDataTable == null || currentDataTable == partialDataTable)
            {
                // A table cached from a load by id or name holds at most those rows, so the full
                // table is loaded instead.
                currentDataTable = Load();
            }

            System.Data.DataRow[] modulepackidResults;
            // Pack 2 gives "Convert(MODULEPACKID, 'System.Int32') = 2", a numeric match whatever
            // type the column was read as.
            modulepackidResults = this.currentDataTable.Select("Convert(" + FIELD_MODULEPACKID + ", 'System.Int32') = " + modulepackid);

            return modulepackidResults;
        }
        #endregion
        #endregion
    }
}
