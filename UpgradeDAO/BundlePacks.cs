/*
 * Reads bundle-pack rows into an in-memory DataTable and looks rows up in it. The Load overloads
 * build one SELECT from getMainSelectScript, optionally add a WHERE filter on id or name, and
 * fetch the result through easySuiteUpgradeDAO_Handler. Each Load stores its table in
 * currentDataTable. The Find overloads then filter that table with DataTable expressions, not SQL.
 * A Find that runs while no table is held first loads every bundle pack, so the order of calls
 * decides which rows a Find can see.
 */
using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;
using QuanoLix.easySuite.Controllers.IOFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class BundlePacks
    {
        /// <summary>
        /// Shared state for the whole class. Every Load replaces it, and so does every Find
        /// overload that takes a DataTable. The parameterless Find methods read it, and fill it
        /// with all rows when it is null.
        /// </summary>
        public DataTable currentDataTable;
        /// <summary>
        /// Used both as the FROM target in the SQL and as the TableName given to each returned
        /// DataTable.
        /// </summary>
        public readonly String TABLE_NAME = "BUNDLEPACK";
        public readonly String PLURAL_TABLE_NAME = "BUNDLEPACKS";
        /// <summary>
        /// These column names appear in the SQL select list and in the DataTable filter
        /// expressions, so renaming one changes both.
        /// </summary>
        public readonly String FIELD_BUNDLEPACKID = "BUNDLEPACKID";
        public readonly String FIELD_BUNDLEPACKNAME = "BUNDLEPACKNAME";
        public readonly String FIELD_BUNDLEPACKIMAGEINDEXVALUE = "BUNDLEPACKIMAGEINDEXVALUE";
        public readonly String FIELD_BUNDLEPACKSHORTCUT = "BUNDLEPACKSHORTCUT";
        public readonly String FIELD_BUNDLEPACKISINCLUDED = "BUNDLEPACKISINCLUDED";
        public readonly String FIELD_BUNDLEPACKISACTIVE = "BUNDLEPACKISACTIVE";
        public readonly String FIELD_BUNDLEPACKLICENSEFORMAT_STANDARD = "BUNDLEPACKLICENSEFORMAT_STANDARD";
        public readonly String FIELD_BUNDLEPACKLICENSEFORMAT_EDITIONUPGRADE = "BUNDLEPACKLICENSEFORMAT_EDITIONUPGRADE";
        public readonly String FIELD_BUNDLEPACKLICENSEFORMAT_PRO = "BUNDLEPACKLICENSEFORMAT_PRO";
        public readonly String FIELD_BUNDLEPACKCONFIRMATIONCODEFORMAT_STANDARD = "BUNDLEPACKCONFIRMATIONCODEFORMAT_STANDARD";
        public readonly String FIELD_BUNDLEPACKCONFIRMATIONCODEFORMAT_EDITIONUPGRADE = "BUNDLEPACKCONFIRMATIONCODEFORMAT_EDITIONUPGRADE";
        public readonly String FIELD_BUNDLEPACKCONFIRMATIONCODEFORMAT_PRO = "BUNDLEPACKCONFIRMATIONCODEFORMAT_PRO";

        public BundlePacks()
        {
            // Constructor
        }

        #region Main Data Table Functions

        public DataTable Load()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string sqlCommand;
            sqlCommand = getMainSelectScript();

            DataTable currentDataTable;
            currentDataTable = handler.GetSystemDataTable(sqlCommand, TABLE_NAME);
            // Set after the fetch so the table is named TABLE_NAME whatever name the handler gave
            // it.
            currentDataTable.TableName = TABLE_NAME;

            this.currentDataTable = currentDataTable;
            // Marks every fetched row Unchanged, so any later edit to a row shows as Modified
            // rather than Added.
            this.currentDataTable.AcceptChanges();

            handler = null;

            return currentDataTable;
        }

        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string sqlCommand;
            sqlCommand = getMainSelectScript();
            // id is an int, so only digits are appended; for example, id 7 adds "BUNDLEPACKID = 7"
            // after the handler's WHERE token.
            sqlCommand = sqlCommand + handler.SQLSCRIPT_WHERE + 
                        FIELD_BUNDLEPACKID + " = " + id.ToString();

            DataTable currentDataTable;
            currentDataTable = handler.GetSystemDataTable(sqlCommand, TABLE_NAME);
            currentDataTable.TableName = TABLE_NAME;

            this.currentDataTable = currentDataTable;
            this.currentDataTable.AcceptChanges();

            handler = null;

            return currentDataTable;
        }

        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string sqlCommand;
            sqlCommand = getMainSelectScript();
            sqlCommand = sqlCommand + handler.SQLSCRIPT_WHERE +
                        FIELD_BUNDLEPACKNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'";

            DataTable currentDataTable;
            currentDataTable = handler.GetSystemDataTable(sqlCommand, TABLE_NAME);
            currentDataTable.TableName = TABLE_NAME;

            this.currentDataTable = currentDataTable;
            this.currentDataTable.AcceptChanges();

            handler = null;

            return currentDataTable;
        }

        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string sqlCommand;
            // Selects the twelve bundle-pack columns in a fixed order. The last column is followed
            // by a space instead of a delimiter, and the trailing space after the table name lets
            // callers append a WHERE clause directly.
            sqlCommand = handler.SQLSCRIPT_SELECT +
                         FIELD_BUNDLEPACKID + handler.SQLSCRIPT_FIELDDELIMITER +
                         FIELD_BUNDLEPACKNAME + handler.SQLSCRIPT_FIELDDELIMITER + 
                         FIELD_BUNDLEPACKSHORTCUT + handler.SQLSCRIPT_FIELDDELIMITER + 
                         FIELD_BUNDLEPACKIMAGEINDEXVALUE + handler.SQLSCRIPT_FIELDDELIMITER + 
                         FIELD_BUNDLEPACKISINCLUDED + handler.SQLSCRIPT_FIELDDELIMITER + 
                         FIELD_BUNDLEPACKISACTIVE + handler.SQLSCRIPT_FIELDDELIMITER +
                         FIELD_BUNDLEPACKLICENSEFORMAT_STANDARD + handler.SQLSCRIPT_FIELDDELIMITER +
                         FIELD_BUNDLEPACKLICENSEFORMAT_EDITIONUPGRADE + handler.SQLSCRIPT_FIELDDELIMITER +
                         FIELD_BUNDLEPACKLICENSEFORMAT_PRO + handler.SQLSCRIPT_FIELDDELIMITER +
                         FIELD_BUNDLEPACKCONFIRMATIONCODEFORMAT_STANDARD + handler.SQLSCRIPT_FIELDDELIMITER +
                         FIELD_BUNDLEPACKCONFIRMATIONCODEFORMAT_EDITIONUPGRADE + handler.SQLSCRIPT_FIELDDELIMITER +
                         FIELD_BUNDLEPACKCONFIRMATIONCODEFORMAT_PRO + " " +
                         handler.SQLSCRIPT_FROM + TABLE_NAME + " ";

            handler = null;

            return sqlCommand;
        }
        #endregion

        #region Find Functions

        /// <summary>
        /// Replaces the held table with the one passed in before searching, and that table stays
        /// current after the call.
        /// </summary>
        public DataRow Find(DataTable dataTable, int id)
        {
            this.currentDataTable = dataTable;
            DataRow row = Find(id);
            return row;
        }

        /// <summary>
        /// Returns the first row whose id matches, or null. When no table is loaded yet, all bundle
        /// packs are loaded and become the current table.
        /// </summary>
        public DataRow Find(int id)
        {
            DataRow row = null;

            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            if (this.currentDataTable.Columns.Contains(FIELD_BUNDLEPACKID))
            {
                DataRow[] rows;
                // The Convert wrapper lets the match work even when the id column holds strings or
                // another numeric type. Only the first matching row is returned.
                rows = this.currentDataTable.Select("Convert(" + FIELD_BUNDLEPACKID + ", 'System.Int32') = " + id);
                if (rows.Length > 0)
                {
                    row = rows[0];
                }
            }

            return row; ;
        }

        public DataRow Find(DataTable dataTable, string name)
        {
            this.currentDataTable = dataTable;
            DataRow row = Find(name);
            return row;
        }

        public DataRow Find(string name)
        {
            DataRow row = null;

            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            if (this.currentDataTable.Columns.Contains(FIELD_BUNDLEPACKNAME))
            {
                DataRow[] rows;
                // Uses the same quote doubling as Load(string). The match follows the DataTable's
                // CaseSensitive setting, which is false by default.
                rows = this.currentDataTable.Select(FIELD_BUNDLEPACKNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");
                if (rows.Length > 0)
                {
                    row = rows[0];
                }
            }

            return row; ;
        }

        public DataRow[] Find(DataTable dataTable, Boolean isActive)
        {
            this.currentDataTable = dataTable;
            DataRow[] dataRowArray = Find(isActive);
            return dataRowArray;
        }

        public DataRow[] Find(Boolean isActive)
        {
            // Stays null when the active column is missing, so callers get null here rather than
            // an empty array.
            DataRow[] dataRowArray = null;

            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            // bool.ToString yields True or False, which the expression parser reads as boolean
            // literals, giving for example "Convert(BUNDLEPACKISACTIVE, 'System.Boolean') = True".
            string sqlString = "Convert(" + FIELD_BUNDLEPACKISACTIVE + ", 'System.Boolean') = " + isActive.ToString();

            if (this.currentDataTable.Columns.Contains(FIELD_BUNDLEPACKISACTIVE))
            {
                dataRowArray = this.currentDataTable.Select(sqlString);
            }

            return dataRowArray; ;
        }
        #endregion
    }
}
