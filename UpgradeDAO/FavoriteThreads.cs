using System;
using System.Collections.Generic;
using System.Data;

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// Data access for favourite threads and their matching threads. Every Load, Find, Add, Change
    /// and Remove works on currentDataTable, and each overload that takes a DataTable replaces it
    /// first.
    /// </summary>
    public class FavoriteThreads
    {
        /// <summary>
        /// Shared state for all operations. If it is null, the Find and Add methods load it first,
        /// so its contents depend on which method ran first.
        /// </summary>
        public DataTable currentDataTable;

        public readonly string TABLE_NAME = "FAVORITETHREAD";

        public readonly string PLURAL_TABLE_NAME = "FAVORITETHREADS";

        public readonly string FAVORITE_TABLE_NAME = "FAVORITE";

        public readonly string BRAND_TABLE_NAME = "BRAND";

        public readonly string THREAD_TABLE_NAME = "THREAD";

        public readonly string FIELD_FAVORITETHREADID = "FTID";

        public readonly string FIELD_FAVORITETHREADROWNUMBER = "FAVORITETHREADROWNUMBER";

        public readonly string FIELD_FAVORITETHREADFAVORITEID = "FAVORITETHREADFAVORITEID";

        public readonly string FIELD_FAVORITENAME = "FAVORITENAME";

        public readonly string FIELD_FAVORITETHREADBRANDID = "FAVORITETHREADBRANDID";

        public readonly string FIELD_BRANDNAME = "BRANDDISPLAYNAME";

        public readonly string FIELD_FAVORITETHREADTHREADID = "FAVORITETHREADTHREADID";

        public readonly string FIELD_THREADSWATCH = "THREADSWATCH";

        public readonly string FIELD_THREADCOLOR = "THREADCOLOR";

        public readonly string FIELD_THREADNAME = "THREADNAME";

        public readonly string FIELD_THREADCOLORFAMILYID = "COLORFAMILYID";

        public readonly string FIELD_THREADCOLORFAMILYNAME = "COLORFAMILYDISPLAYNAME";
                                                                       
        public readonly string FIELD_FAVORITETHREADMATCHBRANDID = "FAVORITETHREADMATCHBRANDID";

        public readonly string FIELD_MATCHBRANDNAME = "MATCHBRANDDISPLAYNAME";

        public readonly string FIELD_FAVORITETHREADMATCHTHREADID = "FAVORITETHREADMATCHTHREADID";

        public readonly string FIELD_MATCHTHREADSWATCH = "MATCHTHREADSWATCH";

        public readonly string FIELD_MATCHTHREADCOLOR = "MATCHTHREADCOLOR";

        public readonly string FIELD_MATCHTHREADNAME = "MATCHTHREADNAME";

        public readonly string FIELD_MATCHTHREADCOLORFAMILYID = "MATCHCOLORFAMILYID";

        public readonly string FIELD_MATCHTHREADCOLORFAMILYNAME = "MATCHCOLORFAMILYDISPLAYNAME";

        public readonly string FIELD_FAVORITETHREADISININVENTORY = "ISININVENTORY";

        public readonly string FIELD_FAVORITETHREADISDELETED = "FAVORITETHREADISDELETED";

        public readonly string FIELD_INVENTORYAMOUNT = "INVENTORYAMOUNT";

        public readonly string FIELD_INVENTORYLOCATION = "INVENTORYLOCATION";

        public readonly string FIELD_INVENTORYNOTES = "INVENTORYNOTES";

        public readonly string FIELD_FAVORITEID = "FAVORITEID";

        public readonly string FIELD_BRANDID = "BRANDID";

        public readonly string FIELD_THREADID = "THREADID";

        public FavoriteThreads() {
        }
        //
        /// <summary>
        /// This method loads all favoriteThreads from the Access database
        /// </summary>
        /// <returns>a DataTable of data corresponding to the FavoriteThreads table</returns>
        public DataTable Load() {
            // Loads every favourite thread that has a matching FAVORITE row, because the main
            // select uses an inner join.
            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();

            // build a select statement
            string SQLSCRIPT = getMainSelectScript();

            DataTable myDataTable = myHandler.GetUserDataTable(SQLSCRIPT, TABLE_NAME);
            // The name is set again after loading, so Save and the row lookups always see
            // TABLE_NAME whatever the handler named the table.
            myDataTable.TableName = TABLE_NAME;

            // set our class-level variable to this DataTable
            currentDataTable = myDataTable;

            // then, we need set the foreign keys
            SetForeignKeys();

            // SetForeignKeys has already run, so the returned rows carry brand, thread, colour
            // family and inventory values, not only the placeholders.
            myHandler = null;
            return myDataTable;
        }
        //
        /// <summary>
        /// This method loads a FavoriteThread from the APPLICATION database
        /// </summary>
        /// <param name="id">the selected favoriteThread (as determined by the id)</param>
        /// <returns>a DataTable of 1 record corresponding to the FavoriteThread table</returns>
        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = getMainSelectScript();

            // The id is an int, so only digits reach the SQL text. For example, an id of 42 adds a
            // filter on FTID equal to 42.
            SQLSCRIPT = SQLSCRIPT + myHandler.SQLSCRIPT_WHERE + FIELD_FAVORITETHREADID + " = " + id;

            DataTable myDataTable = myHandler.GetUserDataTable(SQLSCRIPT, TABLE_NAME);
            myDataTable.TableName = TABLE_NAME;

            // set our class-level variable to this DataTable
            currentDataTable = myDataTable;

            // then, we need set the foreign keys
            SetForeignKeys();

            myHandler = null;

            return myDataTable;
        }
        //
        public DataTable LoadByFavorite(int favoriteid)
        {
            // this method loads a favoriteThread with a specific Favorite

            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = getMainSelectScript();

            // Filters on the favourite id column of FAVORITETHREAD. The result can hold many rows,
            // one for each thread in that favourite.
            SQLSCRIPT = SQLSCRIPT + myHandler.SQLSCRIPT_WHERE + FIELD_FAVORITETHREADFAVORITEID + " = " + favoriteid;

            DataTable myDataTable = myHandler.GetUserDataTable(SQLSCRIPT, TABLE_NAME);
            myDataTable.TableName = TABLE_NAME;

            // set our class-level variable to this DataTable
            currentDataTable = myDataTable;

            // then, we need set the foreign keys
            SetForeignKeys();

            myHandler = null;
            return myDataTable;
        }
        //
        public DataTable LoadByFavorites(string favoriteChartIDs, bool addForeignValues)
        {
            // this method loads the favoriteThreads of a list of Favorites

            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = getMainSelectScript();

            // Only an empty string skips the filter, and in that case every favourite thread is
            // loaded.
            if (favoriteChartIDs != "")
            {
                // favoriteChartIDs goes into the parentheses exactly as passed. It must be a
                // ready-made comma-separated id list, so "3,7" gives an IN list of 3 and 7.
                SQLSCRIPT = SQLSCRIPT + myHandler.SQLSCRIPT_WHERE + FIELD_FAVORITETHREADFAVORITEID + myHandler.SQLSCRIPT_IN + myHandler.SQLSCRIPT_LEFT_PARENTHESIS + favoriteChartIDs + myHandler.SQLSCRIPT_RIGHT_PARENTHESIS;
            }

            DataTable myDataTable = myHandler.GetUserDataTable(SQLSCRIPT, TABLE_NAME);
            myDataTable.TableName = TABLE_NAME;

            // set our class-level variable to this DataTable
            currentDataTable = myDataTable;

            SetForeignKeys();

            myHandler = null;
            return myDataTable;
        }
        //
        public DataTable LoadByWhereClause(string whereClause)
        {
            // this method loads a favoriteThread with a where clause

            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();

            // whereClause is appended directly after the closing parentheses of the FROM part. It
            // must therefore supply its own where keyword, and an empty string loads all rows.
            string SQLSCRIPT = getMainSelectScript() + whereClause;

            DataTable myDataTable = myHandler.GetUserDataTable(SQLSCRIPT, TABLE_NAME);
            myDataTable.TableName = TABLE_NAME;

            // set our class-level variable to this DataTable
            currentDataTable = myDataTable;

            SetForeignKeys();

            myHandler = null;
            return myDataTable;
        }
        //
        private string getMainSelectScript() {
            // Builds the shared select. Lookup columns such as brand name, thread details, colour
            // family and inventory are selected as fixed placeholders ('' , 0 or false). This
            // creates the columns in the DataTable so that SetForeignKeys can fill them
            // afterwards.
            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();

            string SQLSCRIPT = "";

            // build a select statement
            SQLSCRIPT = myHandler.SQLSCRIPT_SELECT + FIELD_FAVORITETHREADID + myHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_FAVORITETHREADROWNUMBER + myHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_FAVORITETHREADFAVORITEID + myHandler.SQLSCRIPT_FIELDDELIMITER +
                FAVORITE_TABLE_NAME + myHandler.SQLSCRIPT_TABLEDELIMITER + FIELD_FAVORITENAME +
                myHandler.SQLSCRIPT_AS + FIELD_FAVORITENAME + myHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_FAVORITETHREADBRANDID + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + FIELD_BRANDNAME + myHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_FAVORITETHREADTHREADID + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + FIELD_THREADSWATCH + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + FIELD_THREADCOLOR + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + FIELD_THREADNAME + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "0" + myHandler.SQLSCRIPT_AS + FIELD_THREADCOLORFAMILYID + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + FIELD_THREADCOLORFAMILYNAME + myHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_FAVORITETHREADMATCHBRANDID + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + SQLSCRIPT + FIELD_MATCHBRANDNAME + myHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_FAVORITETHREADMATCHTHREADID + myHandler.SQLSCRIPT_FIELDDELIMITER +       
                "''" + myHandler.SQLSCRIPT_AS + SQLSCRIPT + FIELD_MATCHTHREADSWATCH + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + SQLSCRIPT + FIELD_MATCHTHREADCOLOR + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + SQLSCRIPT + FIELD_MATCHTHREADNAME + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "0" + myHandler.SQLSCRIPT_AS + SQLSCRIPT + FIELD_MATCHTHREADCOLORFAMILYID + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + SQLSCRIPT + FIELD_MATCHTHREADCOLORFAMILYNAME + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "false" + myHandler.SQLSCRIPT_AS + FIELD_FAVORITETHREADISININVENTORY + " " + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + FIELD_INVENTORYAMOUNT + " " + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + FIELD_INVENTORYLOCATION + " " + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "''" + myHandler.SQLSCRIPT_AS + FIELD_INVENTORYNOTES + " " + myHandler.SQLSCRIPT_FIELDDELIMITER +
                "false" + myHandler.SQLSCRIPT_AS + FIELD_FAVORITETHREADISDELETED +                
                " " + myHandler.SQLSCRIPT_FROM +
                "(" + TABLE_NAME + " " + myHandler.SQLSCRIPT_INNERJOIN + FAVORITE_TABLE_NAME + myHandler.SQLSCRIPT_ON + "(" +
                TABLE_NAME + myHandler.SQLSCRIPT_TABLEDELIMITER + FIELD_FAVORITETHREADFAVORITEID + myHandler.SQLSCRIPT_EQUALS + FAVORITE_TABLE_NAME + myHandler.SQLSCRIPT_TABLEDELIMITER + FIELD_FAVORITEID +
                ")) ";

            myHandler = null;
            return SQLSCRIPT;
        }
        //
        public void SetForeignKeys() {
            // Fills the placeholder columns from the lookup tables. The colour family calls must
            // run after the thread calls, because the colour family ids they read are written by
            // SetForeignKeys_Thread and are 0 until then.
            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();

            myHandler.SetForeignKeys_Brand(currentDataTable, FIELD_FAVORITETHREADBRANDID, FIELD_BRANDNAME);
            myHandler.SetForeignKeys_Brand(currentDataTable, FIELD_FAVORITETHREADMATCHBRANDID, FIELD_MATCHBRANDNAME);
            myHandler.SetForeignKeys_Thread(currentDataTable, FIELD_FAVORITETHREADTHREADID, FIELD_THREADSWATCH, FIELD_THREADCOLOR, FIELD_THREADNAME, FIELD_THREADCOLORFAMILYID);
            myHandler.SetForeignKeys_Thread(currentDataTable, FIELD_FAVORITETHREADMATCHTHREADID, FIELD_MATCHTHREADSWATCH, FIELD_MATCHTHREADCOLOR, FIELD_MATCHTHREADNAME, FIELD_MATCHTHREADCOLORFAMILYID);
            // Inventory details are looked up by the match thread id, not the favourite's own
            // thread id.
            myHandler.SetForeignKeys_Inventory(currentDataTable, FIELD_FAVORITETHREADMATCHTHREADID, FIELD_FAVORITETHREADISININVENTORY, FIELD_INVENTORYAMOUNT, FIELD_INVENTORYLOCATION, FIELD_INVENTORYNOTES);
            myHandler.SetForeignKeys_ColorFamily(currentDataTable, FIELD_THREADCOLORFAMILYID, FIELD_THREADCOLORFAMILYNAME);
            myHandler.SetForeignKeys_ColorFamily(currentDataTable, FIELD_MATCHTHREADCOLORFAMILYID, FIELD_MATCHTHREADCOLORFAMILYNAME);

            myHandler = null;
        }
        //
        public bool Save() {
            // Persists currentDataTable through UserFavoriteThreads and returns that result
            // unchanged.
            bool success = false;
            UserFavoriteThreads myUserFavoriteThreads = new UserFavoriteThreads();
            success = myUserFavoriteThreads.Save(currentDataTable);

            myUserFavoriteThreads = null;

            return success;
        }
        //
        public bool Save(DataTable dataTable) {
            bool success = false;
            // set our class-level variable to the table we are sent
            currentDataTable = dataTable;
            // call our save method
            success = this.Save();

            return success;
        }
        //
        /// <summary>
        /// This method finds a DataRow in favoriteThreads
        /// </summary>
        /// <param name="dataTable">the FavoriteThreads table to be searched</param>
        /// <param name="id">the unique identifier of the favoriteThread</param>
        /// <returns>the found row</returns>

        public DataRow[] Find(DataTable dataTable, int id) {
            // Replaces currentDataTable with the given table, so later calls on this instance
            // search that table.
            currentDataTable = dataTable;
            DataRow[] dataRows = this.Find(id);

            return dataRows;
        }
        //
        public DataRow[] Find(int id) {
            // Stays null if the table lacks the FTID column. Otherwise it is an array that is
            // empty when nothing matches.
            DataRow[] dataRows = null;

            // if the table isn't filled yet, call Load
            if (this.currentDataTable == null) {
                // A lazy load fetches the whole list.
                this.currentDataTable = Load();
            }

            // then it should be filled
            // if it is, then search the datatable for the requested record
            if (this.currentDataTable.Columns.Contains(FIELD_FAVORITETHREADID)) {
                // Convert lets the comparison work whatever type the column was loaded as.
                dataRows = currentDataTable.Select(
                "Convert(" + FIELD_FAVORITETHREADID + ", 'System.Int32') = " + id);
            }

            return dataRows;
        }
        //
        public DataRow[] FindByFavorite(DataTable dataTable, int favoriteid) {
            // this method finds all favoriteThreads with a specific Favorite

            currentDataTable = dataTable;

            DataRow[] dataRows = this.FindByFavorite(favoriteid);

            return dataRows;
        }
        //
        public DataRow[] FindByFavorite(int favoriteid) {
            // this method finds all favoriteThreads with a specific Favorite
            DataRow[] dataRows = null;

            // if the table isn't filled yet, call Load
            if (this.currentDataTable == null)
            {
                // A lazy load fetches only this favourite's rows, and they become
                // currentDataTable.
                this.currentDataTable = LoadByFavorite(favoriteid);
            }

            // then it should be filled
            // if it is, then search the datatable for the requested record
            if (this.currentDataTable.Columns.Contains(FIELD_FAVORITETHREADFAVORITEID)) {
                dataRows = currentDataTable.Select(
                "Convert(" + FIELD_FAVORITETHREADFAVORITEID + ", 'System.Int32') = " + favoriteid);
            }

            return dataRows;
        }
        //
        public DataRow[] FindByFavorite(DataTable dataTable, int favoriteid, int threadid) {
            // this method finds all favoriteThreads with a specific Favorite and Thread

            currentDataTable = dataTable;

            DataRow[] dataRows = this.FindByFavorite(favoriteid, threadid);

            return dataRows;
        }
        //
        public DataRow[] FindByFavorite(int favoriteid, int threadid)
        {
            DataRow[] dataRows = null;

            // if the table isn't filled yet, call Load
            if (this.currentDataTable == null) {
                // Loads by favourite only. The thread filter is applied by the Select below.
                this.currentDataTable = LoadByFavorite(favoriteid);
            }

            // then it should be filled
            // if it is, then search the datatable for the requested record
            if (this.currentDataTable.Columns.Contains(FIELD_FAVORITETHREADFAVORITEID) && 
                this.currentDataTable.Columns.Contains(FIELD_FAVORITETHREADTHREADID)) {
                // Both conditions must hold. An empty array means this favourite does not contain
                // that thread.
                dataRows = currentDataTable.Select(
                "Convert(" + FIELD_FAVORITETHREADFAVORITEID + ", 'System.Int32') = " + favoriteid + " AND Convert(" + FIELD_FAVORITETHREADTHREADID + ", 'System.Int32') = " + threadid);
            }

            return dataRows;
        }
        //
        //
        public bool Add(DataTable dataTable, int favoriteid, int brandid, int threadid, int matchbrandid, int matchthreadid) {
            bool success = false;
            // set our class-level variable to the table we are sent
            currentDataTable = dataTable;
            // call our add method
            success = this.Add(favoriteid, brandid, threadid, matchbrandid, matchthreadid);

            return success;
        }
        //
        public bool Add(int favoriteid, int brandid, int threadid, int matchbrandid, int matchthreadid) {
            bool success = false;

            // if the table isn't filled yet, call Load
            // (so that we can maintain a copy of the entire list, to
            // avoid conflicts when someone saves an identical new record)
            if (currentDataTable == null) {
                // The full list is loaded so that GetNextID sees every existing FTID, not only a
                // filtered subset.
                currentDataTable = this.Load();
            }

            easySuiteUpgradeDAO_Handler myDAO_Handler = new easySuiteUpgradeDAO_Handler();

            // contruct a new DataRow, based on our (possibly) existing currentDataTable
            DataRow myNewRow;
            // NewRow only creates a row with the table's schema. It is not part of the table until
            // Rows.Add.
            myNewRow = this.currentDataTable.NewRow();

            // fill the appropriate fields
            if (currentDataTable.Columns.Contains(FIELD_FAVORITETHREADID)) {
                // New id is the highest FTID among non-deleted rows plus 1. For example, ids 1 and
                // 4 give 5.
                myNewRow[FIELD_FAVORITETHREADID] = Math.Max(this.GetNextID(currentDataTable),
                    this.GetNextID(myDAO_Handler.GetUserDataTable(getMainSelectScript(), TABLE_NAME)));
            }
            if (currentDataTable.Columns.Contains(FIELD_FAVORITETHREADROWNUMBER)) {
                // Row numbers count separately for each favourite. For example, favourite 2 with
                // row numbers 1 and 2 gets 3.
                myNewRow[FIELD_FAVORITETHREADROWNUMBER] = this.GetNextRowNumber(currentDataTable, favoriteid);
            }
            if (currentDataTable.Columns.Contains(FIELD_FAVORITETHREADFAVORITEID)) {
                myNewRow[FIELD_FAVORITETHREADFAVORITEID] = favoriteid;
            }
            if (currentDataTable.Columns.Contains(FIELD_FAVORITETHREADBRANDID)) {
                myNewRow[FIELD_FAVORITETHREADBRANDID] = brandid;
            }
            if (currentDataTable.Columns.Contains(FIELD_FAVORITETHREADTHREADID)) {
                myNewRow[FIELD_FAVORITETHREADTHREADID] = threadid;
            }
            if (currentDataTable.Columns.Contains(FIELD_FAVORITETHREADMATCHBRANDID)) {
                myNewRow[FIELD_FAVORITETHREADMATCHBRANDID] = matchbrandid;
            }
            if (currentDataTable.Columns.Contains(FIELD_FAVORITETHREADMATCHTHREADID)) {
                myNewRow[FIELD_FAVORITETHREADMATCHTHREADID] = matchthreadid;
            }
            if (currentDataTable.Columns.Contains(FIELD_FAVORITETHREADISDELETED)) {
                myNewRow[FIELD_FAVORITETHREADISDELETED] = false;
            }

            // attempt the add
            try
            {
                // Rows.Add can throw, for instance on a constraint. The failure is reported as
                // false instead of being raised.
                currentDataTable.Rows.Add(myNewRow);
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            myDAO_Handler = null;
            return success;
        }
        //
        //
        public bool Change(DataTable dataTable, int id, int rownumber, int favoriteid, int brandid, int threadid, int matchbrandid, int matchthreadid) {
            bool success = false;
            // set our class-level variable to the table we are sent
            currentDataTable = dataTable;
            // call our change method
            success = this.Change(id, rownumber, favoriteid, brandid, threadid, matchbrandid, matchthreadid);

            return success;
        }
        //
        public bool Change(int id, int rownumber, int favoriteid, int brandid, int threadid, int matchbrandid, int matchthreadid) {
            bool success = false;
            easySuiteUpgradeDAO_Handler myDAO_Handler = new easySuiteUpgradeDAO_Handler();

            // Find may lazily load only this id if no table is set yet.
            DataRow[] myDataRows = Find(id);

            if (myDataRows != null) {
                for (int i = 0; i < myDataRows.Length; i++) {
                    DataRow myDataRow = myDataRows[i];

                    // Only rows belonging to the given favourite are changed, and the favourite id
                    // itself is never rewritten. If no row matches, the result stays false.
                    if (Convert.ToInt32(myDataRow[FIELD_FAVORITETHREADFAVORITEID].ToString()) == favoriteid) {
                        // Each field is set only while the previous one succeeded, so the first
                        // failure stops the remaining updates for that row.
                        success = myDAO_Handler.SetField(currentDataTable, myDataRow, FIELD_FAVORITETHREADROWNUMBER, rownumber);
                        if (success) {
                            success = myDAO_Handler.SetField(currentDataTable, myDataRow, FIELD_FAVORITETHREADBRANDID, brandid);
                        }
                        if (success) {
                            success = myDAO_Handler.SetField(currentDataTable, myDataRow, FIELD_FAVORITETHREADTHREADID, threadid);
                        }
                        if (success) {
                            success = myDAO_Handler.SetField(currentDataTable, myDataRow, FIELD_FAVORITETHREADMATCHBRANDID, matchbrandid);
                        }
                        if (success) {
                            success = myDAO_Handler.SetField(currentDataTable, myDataRow, FIELD_FAVORITETHREADMATCHTHREADID, matchthreadid);
                        }
                    }
                }
            }

            myDAO_Handler = null;
            return success;
        }
        //
        //
        public bool Remove(DataTable dataTable, int id) {
            bool success = false;
            // set our class-level variable to the table we are sent
            currentDataTable = dataTable;
            // call our remove method
            success = this.Remove(id);

            return success;
        }
        //
        public bool Remove(int id) {
            bool success = false;
            DataRow[] myDataRows = Find(id);

            if (myDataRows != null) {
                foreach (DataRow myDataRow in myDataRows) {
                    easySuiteUpgradeDAO_Handler myDAO_Handler = new easySuiteUpgradeDAO_Handler();
                    // The deleted flag is set before Delete. A row that was added but never saved
                    // is removed from the table outright, while a loaded row stays in the table
                    // marked Deleted.
                    success = myDAO_Handler.SetField(currentDataTable, myDataRow, FIELD_FAVORITETHREADISDELETED, true);
                    myDataRow.Delete();
                    // Returns true if at least one row with the id was found, whatever SetField
                    // returned.
                    success = true;

                    myDAO_Handler = null;
                }
            }


            return success;
        }
        //
        public bool Remove(DataTable dataTable, int id, int favoriteid) {
            bool success = false;
            // set our class-level variable to the table we are sent
            currentDataTable = dataTable;
            // call our remove method
            success = this.Remove(id, favoriteid);

            return success;
        }
        //
        public bool Remove(int id, int favoriteid) {
            bool success = false;
            easySuiteUpgradeDAO_Handler myDAO_Handler = new easySuiteUpgradeDAO_Handler();

            DataRow[] myDataRows = Find(id);

            if (myDataRows != null) {
                foreach (DataRow myDataRow in myDataRows) {
                    // Rows with this id but another favourite are left untouched.
                    if (Convert.ToInt32(myDataRow[FIELD_FAVORITETHREADFAVORITEID].ToString()) == favoriteid) {
                        success = myDAO_Handler.SetField(currentDataTable, myDataRow, FIELD_FAVORITETHREADISDELETED, true);
                        myDataRow.Delete();
                        success = true;
                    }
                }
            }

            myDAO_Handler = null;
            return success;
        }
        //
        public bool RemoveByFavorite(DataTable dataTable, int favoriteid) {
            bool success = false;
            // set our class-level variable to the table we are sent
            currentDataTable = dataTable;
            // call our remove method
            success = this.RemoveByFavorite(favoriteid);

            return success;
        }
        //
        public bool RemoveByFavorite(int favoriteid) {
            bool success = false;
            easySuiteUpgradeDAO_Handler myDAO_Handler = new easySuiteUpgradeDAO_Handler();

            // Find may lazily load only this favourite's rows.
            DataRow[] myDataRows = FindByFavorite(favoriteid);

            if (myDataRows != null) {
                foreach (DataRow myDataRow in myDataRows) {
                    if (Convert.ToInt32(myDataRow[FIELD_FAVORITETHREADFAVORITEID].ToString()) == favoriteid) {
                        success = myDAO_Handler.SetField(currentDataTable, myDataRow, FIELD_FAVORITETHREADISDELETED, true);
                        myDataRow.Delete();
                        success = true;
                    }
                }
            }

            myDAO_Handler = null;
            return success;
        }
        //
        public int GetNextID(DataTable currentDataTable) {
            // this method returns the next value that should be used for a new row on the appropriate DataTable
            int nextMaxValue = 0;

            // first, find the canidate value; take the max value in the table
            foreach (DataRow myDataRow in currentDataTable.Rows)
            {
                // Deleted rows are skipped because reading a field of a Deleted row throws. An
                // empty table yields 1.
                if (myDataRow.RowState != DataRowState.Deleted) {
                    if (myDataRow.RowState != DataRowState.Deleted) {
                        nextMaxValue = Math.Max(nextMaxValue, Convert.ToInt32(myDataRow[FIELD_FAVORITETHREADID].ToString()));
                    }
                }

            }
            // return max + 1
            int returnValue = nextMaxValue + 1;
            return returnValue;
        }
        //
        public int GetNextRowNumber(DataTable currentDataTable, int favoriteID) {
            // this method returns the next value that should be used for a new rowNumber on the appropriate DataTable
            int nextMaxValue = 0;

            // This instance is used only to read the favourite id column name.
            FavoriteThreads myFavoriteThreads = new FavoriteThreads();

            // first, find the canidate value; take the max value in the table
            foreach (DataRow myDataRow in currentDataTable.Rows)
            {
                if (myDataRow.RowState != DataRowState.Deleted)
                {
                    if (myDataRow.RowState != DataRowState.Deleted)
                    {
                        // The value is parsed from its text, so a DBNull favourite id ("") throws
                        // a FormatException here.
                        int existingFavoriteid = Convert.ToInt32(myDataRow[myFavoriteThreads.FIELD_FAVORITETHREADFAVORITEID].ToString());
                        
                        // get a canidate value :
                        // first, only look at existing records for our given favoriteID and find the max there ..
                        if (existingFavoriteid == favoriteID) {
                            // .. then take the max value within that filtered list 
                            nextMaxValue = Math.Max(nextMaxValue, Convert.ToInt32(myDataRow[FIELD_FAVORITETHREADROWNUMBER].ToString()));
                        }

                    }
                }

            }
            // return max + 1
            int returnValue = nextMaxValue + 1;
            return returnValue;
        }
        //
    }
}
