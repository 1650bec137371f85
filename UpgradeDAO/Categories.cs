/*
 * Loads categories and edits them in memory. It fetches rows from the CATEGORY table, then hands
 * the result to UserCategories, whose returned table becomes currentDataTable. Add, Change and
 * Remove only change rows in that held table, and Save passes the whole table to UserCategories to
 * be written. Find, Change and Remove load every category when no table is held, while Add returns
 * false in that case. Removal is a soft delete that sets the deleted flag and keeps the row, and
 * new ids come from GetNextID, which keeps them at 500001 or above.
 */
using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;
using QuanoLix.easySuite.Controllers.IOFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Categories
    {
        /// <summary>
        /// Shared by every method. Loads, and the overloads that take a DataTable, replace it.
        /// Find, Add, Change, Remove and Save all act on whatever table it holds at that moment.
        /// </summary>
        public DataTable currentDataTable;
        public readonly String TABLE_NAME = "CATEGORY";
        public readonly String PLURAL_TABLE_NAME = "CATEGORIES";
        public readonly String FIELD_CATEGORYID = "CATEGORYID";
        public readonly String FIELD_CATEGORYNAME = "CATEGORYNAME";
        public readonly String FIELD_CATEGORYDESCRIPTION = "CATEGORYDESCRIPTION";
        /// <summary>
        /// Holds the id of another category. Add and Change store the value as given, without
        /// checking that a category with that id exists.
        /// </summary>
        public readonly String FIELD_CATEGORYPARENTID = "CATEGORYPARENTID";
        /// <summary>
        /// Soft-delete flag: Remove sets it to true and Add sets it to false. Loads and Finds do
        /// not filter on it, so deleted rows still come back.
        /// </summary>
        public readonly String FIELD_CATEGORYISDELETED = "CATEGORYISDELETED";

        public Categories()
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

            // get usercategories so we can merge with standard
            UserCategories userCategories = new UserCategories();
            // The table returned by UserCategories replaces the fetched one. No AcceptChanges call
            // is made here, so row states are whatever that returned table carries.
            currentDataTable = userCategories.Load(currentDataTable);

            currentDataTable.TableName = TABLE_NAME;
            this.currentDataTable = currentDataTable;

            userCategories = null;
            handler = null;

            return currentDataTable;
        }
        
        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string sqlCommand;
            sqlCommand = getMainSelectScript();
            // The int id is appended as plain digits after the handler's WHERE token.
            sqlCommand = sqlCommand + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYID + " = " + id.ToString();

            DataTable currentDataTable;
            currentDataTable = handler.GetSystemDataTable(sqlCommand, TABLE_NAME);

            // get usercategories so we can merge with standard
            UserCategories userCategories = new UserCategories();
            // The same id is passed along with the fetched rows, so the user-category step is
            // given the filter value too.
            currentDataTable = userCategories.Load(currentDataTable, id);
            currentDataTable.TableName = TABLE_NAME;

            this.currentDataTable = currentDataTable;

            userCategories = null;
            handler = null;

            return currentDataTable;
        }

        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions formatFunctions = new CommonFormatFunctions();

            string sqlCommand;
            sqlCommand = getMainSelectScript();
            // The name passes through FormatStringForSave before it is placed between single
            // quotes. Find(string) escapes names differently, by doubling quotes.
            sqlCommand = sqlCommand + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYNAME + " = '" + formatFunctions.FormatStringForSave(name) + "'";

            DataTable currentDataTable;
            currentDataTable = handler.GetSystemDataTable(sqlCommand, TABLE_NAME);

            // get usercategories so we can merge with standard
            UserCategories userCategories = new UserCategories();
            currentDataTable = userCategories.Load(currentDataTable, name);
            currentDataTable.TableName = TABLE_NAME;

            this.currentDataTable = currentDataTable;

            userCategories = null;
            handler = null;
            formatFunctions = null;            

            return currentDataTable;
        }

        public DataTable LoadByModule (int moduleid)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string sqlCommand;

            sqlCommand = getMainSelectScript();
            // Joins MODULECATEGORY on its category id equal to CATEGORY.CATEGORYID. For module 3
            // the SQL ends with the join and then "MODULECATEGORY.MODULECATEGORYMODULEID" equal to
            // 3.
            sqlCommand = sqlCommand + handler.SQLSCRIPT_INNERJOIN + "MODULECATEGORY" + 
                         handler.SQLSCRIPT_ON + "MODULECATEGORY.MODULECATEGORYCATEGORYID" +
                         handler.SQLSCRIPT_EQUALS + TABLE_NAME + "." + FIELD_CATEGORYID;

            sqlCommand = sqlCommand + handler.SQLSCRIPT_WHERE + 
                        "MODULECATEGORY.MODULECATEGORYMODULEID" + 
                        handler.SQLSCRIPT_EQUALS + moduleid;

            DataTable currentDataTable;
            currentDataTable = handler.GetSystemDataTable(sqlCommand, TABLE_NAME);

            // get usercategories so we can merge with standard
            UserCategories userCategories = new UserCategories();
            currentDataTable = userCategories.LoadByModule(currentDataTable, moduleid);

            currentDataTable.TableName = TABLE_NAME;
            this.currentDataTable = currentDataTable;

            userCategories = null;
            handler = null;

            return currentDataTable;
        }

        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string sqlCommand;
            // Selects the five category columns, with the table name placed between the handler's
            // bracket tokens. The trailing space lets callers append a JOIN or WHERE clause.
            sqlCommand = handler.SQLSCRIPT_SELECT + 
                         FIELD_CATEGORYID + handler.SQLSCRIPT_FIELDDELIMITER + 
                         FIELD_CATEGORYNAME + handler.SQLSCRIPT_FIELDDELIMITER + 
                         FIELD_CATEGORYDESCRIPTION + handler.SQLSCRIPT_FIELDDELIMITER + 
                         FIELD_CATEGORYPARENTID + handler.SQLSCRIPT_FIELDDELIMITER + 
                         FIELD_CATEGORYISDELETED + " " + 
                         handler.SQLSCRIPT_FROM + handler.SQLSCRIPT_LEFT_BRACKET + TABLE_NAME + handler.SQLSCRIPT_RIGHT_BRACKET + " ";

            handler = null;

            return sqlCommand;
        }
        #endregion

        #region Save Functions

        public Boolean Save()
        {
            Boolean success = false;

            // take writable data and put into the UserCategories data table
            UserCategories userCategories = new UserCategories();
            // Rows are written only through UserCategories, and the whole held table is passed, or
            // null if nothing was loaded. The result is whatever UserCategories.Save reports.
            success = userCategories.Save(this.currentDataTable);

            userCategories = null;

            return success;
        }

        public Boolean Save(DataTable dataTable)
        {
            Boolean success = false;
            // The passed table becomes the current one and stays current after the save.
            this.currentDataTable = dataTable;
            success = Save();

            return success;
        }
        #endregion

        #region Find Functions

        public DataRow Find(DataTable dataTable, int id)
        {
            this.currentDataTable = dataTable;
            DataRow row = Find(id);
            return row;
        }

        /// <summary>
        /// Returns the first row with this id, or null. When no table is loaded, it loads all
        /// categories, which includes the user category merge.
        /// </summary>
        public DataRow Find(int id)
        {
            DataRow row = null;

            if (this.currentDataTable == null)
            {
                this.currentDataTable = this.Load();
            }

            if (this.currentDataTable.Columns.Contains(FIELD_CATEGORYID))
            {
                DataRow[] rows;
                // Convert makes the comparison work whatever type the id column holds. When
                // several rows share an id, only the first is returned.
                rows = this.currentDataTable.Select("Convert(" + FIELD_CATEGORYID + ", 'System.Int32') = " + id);
                if (rows.Length > 0)
                {
                    row = rows[0];
                }
            }

            return row;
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

            if (this.currentDataTable.Columns.Contains(FIELD_CATEGORYNAME))
            {
                DataRow[] rows;                
                // Single quotes are doubled, so a name such as Kid's becomes 'Kid''s'. A null name
                // searches for an empty string.
                rows = this.currentDataTable.Select(FIELD_CATEGORYNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");
                if (rows.Length > 0)
                {
                    row = rows[0];
                }
            }

            return row; ;
        }
        #endregion

        #region Add, Change, Remove Functions
        public Boolean Add(DataTable dataTable, string name, string description, int parentid)
        {
            Boolean success = false;
            this.currentDataTable = dataTable;
            success = Add(name, description, parentid);

            return success;
        }

        public Boolean Add(string name, string description, int parentid)
        {
            Boolean success = false;

            // Unlike Find, Add does not load anything first, so it returns false when no table is
            // held.
            if (this.currentDataTable != null)
            {
                DataRow dataRow = this.currentDataTable.NewRow();

                if (this.currentDataTable.Columns.Contains(FIELD_CATEGORYID))
                {
                    // Computed from the rows already in this table, including rows added earlier
                    // in the same session, so consecutive Adds get consecutive ids.
                    dataRow[FIELD_CATEGORYID] = GetNextID(currentDataTable); 
                }

                if (this.currentDataTable.Columns.Contains(FIELD_CATEGORYNAME))
                {
                    // Each column is set only when the table has it; a missing column is skipped
                    // and not treated as an error.
                    dataRow[FIELD_CATEGORYNAME] = name;
                }

                if (this.currentDataTable.Columns.Contains(FIELD_CATEGORYDESCRIPTION))
                {
                    dataRow[FIELD_CATEGORYDESCRIPTION] = description;
                }

                if (this.currentDataTable.Columns.Contains(FIELD_CATEGORYPARENTID))
                {
                    dataRow[FIELD_CATEGORYPARENTID] = parentid;
                }

                if (this.currentDataTable.Columns.Contains(FIELD_CATEGORYISDELETED))
                {
                    dataRow[FIELD_CATEGORYISDELETED] = false;
                }

                try
                {
                    // Rows.Add throws on constraint violations, such as a duplicate primary key.
                    // The exception is caught and turned into a false result, and the new row is
                    // then not in the table.
                    this.currentDataTable.Rows.Add(dataRow);
                    success = true;
                }
                catch (Exception)
                {
                    success = false;
                }
            }

            return success;
        }

        public Boolean Change(DataTable dataTable, int id, string name, string description, int parentid)
        {
            Boolean success = false;
            this.currentDataTable = dataTable;
            success = Change(id, name, description, parentid);

            return success;
        }

        public Boolean Change(int id, string name, string description, int parentid)
        {
            Boolean success = false;
            // Find may load all categories and make them the current table when none is held. An
            // unknown id returns false before any field is touched.
            DataRow dataRow = this.Find(id);

            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

                // The id is written back with its own value. Each later SetField runs only if the
                // previous one succeeded, so a failure keeps the fields already written and skips
                // the rest. The deleted flag is never changed here.
                success = handler.SetField(this.currentDataTable, dataRow, this.FIELD_CATEGORYID, id);
                if (success)
                {
                    success = handler.SetField(this.currentDataTable, dataRow, this.FIELD_CATEGORYNAME, name);
                }

                if (success)
                {
                    success = handler.SetField(this.currentDataTable, dataRow, this.FIELD_CATEGORYDESCRIPTION, description);
                }

                if (success)
                {
                    success = handler.SetField(this.currentDataTable, dataRow, this.FIELD_CATEGORYPARENTID, parentid);
                }

                handler = null;
            }

            return success;
        }

        public Boolean Remove(DataTable dataTable, int id)
        {
            bool success = false;
            this.currentDataTable = dataTable;
            success = Remove(id);

            return success;
        }

        public Boolean Remove(int id)
        {
            Boolean success = false;
            DataRow dataRow = this.Find(id);

            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
                // The row stays in the table with the flag set to true. The change reaches storage
                // only through a later Save.
                success = handler.SetField(this.currentDataTable, dataRow, this.FIELD_CATEGORYISDELETED, true);
                handler = null;
            }

            return success;
        }

        public Boolean Remove(DataTable dataTable, string name)
        {
            bool success = false;
            this.currentDataTable = dataTable;
            success = Remove(name);

            return success;
        }

        public Boolean Remove(string name)
        {
            Boolean success = false;
            // Only the first row with that name is flagged; other rows with the same name are left
            // unchanged.
            DataRow dataRow = this.Find(name);

            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
                success = handler.SetField(this.currentDataTable, dataRow, this.FIELD_CATEGORYISDELETED, true);
                handler = null;
            }

            return success;
        }
        #endregion

        #region GetNextID
        /// <summary>
        /// Returns one more than the larger of the highest id in the table and 500000.
        /// </summary>
        public int GetNextID(DataTable currentDataTable)
        {
            int lastID = 0;
            int nextID;

            foreach (DataRow row in currentDataTable.Rows)
            {
                // Every row must hold an id that converts to an int. A DBNull id becomes an empty
                // string, and Convert.ToInt32 then throws FormatException.
                lastID = Math.Max(lastID, Convert.ToInt32(row[FIELD_CATEGORYID].ToString()));
            }

            // With a highest id of 37 this gives 500037 and returns 500038. An empty table gives
            // 0, then 500000, and returns 500001. A highest id of 500010 skips the offset and
            // returns 500011.
            if (lastID < 500000)
            {
                lastID = lastID + 500000;
            }

            nextID = lastID + 1;
            
            return nextID;
        }
        #endregion
    }
}
