/*
 * Reads rows of the WEBSITEURL table through easySuiteUpgradeDAO_Handler, which runs SQL assembled
 * from its keyword fragments, and looks up single rows by id or name. Each Load overload replaces
 * currentDataTable with the fetched table. Each Find searches currentDataTable in memory, and
 * fetches the whole table first only if none is held. Calling a filtered Load before Find
 * therefore narrows what Find can return.
 */
using System.Data;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class WebsiteURLs
    {
        /// <summary>
        /// Shared by Load and Find: the last table loaded or passed in, null until one of them sets
        /// it.
        /// </summary>
        public DataTable currentDataTable;

        public readonly string TABLE_NAME = "WEBSITEURL";
        public readonly string PLURAL_TABLE_NAME = "WEBSITEURLS";

        public readonly string FIELD_WEBSITEURLID = "WEBSITEURLID";
        public readonly string FIELD_WEBSITEURLNAME = "WEBSITEURLNAME";
        public readonly string FIELD_WEBSITEURLVALUE = "WEBSITEURLVALUE";

        public WebsiteURLs()
        {

        }

        public DataTable Load()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = "";
            // The three field names are joined with the handler's delimiter, giving a column list
            // followed by FROM WEBSITEURL with no filter.
            SQLScript += handler.SQLSCRIPT_SELECT + FIELD_WEBSITEURLID + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLNAME + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLVALUE + " " + handler.SQLSCRIPT_FROM + TABLE_NAME;

            DataTable dataTable = handler.GetSystemDataTable(SQLScript, TABLE_NAME);
            // Only this overload sets TableName itself; the filtered loads keep whatever name the
            // handler returns.
            dataTable.TableName = TABLE_NAME;
            currentDataTable = dataTable;
            // AcceptChanges marks the fetched rows Unchanged, so later edits register as
            // modifications, not additions.
            currentDataTable.AcceptChanges();

            handler = null;

            return dataTable;
        }

        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = "";
            // The int is appended as is, so an id of 5 ends the script with WEBSITEURLID = 5.
            SQLScript += handler.SQLSCRIPT_SELECT + FIELD_WEBSITEURLID + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLNAME + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLVALUE + " " + handler.SQLSCRIPT_FROM + TABLE_NAME + " " + handler.SQLSCRIPT_WHERE + FIELD_WEBSITEURLID + " = " + id;

            DataTable dataTable = handler.GetSystemDataTable(SQLScript, TABLE_NAME);
            currentDataTable = dataTable;
            currentDataTable.AcceptChanges();

            handler = null;

            return dataTable;
        }


        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = "";
            // Single quotes are doubled, so the name O'Hara is sent as 'O''Hara'. A null name
            // becomes an empty string and matches only empty names.
            SQLScript += handler.SQLSCRIPT_SELECT + FIELD_WEBSITEURLID + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLNAME + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_WEBSITEURLVALUE + " " + handler.SQLSCRIPT_FROM + TABLE_NAME + " " + handler.SQLSCRIPT_WHERE + FIELD_WEBSITEURLNAME + " = '" + (name ?? "").Replace("'", "''") + "'";

            DataTable dataTable = handler.GetSystemDataTable(SQLScript, TABLE_NAME);
            currentDataTable = dataTable;
            currentDataTable.AcceptChanges();

            handler = null;

            return dataTable;
        }

        public DataRow Find(DataTable dataTable, int id)
        {
            // The passed table stays held, so later Find calls without a table search it too.
            currentDataTable = dataTable;
            DataRow dataRow = Find(id);

            return dataRow;
        }

        public DataRow Find(int id)
        {
            DataRow dataRow = null;

            // Only when no table is held does this fetch all rows. A table loaded
            // earlier, full or filtered, is searched as is, so a row missing from it yields null.
            if (currentDataTable == null)
            {
                currentDataTable = this.Load();
            }


            if (currentDataTable.Columns.Contains(FIELD_WEBSITEURLID))
            {
                // Convert compares the column as an integer whatever type it holds. Only the first
                // match is returned, and null if the column is absent.
                DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_WEBSITEURLID + ", 'System.Int32') = " + id);
                if (dataRows.Length > 0)
                {
                    dataRow = dataRows[0];
                }
            }
            return dataRow;
        }

        public DataRow Find(DataTable dataTable, string name)
        {
            currentDataTable = dataTable;
            DataRow dataRow = Find(name);

            return dataRow;
        }

        public DataRow Find(string name)
        {
            DataRow dataRow = null;

            if (currentDataTable == null)
            {
                currentDataTable = this.Load();
            }

            if (currentDataTable != null)
            {
                if (currentDataTable.Columns.Contains(FIELD_WEBSITEURLNAME))
                {
                    // Quotes are doubled for the Select filter as in Load. The match follows the
                    // table's CaseSensitive setting, which is false by default.
                    DataRow[] dataRows = currentDataTable.Select(FIELD_WEBSITEURLNAME + " = '" + (name ?? "").Replace("'", "''") + "'");
                    if (dataRows != null)
                    {
                        if (dataRows.Length > 0)
                        {
                            dataRow = dataRows[0];
                        }
                    }
                }
            }
            return dataRow;
        }
    }
}
