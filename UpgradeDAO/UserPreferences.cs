/*
 * Moves preference rows from an in-memory system DataTable to the PREFERENCE table in the user
 * database. Saves pass each row to SaveData, which checks Exists once and routes Added and
 * Modified rows to Update or Create and Deleted rows to Delete. Each of these writes a single
 * script through ExecuteScript and sets the shared saveFailed field on failure. Deletions remove
 * the user row by KEYID rather than flagging it. The Load overloads run their SELECT and return
 * the system table as passed without merging the fetched rows, and Find and Exists look up one
 * preference by KEYID or KEYNAME with a fresh query each time.
 */
using System;
using System.Data;

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// Provides a mechanism for accessing Preference data from a table.
    /// </summary>
    public class UserPreferences
    {
        //USER INTERFACE VARIABLES
        //---------------------------
        public DataTable currentDataTable;
        /// <summary>
        /// Used as the table name in every script and passed to GetUserDataTable with each query.
        /// </summary>
        public readonly string TABLE_NAME = "PREFERENCE";
        public readonly string PLURAL_TABLE_NAME = "PREFERENCES";
        public readonly string FIELD_KEYID = "KEYID";
        public readonly string FIELD_MODULEID = "MODULEID";
        public readonly string FIELD_KEYNAME = "KEYNAME";
        public readonly string FIELD_KEYVALUE = "KEYVALUE";
        public readonly string FIELD_CHANGECODE = "CHANGECODE";
        /// <summary>
        /// Only Save(DataTable) resets this; Create, Update or Delete set it when ExecuteScript
        /// reports a failure.
        /// </summary>
        private bool saveFailed;
        //USER INTERFACE PROCEDURES
        //---------------------------
        public UserPreferences()
        {
        }
        /// <summary>
        /// Fetches all user rows and then drops them; the system table is returned as passed, with
        /// no rows merged.
        /// </summary>
        public DataTable Load(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            myDAOHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        public DataTable Load(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_KEYID + " = " + id + "";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            myDAOHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        /// <summary>
        /// Quotes in the name are doubled before the lookup, and a null name queries for an empty
        /// KEYNAME.
        /// </summary>
        public DataTable Load(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_KEYNAME + " = '" + (name ?? "").Replace("'", "''") + "'";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            myDAOHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            // No CHANGECODE column is read from the table. An empty string literal is selected
            // under that alias, so every fetched row has the column, holding an empty string.
            string selectScript = myDAOHandler.SQLSCRIPT_SELECT + FIELD_KEYID + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MODULEID + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYNAME + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYVALUE + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + "''" + myDAOHandler.SQLSCRIPT_AS + FIELD_CHANGECODE + " " + myDAOHandler.SQLSCRIPT_FROM + TABLE_NAME + " ";
            myDAOHandler = null;
            return selectScript;
        }
        /// <summary>
        /// Sends each changed row to the user database; false if a write fails. AcceptChanges runs
        /// even when the system table is null, as long as the user table loaded.
        /// </summary>
        public bool Save(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            saveFailed = false;
            if (systemDataTable != null)
            {
                // Deleted rows are included in Rows; SaveData handles them through their original
                // values.
                foreach (DataRow systemDataRow in systemDataTable.Rows)
                {
                    userDataTable = SaveData(userDataTable, systemDataRow);
                }
            }
            if (userDataTable != null)
            {
                userDataTable.AcceptChanges();
            }
            myDAOHandler = null;
            userDataTable = null;
            return !saveFailed;
        }
        /// <summary>
        /// Saves only the first system row whose KEYNAME equals name and returns the system table
        /// as passed. DataTable.Select without a row-state argument skips Deleted rows, so a
        /// deleted preference is not removed through this overload.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_KEYNAME + " = '" + (name ?? "").Replace("'", "''") + "'";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_KEYNAME))
                {
                    DataRow[] systemDataRowArray = systemDataTable.Select(FIELD_KEYNAME + " = '" + (name ?? "").Replace("'", "''") + "'");
                    if (systemDataRowArray != null)
                    {
                        if (systemDataRowArray.Length > 0)
                        {
                            userDataTable = SaveData(userDataTable, systemDataRowArray[0]);
                        }
                    }
                }
            }
            myDAOHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            if (systemDataRow != null)
            {
                DataRowState rowState = systemDataRow.RowState;
                // A row in the Deleted state has no current values, so its KEYID is read from the
                // original ones.
                bool dataExists = Exists(Convert.ToInt32(systemDataRow[FIELD_KEYID, rowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current].ToString()));
                // Existence is checked once here, so a row is inserted only when its KEYID is
                // absent; Update checks again before writing.
                switch (rowState)
                {
                    case DataRowState.Added:
                        if (dataExists == true)
                        {
                            userDataTable = Update(userDataTable, systemDataRow);
                        }
                        else
                        {
                            userDataTable = Create(userDataTable, systemDataRow);
                        }
                        break;
                    case DataRowState.Modified:
                        if (dataExists == true)
                        {
                            userDataTable = Update(userDataTable, systemDataRow);
                        }
                        else
                        {
                            userDataTable = Create(userDataTable, systemDataRow);
                        }
                        break;
                    case DataRowState.Deleted:
                        // A deleted row that was never in the user database needs no write and is
                        // skipped.
                        if (dataExists == true)
                        {
                            userDataTable = Delete(userDataTable, systemDataRow);
                        }
                        break;
                }
            }
            myDAOHandler = null;
            return userDataTable;
        }
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // Convert.ToInt32 throws on an empty or non-numeric KEYID. MODULEID is read as a
            // 64-bit value, so module ids beyond the int range are kept.
            int id = Convert.ToInt32(systemDataRow[FIELD_KEYID].ToString());
            long moduleId = Convert.ToInt64(systemDataRow[FIELD_MODULEID].ToString());
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            // Only the four data columns are inserted. Text values have single quotes doubled, so
            // it's becomes 'it''s', while KEYID and MODULEID go in unquoted. This method does not
            // check existence itself and relies on SaveData or Update having done so.
            string scriptSave = myDAOHandler.SQLSCRIPT_CREATE + TABLE_NAME +
                                " (" + FIELD_KEYID + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MODULEID + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYNAME + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_KEYVALUE + ") " + myDAOHandler.SQLSCRIPT_VALUES +
                                "(" + id + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                " " + moduleId + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                " '" + systemDataRow[FIELD_KEYNAME].ToString().Replace("'", "''") + "'" + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                " '" + systemDataRow[FIELD_KEYVALUE].ToString().Replace("'", "''") + "') " + myDAOHandler.SQLSCRIPT_END;
            // A false result marks the save as failed; later rows are still processed.
            bool rowSaved = myDAOHandler.ExecuteScript(scriptSave, myDAOHandler.UserConnectionString);
            if (!rowSaved) { saveFailed = true; }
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
            int id = Convert.ToInt32(systemDataRow[FIELD_KEYID].ToString());
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            bool dataExists = Exists(id);
            // An update for a KEYID missing from the user database becomes an insert.
            if (dataExists == false)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                long moduleId = Convert.ToInt64(systemDataRow[FIELD_MODULEID].ToString());
                // KEYID is set to its own value, and the WHERE clause limits the update to rows
                // with that KEYID.
                string scriptSave = myDAOHandler.SQLSCRIPT_UPDATE + TABLE_NAME + " " +
                                    myDAOHandler.SQLSCRIPT_SET +
                                    FIELD_KEYID + " = " + id + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    " " + FIELD_MODULEID + " = " + moduleId + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    " " + FIELD_KEYNAME + " = '" + systemDataRow[FIELD_KEYNAME].ToString().Replace("'", "''") + "'" + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    " " + FIELD_KEYVALUE + " = '" + systemDataRow[FIELD_KEYVALUE].ToString().Replace("'", "''") + "'" + myDAOHandler.SQLSCRIPT_WHERE + FIELD_KEYID + " = " + id + " " + myDAOHandler.SQLSCRIPT_END;
                bool rowSaved = myDAOHandler.ExecuteScript(scriptSave, myDAOHandler.UserConnectionString);
                if (!rowSaved) { saveFailed = true; }
            }
            myDAOHandler = null;
            return userDataTable;
        }
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
            // The row is in the Deleted state here, so KEYID has to be read from the original
            // version; reading the current version would throw.
            int id = Convert.ToInt32(systemDataRow[FIELD_KEYID, DataRowVersion.Original].ToString());
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            // The preference is removed from the user table by KEYID rather than flagged as
            // deleted.
            string scriptDelete = myDAOHandler.SQLSCRIPT_DELETE + TABLE_NAME + " " + myDAOHandler.SQLSCRIPT_WHERE + FIELD_KEYID + " = " + id + myDAOHandler.SQLSCRIPT_END;
            bool rowSaved = myDAOHandler.ExecuteScript(scriptDelete, myDAOHandler.UserConnectionString);
            if (!rowSaved) { saveFailed = true; }
            return userDataTable;
        }
        /// <summary>
        /// Returns the first user row with this KEYID, or null when none matches or the table could
        /// not be loaded. The query result is filtered again in memory.
        /// </summary>
        public DataRow Find(int id)
        {
            DataRow dRow = null;
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_KEYID + " = " + id + "";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            if (userDataTable != null)
            {
                if (userDataTable.Columns.Contains(FIELD_KEYID))
                {
                    DataRow[] matchingDataRowArray = userDataTable.Select(FIELD_KEYID + " = " + id);
                    if (matchingDataRowArray != null)
                    {
                        if (matchingDataRowArray.Length > 0)
                        {
                            dRow = matchingDataRowArray[0];
                        }
                    }
                }
            }
            myDAOHandler = null;
            return dRow;
        }
        /// <summary>
        /// Works like Find(int) but is keyed on KEYNAME. Quotes are doubled both in the SQL and in
        /// the Select expression, and a null name is treated as empty.
        /// </summary>
        public DataRow Find(string name)
        {
            DataRow dRow = null;
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_KEYNAME + " = '" + (name ?? "").Replace("'", "''") + "'";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            if (userDataTable != null)
            {
                if (userDataTable.Columns.Contains(FIELD_KEYNAME))
                {
                    DataRow[] matchingDataRowArray = userDataTable.Select(FIELD_KEYNAME + " = '" + (name ?? "").Replace("'", "''") + "'");
                    if (matchingDataRowArray != null)
                    {
                        if (matchingDataRowArray.Length > 0)
                        {
                            dRow = matchingDataRowArray[0];
                        }
                    }
                }
            }
            myDAOHandler = null;
            return dRow;
        }
        /// <summary>
        /// Each call runs a fresh query through Find(int).
        /// </summary>
        public bool Exists(int id)
        {
            bool doesExist = false;
            DataRow dRow = Find(id);
            if (dRow != null)
            {
                doesExist = true;
            }
            return doesExist;
        }
        /// <summary>
        /// True when at least one user row has this KEYNAME.
        /// </summary>
        public bool Exists(string name)
        {
            bool doesExist = false;
            DataRow dRow = Find(name);
            if (dRow != null)
            {
                doesExist = true;
            }
            return doesExist;
        }

    }
}
