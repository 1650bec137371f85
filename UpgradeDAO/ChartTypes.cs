/*
 * Reads chart types from the system database into a DataTable and looks rows up in it. Every Load
 * builds its own SELECT of the id, name and description columns, runs it through
 * easySuiteUpgradeDAO_Handler and keeps the result in currentDataTable. The Find overloads then
 * search that table, and load all chart types themselves when it is still null. Only reading is
 * offered: nothing here adds, changes or saves a row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using QuanoLix.easySuite.UpgradeDAO;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class ChartTypes
    {
        /// <summary>
        /// Working table searched by Find. Each Load replaces it, and so does each Find overload
        /// that takes a DataTable.
        /// </summary>
        public DataTable currentDataTable;
        public readonly string TABLE_NAME = "CHARTTYPE";
        public readonly string PLURAL_TABLE_NAME = "CHARTTYPES";

        public readonly string FIELD_CHARTTYPEID = "CHARTTYPEID";
        public readonly string FIELD_CHARTTYPENAME = "CHARTTYPENAME";
        public readonly string FIELD_CHARTTYPEDESCRIPTION = "CHARTTYPEDESCRIPTION";

        public ChartTypes()
        {
        }

        /// <summary>
        /// Unlike CategoryItems, the queried table is used as it is, with no further processing and
        /// no join.
        /// </summary>
        public DataTable Load()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = handler.SQLSCRIPT_SELECT +
                FIELD_CHARTTYPEID + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CHARTTYPENAME + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CHARTTYPEDESCRIPTION + " " +
                handler.SQLSCRIPT_FROM + TABLE_NAME;

            DataTable dt = handler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);
            dt.TableName = TABLE_NAME;
            currentDataTable = dt;

            handler = null;
            return dt;
        }

        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            // A space after the table name separates it from the WHERE text. The int id goes in
            // unquoted, for example CHARTTYPEID = 4.
            string SQLSCRIPT = handler.SQLSCRIPT_SELECT +
                FIELD_CHARTTYPEID + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CHARTTYPENAME + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CHARTTYPEDESCRIPTION + " " +
                handler.SQLSCRIPT_FROM + TABLE_NAME + " " +
                handler.SQLSCRIPT_WHERE + FIELD_CHARTTYPEID + " = " + id;

            DataTable dt = handler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);
            dt.TableName = TABLE_NAME;
            currentDataTable = dt;

            handler = null;
            return dt;
        }

        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            // The name is compared as a quoted literal with single quotes doubled, so a name such
            // as Pie's Chart becomes 'Pie''s Chart'.
            string SQLSCRIPT = handler.SQLSCRIPT_SELECT +
                FIELD_CHARTTYPEID + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CHARTTYPENAME + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CHARTTYPEDESCRIPTION + " " +
                handler.SQLSCRIPT_FROM + TABLE_NAME + " " +
                handler.SQLSCRIPT_WHERE + FIELD_CHARTTYPENAME + " = '" + EscapeQuotes(name) + "'";

            DataTable dt = handler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);
            dt.TableName = TABLE_NAME;
            currentDataTable = dt;

            handler = null;
            return dt;
        }

        /// <summary>
        /// Doubles single quotes for quoted literals in SQL and in Select filters; null stays null.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Makes the given table the working table before searching it, so later Find calls without
        /// a table search it too.
        /// </summary>
        public DataRow Find(DataTable dataTable, int id)
        {
            currentDataTable = dataTable;
            DataRow row = Find(id);
            return row;
        }

        /// <summary>
        /// Finds a chart type by id. If there is no working table, all chart types are loaded as the
        /// working table. It returns null when the id column is absent or nothing matches.
        /// </summary>
        public DataRow Find(int id)
        {
            DataRow row = null;
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            if (currentDataTable.Columns.Contains(FIELD_CHARTTYPEID))
            {
                // Converting the id column to Int32 keeps the comparison numeric whatever type the
                // column holds; only the first match is returned.
                DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_CHARTTYPEID +
                    ", 'System.Int32') = " + id);

                if (dataRows.Length > 0)
                {
                    row = dataRows[0];
                }
            }

            return row;
        }

        public DataRow Find(DataTable dataTable, string name)
        {
            currentDataTable = dataTable;
            DataRow row = Find(name);
            return row;
        }

        /// <summary>
        /// Finds by exact name. The fallback load fills the working table with all chart types.
        /// </summary>
        public DataRow Find(string name)
        {
            DataRow row = null;
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            if (currentDataTable.Columns.Contains(FIELD_CHARTTYPENAME))
            {
                // Matches the name exactly; with duplicate names the first row found is returned.
                DataRow[] dataRows = currentDataTable.Select(FIELD_CHARTTYPENAME + " = '" + EscapeQuotes(name) + "'");

                if (dataRows.Length > 0)
                {
                    row = dataRows[0];
                }
            }

            return row;
        }
    }
}
