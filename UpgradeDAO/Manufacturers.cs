/*
 * Reads manufacturer rows into a DataTable, edits them in memory and hands the table back for
 * saving. Each Load builds a SELECT over the five MANUFACTURER columns, optionally narrowed by a
 * WHERE clause, runs it through easySuiteUpgradeDAO_Handler, passes the rows through
 * UserManufacturers.Load and stores the result in currentDataTable. Find, Add, Change and Remove
 * all work on that shared table, loading the whole table first when it is still null; their
 * DataTable overloads replace it before delegating. Save passes currentDataTable to
 * UserManufacturers.Save, so edits must be saved from the same instance.
 */
using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;
using QuanoLix.easySuite.DALController;
namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Manufacturers
    {
        /// <summary>
        /// Shared working table: every Load overwrites it and every DataTable-taking overload
        /// replaces it. Find, Add, Change and Remove load the full table into it when it is null.
        /// </summary>
        public System.Data.DataTable currentDataTable;
        /// <summary>
        /// Used both as the FROM target of the SELECT and as the TableName given to every loaded
        /// table.
        /// </summary>
        public readonly string TABLE_NAME = "MANUFACTURER";
        public readonly string PLURAL_TABLE_NAME = "MANUFACTURERS";
        /// <summary>
        /// These must match the loaded table's column names: Find and Add check Columns.Contains
        /// and skip the column or return null when a name is absent.
        /// </summary>
        public readonly string FIELD_MANUFACTURERID = "MANUFACTURERID";
        public readonly string FIELD_MANUFACTURERNAME = "MANUFACTURERNAME";
        public readonly string FIELD_MANUFACTURERDESCRIPTION = "MANUFACTURERDESCRIPTION";
        public readonly string FIELD_MANUFACTURERWEBSITEURL = "MANUFACTURERWEBSITEURL";
        public readonly string FIELD_MANUFACTURERISDELETED = "MANUFACTURERISDELETED";

        public Manufacturers()
        {
        }

        /// <summary>
        /// Starting from a supplied table lets Find, Add, Change and Remove work on it without a
        /// full Load.
        /// </summary>
        public Manufacturers(
            DataTable currentdatatable)
        {
            this.currentDataTable = currentdatatable;
        }

        public System.Data.DataTable Load()
        {
            // No WHERE clause is added, so all rows come back. The fetched table is replaced by
            // what UserManufacturers.Load returns, which is why TableName is set afterwards.
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = this.getMainSelectScript();
            System.Data.DataTable result = daoHandler.GetSystemDataTable(SQLScript, TABLE_NAME);
            UserManufacturers userManufacturers = new UserManufacturers();
            result = userManufacturers.Load(result);
            result.TableName = TABLE_NAME;
            userManufacturers = null;
            daoHandler = null;
            result.TableName = TABLE_NAME;
            this.currentDataTable = result;
            return result;
        }

        public System.Data.DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = this.getMainSelectScript();
            // The id is appended as a number. For example, id 7 adds SQLSCRIPT_WHERE and then
            // MANUFACTURERID = 7 after the trailing space that getMainSelectScript leaves.
            SQLScript = SQLScript + daoHandler.SQLSCRIPT_WHERE + this.FIELD_MANUFACTURERID + " = " + id;

            System.Data.DataTable result = daoHandler.GetSystemDataTable(SQLScript, TABLE_NAME);
            UserManufacturers userManufacturers = new UserManufacturers();
            result = userManufacturers.Load(result, id);
            userManufacturers = null;
            daoHandler = null;
            result.TableName = TABLE_NAME;
            this.currentDataTable = result;
            return result;
        }

        public System.Data.DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = this.getMainSelectScript();
            // A null name becomes an empty string and each single quote is doubled, so A'B is sent
            // as 'A''B' inside the literal.
            SQLScript = SQLScript + daoHandler.SQLSCRIPT_WHERE + this.FIELD_MANUFACTURERNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'";

            System.Data.DataTable result = daoHandler.GetSystemDataTable(SQLScript, TABLE_NAME);
            UserManufacturers userManufacturers = new UserManufacturers();
            result = userManufacturers.Load(result, name);
            userManufacturers = null;
            daoHandler = null;
            result.TableName = TABLE_NAME;
            this.currentDataTable = result;
            return result;
        }

        public System.Data.DataTable Load(bool isDeleted)
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            string SQLScript = this.getMainSelectScript();
            // The bool is concatenated through bool.ToString, giving MANUFACTURERISDELETED = True
            // or MANUFACTURERISDELETED = False.
            SQLScript = SQLScript + daoHandler.SQLSCRIPT_WHERE + this.FIELD_MANUFACTURERISDELETED + " = " + isDeleted;

            System.Data.DataTable result = daoHandler.GetSystemDataTable(SQLScript, TABLE_NAME);
            UserManufacturers userManufacturers = new UserManufacturers();
            result = userManufacturers.Load(result, isDeleted);
            userManufacturers = null;
            daoHandler = null;
            result.TableName = TABLE_NAME;
            this.currentDataTable = result;
            return result;
        }

        /// <summary>
        /// Lists the columns in the order ID, NAME, WEBSITEURL, DESCRIPTION, ISDELETED. It ends
        /// with a space after the table name, which each filtered Load relies on when it appends
        /// SQLSCRIPT_WHERE directly.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            string result = daoHandler.SQLSCRIPT_SELECT
                + this.FIELD_MANUFACTURERID + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MANUFACTURERNAME + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MANUFACTURERWEBSITEURL + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MANUFACTURERDESCRIPTION + daoHandler.SQLSCRIPT_FIELDDELIMITER
                + this.FIELD_MANUFACTURERISDELETED + " "
                + daoHandler.SQLSCRIPT_FROM + this.TABLE_NAME + " ";

            daoHandler = null;
            return result;
        }

        /// <summary>
        /// Returns whatever UserManufacturers.Save reports for currentDataTable. If no table has
        /// been loaded or set, that argument is null.
        /// </summary>
        public bool Save()
        {
            bool successful = false;
            UserManufacturers userManufacturers = new UserManufacturers();
            successful = userManufacturers.Save(this.currentDataTable);
            return successful;
        }

        public bool Save(System.Data.DataTable dataTable)
        {
            bool successful = false;
            // Replacing the working table first means that later Find, Add, Change or Remove calls
            // on this instance also use dataTable.
            this.currentDataTable = dataTable;
            successful = this.Save();
            return successful;
        }

        public DataRow Find(
           DataTable dataTable,
           int id)
        {
            // The given table stays as currentDataTable after the call returns.
            this.currentDataTable = dataTable;
            DataRow result = this.Find(id);
            return result;
        }

        /// <summary>
        /// When no table is loaded, all manufacturers are loaded, so later lookups on the same
        /// instance search the full table.
        /// </summary>
        public DataRow Find(
           int id)
        {
            DataRow dataRow = null;

            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            // When the ID column is absent, the method returns null without searching.
            if (this.currentDataTable.Columns.Contains(this.FIELD_MANUFACTURERID))
            {
                // Convert makes the comparison numeric. For example, id 12 gives
                // Convert(MANUFACTURERID, 'System.Int32') = 12, and only the first matching row is
                // returned.
                string filterExpression =
                    "Convert(" + this.FIELD_MANUFACTURERID + ", 'System.Int32') = "
                    + id;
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
        /// Like Find(int), this loads the full table when none is present.
        /// </summary>
        public DataRow Find(
            string name)
        {
            DataRow dataRow = null;
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            if (this.currentDataTable.Columns.Contains(this.FIELD_MANUFACTURERNAME))
            {
                // The first search uses the name as formatted by FormatStringForSave. If that
                // finds nothing, a second search uses the raw name with single quotes doubled, the
                // same quoting Load(string) uses. A null name becomes an empty string in that
                // second search.
                DataRow[] dataRows = this.currentDataTable.Select(
                    this.FIELD_MANUFACTURERNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'");
                if (dataRows.Length > 0)
                {
                    dataRow = dataRows[0];
                }
                else
                {
                    dataRows = this.currentDataTable.Select(this.FIELD_MANUFACTURERNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");
                    if (dataRows.Length > 0)
                    {
                        dataRow = dataRows[0];
                    }
                }
            }

            commonFormatFunctions = null;
            return dataRow;
        }

        public DataRow[] Find(
            DataTable dataTable,
            bool isDeleted)
        {
            this.currentDataTable = dataTable;
            DataRow[] result = this.Find(isDeleted);
            return result;
        }

        public DataRow[] Find(
            bool isDeleted)
        {
            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            // The column is compared after conversion to Boolean, and isDeleted appears in the
            // expression as True or False.
            string filterExpression = "Convert(" + this.FIELD_MANUFACTURERISDELETED + ", 'System.Boolean') = " + isDeleted;
            DataRow[] dataRows = null;
            if (this.currentDataTable != null)
            {
                if (this.currentDataTable.Columns.Contains(this.FIELD_MANUFACTURERISDELETED))
                {
                    dataRows = this.currentDataTable.Select(filterExpression);
                }
            }
            // Null comes back when the column is missing, and an empty array when the column
            // exists but nothing matches, so callers must test for both.
            return dataRows;
        }

        public bool Add(
            DataTable dataTable,
            string name,
            string websiteurl,
            string description)
        {
            bool successful = false;
            this.currentDataTable = dataTable;
            successful = this.Add(name, websiteurl, description);
            return successful;
        }

        public bool Add(
            string name,
            string websiteurl,
            string description)
        {
            bool successful = false;

            // Loading here means the new row joins the full table, which GetNextID scans for the
            // highest ID.
            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            DataRow newRow = this.currentDataTable.NewRow();
            if (this.currentDataTable.Columns.Contains(this.FIELD_MANUFACTURERID))
            {
                // The ID comes from the rows already in the table, computed before newRow itself
                // is added.
                newRow[this.FIELD_MANUFACTURERID] = GetNextID(this.currentDataTable);
            }
            if (this.currentDataTable.Columns.Contains(this.FIELD_MANUFACTURERNAME))
            {
                newRow[this.FIELD_MANUFACTURERNAME] = name;
            }
            if (this.currentDataTable.Columns.Contains(this.FIELD_MANUFACTURERWEBSITEURL))
            {
                newRow[this.FIELD_MANUFACTURERWEBSITEURL] = websiteurl;
            }
            if (this.currentDataTable.Columns.Contains(this.FIELD_MANUFACTURERDESCRIPTION))
            {
                newRow[this.FIELD_MANUFACTURERDESCRIPTION] = description;
            }
            if (this.currentDataTable.Columns.Contains(this.FIELD_MANUFACTURERISDELETED))
            {
                // New rows start not deleted. Remove later sets this flag to true instead of
                // deleting the row.
                newRow[this.FIELD_MANUFACTURERISDELETED] = false;
            }

            // Any exception from Rows.Add, such as a constraint violation, becomes a false result
            // and the row is not added.
            try
            {
                this.currentDataTable.Rows.Add(newRow);
                successful = true;
            }
            catch (Exception)
            {
                successful = false;
            }

            return successful;
        }
        public bool Change(
            DataTable dataTable,
            int id,
            string name,
            string websiteurl,
            string description)
        {
            bool successful = false;
            this.currentDataTable = dataTable;
            successful = this.Change(id, name, websiteurl, description);
            return successful;
        }
        public bool Change(
            int id,
            string name,
            string websiteurl,
            string description)
        {
            bool successful = false;

            // Find may load the full table. An id with no matching row returns false without
            // calling SetField.
            DataRow dataRow = this.Find(id);
            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
                // Fields are set in the order name, website URL, description. The chain stops at
                // the first SetField that reports false, so fields set before it keep their new
                // values.
                successful = daoHandler.SetField(this.currentDataTable, dataRow, this.FIELD_MANUFACTURERNAME, name);
                if (successful)
                {
                    successful = daoHandler.SetField(this.currentDataTable, dataRow, this.FIELD_MANUFACTURERWEBSITEURL, websiteurl);
                }
                if (successful)
                {
                    successful = daoHandler.SetField(this.currentDataTable, dataRow, this.FIELD_MANUFACTURERDESCRIPTION, description);
                }
                daoHandler = null;
            }
            return successful;
        }

        public bool Remove(
            DataTable dataTable,
            int id)
        {
            bool successful = false;
            this.currentDataTable = dataTable;
            successful = this.Remove(id);
            return successful;
        }
        /// <summary>
        /// Marks the row as deleted by setting MANUFACTURERISDELETED to true. The row stays in the
        /// table, so Find(int) still returns it and GetNextID still counts its ID.
        /// </summary>
        public bool Remove(
            int id)
        {
            bool successful = false;

            DataRow dataRow = this.Find(id);
            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
                successful = daoHandler.SetField(this.currentDataTable, dataRow, this.FIELD_MANUFACTURERISDELETED, true);
                daoHandler = null;
            }
            return successful;
        }
        public bool Remove(
            DataTable dataTable,
            string name)
        {
            bool successful = false;
            this.currentDataTable = dataTable;
            successful = this.Remove(name);
            return successful;
        }
        public bool Remove(
            string name)
        {
            bool successful = false;

            // Only the first row that Find(string) matches is flagged, even if several rows share
            // the name.
            DataRow dataRow = this.Find(name);
            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
                successful = daoHandler.SetField(this.currentDataTable, dataRow, this.FIELD_MANUFACTURERISDELETED, true);
                daoHandler = null;
            }
            return successful;
        }
        /// <summary>
        /// Works on the passed table, not on currentDataTable. It takes the highest ID among rows
        /// not in the Deleted state, lifts it into the 500000 range and adds one. For example, an
        /// empty table gives 0, then 500000, then 500001; a highest ID of 120 gives 500121; a
        /// highest ID of 500003 gives 500004.
        /// </summary>
        public int GetNextID(
            System.Data.DataTable currentDataTable)
        {
            int nextRowID = 0;

            foreach (System.Data.DataRow dataRow in currentDataTable.Rows)
            {
                // Rows in the Deleted state are skipped because reading their current values
                // throws.
                if (dataRow.RowState != System.Data.DataRowState.Deleted)
                {
                    // The value goes through ToString before Convert.ToInt32, so a DBNull ID
                    // becomes an empty string and throws FormatException.
                    nextRowID = Math.Max(nextRowID, Convert.ToInt32(dataRow[this.FIELD_MANUFACTURERID].ToString()));
                }
            }

            if (nextRowID < 500000)
            {
                nextRowID = nextRowID + 500000;
            }

            int result = nextRowID + 1;

            return result;
        }
    }
}
