/*
 * Reads category items from the system database and edits them in an in-memory DataTable that
 * serves as the working table. Each Load builds one SELECT that joins every item to its category,
 * runs it through easySuiteUpgradeDAO_Handler, hands the result to UserCategoryItems, and stores
 * what comes back in currentDataTable. Find, Add, Change and Remove then act on that shared table,
 * and the Find overloads load every item first when it is still null. Save passes the table to
 * UserCategoryItems. Removal is a flag set on the row, and new ids come from GetNextID.
 */
using System;
using System.Data;
using System.Windows.Forms;
using QuanoLix.easySuite.UpgradeDAO;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class CategoryItems
    {
        /// <summary>
        /// Working table shared by every Find, Add, Change, Remove and Save call. Each Load, and
        /// each overload that takes a DataTable, replaces it, so a later call without a table acts
        /// on whatever was set last.
        /// </summary>
        public DataTable currentDataTable;
        public readonly string TABLE_NAME = "CATEGORYITEM";
        public readonly string PLURAL_TABLE_NAME = "CATEGORYITEMS";
        public readonly string CATEGORY_TABLE_NAME = "CATEGORY";

        public readonly string FIELD_CATEGORYITEMID = "CATEGORYITEMID";
        public readonly string FIELD_CATEGORYITEMCATEGORYID = "CATEGORYITEMCATEGORYID";
        public readonly string FIELD_CATEGORYNAME = "CATEGORYNAME";
        public readonly string FIELD_CATEGORYITEMNAME = "CATEGORYITEMNAME";
        public readonly string FIELD_CATEGORYITEMDESCRIPTION = "CATEGORYITEMDESCRIPTION";
        public readonly string FIELD_CATEGORYITEMPARENTID = "CATEGORYITEMPARENTID";
        /// <summary>
        /// No such column is read from the database. The select script returns an empty string
        /// literal under this name, and only the loads that call SetForeignKeys_Parent pass it
        /// there, together with the parent id column.
        /// </summary>
        public readonly string FIELD_CATEGORYITEMPARENTNAME = "CATEGORYITEMPARENTNAME";
        public readonly string FIELD_CATEGORYITEMLASTUPDATED = "CATEGORYITEMLASTUPDATED";
        public readonly string FIELD_CATEGORYITEMIMAGEFILENAME = "CATEGORYITEMIMAGEFILENAME";
        public readonly string FIELD_CATEGORYITEMEMBEDDEDIMAGE = "CATEGORYITEMEMBEDDEDIMAGE";
        public readonly string FIELD_CATEGORYITEMISDELETED = "CATEGORYITEMISDELETED";

        /// <summary>
        /// Key column of CATEGORY that the join compares with CATEGORYITEMCATEGORYID.
        /// </summary>
        public readonly string FIELD_CATEGORYID = "CATEGORYID";

        public CategoryItems()
        {
        }

        /// <summary>
        /// Loads every item with no filter and no parent names. The table returned by
        /// UserCategoryItems.Load takes the place of the queried one, so it is renamed to
        /// TABLE_NAME before it becomes the working table.
        /// </summary>
        public DataTable Load()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = getMainSelectScript();        
            DataTable dt = handler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);

            UserCategoryItems userCategoryItems = new UserCategoryItems();
            dt = userCategoryItems.Load(dt);
            dt.TableName = TABLE_NAME;
            currentDataTable = dt;

            userCategoryItems = null;
            handler = null;
            return dt;
        }

        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = getMainSelectScript();
            // The main script ends in a space after the join, so the WHERE text can be appended
            // straight on. The id is an int and goes in unquoted, so 7 gives CATEGORYITEMID = 7.
            SQLSCRIPT = SQLSCRIPT + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMID + " = " + id;
            DataTable dt = handler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);

            UserCategoryItems userCategoryItems = new UserCategoryItems();
            dt = userCategoryItems.Load(dt, id);
            dt.TableName = TABLE_NAME;
            currentDataTable = dt;

            userCategoryItems = null;
            handler = null;
            return dt;
        }

        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = getMainSelectScript();
            // Single quotes in the name are doubled before it goes inside the quoted literal, so a
            // name such as Kid's is sent as 'Kid''s'.
            SQLSCRIPT = SQLSCRIPT + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMNAME + " = '" + EscapeQuotes(name) + "'";
            DataTable dt = handler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);

            UserCategoryItems userCategoryItems = new UserCategoryItems();
            dt = userCategoryItems.Load(dt, name);
            dt.TableName = TABLE_NAME;
            currentDataTable = dt;

            userCategoryItems = null;
            handler = null;
            return dt;
        }

        /// <summary>
        /// Runs the same query as Load(), with the option of running SetForeignKeys_Parent on the
        /// parent id and parent name columns after UserCategoryItems has processed the table and
        /// before it is stored.
        /// </summary>
        public DataTable Load(bool setParentForeignKey)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = getMainSelectScript();
            DataTable dt = handler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);

            UserCategoryItems userCategoryItems = new UserCategoryItems();
            dt = userCategoryItems.Load(dt);
            dt.TableName = TABLE_NAME;

            if (setParentForeignKey)
            {
                handler.SetForeignKeys_Parent(dt, FIELD_CATEGORYITEMPARENTID, FIELD_CATEGORYITEMPARENTNAME);
            }

            currentDataTable = dt;

            userCategoryItems = null;
            handler = null;
            return dt;
        }

        public DataTable LoadByCategory(int categoryid)
        {
            // This shorter overload always asks for the parent columns to be set.
            bool isSetParentForeignKey = true;
            DataTable dt = LoadByCategory(categoryid, isSetParentForeignKey);
            return dt;
        }

        public DataTable LoadByCategory(int categoryid, bool setParentForeignKey)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = getMainSelectScript();
            // Filters on the item's own category id column, which is not qualified with a table
            // name.
            SQLSCRIPT = SQLSCRIPT + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMCATEGORYID + " = " + categoryid;
            DataTable dt = handler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);

            UserCategoryItems userCategoryItems = new UserCategoryItems();
            dt = userCategoryItems.LoadByCategory(dt, categoryid);
            dt.TableName = TABLE_NAME;

            if (setParentForeignKey)
            {
                handler.SetForeignKeys_Parent(dt, FIELD_CATEGORYITEMPARENTID, FIELD_CATEGORYITEMPARENTNAME);
            }

            currentDataTable = dt;

            userCategoryItems = null;
            handler = null;
            return dt;
        }

        /// <summary>
        /// Builds the shared SELECT and FROM part without any WHERE. It selects the item columns,
        /// CATEGORYNAME from the joined CATEGORY table under its own name, and an empty literal in
        /// place of the parent name. The inner join keeps only items whose category id matches a
        /// CATEGORYID row. The text ends with a space so callers can append the handler's WHERE
        /// clause.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = handler.SQLSCRIPT_SELECT +
                FIELD_CATEGORYITEMID + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CATEGORYITEMCATEGORYID + handler.SQLSCRIPT_FIELDDELIMITER +
                CATEGORY_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER +
                FIELD_CATEGORYNAME + handler.SQLSCRIPT_AS +
                FIELD_CATEGORYNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CATEGORYITEMNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CATEGORYITEMDESCRIPTION + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CATEGORYITEMPARENTID + handler.SQLSCRIPT_FIELDDELIMITER +
                "''" + handler.SQLSCRIPT_AS +
                FIELD_CATEGORYITEMPARENTNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CATEGORYITEMLASTUPDATED + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CATEGORYITEMIMAGEFILENAME + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CATEGORYITEMEMBEDDEDIMAGE + handler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CATEGORYITEMISDELETED + " " +
                handler.SQLSCRIPT_FROM +
                "(" + TABLE_NAME + " " +
                handler.SQLSCRIPT_INNERJOIN + CATEGORY_TABLE_NAME +
                handler.SQLSCRIPT_ON + "(" +
                TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER +
                FIELD_CATEGORYITEMCATEGORYID + handler.SQLSCRIPT_EQUALS +
                CATEGORY_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER +
                FIELD_CATEGORYID + ")) ";

            handler = null;
            return SQLSCRIPT;
        }

        private static string EscapeQuotes(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted literal, both in SQL
            // and in DataTable.Select filters; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Hands the working table to UserCategoryItems.Save and returns its result. Add, Change
        /// and Remove only touch that table, so this is the step that passes their changes on.
        /// </summary>
        public bool Save()
        {
            bool isSuccess = false;

            UserCategoryItems userCategoryItems = new UserCategoryItems();
            isSuccess = userCategoryItems.Save(currentDataTable);

            userCategoryItems = null;
            return isSuccess;
        }

        /// <summary>
        /// Makes the given table the working table first, so it stays current after the save.
        /// </summary>
        public bool Save(DataTable dataTable)
        {
            bool isSuccess = false;
            currentDataTable = dataTable;
            isSuccess = Save();
            return isSuccess;
        }

        public DataRow Find(DataTable dataTable, int id)
        {
            currentDataTable = dataTable;
            DataRow row = Find(id);
            return row;
        }

        /// <summary>
        /// Finds a row by id in the working table. If there is no table yet, every item is
        /// loaded, and that table then becomes the working table for later calls.
        /// </summary>
        public DataRow Find(int id)
        {
            DataRow row = null;
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            // A table without the id column gives null instead of a Select error.
            if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMID))
            {
                // Converting the column to Int32 inside the filter makes the comparison numeric
                // whatever type the column holds. When several rows share the id, only the first
                // one found is returned.
                DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_CATEGORYITEMID +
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
        /// Same as Find(int), but matches on the exact name.
        /// </summary>
        public DataRow Find(string name)
        {
            DataRow row = null;
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMNAME))
            {
                DataRow[] dataRows = currentDataTable.Select(FIELD_CATEGORYITEMNAME + " = '" + EscapeQuotes(name) + "'");

                if (dataRows.Length > 0)
                {
                    row = dataRows[0];
                }
            }

            return row;
        }

        public DataRow Find(DataTable dataTable, int categoryid, string name)
        {
            currentDataTable = dataTable;
            DataRow row = Find(categoryid, name);
            return row;
        }

        public DataRow Find(int categoryid, string name)
        {
            DataRow row = null;
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            // Both columns must exist, or the result is null. The filter matches the category id
            // numerically and the name exactly: category 3 and name A'b give
            // Convert(CATEGORYITEMCATEGORYID, 'System.Int32') = 3 and CATEGORYITEMNAME = 'A''b'.
            if ((currentDataTable.Columns.Contains(FIELD_CATEGORYITEMCATEGORYID)) && (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMNAME)))
            {
                DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_CATEGORYITEMCATEGORYID +
                    ", 'System.Int32') = " + categoryid + " and " + FIELD_CATEGORYITEMNAME + " = '" + EscapeQuotes(name) + "'");

                if (dataRows.Length > 0)
                {
                    row = dataRows[0];
                }
            }

            return row;
        }

        public DataRow[] Find(DataTable dataTable, bool isDeleted)
        {
            currentDataTable = dataTable;
            DataRow[] rows = Find(isDeleted);
            return rows;
        }

        /// <summary>
        /// Returns every row whose deleted flag equals isDeleted, loading all items first if there
        /// is no working table. bool.ToString gives True or False, which the filter reads as
        /// boolean literals. When the flag column is missing the result is null, not an empty
        /// array, so a caller that reads Length needs a null check first.
        /// </summary>
        public DataRow[] Find(bool isDeleted)
        {
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            string sqlstmt = "Convert(" + FIELD_CATEGORYITEMISDELETED +
                       ", 'System.Boolean') = " + isDeleted.ToString();

            DataRow[] rows = null;
            if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMISDELETED))
            {
                rows = currentDataTable.Select(sqlstmt);
            }

            return rows;
        }

        public bool Add(DataTable dataTable, int categoryid, string name, string description, int parentid, DateTime lastupdated,
            string imagefilename, string embeddedimage)
        {
            bool isSuccess = false;
            currentDataTable = dataTable;
            isSuccess = Add(categoryid, name, description, parentid, lastupdated, imagefilename, embeddedimage);
            return isSuccess;
        }

        /// <summary>
        /// Appends a new item to the working table. Unlike Find it loads nothing, so with no
        /// working table it returns false and nothing is added. Each value is written only when its
        /// column exists, and the new row always starts as not deleted.
        /// </summary>
        public bool Add(int categoryid, string name, string description, int parentid, DateTime lastupdated,
            string imagefilename, string embeddedimage)
        {
            bool isSuccess = false;
            if (currentDataTable != null)
            {
                DataRow row = currentDataTable.NewRow();
                if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMID))
                {
                    // The id is worked out from the rows already in the table. A successful Add
                    // puts its row in the table before the next id is computed, so two Adds in a
                    // row get consecutive ids.
                    row[FIELD_CATEGORYITEMID] = GetNextID(currentDataTable);
                }

                if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMCATEGORYID))
                {
                    row[FIELD_CATEGORYITEMCATEGORYID] = categoryid;
                }

                if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMNAME))
                {
                    row[FIELD_CATEGORYITEMNAME] = name;
                }

                if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMDESCRIPTION))
                {
                    row[FIELD_CATEGORYITEMDESCRIPTION] = description;
                }

                if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMPARENTID))
                {
                    row[FIELD_CATEGORYITEMPARENTID] = parentid;
                }

                if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMLASTUPDATED))
                {
                    row[FIELD_CATEGORYITEMLASTUPDATED] = lastupdated;
                }

                if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMIMAGEFILENAME))
                {
                    row[FIELD_CATEGORYITEMIMAGEFILENAME] = imagefilename;
                }

                if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMEMBEDDEDIMAGE))
                {
                    row[FIELD_CATEGORYITEMEMBEDDEDIMAGE] = embeddedimage;
                }

                if (currentDataTable.Columns.Contains(FIELD_CATEGORYITEMISDELETED))
                {
                    row[FIELD_CATEGORYITEMISDELETED] = false;
                }

                // Rows.Add can throw, for instance when the row breaks a constraint of the table;
                // the exception is swallowed and reported only as false.
                try
                {
                    currentDataTable.Rows.Add(row);
                    isSuccess = true;
                }
                catch (Exception)
                {
                    isSuccess = false;
                }
            }

            return isSuccess;
        }

        public bool Change(DataTable dataTable, int id, int categoryid, string name, string description, int parentid, DateTime lastupdated,
            string imagefilename, string embeddedimage)
        {
            bool isSuccess = false;
            currentDataTable = dataTable;
            isSuccess = Change(id, categoryid, name, description, parentid, lastupdated, imagefilename, embeddedimage);
            return isSuccess;
        }

        /// <summary>
        /// Finds the row by id, loading all items first if there is no working table, then writes
        /// the fields one at a time through the handler in a fixed order. The chain stops at the
        /// first SetField that returns false, and fields already written keep their new values. The
        /// deleted flag is left as it is, and the last-updated value is whatever the caller passes.
        /// </summary>
        public bool Change(int id, int categoryid, string name, string description, int parentid, DateTime lastupdated,
            string imagefilename, string embeddedimage)
        {
            bool isSuccess = false;
            DataRow row = Find(id);
            if (row != null)
            {
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
                isSuccess = handler.SetField(currentDataTable, row, FIELD_CATEGORYITEMCATEGORYID, categoryid);
                if (isSuccess)
                {
                    isSuccess = handler.SetField(currentDataTable, row, FIELD_CATEGORYITEMNAME, name);
                }

                if (isSuccess)
                {
                    isSuccess = handler.SetField(currentDataTable, row, FIELD_CATEGORYITEMDESCRIPTION, description);
                }

                if (isSuccess)
                {
                    isSuccess = handler.SetField(currentDataTable, row, FIELD_CATEGORYITEMPARENTID, parentid);
                }

                if (isSuccess)
                {
                    isSuccess = handler.SetField(currentDataTable, row, FIELD_CATEGORYITEMLASTUPDATED, lastupdated);
                }

                if (isSuccess)
                {
                    isSuccess = handler.SetField(currentDataTable, row, FIELD_CATEGORYITEMIMAGEFILENAME, imagefilename);
                }

                if (isSuccess)
                {
                    isSuccess = handler.SetField(currentDataTable, row, FIELD_CATEGORYITEMEMBEDDEDIMAGE, embeddedimage);
                }

                handler = null;
            }

            return isSuccess;
        }

        public bool Remove(DataTable dataTable, int id)
        {
            bool isSuccess = false;
            currentDataTable = dataTable;
            isSuccess = Remove(id);
            return isSuccess;
        }

        /// <summary>
        /// Soft delete: the row stays in the table with its deleted flag set to true, so
        /// Find(false) no longer returns it while Find(int) still does. An unknown id returns
        /// false.
        /// </summary>
        public bool Remove(int id)
        {
            bool isSuccess = false;

            DataRow row = Find(id);
            if (row != null)
            {
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
                isSuccess = handler.SetField(currentDataTable, row, FIELD_CATEGORYITEMISDELETED, true);
                handler = null;
            }

            return isSuccess;
        }

        public bool Remove(DataTable dataTable, string name)
        {
            bool isSuccess = false;
            currentDataTable = dataTable;
            isSuccess = Remove(name);
            return isSuccess;
        }

        /// <summary>
        /// Works like Remove(int) but finds the row by exact name, so with duplicate names only the
        /// first matching row is flagged.
        /// </summary>
        public bool Remove(string name)
        {
            bool isSuccess = false;

            DataRow row = Find(name);
            if (row != null)
            {
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
                isSuccess = handler.SetField(currentDataTable, row, FIELD_CATEGORYITEMISDELETED, true);
                handler = null;
            }

            return isSuccess;
        }

        /// <summary>
        /// Returns one more than the highest id, and never less than 500001. The parameter hides
        /// the field of the same name, so the table passed in is scanned. Blank ids count as 0, and
        /// a non-numeric id makes Convert.ToInt32 throw. Ids 3 and 12 give 12, which is raised to
        /// 500012 and returns 500013. A highest id of 500020 returns 500021, and an empty table
        /// returns 500001.
        /// </summary>
        public int GetNextID(DataTable currentDataTable)
        {
            int intMax = 0;
            foreach (DataRow row in currentDataTable.Rows)
            {
                int intID = 0;
                if (row[FIELD_CATEGORYITEMID].ToString() != "")
                {
                    intID = Convert.ToInt32(row[FIELD_CATEGORYITEMID].ToString());
                }

                intMax = Math.Max(intMax, intID);
            }

            if (intMax < 500000)
            {
                intMax = intMax + 500000;
            }

            int intResult = intMax + 1;
            return intResult;
        }
    }
}
