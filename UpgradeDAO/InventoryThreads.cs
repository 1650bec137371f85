/*
 * Loads inventory thread rows into a DataTable, keeps that table in currentDataTable, and edits it
 * in memory until Save hands it to UserInventoryThreads. Every loader except LoadWithoutDuplicates
 * takes the joined query from getMainSelectScript, adds a filter, fetches rows through the
 * handler, stores the result as the held table, and calls SetForeignKeys to fill the display
 * columns. The Find, Add, Change and Remove overloads that take a DataTable first make it the held
 * table. Without one, and with no table held, they load rows themselves. Most Remove methods set
 * the deleted flag and then call Delete on the row.
 */
using System;
using System.Data;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class InventoryThreads
    {
        /// <summary>
        /// Working table shared by every instance method. Each loader replaces it, the Find, Add,
        /// Change and Remove methods read or edit it, and Save passes it on. An overload that takes
        /// a DataTable assigns it here, so later calls without a table keep working on the caller's
        /// table. When it is null, the Find, Add, Change and Remove methods load rows before
        /// searching.
        /// </summary>
        public DataTable currentDataTable;

        /// <summary>
        /// Serves both as the SQL table name in the queries and as the TableName given to every
        /// returned DataTable.
        /// </summary>
        public readonly string TABLE_NAME = "INVENTORYTHREAD";
        public readonly string PLURAL_TABLE_NAME = "INVENTORYTHREADS";
        
        /// <summary>
        /// The only related table joined in getMainSelectScript, where it supplies the
        /// FIELD_INVENTORYNAME column.
        /// </summary>
        public readonly string INVENTORY_TABLE_NAME = "INVENTORY";
        public readonly string BRAND_TABLE_NAME = "BRAND";
        public readonly string THREAD_TABLE_NAME = "THREAD";
        
        /// <summary>
        /// Row key of the inventory thread table. Add computes new values for it, and Find, Remove
        /// and the no-match path of Change work on it.
        /// </summary>
        public readonly string FIELD_INVENTORYTHREADID = "ITID";
        public readonly string FIELD_INVENTORYTHREADROWNUMBER = "INVENTORYTHREADROWNUMBER";

        public readonly string FIELD_INVENTORYTHREADINVENTORYID = "INVENTORYTHREADINVENTORYID";
        public readonly string FIELD_INVENTORYNAME = "INVENTORYNAME";
        
        public readonly string FIELD_INVENTORYTHREADBRANDID = "INVENTORYTHREADBRANDID";
        /// <summary>
        /// This brand name, and the thread swatch, colour, name, colour family ID and colour family
        /// name below, come back from the main query as empty strings or zero. SetForeignKeys then
        /// passes these names to the handler along with the held table.
        /// </summary>
        public readonly string FIELD_BRANDNAME = "BRANDDISPLAYNAME";

        public readonly string FIELD_INVENTORYTHREADTHREADID = "INVENTORYTHREADTHREADID";
        public readonly string FIELD_THREADSWATCH = "THREADSWATCH";
        public readonly string FIELD_THREADCOLOR = "THREADCOLOR";
        public readonly string FIELD_THREADNAME = "THREADNAME";
        public readonly string FIELD_THREADCOLORFAMILYID = "COLORFAMILYID";
        public readonly string FIELD_THREADCOLORFAMILYNAME = "COLORFAMILYDISPLAYNAME";
        
        public readonly string FIELD_INVENTORYTHREADAMOUNT = "INVENTORYTHREADAMOUNT";
        public readonly string FIELD_INVENTORYTHREADLOCATION = "INVENTORYTHREADLOCATION";
        public readonly string FIELD_INVENTORYTHREADNOTES = "INVENTORYTHREADNOTES";
        /// <summary>
        /// Never read from storage. The main select returns the literal false under this name, and
        /// several Remove methods set it to true just before deleting a row.
        /// </summary>
        public readonly string FIELD_INVENTORYTHREADISDELETED = "INVENTORYTHREADISDELETED";

        /// <summary>
        /// FIELD_INVENTORYID is the INVENTORY column that the join in getMainSelectScript matches
        /// against the inventory thread's inventory ID.
        /// </summary>
        public readonly string FIELD_INVENTORYID = "INVENTORYID";
        public readonly string FIELD_BRANDID = "BRANDID";
        public readonly string FIELD_THREADID = "THREADID";

        /// <summary>
        /// Constructor
        /// </summary>
        public InventoryThreads()
        {
        }

        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable Load()
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            DataTable newTable = dbHandler.GetUserDataTable(selectScript, TABLE_NAME);
            // The name is set here so the returned table is named TABLE_NAME whatever name the
            // handler gave it.
            newTable.TableName = TABLE_NAME;

            // This must be assigned before SetForeignKeys, which reads currentDataTable instead of
            // taking the table as an argument.
            currentDataTable = newTable;

            SetForeignKeys();

            dbHandler = null;

            return newTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable Load(int id)
        {
            // Uses true for addForeignValues.
            DataTable resultTable = Load(id, true);

            return resultTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable Load(int id, bool addForeignValues)
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();

            // Narrows the joined query to one ITID. For example, id 42 appends the handler's WHERE
            // text followed by "ITID = 42".
            selectScript += dbHandler.SQLSCRIPT_WHERE + FIELD_INVENTORYTHREADID + " = " + id;
            DataTable newTable = dbHandler.GetUserDataTable(selectScript, TABLE_NAME);
            newTable.TableName = TABLE_NAME;

            // The held table now holds only rows with this ITID, so a later Find without a table
            // searches only them.
            currentDataTable = newTable;

            SetForeignKeys();

            dbHandler = null;

            return newTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable Load(bool addForeignValues)
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            // Runs the same unfiltered query as Load().
            string selectScript = getMainSelectScript();

            DataTable newTable = dbHandler.GetUserDataTable(selectScript, TABLE_NAME);
            newTable.TableName = TABLE_NAME;

            currentDataTable = newTable;

            SetForeignKeys();

            dbHandler = null;

            return newTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable LoadByInventory(int inventoryid)
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();

            // Filters on the inventory foreign key, so every thread row of that inventory is
            // returned and becomes the held table.
            selectScript += dbHandler.SQLSCRIPT_WHERE + FIELD_INVENTORYTHREADINVENTORYID + " = " + inventoryid;
            DataTable newTable = dbHandler.GetUserDataTable(selectScript, TABLE_NAME);
            newTable.TableName = TABLE_NAME;

            currentDataTable = newTable;

            SetForeignKeys();

            dbHandler = null;

            return newTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable LoadByThread(int threadid)
        {
            // Uses true for addForeignThreads.
            DataTable resultTable = LoadByThread(threadid, true);

            return resultTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable LoadByThread(int threadid, bool addForeignThreads)
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();

            // Filters on the thread foreign key, so the result has one row for each inventory
            // entry that holds this thread.
            selectScript += dbHandler.SQLSCRIPT_WHERE + FIELD_INVENTORYTHREADTHREADID + " = " + threadid;
            DataTable newTable = dbHandler.GetUserDataTable(selectScript, TABLE_NAME);
            newTable.TableName = TABLE_NAME;

            currentDataTable = newTable;

            SetForeignKeys();

            dbHandler = null;

            return newTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable LoadByInventories(string inventoryChartIDs, bool addForeignValues)
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            // An empty string means no filter, and every row is loaded. Any other value, including
            // null, goes through getSafeIDList.
            if (inventoryChartIDs != "")
            {
                // For example, "5, 8" becomes a WHERE on the inventory ID IN (5,8), built from the
                // handler's keyword strings.
                selectScript += dbHandler.SQLSCRIPT_WHERE +  FIELD_INVENTORYTHREADINVENTORYID + dbHandler.SQLSCRIPT_IN + dbHandler.SQLSCRIPT_LEFT_PARENTHESIS  + getSafeIDList(inventoryChartIDs) + dbHandler.SQLSCRIPT_RIGHT_PARENTHESIS; 
            }

            DataTable newTable = dbHandler.GetUserDataTable(selectScript, TABLE_NAME);
            newTable.TableName = TABLE_NAME;

            currentDataTable = newTable;

            SetForeignKeys();

            dbHandler = null;

            return newTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable LoadByWhereClause(string whereClause)
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            // The clause is appended right after the join's closing parenthesis. It must therefore
            // start with its own keyword, such as WHERE, and refer to columns as the joined query
            // names them.
            string selectScript = getMainSelectScript() + whereClause;
            DataTable newTable = dbHandler.GetUserDataTable(selectScript, TABLE_NAME);
            newTable.TableName = TABLE_NAME;

            currentDataTable = newTable;

            SetForeignKeys();

            dbHandler = null;

            return newTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable LoadWithoutDuplicates()
        {
            // An empty list means rows from every inventory are grouped.
            DataTable newTable = LoadWithoutDuplicates("");

            return newTable;
        }
        /// <summary>
        /// Load the data from the database and return as a data table
        /// </summary>
        public DataTable LoadWithoutDuplicates(string inventoryChartIDs)
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            // Groups all rows by thread ID, so each thread appears once. INVENTORYTHREADAMOUNT is
            // summed over the group, and the other columns are taken from one row of the group by
            // First. For example, thread 7 with amounts 2 and 3 in two inventories gives one row
            // with amount 5. There is no join, so no inventory name, display or deleted-flag
            // columns come back.
            string selectScript = "SELECT First(INVENTORYTHREAD.[ITID]) AS [ITID], First(INVENTORYTHREAD.[INVENTORYTHREADINVENTORYID]) AS [INVENTORYTHREADINVENTORYID]," +
                                  " First(INVENTORYTHREAD.[INVENTORYTHREADBRANDID]) AS [INVENTORYTHREADBRANDID], INVENTORYTHREAD.[INVENTORYTHREADTHREADID] AS [INVENTORYTHREADTHREADID]," +
                                  " First(INVENTORYTHREAD.[INVENTORYTHREADROWNUMBER]) AS [INVENTORYTHREADROWNUMBER], Sum(INVENTORYTHREAD.[INVENTORYTHREADAMOUNT]) AS [INVENTORYTHREADAMOUNT], " + 
                                  " First(INVENTORYTHREAD.[INVENTORYTHREADLOCATION]) AS [INVENTORYTHREADLOCATION], First(INVENTORYTHREAD.[INVENTORYTHREADNOTES]) AS [INVENTORYTHREADNOTES] FROM INVENTORYTHREAD ";

            if (inventoryChartIDs != "")
            {
                // Limits the rows to the given inventories before grouping and summing. See
                // getSafeIDList for how the list is cleaned.
                selectScript += "WHERE INVENTORYTHREAD.[INVENTORYTHREADINVENTORYID] IN (" + getSafeIDList(inventoryChartIDs) + ")";
            }

            selectScript += "GROUP BY INVENTORYTHREAD.[INVENTORYTHREADTHREADID]";

            DataTable newTable = dbHandler.GetUserDataTable(selectScript, TABLE_NAME);
            newTable.TableName = TABLE_NAME;

            // SetForeignKeys is not called, so the held table has only the grouped columns. A
            // later Add on it sets only the columns that exist.
            currentDataTable = newTable;

            dbHandler = null;

            return newTable;
        }

        /// <summary>
        /// Rebuild a comma separated ID list from its numeric entries only
        /// </summary>
        private string getSafeIDList(string idList)
        {
            string safeList = "";

            // A null list skips the loop and ends up as NULL below.
            if (idList != null)
            {
                // Each comma-separated piece is trimmed and kept only if int.TryParse accepts it.
                // For example, " 3, x,12 " becomes "3,12".
                foreach (string part in idList.Split(','))
                {
                    int parsedID;
                    if (int.TryParse(part.Trim(), out parsedID))
                    {
                        if (safeList != "") { safeList += ","; }
                        safeList += parsedID;
                    }
                }
            }

            // When nothing parses, the result is the SQL NULL literal. This gives IN (NULL), which
            // matches no row, instead of an empty IN () list.
            if (safeList == "") { safeList = "NULL"; }

            return safeList;
        }

        /// <summary>
        /// Builds the shared SELECT: the stored inventory thread columns, the inventory name from
        /// an inner join on INVENTORY, placeholder columns ('' or 0) for the brand, thread and
        /// colour family display values, and a literal false for the deleted flag. Because of the
        /// inner join, a row whose inventory ID has no INVENTORY row is not returned. The string
        /// ends after the join so callers can append a WHERE clause.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            // The aliases here fix the column names of the held table, which Add, Change and the
            // Find methods look up through the FIELD_ constants.
            string selectScript = dbHandler.SQLSCRIPT_SELECT + 
                                    FIELD_INVENTORYTHREADID + dbHandler.SQLSCRIPT_FIELDDELIMITER +
                                    FIELD_INVENTORYTHREADROWNUMBER + dbHandler.SQLSCRIPT_FIELDDELIMITER +
                
                                    FIELD_INVENTORYTHREADINVENTORYID + dbHandler.SQLSCRIPT_FIELDDELIMITER +
                                    INVENTORY_TABLE_NAME + dbHandler.SQLSCRIPT_TABLEDELIMITER + FIELD_INVENTORYNAME + dbHandler.SQLSCRIPT_AS + FIELD_INVENTORYNAME + dbHandler.SQLSCRIPT_FIELDDELIMITER +

                                    FIELD_INVENTORYTHREADBRANDID + dbHandler.SQLSCRIPT_FIELDDELIMITER +
                                    "''" + dbHandler.SQLSCRIPT_AS + FIELD_BRANDNAME + dbHandler.SQLSCRIPT_FIELDDELIMITER +

                                    FIELD_INVENTORYTHREADTHREADID + dbHandler.SQLSCRIPT_FIELDDELIMITER +
                                    "''" + dbHandler.SQLSCRIPT_AS + FIELD_THREADSWATCH + dbHandler.SQLSCRIPT_FIELDDELIMITER +
                                    "''" + dbHandler.SQLSCRIPT_AS + FIELD_THREADCOLOR + dbHandler.SQLSCRIPT_FIELDDELIMITER + 
                                    "''" + dbHandler.SQLSCRIPT_AS + FIELD_THREADNAME + dbHandler.SQLSCRIPT_FIELDDELIMITER + 
                                    "0" + dbHandler.SQLSCRIPT_AS + FIELD_THREADCOLORFAMILYID + dbHandler.SQLSCRIPT_FIELDDELIMITER + 
                                    "''" + dbHandler.SQLSCRIPT_AS + FIELD_THREADCOLORFAMILYNAME + dbHandler.SQLSCRIPT_FIELDDELIMITER + 

                                    FIELD_INVENTORYTHREADAMOUNT + dbHandler.SQLSCRIPT_FIELDDELIMITER +
                                    FIELD_INVENTORYTHREADLOCATION + dbHandler.SQLSCRIPT_FIELDDELIMITER +
                                    FIELD_INVENTORYTHREADNOTES + dbHandler.SQLSCRIPT_FIELDDELIMITER +

                                    "false" + dbHandler.SQLSCRIPT_AS + FIELD_INVENTORYTHREADISDELETED + " " + 
                                  dbHandler.SQLSCRIPT_FROM + "(" + 
                                         TABLE_NAME + " " +
                                         dbHandler.SQLSCRIPT_INNERJOIN + INVENTORY_TABLE_NAME + dbHandler.SQLSCRIPT_ON + "(" +
                                         TABLE_NAME + dbHandler.SQLSCRIPT_TABLEDELIMITER + FIELD_INVENTORYTHREADINVENTORYID +
                                         dbHandler.SQLSCRIPT_EQUALS +
                                         INVENTORY_TABLE_NAME + dbHandler.SQLSCRIPT_TABLEDELIMITER + FIELD_INVENTORYID + ")) ";

            dbHandler = null;

            return selectScript;
        }

        /// <summary>
        /// Passes the held table, each ID column and its display columns to the handler's brand,
        /// thread and colour family methods. The thread call receives FIELD_THREADCOLORFAMILYID as
        /// a target, and the colour family call uses that same column as its key, so keep this
        /// order. currentDataTable must be set first.
        /// </summary>
        public void SetForeignKeys()
        {
            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            dbHandler.SetForeignKeys_Brand(currentDataTable, FIELD_INVENTORYTHREADBRANDID, FIELD_BRANDNAME);
            dbHandler.SetForeignKeys_Thread(currentDataTable, FIELD_INVENTORYTHREADTHREADID, FIELD_THREADSWATCH, FIELD_THREADCOLOR, FIELD_THREADNAME, FIELD_THREADCOLORFAMILYID);
            dbHandler.SetForeignKeys_ColorFamily(currentDataTable, FIELD_THREADCOLORFAMILYID, FIELD_THREADCOLORFAMILYNAME);

            dbHandler = null;
        }

        /// <summary>
        /// Persistence is left to UserInventoryThreads.Save. It receives the held table, including
        /// rows that Delete has marked Deleted, and its result is returned.
        /// </summary>
        public bool Save()
        {
            bool result = false;

            UserInventoryThreads userDB = new UserInventoryThreads();

            result = userDB.Save(currentDataTable);

            userDB = null;

            return result;
        }

        public bool Save(DataTable dataTable)
        {
            bool result = false;

            // The held table is replaced before saving, so the instance keeps working on the
            // caller's table afterwards.
            currentDataTable = dataTable;

            result = Save();

            return result;
        }

        #region Find

        public DataRow[] Find(DataTable dataTable, int id)
        {
            // The given table becomes the held one and is searched as is. It is not reloaded even
            // when it lacks the row.
            currentDataTable = dataTable;

            DataRow[] result = Find(id);

            return result;
        }

        public DataRow[] Find(int id)
        {
            DataRow[] result = null;

            // A full load happens only when no table is held. A table that is already held is
            // searched even if it came from a different filter.
            if (currentDataTable == null) { currentDataTable = Load(); }

            // If the ID column is absent, the result stays null instead of an empty array. Callers
            // such as Remove treat null as nothing found.
            if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADID))
            {
                // Convert in the filter expression makes the comparison numeric whatever type the
                // column holds. No matching row gives an empty array.
                result = currentDataTable.Select("Convert(" + FIELD_INVENTORYTHREADID + ", 'System.Int32') = " + id);
            }

            return result;
        }

        public DataRow[] Find(DataTable dataTable, int id, bool addForeignValues)
        {
            currentDataTable = dataTable;

            DataRow[] result = Find(id, addForeignValues);

            return result;
        }

        public DataRow[] Find(int id, bool addForeignValues)
        {
            DataRow[] result = null;

            // With no held table, only the rows with this ID are loaded, and they become the held
            // table for later calls.
            if (currentDataTable == null) { currentDataTable = Load(id, addForeignValues); }

            if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADID))
            {
                result = currentDataTable.Select("Convert(" + FIELD_INVENTORYTHREADID + ", 'System.Int32') = " + id);
            }

            return result;
        }
        /// <summary>
        /// Find a row by thread
        /// </summary>
        public DataRow[] FindByThread(DataTable dataTable, int threadid, bool addForeignValues)
        {
            currentDataTable = dataTable;

            DataRow[] result = FindByThread(threadid, addForeignValues);

            return result;
        }
        /// <summary>
        /// Find a row by thread
        /// </summary>
        public DataRow[] FindByThread(int threadid, bool addForeignValues)
        {
            DataRow[] result = null;

            // With no held table, only this thread's rows are loaded and held.
            if (currentDataTable == null) { currentDataTable = LoadByThread(threadid, addForeignValues); }

            if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADTHREADID))
            {
                result = currentDataTable.Select("Convert(" + FIELD_INVENTORYTHREADTHREADID + ", 'System.Int32') = " + threadid);
            }

            return result;
        }
        /// <summary>
        /// Find a row by inventory
        /// </summary>
        public DataRow[] FindByInventory(DataTable dataTable, int inventoryid)
        {
            currentDataTable = dataTable;

            DataRow[] result = FindByInventory(inventoryid);

            return result;
        }
        /// <summary>
        /// Find a row by inventory
        /// </summary>
        public DataRow[] FindByInventory(int inventoryid)
        {
            DataRow[] result = null;

            // With no held table, only this inventory's rows are loaded and held.
            if (currentDataTable == null) { currentDataTable = LoadByInventory(inventoryid); }

            if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADINVENTORYID))
            {
                result = currentDataTable.Select("Convert(" + FIELD_INVENTORYTHREADINVENTORYID + ", 'System.Int32') = " + inventoryid);
            }

            return result;
        }
        /// <summary>
        /// Find a row by inventory
        /// </summary>
        public DataRow[] FindByInventory(DataTable dataTable, int inventoryid, int threadid)
        {
            currentDataTable = dataTable;

            DataRow[] result = FindByInventory(inventoryid, threadid);

            return result;
        }
        /// <summary>
        /// Find a row by inventory
        /// </summary>
        public DataRow[] FindByInventory(int inventoryid, int threadid)
        {
            DataRow[] result = null;

            if (currentDataTable == null) { currentDataTable = LoadByInventory(inventoryid); }

            if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADINVENTORYID)
                || currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADTHREADID))
            {
                // The two conditions are joined with AND, so a row must match both the inventory
                // and the thread.
                result = currentDataTable.Select("Convert(" + FIELD_INVENTORYTHREADINVENTORYID + ", 'System.Int32') = " + inventoryid
                                               + " AND Convert(" + FIELD_INVENTORYTHREADTHREADID + ", 'System.Int32') = " + threadid);
            }

            return result;
        }

        #endregion

        #region Add

        public bool Add(DataTable dataTable, int inventoryid, int brandid, int threadid)
        {
            bool result = false;

            currentDataTable = dataTable;

            result = Add(inventoryid, brandid, threadid);

            return result;
        }

        public bool Add(int inventoryid, int brandid, int threadid)
        {
            bool result = false;

            // Defaults: an amount of "1", empty location and notes, and foreign values requested.
            string strAmount = "1";
            string location = "";
            string notes = "";

            result = Add(inventoryid, brandid, threadid, strAmount, location, notes, true);

            return result;
        }

        public bool Add(int inventoryid, int brandid, int threadid, bool addForeignValues)
        {
            bool result = false;

            string strAmount = "1";
            string location = "";
            string notes = "";

            result = Add(inventoryid, brandid, threadid, strAmount, location, notes, addForeignValues);

            return result;
        }

        public bool Add(DataTable dataTable, int inventoryid, int brandid, int threadid, string amount, string location, string notes)
        {
            bool result = false;

            currentDataTable = dataTable;

            result = Add(inventoryid, brandid, threadid, amount, location, notes, true);

            return result;
        }

        public bool Add(int inventoryid, int brandid, int threadid, string amount, string location, string notes)
        {
            bool result = Add(inventoryid, brandid, threadid, amount, location, notes, true);

            return result;
        }

        public bool Add(int inventoryid, int brandid, int threadid, string amount, string location, string notes, bool addForeignValues)
        {
            bool result = false;

            // Load assigns currentDataTable itself, so its return value is not needed here.
            if (currentDataTable == null) { this.Load(); }

            if (currentDataTable != null)
            {
                easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

                DataRow newRow = currentDataTable.NewRow();

                // Each column is set only if the held table has it, so tables without some of
                // these columns still accept the new row.
                if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADID))
                {
                    // The new ITID is one more than the highest ITID among the rows in this table
                    // that are not deleted and all rows stored in the database.
                    DataTable allIDs = dbHandler.GetUserDataTable(dbHandler.SQLSCRIPT_SELECT + FIELD_INVENTORYTHREADID + dbHandler.SQLSCRIPT_FROM + TABLE_NAME, TABLE_NAME);
                    // For example, a highest live ITID of 12 in the table and 15 in the database
                    // gives Max(13, 16) = 16. The new ID is then above both unsaved and stored
                    // rows.
                    newRow[FIELD_INVENTORYTHREADID] = Math.Max(GetNextID(currentDataTable), GetNextID(allIDs));
                }
                if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADROWNUMBER))
                {
                    // Row numbers count within one inventory, as computed by GetNextRowNumber.
                    newRow[FIELD_INVENTORYTHREADROWNUMBER] = GetNextRowNumber(currentDataTable, inventoryid);
                }
                if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADINVENTORYID))
                {
                    newRow[FIELD_INVENTORYTHREADINVENTORYID] = inventoryid;
                }
                if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADBRANDID))
                {
                    newRow[FIELD_INVENTORYTHREADBRANDID] = brandid;
                }
                if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADTHREADID))
                {
                    newRow[FIELD_INVENTORYTHREADTHREADID] = threadid;
                }
                if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADAMOUNT))
                {
                    // A null or empty amount is stored as "0". Any other string is assigned to the
                    // column as given.
                    if (amount == null || amount == "") { amount = "0"; }
                    newRow[FIELD_INVENTORYTHREADAMOUNT] = amount;
                }
                if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADLOCATION))
                {
                    newRow[FIELD_INVENTORYTHREADLOCATION] = location;
                }
                if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADNOTES))
                {
                    newRow[FIELD_INVENTORYTHREADNOTES] = notes;
                }
                if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADISDELETED))
                {
                    // New rows start as not deleted, matching the literal false the main select
                    // returns.
                    newRow[FIELD_INVENTORYTHREADISDELETED] = false;
                }

                // Rows.Add can throw, for example on a constraint or a value that does not convert
                // to the column type. That case returns false and the row stays out of the table.
                // A row that is added exists only in memory until Save.
                try
                {
                    currentDataTable.Rows.Add(newRow);
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }

                dbHandler = null;
            }

            return result;
        }

        #endregion

        #region Change

        public bool Change(DataTable dataTable, int id, int rownumber, int inventoryid, int brandid, int threadid, string amount, string location, string notes)
        {
            bool result = false;

            currentDataTable = dataTable;

            result = Change(id, rownumber, inventoryid, brandid, threadid, amount, location, notes);

            return result;
        }
        /// <summary>
        /// This works a little differently
        /// If a thread row does not appear for an inventory chart, add a new one
        /// otherwise, update the existing rows for that inventory chart for the specific thread
        /// </summary>
        public bool Change(int id, int rownumber, int inventoryid, int brandid, int threadid, string amount, string location, string notes)
        {
            bool result = false;

            // This also loads the inventory's rows when no table is held. A null result, which
            // happens when neither column is present, skips both branches and returns false.
            DataRow[] rows = FindByInventory(inventoryid, threadid);

            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            if (rows != null)
            {
                if (rows.Length == 0)
                {
                    // No row exists for this inventory and thread, so one is added with a computed
                    // ITID that the next steps overwrite with the id argument.
                    result = Add(currentDataTable, inventoryid, brandid, threadid, amount, location, notes);

                    // Rows.Add appends, so the last row is the one just added.
                    DataRow row = currentDataTable.Rows[currentDataTable.Rows.Count - 1];

                    if (result) { result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADID, id); }
                }
                else
                {
                    // The id argument is not used on this path. Every row for the inventory and
                    // thread gets the new values, the SetField chain stops at the first false, and
                    // the result reflects the last row handled.
                    foreach (DataRow row in rows)
                    {
                        if (Convert.ToInt32(row[FIELD_INVENTORYTHREADINVENTORYID].ToString()) == inventoryid)
                        {
                            result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADROWNUMBER, rownumber);
                            if (result) { result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADBRANDID, brandid); }
                            if (result) { result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADTHREADID, threadid); }
                            if (result) { result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADAMOUNT, amount); }
                            if (result) { result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADLOCATION, location); }
                            if (result) { result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADNOTES, notes); }
                        }
                    }
                }
            }

            dbHandler = null;

            return result;
        }

        #endregion

        #region Remove

        public bool Remove(DataTable dataTable, int id)
        {
            bool result = false;

            currentDataTable = dataTable;

            result = Remove(id);

            return result;
        }

        public bool Remove(int id)
        {
            bool result = false;

            // Uses Find, which loads every row when no table is held.
            DataRow[] rows = Find(id);

            if (rows != null)
            {
                foreach (DataRow row in rows)
                {
                    easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

                    // The flag is written before Delete because a row in the Deleted state cannot
                    // have its values changed. The result comes from the last row handled, and no
                    // match leaves it false.
                    result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADISDELETED, true);
                    // For a row loaded from the database, Delete only marks it, and it leaves
                    // storage when the table is saved. A row added since loading is removed from
                    // the table at once.
                    row.Delete();

                    dbHandler = null;
                }
            }

            return result;
        }

        public bool Remove(DataTable dataTable, int id, int inventoryid)
        {
            bool result = false;

            currentDataTable = dataTable;

            result = Remove(id, inventoryid);

            return result;
        }

        public bool Remove(int id, int inventoryid)
        {
            bool result = false;

            DataRow[] rows = Find(id);

            if (rows != null)
            {
                foreach (DataRow row in rows)
                {
                    // Only rows of the given inventory are deleted, and their deleted flag is not
                    // set first.
                    if (Convert.ToInt32(row[FIELD_INVENTORYTHREADINVENTORYID].ToString()) == inventoryid)
                    {
                        easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

                        row.Delete();

                        dbHandler = null;
                    }
                }
            }

            return result;
        }

        public bool RemoveByInventory(DataTable dataTable, int inventoryid)
        {
            bool result = false;

            currentDataTable = dataTable;

            result = RemoveByInventory(inventoryid);

            return result;
        }

        public bool RemoveByInventory(int inventoryid)
        {
            bool result = false;

            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            // With no held table, only this inventory's rows are loaded.
            DataRow[] rows = FindByInventory(inventoryid);

            if (rows != null)
            {
                // Nothing to remove counts as success here, unlike Remove(id).
                if (rows.Length == 0) { result = true; }
                else
                {
                    foreach (DataRow row in rows)
                    {
                        if (Convert.ToInt32(row[FIELD_INVENTORYTHREADINVENTORYID].ToString()) == inventoryid)
                        {
                            result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADISDELETED, true);
                            row.Delete();
                        }
                    }
                }
            }

            dbHandler = null;

            return result;
        }

        public bool RemoveByThread(DataTable dataTable, int threadid)
        {
            bool result = false;

            currentDataTable = dataTable;

            result = RemoveByThread(threadid);

            return result;
        }

        public bool RemoveByThread(int threadid)
        {
            bool result = false;

            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            // With no held table, only this thread's rows are loaded.
            DataRow[] rows = FindByThread(threadid, false);

            if (rows != null)
            {
                if (rows.Length == 0) { result = true; }
                else
                {
                    foreach (DataRow row in rows)
                    {
                        // The flag is set only when the column exists, but the row is deleted
                        // either way.
                        if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADISDELETED))
                        {
                            result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADISDELETED, true);
                        }
                        row.Delete();
                    }
                }
            }

            dbHandler = null;

            return result;
        }

        public bool RemoveByThread(DataTable dataTable, int threadid, int inventoryid)
        {
            bool result = false;

            currentDataTable = dataTable;

            result = RemoveByThread(threadid, inventoryid);

            return result;
        }

        public bool RemoveByThread(int threadid, int inventoryid)
        {
            bool result = false;

            easySuiteUpgradeDAO_Handler dbHandler = new easySuiteUpgradeDAO_Handler();

            // With no held table, only this thread's rows are loaded, across all inventories.
            DataRow[] rows = FindByThread(threadid, false);

            if (rows != null)
            {
                if (rows.Length == 0) { result = true; }
                else
                {
                    foreach (DataRow row in rows)
                    {
                        if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADISDELETED))
                        {
                            // Rows of other inventories that hold this thread are left untouched.
                            // The result comes from the last flagged row.
                            if (Convert.ToInt32(row[FIELD_INVENTORYTHREADINVENTORYID]) == inventoryid)
                            {
                                result = dbHandler.SetField(currentDataTable, row, FIELD_INVENTORYTHREADISDELETED, true);
                            }
                        }
                        // The inventory is checked again outside the column test, so the row is
                        // deleted even when the flag column is absent.
                        if (Convert.ToInt32(row[FIELD_INVENTORYTHREADINVENTORYID]) == inventoryid) { row.Delete(); }
                    }
                }
            }

            dbHandler = null;

            return result;
        }

        #endregion

        /// <summary>
        /// This only works if the data table is not currently deleting records
        /// </summary>
        public int GetNextID(DataTable currentDataTable)
        {
            // The parameter hides the field of the same name, so this works on whatever table is
            // passed in, such as the ID-only table in Add. Deleted rows are skipped because
            // reading their current values throws. For example, live ITIDs 4 and 9 give 10, and an
            // empty table or one without the column gives 1.
            int startingID = 0;

            if (currentDataTable.Columns.Contains(FIELD_INVENTORYTHREADID))
            {
                foreach (DataRow row in currentDataTable.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        startingID = Math.Max(startingID, Convert.ToInt32(row[FIELD_INVENTORYTHREADID].ToString()));
                    }
                }
            }

            int nextID = startingID + 1;

            return nextID;
        }
        /// <summary>
        /// This only works if the data table is not currently deleting records
        /// </summary>
        public int GetNextRowNumber(DataTable currentDataTable, int inventoryID)
        {
            // Only rows whose inventory ID equals inventoryID count. For example, row numbers 1, 2
            // and 5 in inventory 3 give 6, and an inventory with no rows starts at 1. Unlike
            // GetNextID, it does not check for the columns, so the table must have both the
            // inventory ID and row number columns.
            int startingID = 0;

            InventoryThreads inventorythreads = new InventoryThreads();

            foreach (DataRow row in currentDataTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        int rowInventoryId = Convert.ToInt32(row[inventorythreads.FIELD_INVENTORYTHREADINVENTORYID].ToString());

                        if (rowInventoryId == inventoryID)
                        {
                            startingID = Math.Max(startingID, Convert.ToInt32(row[FIELD_INVENTORYTHREADROWNUMBER].ToString()));
                        }
                    }
                }
            }

            int nextID = startingID + 1;

            return nextID;
        }
    }
}
