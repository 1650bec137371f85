/*
 * Copies manufacturer rows between an in-memory system DataTable and the MANUFACTURER table in the
 * user database. Loads build a SELECT from getMainSelectScript, optionally narrowed by id, name or
 * deleted flag, and hand the fetched rows to the handler's LoadUserData to merge into the system
 * table. Saves walk system rows and route them by RowState through SaveData to Create, Update or
 * Delete. Each of these checks Exists against the user database and writes one INSERT or UPDATE
 * script. Deletions are stored as rows with the deleted flag set, and any failed script sets the
 * shared saveFailed field, which only Save(DataTable) resets and reports.
 */
using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// Provides a mechanism for accessing Manufacturer data from a table.
    /// </summary>
    public class UserManufacturers
    {
        //USER INTERFACE VARIABLES
        //---------------------------
        public DataTable currentDataTable;
        /// <summary>
        /// Used as the table name in every script and passed to GetUserDataTable with each query.
        /// </summary>
        public readonly string TABLE_NAME = "MANUFACTURER";
        public readonly string PLURAL_TABLE_NAME = "MANUFACTURERS";
        public readonly string FIELD_MANUFACTURERID = "MANUFACTURERID";
        public readonly string FIELD_MANUFACTURERNAME = "MANUFACTURERNAME";
        public readonly string FIELD_MANUFACTURERDESCRIPTION = "MANUFACTURERDESCRIPTION";
        public readonly string FIELD_MANUFACTURERWEBSITEURL = "MANUFACTURERWEBSITEURL";
        /// <summary>
        /// When saving, this column is read through the handler's ConvertStringToBoolean and
        /// written back as the literal true or false.
        /// </summary>
        public readonly string FIELD_MANUFACTURERISDELETED = "MANUFACTURERISDELETED";
        public readonly string FIELD_CHANGECODE = "CHANGECODE";
        /// <summary>
        /// Save(DataTable) sets this to false when it starts, and Create or Update set it to true
        /// when ExecuteScript reports a failure. It lives on the instance between calls, so the
        /// single-row Save overloads leave behind whatever the last write set.
        /// </summary>
        private bool saveFailed;
        //USER INTERFACE PROCEDURES
        //---------------------------
        public UserManufacturers()
        {
        }
        /// <summary>
        /// Reads every user row, with no WHERE clause, and lets LoadUserData merge them into the
        /// system table keyed on MANUFACTURERID, using the deleted column. The table returned is
        /// whatever LoadUserData returns.
        /// </summary>
        public DataTable Load(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            systemDataTable = myDAOHandler.LoadUserData(systemDataTable, userDataTable, FIELD_MANUFACTURERID, FIELD_MANUFACTURERISDELETED);
            myDAOHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        public DataTable Load(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            // The id is appended as a bare number, so for id 42 the script ends with the WHERE
            // constant followed by MANUFACTURERID = 42.
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_MANUFACTURERID + " = " + id + "";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            systemDataTable = myDAOHandler.LoadUserData(systemDataTable, userDataTable, FIELD_MANUFACTURERID, FIELD_MANUFACTURERISDELETED, id);
            myDAOHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        public DataTable Load(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions myCommonFormatFunctions = new CommonFormatFunctions();
            string selectScript = getMainSelectScript();
            // The name goes through FormatStringForSave before being quoted, the same formatting
            // Create and Update apply to the stored names.
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_MANUFACTURERNAME + " = '" + myCommonFormatFunctions.FormatStringForSave(name) + "'";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            // LoadUserData receives the name as passed, not the formatted text used in the query.
            systemDataTable = myDAOHandler.LoadUserData(systemDataTable, userDataTable, FIELD_MANUFACTURERID, FIELD_MANUFACTURERNAME, FIELD_MANUFACTURERISDELETED, name);
            myDAOHandler = null;
            userDataTable = null;
            myCommonFormatFunctions = null;
            return systemDataTable;
        }
        public DataTable Load(DataTable systemDataTable, bool isDeleted)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            // bool.ToString yields True or False with a capital first letter, unlike the lowercase
            // literals that Create and Update write.
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_MANUFACTURERISDELETED + " = " + isDeleted.ToString() + "";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            systemDataTable = myDAOHandler.LoadUserData(systemDataTable, userDataTable, FIELD_MANUFACTURERID, FIELD_MANUFACTURERISDELETED, isDeleted);
            myDAOHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            // Columns come in a fixed order: id, name, website URL, description, deleted flag,
            // change code. The INSERT in Create lists the same columns in the same order. The
            // trailing space lets callers append the WHERE constant directly.
            string selectScript = myDAOHandler.SQLSCRIPT_SELECT + FIELD_MANUFACTURERID + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MANUFACTURERNAME + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MANUFACTURERWEBSITEURL + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MANUFACTURERDESCRIPTION + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MANUFACTURERISDELETED + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_CHANGECODE + " " + myDAOHandler.SQLSCRIPT_FROM + TABLE_NAME + " ";
            myDAOHandler = null;
            return selectScript;
        }
        /// <summary>
        /// Pushes every Added, Modified or Deleted row of the system table to the user database,
        /// one script per row. Unchanged rows fall through SaveData untouched. Returns false when
        /// any write fails.
        /// </summary>
        public bool Save(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            // The full user table is fetched once, but SaveData only passes it along: Create,
            // Update and Delete write straight to the database and check existence with their own
            // queries.
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            saveFailed = false;
            if (systemDataTable != null)
            {
                // Every row goes through SaveData, Unchanged ones included, but only Added,
                // Modified and Deleted rows produce a write.
                foreach (DataRow systemDataRow in systemDataTable.Rows)
                {
                    userDataTable = SaveData(userDataTable, systemDataRow);
                }
                if (userDataTable != null)
                {
                    // Accepts changes on the local copy of the user table only; the row states of
                    // the system table are left as they are.
                    userDataTable.AcceptChanges();
                }
            }
            myDAOHandler = null;
            userDataTable = null;
            return !saveFailed;
        }
        /// <summary>
        /// Saves only the first system row whose MANUFACTURERID equals id and returns the system
        /// table as passed. The result of the write is recorded only in saveFailed.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_MANUFACTURERID + " = " + id;
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            if (systemDataTable != null)
            {
                // Without this column the filter expression could not be evaluated, so nothing is
                // saved.
                if (systemDataTable.Columns.Contains(FIELD_MANUFACTURERID))
                {
                    // DataTable.Select without a row-state argument searches current rows, so a
                    // row in the Deleted state is not found here and is not saved.
                    DataRow[] systemDataRowArray = systemDataTable.Select(FIELD_MANUFACTURERID + " = " + id);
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
        public DataTable Save(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions myCommonFormatFunctions = new CommonFormatFunctions();
            string selectScript = getMainSelectScript();
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_MANUFACTURERNAME + " = '" + myCommonFormatFunctions.FormatStringForSave(name) + "'";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_MANUFACTURERNAME))
                {
                    // Quotes in the name are doubled for DataTable.Select expression syntax, so
                    // it's becomes 'it''s'. A null name searches for the empty string.
                    DataRow[] systemDataRowArray = systemDataTable.Select(FIELD_MANUFACTURERNAME + " = '" + (name ?? "").Replace("'", "''") + "'");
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
            myCommonFormatFunctions = null;
            return systemDataTable;
        }
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
        {
            if (systemDataRow != null)
            {
                // Unchanged and Detached rows match no case and are returned without a write.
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
            // Enum.GetName gives the member name, upper-cased here, so the change code written is
            // the text ADD.
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            int id = Convert.ToInt32(systemDataRow[FIELD_MANUFACTURERID].ToString());
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions myCommonFormatFunctions = new CommonFormatFunctions();
            // If the manufacturer already exists in the user database, the create becomes an
            // update carrying the caller's change code, so re-saving an Added row does not insert
            // a second copy.
            bool dataExists = Exists(id);
            if (dataExists == true)
            {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                string strIsDeleted = "false";
                // The deleted flag is normalized to the literal true or false instead of copying
                // the stored text.
                bool isDeleted = myDAOHandler.ConvertStringToBoolean(systemDataRow[FIELD_MANUFACTURERISDELETED].ToString());
                if (isDeleted == true)
                {
                    strIsDeleted = "true";
                }
                // Text columns pass through FormatStringForSave and are wrapped in single quotes;
                // the id and the deleted flag go in unquoted.
                string scriptSave = myDAOHandler.SQLSCRIPT_CREATE + TABLE_NAME +
                                    " (" + FIELD_MANUFACTURERID + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MANUFACTURERNAME + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MANUFACTURERWEBSITEURL + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MANUFACTURERDESCRIPTION + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_MANUFACTURERISDELETED + myDAOHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_CHANGECODE + ") " + myDAOHandler.SQLSCRIPT_VALUES + "(" +
                                    id + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    "'" + myCommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_MANUFACTURERNAME].ToString()) + "'" + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    "'" + myCommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_MANUFACTURERWEBSITEURL].ToString()) + "'" + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    "'" + myCommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_MANUFACTURERDESCRIPTION].ToString()) + "'" + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    strIsDeleted + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    "'" + currentChangeCodeText + "') " + myDAOHandler.SQLSCRIPT_END;
                // Runs against the user connection. A false result marks the whole save as failed
                // but does not stop later rows.
                bool rowSaved = myDAOHandler.ExecuteScript(scriptSave, myDAOHandler.UserConnectionString);
                if (!rowSaved) { saveFailed = true; }
            }
            myDAOHandler = null;
            myCommonFormatFunctions = null;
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
            int id = Convert.ToInt32(systemDataRow[FIELD_MANUFACTURERID].ToString());
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions myCommonFormatFunctions = new CommonFormatFunctions();
            // An update for a manufacturer missing from the user database becomes an insert with
            // the same change code.
            bool dataExists = Exists(id);
            if (dataExists == false)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                string strIsDeleted = "false";
                bool isDeleted = myDAOHandler.ConvertStringToBoolean(systemDataRow[FIELD_MANUFACTURERISDELETED].ToString());
                if (isDeleted == true)
                {
                    strIsDeleted = "true";
                    // A row carrying the deleted flag is always written with change code CHANGE,
                    // whatever code was passed in. So a Delete of an existing manufacturer stores
                    // CHANGE with the flag set to true, while a Delete of one not yet in the user
                    // database goes through Create and stores DELETE.
                    currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
                }
                // MANUFACTURERID is set to its own value, and the WHERE clause limits the update
                // to rows with that id.
                string scriptSave = myDAOHandler.SQLSCRIPT_UPDATE + TABLE_NAME + " " +
                                    myDAOHandler.SQLSCRIPT_SET + FIELD_MANUFACTURERID + " = " + id + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    FIELD_MANUFACTURERNAME + " = '" + myCommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_MANUFACTURERNAME].ToString()) + "'" + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    FIELD_MANUFACTURERWEBSITEURL + " = '" + myCommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_MANUFACTURERWEBSITEURL].ToString()) + "'" + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    FIELD_MANUFACTURERDESCRIPTION + " = '" + myCommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_MANUFACTURERDESCRIPTION].ToString()) + "'" + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    FIELD_MANUFACTURERISDELETED + " = " + strIsDeleted + myDAOHandler.SQLSCRIPT_FIELDDELIMITER +
                                    FIELD_CHANGECODE + " = '" + currentChangeCodeText + "' " + myDAOHandler.SQLSCRIPT_WHERE + FIELD_MANUFACTURERID + " = " + id + myDAOHandler.SQLSCRIPT_END;
                bool rowSaved = myDAOHandler.ExecuteScript(scriptSave, myDAOHandler.UserConnectionString);
                if (!rowSaved) { saveFailed = true; }
            }
            myDAOHandler = null;
            myCommonFormatFunctions = null;
            return userDataTable;
        }
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
            // A row in the Deleted state is replaced by a detached copy of its original values, which
            // carries the deleted flag.
            systemDataRow = easySuiteUpgradeDAO_Handler.CopyOriginalIfDeleted(systemDataRow);
            int id = Convert.ToInt32(systemDataRow[FIELD_MANUFACTURERID].ToString());
            // Forcing the flag makes the Create or Update below write true, so a deletion is kept
            // as a flagged row rather than removed.
            systemDataRow[FIELD_MANUFACTURERISDELETED] = true;
            bool dataExists = Exists(id);
            if (dataExists == false)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            return userDataTable;
        }
        /// <summary>
        /// Queries the user database for the id, then filters the result again in memory. Returns
        /// null when the table could not be loaded or lacks the id column; otherwise returns an
        /// array that is empty when nothing matches.
        /// </summary>
        public DataRow[] Find(int id)
        {
            easySuiteUpgradeDAO_Handler myDAOHandler = new easySuiteUpgradeDAO_Handler();
            string selectScript = getMainSelectScript();
            selectScript = selectScript + myDAOHandler.SQLSCRIPT_WHERE + FIELD_MANUFACTURERID + " = " + id + "";
            DataTable userDataTable = myDAOHandler.GetUserDataTable(selectScript, TABLE_NAME);
            DataRow[] matchingDataRowArray = null;
            if (userDataTable != null)
            {
                if (userDataTable.Columns.Contains(FIELD_MANUFACTURERID))
                {
                    matchingDataRowArray = userDataTable.Select(FIELD_MANUFACTURERID + " = " + id);
                }
            }
            myDAOHandler = null;
            userDataTable = null;
            return matchingDataRowArray;
        }
        /// <summary>
        /// Each call runs a fresh query through Find, so Create and Update see the user database as
        /// it is at that moment.
        /// </summary>
        public bool Exists(int id)
        {
            bool doesExist = false;
            DataRow[] matchingDataRowArray = Find(id);
            if (matchingDataRowArray.Length > 0)
            {
                doesExist = true;
            }
            return doesExist;
        }

    }
}
