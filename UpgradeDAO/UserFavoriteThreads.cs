/*
 * Moves favorite-thread records between an in-memory DataTable and the FAVORITETHREAD table of the
 * user database, through a handler that runs the SQL and merges results. Loading builds one SELECT
 * of the seven stored columns plus a constant false deleted flag, then lets the handler merge
 * those rows into the caller's table keyed on FTID. Saving takes one of two paths. The whole table
 * can go through parameterized insert, update and delete commands run by the handler. A single row
 * can instead be written with SQL text chosen from its row state, after Exists checks the database
 * so an add becomes an update when the key is already stored.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// Every method creates its own handler, so the methods shown share no state beyond these name
    /// fields and the database itself.
    /// </summary>
    public class UserFavoriteThreads
    {
        public DataTable currentDataTable;

        /// <summary>
        /// FAVORITETHREAD is the table named by every SELECT, INSERT, UPDATE and DELETE built
        /// below.
        /// </summary>
        public readonly string TABLE_NAME = "FAVORITETHREAD";
        public readonly string PLURAL_TABLE_NAME = "FAVORITETHREADS";
        public readonly string FAVORITE_TABLE_NAME = "FAVORITE";
        public readonly string BRAND_TABLE_NAME = "BRAND";
        public readonly string THREAD_TABLE_NAME = "THREAD";

        /// <summary>
        /// FTID is the key: every filter, WHERE clause, existence check and handler merge below
        /// matches on it.
        /// </summary>
        public readonly string FIELD_FAVORITETHREADID = "FTID";
        public readonly string FIELD_FAVORITETHREADROWNUMBER = "FAVORITETHREADROWNUMBER";
        public readonly string FIELD_FAVORITETHREADFAVORITEID = "FAVORITETHREADFAVORITEID";
        public readonly string FIELD_FAVORITENAME = "FAVORITENAME";
        public readonly string FIELD_FAVORITETHREADBRANDID = "FAVORITETHREADBRANDID";
        public readonly string FIELD_BRANDNAME = "BRANDNAME";
        public readonly string FIELD_FAVORITETHREADTHREADID = "FAVORITETHREADTHREADID";
        public readonly string FIELD_THREADNAME = "THREADNAME";
        public readonly string FIELD_FAVORITETHREADMATCHBRANDID = "FAVORITETHREADMATCHBRANDID";
        public readonly string FIELD_MATCHBRANDNAME = "BRANDNAME";
        public readonly string FIELD_FAVORITETHREADMATCHTHREADID = "FAVORITETHREADMATCHTHREADID";
        public readonly string FIELD_MATCHTHREADNAME = "THREADNAME";
        /// <summary>
        /// This is not a stored column. The SELECT fills it with a constant false, and the
        /// single-row save reads it to choose between writing and deleting.
        /// </summary>
        public readonly string FIELD_FAVORITETHREADISDELETED = "FAVORITETHREADISDELETED";

        public readonly string FIELD_FAVORITEID = "FAVORITEID";
        public readonly string FIELD_BRANDID = "BRANDID";
        public readonly string FIELD_THREADID = "THREADID";

        public UserFavoriteThreads()
        {
        }

        #region "Load"

        /// <summary>
        /// Runs the full SELECT with no filter and hands both tables to the handler's LoadUserData
        /// keyed on FTID. The table passed in is replaced by whatever the handler returns.
        /// </summary>
        public DataTable Load(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler easySuite = new easySuiteUpgradeDAO_Handler();
            
            string sqlscript = getMainSelectScript();
            DataTable userDataTable = easySuite.GetUserDataTable(sqlscript, TABLE_NAME);
            systemDataTable = easySuite.LoadUserData(systemDataTable, userDataTable, FIELD_FAVORITETHREADID, "");

            easySuite = null;
            userDataTable = null;

            return systemDataTable;
        }

        public DataTable Load(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler easySuite = new easySuiteUpgradeDAO_Handler();

            string sqlscript = getMainSelectScript();
            // The base script ends in a space, so the handler's WHERE text can be appended
            // directly. The id is an int, so it enters the SQL as plain digits; for example, id 42
            // gives the condition FTID = 42.
            sqlscript = sqlscript + easySuite.SQLSCRIPT_WHERE + FIELD_FAVORITETHREADID + " = " + id;
            DataTable userDataTable = easySuite.GetUserDataTable(sqlscript, TABLE_NAME);
            systemDataTable = easySuite.LoadUserData(systemDataTable, userDataTable, FIELD_FAVORITETHREADID, "", id);

            easySuite = null;
            userDataTable = null;
            
            return systemDataTable;
        }

        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler easySuite = new easySuiteUpgradeDAO_Handler();
            string sqlscript = "";

            // Selects the columns in the same order the insert uses and adds the literal false
            // under the deleted-flag name, so every loaded row carries that column. The script
            // ends with the table name and a trailing space.
            sqlscript = easySuite.SQLSCRIPT_SELECT +
                                FIELD_FAVORITETHREADID + easySuite.SQLSCRIPT_FIELDDELIMITER +
                                FIELD_FAVORITETHREADROWNUMBER + easySuite.SQLSCRIPT_FIELDDELIMITER +
                                FIELD_FAVORITETHREADFAVORITEID + easySuite.SQLSCRIPT_FIELDDELIMITER +
                                FIELD_FAVORITETHREADBRANDID + easySuite.SQLSCRIPT_FIELDDELIMITER +
                                FIELD_FAVORITETHREADTHREADID + easySuite.SQLSCRIPT_FIELDDELIMITER +
                                FIELD_FAVORITETHREADMATCHBRANDID + easySuite.SQLSCRIPT_FIELDDELIMITER +
                                FIELD_FAVORITETHREADMATCHTHREADID + easySuite.SQLSCRIPT_FIELDDELIMITER +
                                "false" + easySuite.SQLSCRIPT_AS + FIELD_FAVORITETHREADISDELETED + " " +
                            easySuite.SQLSCRIPT_FROM + TABLE_NAME + " ";

            easySuite = null;

            return sqlscript;
        }

        #endregion "Load"

        #region "Save"
        /// <summary>
        /// Saves the whole working table in one pass using the insert, update and delete commands.
        /// AcceptChanges then clears the row states so the same rows are not sent again on a later
        /// save. The result is false when the handler reports a failed save.
        /// </summary>
        public bool Save(DataTable systemDataTable)
        {
            bool blnAnswer = true;

            easySuiteUpgradeDAO_Handler easySuite = new easySuiteUpgradeDAO_Handler();

            OleDbCommand userInsertCommand = createInsertCommand();
            OleDbCommand userUpdateCommand = createUpdateCommand();
            OleDbCommand userDeleteCommand = createDeleteCommand();

            // The handler receives the three commands and the user connection string. A null
            // return is the only failure signal checked here, and the table passed in is replaced
            // either way.
            systemDataTable = easySuite.SaveTable(systemDataTable, easySuite.UserConnectionString, userInsertCommand, userUpdateCommand, userDeleteCommand);

            if (systemDataTable != null)
            {
                systemDataTable.AcceptChanges();
            }

            blnAnswer = systemDataTable != null;
            easySuite = null;

            return blnAnswer;
        }

        public DataTable Save(DataTable systemDataTable, int id)
        {
            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_FAVORITETHREADID))
                {
                    // Adding Deleted to CurrentRows lets a row removed from the table still be
                    // found and deleted from the database. For such rows the filter is tested
                    // against their original values. If several rows share the id, only the first
                    // is saved.
                    DataRow[] rows = systemDataTable.Select(FIELD_FAVORITETHREADID + " = " + id, "", DataViewRowState.CurrentRows | DataViewRowState.Deleted);
                    if (rows != null)
                    {
                        if (rows.Length > 0)
                        {
                            systemDataTable = SaveData(systemDataTable, rows[0]);
                            // Accepting only this row leaves pending changes on every other row
                            // for a later save. This runs even when nothing was written, and for a
                            // Deleted row it removes the row from the table.
                            rows[0].AcceptChanges();
                        }
                    }
                }
            }

            return systemDataTable;
        }

        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
        {
            if (systemDataRow != null)
            {
                // Unchanged and Detached rows match no case, so nothing is written for them.
                switch (systemDataRow.RowState)
                {
                    case DataRowState.Added:
                        userDataTable = Create(userDataTable, systemDataRow);
                        break;

                    case DataRowState.Modified:
                        userDataTable = Update(userDataTable, systemDataRow);
                        break;

                    case DataRowState.Deleted:
                        userDataTable = Delete(userDataTable, systemDataRow);
                        break;
                }
            }

            return userDataTable;
        }

        private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
        {
            // Turns the ADD member of the handler's ChangeCode enum into its upper-case name
            // before handing off to the three-argument overload.
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);

            return userDataTable;
        }

        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // Convert.ToInt32 on the cell text throws if the key is empty or not a whole number. A
            // DBNull key, for example, gives an empty string and a FormatException.
            int currentID = Convert.ToInt32(systemDataRow[FIELD_FAVORITETHREADID].ToString());
            easySuiteUpgradeDAO_Handler easySuite = new easySuiteUpgradeDAO_Handler();

            // Exists runs its own SELECT through Find, so each single-row write costs a database
            // round trip before any change.
            bool blnExists = Exists(currentID);

            if (blnExists)
            {
                // Update calls back into Create only when the key is absent, and this branch runs
                // only when it is present. The two therefore hand off at most once, unless the
                // table changes between the checks.
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                // Values are the cells' ToString text joined with the handler's delimiter, in the
                // same seven-column order as the column list. The deleted flag is not written.
                string sqlscript = easySuite.SQLSCRIPT_CREATE + TABLE_NAME + " ("
                    + FIELD_FAVORITETHREADID + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_FAVORITETHREADROWNUMBER + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_FAVORITETHREADFAVORITEID + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_FAVORITETHREADBRANDID + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_FAVORITETHREADTHREADID + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_FAVORITETHREADMATCHBRANDID + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_FAVORITETHREADMATCHTHREADID + ") "
                    + easySuite.SQLSCRIPT_VALUES + "(" 
                    + systemDataRow[FIELD_FAVORITETHREADID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + systemDataRow[FIELD_FAVORITETHREADROWNUMBER].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + systemDataRow[FIELD_FAVORITETHREADFAVORITEID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + systemDataRow[FIELD_FAVORITETHREADBRANDID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + systemDataRow[FIELD_FAVORITETHREADTHREADID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + systemDataRow[FIELD_FAVORITETHREADMATCHBRANDID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                    + systemDataRow[FIELD_FAVORITETHREADMATCHTHREADID].ToString() + ") "
                    + easySuite.SQLSCRIPT_END;

                // The table comes back exactly as it was passed in, whatever the script result.
                bool blnAnswer = easySuite.ExecuteScript(sqlscript, easySuite.UserConnectionString);
            }

            return userDataTable;
        }

        private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
            userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);

            return userDataTable;
        }

        private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            int currentID = Convert.ToInt32(systemDataRow[FIELD_FAVORITETHREADID].ToString());
            easySuiteUpgradeDAO_Handler easySuite = new easySuiteUpgradeDAO_Handler();

            bool blnExists = Exists(currentID);
            // The flag comes from the row, not the database; rows loaded through
            // getMainSelectScript start as false.
            bool blnIsDeleted = easySuite.ConvertStringToBoolean(systemDataRow[FIELD_FAVORITETHREADISDELETED].ToString());

            // There are four outcomes. An absent live row is inserted, an absent flagged row is
            // skipped, a present live row is updated and a present flagged row is deleted.
            if (!blnExists)
            {
                if (!blnIsDeleted)
                {
                    userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
                }
            }
            else
            {
                if (!blnIsDeleted)
                {
                    // Rewrites all seven columns, FTID included. The WHERE matches the same FTID
                    // read above, so the key value itself does not change.
                    string sqlscript = 
                          easySuite.SQLSCRIPT_UPDATE + TABLE_NAME + " "
                        + easySuite.SQLSCRIPT_SET
                        + FIELD_FAVORITETHREADID + " = " + systemDataRow[FIELD_FAVORITETHREADID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                        + " " + FIELD_FAVORITETHREADROWNUMBER + " = " + systemDataRow[FIELD_FAVORITETHREADROWNUMBER].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                        + " " + FIELD_FAVORITETHREADFAVORITEID + " = " + systemDataRow[FIELD_FAVORITETHREADFAVORITEID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                        + " " + FIELD_FAVORITETHREADBRANDID + " = " + systemDataRow[FIELD_FAVORITETHREADBRANDID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                        + " " + FIELD_FAVORITETHREADTHREADID + " = " + systemDataRow[FIELD_FAVORITETHREADTHREADID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                        + " " + FIELD_FAVORITETHREADMATCHBRANDID + " = " + systemDataRow[FIELD_FAVORITETHREADMATCHBRANDID].ToString() + easySuite.SQLSCRIPT_FIELDDELIMITER
                        + " " + FIELD_FAVORITETHREADMATCHTHREADID + " = " + systemDataRow[FIELD_FAVORITETHREADMATCHTHREADID].ToString()
                        + " " + easySuite.SQLSCRIPT_WHERE + FIELD_FAVORITETHREADID + " = " + currentID + easySuite.SQLSCRIPT_END;

                    bool blnAnswer = easySuite.ExecuteScript(sqlscript, easySuite.UserConnectionString);
                }
                else
                {
                    userDataTable = Delete(userDataTable, systemDataRow);
                }
            }

            return userDataTable;
        }

        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
            // Reading a Deleted row's current values throws, so its key is taken from the original
            // version; other rows use the default version.
            DataRowVersion version = systemDataRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
            int currentID = Convert.ToInt32(systemDataRow[FIELD_FAVORITETHREADID, version].ToString());

            easySuiteUpgradeDAO_Handler easySuite = new easySuiteUpgradeDAO_Handler();
            string sqlscript = easySuite.SQLSCRIPT_DELETE + TABLE_NAME + " " + easySuite.SQLSCRIPT_WHERE + FIELD_FAVORITETHREADID + " = " + currentID + easySuite.SQLSCRIPT_END;
            bool blnAnswer = easySuite.ExecuteScript(sqlscript, easySuite.UserConnectionString);

            return userDataTable;
        }

        /// <summary>
        /// Removes every record tied to one favorite in a single statement with no existence check,
        /// and returns the handler's script result.
        /// </summary>
        public bool DeleteByFavorite(int favoriteID)
        {
            easySuiteUpgradeDAO_Handler easySuite = new easySuiteUpgradeDAO_Handler();
            string sqlscript = easySuite.SQLSCRIPT_DELETE + TABLE_NAME + " " + easySuite.SQLSCRIPT_WHERE + FIELD_FAVORITETHREADFAVORITEID + " = " + favoriteID + easySuite.SQLSCRIPT_END;
            bool blnAnswer = easySuite.ExecuteScript(sqlscript, easySuite.UserConnectionString);

            easySuite = null;

            return blnAnswer;
        }
        #endregion "Save"

        #region "Find"
        public DataRow[] Find(int id)
        {
            easySuiteUpgradeDAO_Handler easySuite = new easySuiteUpgradeDAO_Handler();

            string sqlscript = getMainSelectScript();
            sqlscript = sqlscript + easySuite.SQLSCRIPT_WHERE + FIELD_FAVORITETHREADID + " = " + id;
            DataTable userDataTable = easySuite.GetUserDataTable(sqlscript, TABLE_NAME);

            DataRow[] answer = null;
            if (userDataTable != null)
            {
                if (userDataTable.Columns.Contains(FIELD_FAVORITETHREADID))
                {
                    // The rows are filtered again in memory on the same key. The answer stays null
                    // when the handler returns no table or the column is missing, and is an empty
                    // array when nothing matched.
                    answer = userDataTable.Select(FIELD_FAVORITETHREADID + " = " + id);
                }
            }

            easySuite = null;
            userDataTable = null;

            return answer;
        }

        public bool Exists(int id)
        {
            bool blnAnswer = false;

            DataRow[] rows = Find(id);
            // A null from Find counts as not found, so the answer is true only for a non-null
            // array with at least one row.
            if (rows != null)
            {
                if (rows.Length > 0)
                {
                    blnAnswer = true;
                }
            }

            return blnAnswer;
        }
        #endregion "Find"

        #region "Build Commands"

        private OleDbCommand createInsertCommand()
        {
            // OleDb binds ? placeholders by position, not by name, so the Parameters.Add order
            // below must follow this column list exactly.
            string sqlscript = "INSERT INTO " + TABLE_NAME + " ("
                    + FIELD_FAVORITETHREADID
                    + ", " + FIELD_FAVORITETHREADROWNUMBER
                    + ", " + FIELD_FAVORITETHREADFAVORITEID
                    + ", " + FIELD_FAVORITETHREADBRANDID
                    + ", " + FIELD_FAVORITETHREADTHREADID
                    + ", " + FIELD_FAVORITETHREADMATCHBRANDID
                    + ", " + FIELD_FAVORITETHREADMATCHTHREADID
                    + ") VALUES (?, ?, ?, ?, ?, ?, ?)";

            OleDbCommand userInsertCommand = new OleDbCommand(sqlscript);
            // All seven parameters are typed Integer with size 5. The last argument names the row
            // column whose value fills each one.
            userInsertCommand.Parameters.Add("@" + FIELD_FAVORITETHREADID, OleDbType.Integer, 5, FIELD_FAVORITETHREADID);
            userInsertCommand.Parameters.Add("@" + FIELD_FAVORITETHREADROWNUMBER, OleDbType.Integer, 5, FIELD_FAVORITETHREADROWNUMBER);
            userInsertCommand.Parameters.Add("@" + FIELD_FAVORITETHREADFAVORITEID, OleDbType.Integer, 5, FIELD_FAVORITETHREADFAVORITEID);
            userInsertCommand.Parameters.Add("@" + FIELD_FAVORITETHREADBRANDID, OleDbType.Integer, 5, FIELD_FAVORITETHREADBRANDID);
            userInsertCommand.Parameters.Add("@" + FIELD_FAVORITETHREADTHREADID, OleDbType.Integer, 5, FIELD_FAVORITETHREADTHREADID);
            userInsertCommand.Parameters.Add("@" + FIELD_FAVORITETHREADMATCHBRANDID, OleDbType.Integer, 5, FIELD_FAVORITETHREADMATCHBRANDID);
            userInsertCommand.Parameters.Add("@" + FIELD_FAVORITETHREADMATCHTHREADID, OleDbType.Integer, 5, FIELD_FAVORITETHREADMATCHTHREADID);

            return userInsertCommand;
        }

        private OleDbCommand createUpdateCommand()
        {
            // FTID is left out of SET and used in the WHERE, so its placeholder is the last ? in
            // the script.
            string sqlscript = "UPDATE " + TABLE_NAME + " SET "
                    + FIELD_FAVORITETHREADROWNUMBER + " = ?"
                    + ", " + FIELD_FAVORITETHREADFAVORITEID + " = ?"
                    + ", " + FIELD_FAVORITETHREADBRANDID + " = ?"
                    + ", " + FIELD_FAVORITETHREADTHREADID + " = ?"
                    + ", " + FIELD_FAVORITETHREADMATCHBRANDID + " = ?"
                    + ", " + FIELD_FAVORITETHREADMATCHTHREADID + " = ? "
                    + " WHERE " + FIELD_FAVORITETHREADID + " = ?";

            OleDbCommand userUpdateCommand = new OleDbCommand(sqlscript);
            userUpdateCommand.Parameters.Add("@" + FIELD_FAVORITETHREADROWNUMBER, OleDbType.Integer, 5, FIELD_FAVORITETHREADROWNUMBER);
            userUpdateCommand.Parameters.Add("@" + FIELD_FAVORITETHREADFAVORITEID, OleDbType.Integer, 5, FIELD_FAVORITETHREADFAVORITEID);
            userUpdateCommand.Parameters.Add("@" + FIELD_FAVORITETHREADBRANDID, OleDbType.Integer, 5, FIELD_FAVORITETHREADBRANDID);
            userUpdateCommand.Parameters.Add("@" + FIELD_FAVORITETHREADTHREADID, OleDbType.Integer, 5, FIELD_FAVORITETHREADTHREADID);
            userUpdateCommand.Parameters.Add("@" + FIELD_FAVORITETHREADMATCHBRANDID, OleDbType.Integer, 5, FIELD_FAVORITETHREADMATCHBRANDID);
            userUpdateCommand.Parameters.Add("@" + FIELD_FAVORITETHREADMATCHTHREADID, OleDbType.Integer, 5, FIELD_FAVORITETHREADMATCHTHREADID);
            // Added last to line up with the WHERE placeholder; moving it would bind the key to
            // the wrong column.
            userUpdateCommand.Parameters.Add("@" + FIELD_FAVORITETHREADID, OleDbType.Integer, 5, FIELD_FAVORITETHREADID);

            return userUpdateCommand;
        }

        private OleDbCommand createDeleteCommand()
        {
            string sqlscript = "DELETE FROM " + TABLE_NAME + " WHERE " + FIELD_FAVORITETHREADID + " = ?";

            OleDbCommand userDeleteCommand = new OleDbCommand(sqlscript);
            // The single positional placeholder is filled from the FTID column of the row being
            // removed.
            userDeleteCommand.Parameters.Add("@" + FIELD_FAVORITETHREADID, OleDbType.Integer, 5, FIELD_FAVORITETHREADID);

            return userDeleteCommand;
        }

        #endregion "Build Commands"
    }
}
