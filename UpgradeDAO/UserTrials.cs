/*
 * Copies trial records from an in-memory DataTable into the TRIAL table of the user database, and
 * reads them back. Every operation starts from getMainSelectScript, which lists the TRIAL columns
 * plus a constant CHANGECODE column. Load, Find and FindByModule append a WHERE clause and run the
 * script through the handler's GetUserDataTable. Save walks the rows whose RowState is not
 * Unchanged, and SaveData routes each one by state to Create, Update or Delete. Those build
 * INSERT, UPDATE or DELETE text and pass it to ExecuteScript on the handler's user connection.
 * Update calls Exists, which calls Find, so each updated row costs one extra query.
 */
using System;
using System.Data;

using QuanoLix.easySuite.IOFunctions;
using QuanoLix.easySuite.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class UserTrials
    {
        public DataTable currentDataTable;

        //Field constants
        public readonly string TABLE_NAME = "TRIAL";
        public readonly string PLURAL_TABLE_NAME = "TRIALS";
        public readonly string FIELD_TRIALID = "TRIALID";
        public readonly string FIELD_TRIALMODULEID = "TRIALMODULEID";
        public readonly string FIELD_TRIALDAYSLEFT = "TRIALDAYSLEFT";
        public readonly string FIELD_TRIALISEXPIRED = "TRIALISEXPIRED";
        public readonly string FIELD_TRIALFILENAME = "TRIALFILENAME";
        public readonly string FIELD_TRIALEXTENDED = "TRIALEXTENDED";
        public readonly string FIELD_TRIALISDELETED = "TRIALISDELETED";
        /// <summary>
        /// CHANGECODE is not a TRIAL column: getMainSelectScript produces it as an alias for a
        /// literal SQL string, and neither Create nor Update writes it.
        /// </summary>
        public readonly string FIELD_CHANGECODE = "CHANGECODE";
        
        public UserTrials() 
        {}

        #region Load 
        // Load User data into the System Data Table 
        public DataTable Load(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();
            string mainSelectScript = getMainSelectScript();
            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);
            easySuiteFunctions = null;
            userDataTable = null;

            return systemDataTable;
        }

        // Load User data into the System Data Table for the specified Row 
        public DataTable Load(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();
            string mainSelectScript = getMainSelectScript();

            // Add WHERE clause for row selection
            mainSelectScript = mainSelectScript +
                easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_TRIALID + " = " + id;

            // The select now ends with the handler's WHERE fragment and a condition such as
            // TRIALID = 7 for id 7; the int is written without quotes.
            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);
            easySuiteFunctions = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Builds the shared SELECT used by every read and by both Save overloads. It lists the
        /// seven TRIAL columns in a fixed order, separated by the handler's field delimiter, then a
        /// literal '' aliased as CHANGECODE so each result row carries that column, then FROM
        /// TRIAL. The script ends in a space, and callers append their WHERE fragment straight
        /// after it.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            string scriptToRun = easySuiteFunctions.SQLSCRIPT_SELECT +
                            FIELD_TRIALID + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                            FIELD_TRIALMODULEID + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                            FIELD_TRIALDAYSLEFT + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                            FIELD_TRIALISEXPIRED + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                            FIELD_TRIALFILENAME + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                            FIELD_TRIALEXTENDED + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                            FIELD_TRIALISDELETED + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                            "''" + easySuiteFunctions.SQLSCRIPT_AS + FIELD_CHANGECODE + " " +
                        easySuiteFunctions.SQLSCRIPT_FROM + TABLE_NAME + " ";
            
            easySuiteFunctions = null;

            return scriptToRun;
        }
        #endregion

        #region Save
        // Save data to the database
        public bool Save(DataTable systemDataTable)
        {
            // Reads the whole TRIAL table first, then calls SaveData for each row of
            // systemDataTable that is Added, Modified or Deleted. Rows still holds Deleted rows
            // until AcceptChanges, so deletions reach SaveData too. A null systemDataTable skips
            // the loop.
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();
            
            string mainSelectScript = getMainSelectScript();
            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);

            // [T] Loop thru the system datatable and pick up the changed rows
            if (systemDataTable != null)
            {
                foreach (DataRow systemDataRow in systemDataTable.Rows)
                {
                    if (systemDataRow.RowState != DataRowState.Unchanged)
                    {
                        userDataTable = SaveData(userDataTable, systemDataRow);
                    }
                }
            }

            // AcceptChanges runs on the table read from the user database, not on systemDataTable,
            // so the caller's rows keep their Added, Modified or Deleted state after Save returns.
            if (userDataTable != null) { userDataTable.AcceptChanges(); }

            easySuiteFunctions = null;
            userDataTable = null;

            return true;
        }

        /// <summary>
        /// Saves only the first row of systemDataTable whose TRIALID equals id, and only if that
        /// row is not Unchanged; systemDataTable is returned as passed. DataTable.Select returns
        /// current rows by default, so a row already marked Deleted is not matched here. Only a
        /// Modified row flagged TRIALISDELETED can lead to a delete through this overload.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            string mainSelectScript = getMainSelectScript();

            // Add WHERE clause for selection
            mainSelectScript = mainSelectScript +
                   easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_TRIALID + " = " + id;

            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);

            // [T] Loop thru the system datatable and pick up the changed rows
            if (systemDataTable != null)
            {
                // DataTable.Select throws on a filter that names a column the table lacks, so the
                // column check comes first. For id 7 the filter is TRIALID = 7.
                if (systemDataTable.Columns.Contains(FIELD_TRIALID))
                {
                    DataRow[] rows = systemDataTable.Select(FIELD_TRIALID + " = " + id);

                    if (rows != null)
                    {
                        if (rows.Length > 0)
                        {
                            if (rows[0].RowState != DataRowState.Unchanged)
                            {
                                userDataTable = SaveData(userDataTable, rows[0]);
                            }
                        }
                    }
                }
            }

            easySuiteFunctions = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Routes one row by RowState. Added becomes an insert and Deleted a delete. Modified
        /// becomes an update unless the handler's ConvertStringToBoolean reads TRIALISDELETED as
        /// true, in which case the row is deleted from the user database instead. Other states fall
        /// through the switch and send no script. Each branch hands back the table it was given.
        /// </summary>
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
        {
            if (systemDataRow != null)
            {
                easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

                if (systemDataRow != null)
                {
                    switch (systemDataRow.RowState)
                    {
                        case DataRowState.Added:
                            userDataTable = Create(userDataTable, systemDataRow);
                            break;
                        case DataRowState.Modified:
                            // The flag is read from the Modified row's current version, so a trial
                            // whose TRIALISDELETED was just set on the client is removed from
                            // TRIAL rather than rewritten.
                            bool isDeleted = easySuiteFunctions.ConvertStringToBoolean(systemDataRow[FIELD_TRIALISDELETED].ToString());

                            if (isDeleted)
                            {
                                userDataTable = Delete(userDataTable, systemDataRow);
                            }
                            else
                            {
                                userDataTable = Update(userDataTable, systemDataRow);
                            }
                            break;
                        case DataRowState.Deleted:
                            userDataTable = Delete(userDataTable, systemDataRow);
                            break;
                    }
                }

                easySuiteFunctions = null;
            }

            return userDataTable;
        }

        /// <summary>
        /// Takes the upper-cased ADD member name of the handler's ChangeCode enum and forwards to
        /// the three-argument Create. Update also calls that overload directly, with its own code,
        /// when the trial is not stored yet.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText =
                Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();

            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);

            return userDataTable;
        }

        /// <summary>
        /// Writes one INSERT for TRIALID, TRIALMODULEID, TRIALDAYSLEFT, TRIALISEXPIRED,
        /// TRIALFILENAME and TRIALEXTENDED; TRIALISDELETED and CHANGECODE are not written. Numeric
        /// and flag values go in unquoted as their ToString text. The file name is passed through
        /// ConvertSpecialCharacters with useApostrophe and wrapped in single quotes.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // Convert.ToInt32 throws FormatException when TRIALID does not hold a whole number,
            // DBNull included, and that stops the insert before any SQL is built.
            int id = Convert.ToInt32(systemDataRow[FIELD_TRIALID].ToString());

            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            string scriptToRun = easySuiteFunctions.SQLSCRIPT_CREATE + TABLE_NAME + " (" + FIELD_TRIALID + 
                                                        easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + FIELD_TRIALMODULEID + 
                                                        easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + FIELD_TRIALDAYSLEFT +
                                                        easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + FIELD_TRIALISEXPIRED +
                                                        easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + FIELD_TRIALFILENAME + 
                                                        easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + FIELD_TRIALEXTENDED +
                                                   ") " + easySuiteFunctions.SQLSCRIPT_VALUES + "(" 
                                                        + systemDataRow[FIELD_TRIALID].ToString() + " "
                                                        + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + systemDataRow[FIELD_TRIALMODULEID].ToString()
                                                        + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " " + systemDataRow[FIELD_TRIALDAYSLEFT].ToString() 
                                                        + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " " + systemDataRow[FIELD_TRIALISEXPIRED].ToString() 
                                                        + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_TRIALFILENAME].ToString(), useApostrophe: true)
                                                        + "' " + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " " + systemDataRow[FIELD_TRIALEXTENDED].ToString() 
                                                        + ") " + easySuiteFunctions.SQLSCRIPT_END;

            bool scriptResult = easySuiteFunctions.ExecuteScript(scriptToRun, easySuiteFunctions.UserConnectionString);

            return userDataTable;
        }

        /// <summary>
        /// Same forwarding as the two-argument Create, using the CHANGE member of ChangeCode.
        /// </summary>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText =
                Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();

            userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);

            return userDataTable;
        }

        /// <summary>
        /// Performs an upsert keyed by TRIALID. Exists queries the user database for the id, and
        /// when no row comes back the trial is inserted through Create instead. Otherwise one
        /// UPDATE sets every written column, TRIALID included, from the row's current values and
        /// restricts it to the same parsed id. For a row with TRIALID 5, the script ends with the
        /// handler's WHERE fragment and TRIALID = 5.
        /// </summary>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            int id = Convert.ToInt32(systemDataRow[FIELD_TRIALID].ToString());

            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            bool trialFound = Exists(id);

            if (trialFound == false)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                string scriptToRun = easySuiteFunctions.SQLSCRIPT_UPDATE
                                        + TABLE_NAME + " " + easySuiteFunctions.SQLSCRIPT_SET
                                        + FIELD_TRIALID + " = " + systemDataRow[FIELD_TRIALID].ToString() + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_TRIALMODULEID + " = " + systemDataRow[FIELD_TRIALMODULEID].ToString() + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_TRIALDAYSLEFT + " = " + systemDataRow[FIELD_TRIALDAYSLEFT].ToString() + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_TRIALISEXPIRED + " = " + systemDataRow[FIELD_TRIALISEXPIRED].ToString() + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_TRIALFILENAME + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_TRIALFILENAME].ToString(), useApostrophe: true) + "' " + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_TRIALEXTENDED + " = " + systemDataRow[FIELD_TRIALEXTENDED].ToString()

                                   + easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_TRIALID + " = " + id + " " + easySuiteFunctions.SQLSCRIPT_END;
                
                bool scriptResult = easySuiteFunctions.ExecuteScript(scriptToRun, easySuiteFunctions.UserConnectionString);
            }

            easySuiteFunctions = null;

            return userDataTable;
        }

        /// <summary>
        /// Builds a DELETE on TRIAL for the TRIALID read from the row's current version and runs it
        /// on the user connection. For TRIALID 5 the condition reads TRIALID = '5', with the id
        /// inside single quotes.
        /// </summary>
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText =
                Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();

            int id = Convert.ToInt32(systemDataRow[FIELD_TRIALID].ToString());

            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            string scriptToRun = easySuiteFunctions.SQLSCRIPT_DELETE + TABLE_NAME + " "
                                    + easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_TRIALID + " = '" + id + "' " + easySuiteFunctions.SQLSCRIPT_END;

            bool scriptResult = easySuiteFunctions.ExecuteScript(scriptToRun, easySuiteFunctions.UserConnectionString);
            
            return userDataTable;
        }
        #endregion

        #region Find, FindByModule, Exists

        /// <summary>
        /// Runs the main select restricted to TRIALID = id and returns the first row of the result.
        /// It returns null when the query gives no table, no TRIALID column or no row. The
        /// in-memory Select repeats the database filter, and the column check guards it, because
        /// Select throws on an unknown column.
        /// </summary>
        public DataRow Find(int id)
        {
            DataRow foundRow = null;

            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();
            string mainSelectScript = getMainSelectScript();

            // Add WHERE clause for row selection
            mainSelectScript = mainSelectScript +
                easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_TRIALID + " = " + id;

            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);
            DataRow[] rows = null;

            if (userDataTable != null)
            {
                if (userDataTable.Columns.Contains(FIELD_TRIALID))
                {
                    rows = userDataTable.Select(FIELD_TRIALID + " = " + id);
                }
            }

            if (rows != null && rows.Length > 0)
            {
                foundRow = rows[0];
            }

            easySuiteFunctions = null;

            return foundRow;
        }

        /// <summary>
        /// Follows the same pattern as Find but is keyed on TRIALMODULEID. When several trials
        /// share a module, only the first row the query returns is given back, and with no ORDER BY
        /// that order is up to the database.
        /// </summary>
        public DataRow FindByModule(int moduleid)
        {
            DataRow foundRow = null;

            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();
            string mainSelectScript = getMainSelectScript();

            // Add WHERE clause for row selection
            mainSelectScript = mainSelectScript +
                easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_TRIALMODULEID + " = " + moduleid;

            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);

            if (userDataTable != null)
            {
                if (userDataTable.Columns.Contains(FIELD_TRIALMODULEID))
                {
                    DataRow[] rows = userDataTable.Select(FIELD_TRIALMODULEID + " = " + moduleid);

                    if (rows != null)
                    {
                        if (rows.Length > 0)
                        {
                            foundRow = rows[0];
                        }
                    }
                }
            }

            easySuiteFunctions = null;

            return foundRow;
        }

        /// <summary>
        /// Returns true when Find returns a row. Each call issues a fresh query, and Update uses it
        /// to choose between UPDATE and INSERT.
        /// </summary>
        public bool Exists(int id)
        {
            bool rowFound = false;

            DataRow foundRow = Find(id);
            if (foundRow != null)
            {
                rowFound = true;
            }

            return rowFound;
        }
        #endregion

    }
}
