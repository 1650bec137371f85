/*
 * Module rows are read from the system database through
 * easySuiteUpgradeDAO_Handler.GetSystemDataTable and kept in currentDataTable. Each Load overload
 * uses the same SELECT from getMainSelectScript, adds an optional WHERE clause, and replaces
 * currentDataTable with the result. The Find overloads filter that in-memory table with
 * DataTable.Select and do not query the database again. If the table is still null, they first
 * call Load() to fetch every module. The overloads that take a DataTable swap it in before
 * searching.
 */
using System;
using System.Data;
using QuanoLix.easySuite.DALController;
namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// Read-only access to application modules. Loads and lookups are offered, but no add, change
    /// or save.
    /// </summary>
    public class Modules
    {
        /// <summary>
        /// State shared by Load and Find. Whatever the last Load or Find(dataTable, ...) call
        /// stored here is what the next Find searches.
        /// </summary>
        public System.Data.DataTable currentDataTable;
        /// <summary>
        /// These names are used both in the SQL text and in the Select filters, so renaming one
        /// changes the query and the column lookup together.
        /// </summary>
        public readonly string TABLE_NAME = "MODULE";
        public readonly string PLURAL_TABLE_NAME = "MODULES";
        public readonly string FIELD_MODULEID = "MODULEID";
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

        public Modules()
        {
        }

        public System.Data.DataTable Load()
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = this.getMainSelectScript();
            System.Data.DataTable result = daoHandler.GetSystemDataTable(SQLScript, TABLE_NAME);
            // The loaded table is always named MODULE, whatever name the handler gave it.
            result.TableName = TABLE_NAME;
            this.currentDataTable = result;
            // Marks the freshly loaded rows as Unchanged, so later edits are the only pending
            // changes.
            this.currentDataTable.AcceptChanges();
            daoHandler = null;
            return result;
        }

        public System.Data.DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = this.getMainSelectScript();
            // id is an int, so it concatenates as a plain number.
            SQLScript = SQLScript + daoHandler.SQLSCRIPT_WHERE + this.FIELD_MODULEID + " = " + id;

            // This replaces currentDataTable with at most the matching rows. A later Find(id) for
            // a different id therefore searches only this subset and returns null.
            System.Data.DataTable result = daoHandler.GetSystemDataTable(SQLScript, TABLE_NAME);
            result.TableName = TABLE_NAME;
            this.currentDataTable = result;
            this.currentDataTable.AcceptChanges();
            daoHandler = null;
            return result;
        }

        public System.Data.DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = this.getMainSelectScript();
            // Single quotes are doubled for the SQL literal, and null is matched as an empty name.
            SQLScript = SQLScript + daoHandler.SQLSCRIPT_WHERE + this.FIELD_MODULENAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'";

            // This also replaces currentDataTable, which narrows what later Find calls can see.
            System.Data.DataTable result = daoHandler.GetSystemDataTable(SQLScript, TABLE_NAME);
            result.TableName = TABLE_NAME;
            this.currentDataTable = result;
            this.currentDataTable.AcceptChanges();
            daoHandler = null;
            return result;
        }

        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            // The column order here is the order of the returned columns. The table name is
            // bracketed, and the trailing space separates it from a WHERE clause that Load(int) or
            // Load(string) appends.
            string result = daoHandler.SQLSCRIPT_SELECT
                + this.FIELD_MODULEID + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULENAME + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULEDESCRIPTION + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULEIMAGEINDEXVALUE + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULESHORTCUT + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULECOMPONENTNAME + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULESEQUENCE + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULETRIALFILENAME + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULEVERSION + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULEBUILD + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULEISINCLUDED + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MODULEISACTIVE + " "
                + daoHandler.SQLSCRIPT_FROM + "[" + this.TABLE_NAME + "] ";

            daoHandler = null;
            return result;
        }

        public DataRow Find(
           DataTable dataTable,
           int id)
        {
            // A null dataTable here makes the following Find load all modules. A non-null table
            // stays in currentDataTable for later calls.
            this.currentDataTable = dataTable;
            DataRow result = this.Find(id);
            return result;
        }

        /// <summary>
        /// When no table is loaded, all modules are loaded. The instance then keeps that table
        /// for later lookups.
        /// </summary>
        public DataRow Find(
           int id)
        {
            DataRow dataRow = null;

            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            // If the table lacks MODULEID, for example a table passed in from elsewhere, the
            // lookup returns null without an error.
            if (this.currentDataTable.Columns.Contains(this.FIELD_MODULEID))
            {
                // Converting to Int32 makes the comparison independent of the column's stored
                // type.
                string filterExpression =
                    "Convert(" + this.FIELD_MODULEID + ", 'System.Int32') = "
                    + id;
                // For id 7 the filter is "Convert(MODULEID, 'System.Int32') = 7". Only the first
                // match is returned, so duplicate ids are never seen.
                DataRow[] dataRows = this.currentDataTable.Select(filterExpression);
                if (dataRows.Length > 0)
                {
                    dataRow = dataRows[0];
                }
            }
            return dataRow;
        }

        public DataRow Find(
            DataTable dataTable,
            string name)
        {
            this.currentDataTable = dataTable;
            DataRow result = this.Find(name);
            return result;
        }

        /// <summary>
        /// When no table is loaded, all modules are loaded. The first match is
        /// returned, or null when nothing matches.
        /// </summary>
        public DataRow Find(
            string name)
        {
            DataRow dataRow = null;

            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            if (this.currentDataTable.Columns.Contains(this.FIELD_MODULENAME))
            {
                // Quotes are doubled, so O'Neil becomes MODULENAME = 'O''Neil'. A null name is
                // searched as an empty string. The comparison follows the table's CaseSensitive
                // setting.
                DataRow[] dataRows = this.currentDataTable.Select(this.FIELD_MODULENAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");
                if (dataRows.Length > 0)
                {
                    dataRow = dataRows[0];
                }
            }
            return dataRow;
        }

        public DataRow[] Find(
            DataTable dataTable,
            bool isActive)
        {
            // As with the other overloads, the given table replaces currentDataTable, and null
            // forces a full load.
            this.currentDataTable = dataTable;
            DataRow[] result = this.Find(isActive);
            return result;
        }

        /// <summary>
        /// Loads all modules when needed. Returns null, not an empty array, when the active flag
        /// column is absent.
        /// </summary>
        public DataRow[] Find(
            bool isActive)
        {
            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            // bool.ToString yields True or False, which the DataTable expression parser reads as a
            // boolean literal. For example, isActive true gives "Convert(MODULEISACTIVE,
            // 'System.Boolean') = True". The string is built before the column check but used only
            // if the column exists.
            string filterExpression = "Convert(" + this.FIELD_MODULEISACTIVE + ", 'System.Boolean') = " + isActive;
            DataRow[] dataRows = null;

            if (this.currentDataTable.Columns.Contains(this.FIELD_MODULEISACTIVE))
            {
                // Select returns every matching row. The array is empty when none match, unlike
                // the single-row Find overloads, which return null.
                dataRows = this.currentDataTable.Select(filterExpression);
            }

            return dataRows;
        }
    }
}
