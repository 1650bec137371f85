/*
 * Mirrors user records between an in-memory DataTable and the USER table of the user database,
 * keyed by USERNAME. getMainSelectScript lists the stored user columns plus a constant CHANGECODE
 * column. Load and Find append a name filter and run the script through the handler's
 * GetUserDataTable, and Load then hands both tables to the handler's LoadUserData. Save walks the
 * rows that are not Unchanged, and SaveData routes them by state to Create, Update or Delete, each
 * of which builds SQL text for ExecuteScript on the user connection. Those three clear the shared
 * saveSucceeded flag when a script fails; Save(DataTable) resets the flag at its start and returns
 * it at its end.
 */
using System;
using System.Data;

using QuanoLix.easySuite.IOFunctions;
using QuanoLix.easySuite.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class UserUsers
    {
        // global data table
        public DataTable currentDataTable;

        // cleared by Save when any script fails to execute
        private bool saveSucceeded = true;

        //Field constants
        public readonly string TABLE_NAME = "USER";
        public readonly string PLURAL_TABLE_NAME = "USERS";
        /// <summary>
        /// USERNAME is the key used by every lookup, every update WHERE clause and every delete in
        /// this class; no numeric id column is selected or written.
        /// </summary>
        public readonly string FIELD_USERNAME = "USERNAME";
        public readonly string FIELD_USEREMAIL = "USEREMAIL";
        public readonly string FIELD_USERCOMPANY = "USERCOMPANY";
        public readonly string FIELD_USERADDRESS = "USERADDRESS";
        public readonly string FIELD_USERCITY = "USERCITY";
        public readonly string FIELD_USERSTATE = "USERSTATE";
        public readonly string FIELD_USERZIP = "USERZIP";
        public readonly string FIELD_USERCOUNTRY = "USERCOUNTRY";
        public readonly string FIELD_USERPHONE = "USERPHONE";
        public readonly string FIELD_USERPURCHASEDFROM = "USERPURCHASEDFROM";
        public readonly string FIELD_USERCOMPUTERNAME = "USERCOMPUTERNAME";
        /// <summary>
        /// USERISDELETED is not part of the select or of any INSERT or UPDATE. It is only passed to
        /// LoadUserData as a column name.
        /// </summary>
        public readonly string FIELD_USERISDELETED = "USERISDELETED";
        /// <summary>
        /// The select produces CHANGECODE as an alias for a literal SQL string, and no script
        /// writes it.
        /// </summary>
        public readonly string FIELD_CHANGECODE = "CHANGECODE";

        public UserUsers() 
        {}


        #region Load 
        // Load User data into the System Data Table 
        public DataTable Load(DataTable systemDataTable)
        {
            // Reads every USER row, passes both tables to LoadUserData with USERNAME and
            // USERISDELETED as column names, and returns the table LoadUserData gives back.
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();
            string mainSelectScript = getMainSelectScript();
            
            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);

            systemDataTable = easySuiteFunctions.LoadUserData(systemDataTable, userDataTable, FIELD_USERNAME, FIELD_USERISDELETED);

            easySuiteFunctions = null;
            userDataTable = null;

            return systemDataTable;
        }

        // Load User data into the System Data Table for the specified Row 
        public DataTable Load(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();
            string mainSelectScript = getMainSelectScript();

            // Add WHERE clause to select rows
            mainSelectScript = mainSelectScript +
                easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_USERNAME + " = '" + easySuiteFunctions.ConvertSpecialCharacters(name, useApostrophe: true) + "'";

           
            // The name goes through ConvertSpecialCharacters with useApostrophe before it is
            // quoted into the WHERE clause. LoadUserData then receives USERNAME twice plus the raw
            // name, not the converted one.
            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);

            systemDataTable = easySuiteFunctions.LoadUserData(systemDataTable, userDataTable, FIELD_USERNAME, 
                                                                FIELD_USERNAME, FIELD_USERISDELETED, name);
            

            easySuiteFunctions = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Builds the shared SELECT: the eleven stored user columns in a fixed order, a literal ''
        /// aliased as CHANGECODE, then FROM with USER wrapped in the handler's bracket fragments,
        /// since USER is a reserved word in SQL. Create, Update and Delete wrap the table name the
        /// same way. The script ends in a space so callers can append a WHERE clause.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            string scriptToRun = easySuiteFunctions.SQLSCRIPT_SELECT +
                        FIELD_USERNAME + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USEREMAIL + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USERCOMPANY + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USERADDRESS + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USERCITY + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USERSTATE + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USERZIP + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USERCOUNTRY + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USERPHONE + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USERPURCHASEDFROM + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_USERCOMPUTERNAME + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                        "''" + easySuiteFunctions.SQLSCRIPT_AS + FIELD_CHANGECODE + " " +
                    easySuiteFunctions.SQLSCRIPT_FROM + 
                    easySuiteFunctions.SQLSCRIPT_LEFT_BRACKET + TABLE_NAME + easySuiteFunctions.SQLSCRIPT_RIGHT_BRACKET + " ";

            easySuiteFunctions = null;

            return scriptToRun;
        }
        #endregion

        #region Save
        // Save data to the database
        public bool Save(DataTable systemDataTable)
        {
            // The flag is reset here because Create, Update and Delete only ever clear it. Without
            // the reset, one failed save would make every later Save on this instance report
            // false.
            saveSucceeded = true;
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            string mainSelectScript = getMainSelectScript();
            // The full USER table is read before the loop. systemDataTable.Rows keeps Deleted rows
            // until AcceptChanges, so removals reach SaveData alongside Added and Modified rows.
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

            // AcceptChanges applies to the table read from the database, so systemDataTable keeps
            // its row states. A caller that saves twice without accepting its own changes sends
            // the same scripts again.
            if (userDataTable != null) { userDataTable.AcceptChanges(); }

            easySuiteFunctions = null;
            userDataTable = null;

            // Returns false if any script in this pass failed. A null systemDataTable sends
            // nothing and gives true.
            return saveSucceeded;
        }

        /// <summary>
        /// Saves only the first row of systemDataTable whose USERNAME equals name and returns
        /// systemDataTable as passed. This overload neither resets nor returns saveSucceeded.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            string mainSelectScript = getMainSelectScript();

            // Add WHERE clause for row selection
            mainSelectScript = mainSelectScript +
                easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_USERNAME + " = '" + easySuiteFunctions.ConvertSpecialCharacters(name, useApostrophe: true) + "'";

            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);

            // [T] Loop thru the system datatable and pick up the changed rows
            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_USERNAME))
                {
                    // Apostrophes are doubled for the DataTable.Select filter syntax and a null
                    // name becomes empty, so a'b gives the filter USERNAME = 'a''b'. Select
                    // returns current rows only, so a row already Deleted is not found here and
                    // this overload never reaches Delete.
                    DataRow[] rows = systemDataTable.Select(FIELD_USERNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");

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
        /// Routes one row by RowState: Added goes to Create, Modified to Update and Deleted to
        /// Delete. Other states send no script. The table passed in comes back from each branch.
        /// </summary>
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
        {
            if (systemDataRow != null)
            {
                easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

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

                easySuiteFunctions = null;
            }

            return userDataTable;
        }

        /// <summary>
        /// Takes the upper-cased ADD member name of the handler's ChangeCode enum and forwards to
        /// the three-argument Create. Update also calls that overload when the user is not stored
        /// yet.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText =
                Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();

            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);

            return userDataTable;
        }

        /// <summary>
        /// Builds one INSERT that names all eleven stored columns. Every value is quoted as text
        /// after ConvertSpecialCharacters with useApostrophe, so a DBNull field is written as an
        /// empty quoted value.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            string name = systemDataRow[FIELD_USERNAME].ToString();

            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            string scriptToRun = easySuiteFunctions.SQLSCRIPT_CREATE + 
                                                easySuiteFunctions.SQLSCRIPT_LEFT_BRACKET + TABLE_NAME + easySuiteFunctions.SQLSCRIPT_RIGHT_BRACKET + " (" + FIELD_USERNAME + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USEREMAIL + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USERCOMPANY + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USERADDRESS + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USERCITY + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USERSTATE + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USERZIP + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USERCOUNTRY + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USERPHONE + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USERPURCHASEDFROM + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER +
                                                           FIELD_USERCOMPUTERNAME +
                                                   ") " + easySuiteFunctions.SQLSCRIPT_VALUES + "('"
                                                        + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERNAME].ToString(), useApostrophe: true) + "' " + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + "'" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USEREMAIL].ToString(), useApostrophe: true) + "'"+ easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERCOMPANY].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERADDRESS].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERCITY].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERSTATE].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERZIP].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERCOUNTRY].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERPHONE].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERPURCHASEDFROM].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER 
                                                        + " '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERCOMPUTERNAME].ToString(), useApostrophe: true) 
                                                        + "') " + easySuiteFunctions.SQLSCRIPT_END;

            // A false result from ExecuteScript marks the whole Save as failed through
            // saveSucceeded, but the loop in Save still carries on with the next row.
            bool scriptResult = easySuiteFunctions.ExecuteScript(scriptToRun, easySuiteFunctions.UserConnectionString);
            if (!scriptResult) { saveSucceeded = false; }

            easySuiteFunctions = null;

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
        /// When the user is already stored, one UPDATE rewrites all eleven columns from the row's
        /// current values. It is restricted to USERNAME equal to that same current name, so the SET
        /// of USERNAME writes back the value it matched on. A failed script clears saveSucceeded.
        /// </summary>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            string name = systemDataRow[FIELD_USERNAME].ToString();

            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            // Exists looks the name up in the user database; a name not stored yet takes the insert
            // path.
            bool userFound = Exists(name);

            if (userFound == false)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                string scriptToRun = easySuiteFunctions.SQLSCRIPT_UPDATE + easySuiteFunctions.SQLSCRIPT_LEFT_BRACKET + TABLE_NAME + easySuiteFunctions.SQLSCRIPT_RIGHT_BRACKET + " " + easySuiteFunctions.SQLSCRIPT_SET
                                        + FIELD_USERNAME + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERNAME].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USEREMAIL + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USEREMAIL].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USERCOMPANY + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERCOMPANY].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USERADDRESS + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERADDRESS].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USERCITY + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERCITY].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USERSTATE + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERSTATE].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USERZIP + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERZIP].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USERCOUNTRY + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERCOUNTRY].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USERPHONE + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERPHONE].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USERPURCHASEDFROM + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERPURCHASEDFROM].ToString(), useApostrophe: true) + "'" + easySuiteFunctions.SQLSCRIPT_FIELDDELIMITER + " "
                                        + FIELD_USERCOMPUTERNAME + " = '" + easySuiteFunctions.ConvertSpecialCharacters(systemDataRow[FIELD_USERCOMPUTERNAME].ToString(), useApostrophe: true) + "' " + easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_USERNAME + " = '" + easySuiteFunctions.ConvertSpecialCharacters(name, useApostrophe: true) + "' " + easySuiteFunctions.SQLSCRIPT_END;

                bool scriptResult = easySuiteFunctions.ExecuteScript(scriptToRun, easySuiteFunctions.UserConnectionString);
                if (!scriptResult) { saveSucceeded = false; }
            }

            easySuiteFunctions = null;

            return userDataTable;
        }

        /// <summary>
        /// Sends one DELETE on the bracketed USER table for the row's stored name. It clears
        /// saveSucceeded if ExecuteScript returns false.
        /// </summary>
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText =
                Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();

            // A row in the Deleted state throws DeletedRowInaccessibleException when its current
            // values are read, so the name comes from the Original version. That is the value as
            // last loaded or accepted.
            string name = systemDataRow[FIELD_USERNAME, DataRowVersion.Original].ToString();

            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();

            string scriptToRun = easySuiteFunctions.SQLSCRIPT_DELETE 
                                    + easySuiteFunctions.SQLSCRIPT_LEFT_BRACKET + TABLE_NAME + easySuiteFunctions.SQLSCRIPT_RIGHT_BRACKET + " "
                                    + easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_USERNAME + " = '" + easySuiteFunctions.ConvertSpecialCharacters(name, useApostrophe: true) + "' " + easySuiteFunctions.SQLSCRIPT_END;

            bool scriptResult = easySuiteFunctions.ExecuteScript(scriptToRun, easySuiteFunctions.UserConnectionString);
            if (!scriptResult) { saveSucceeded = false; }

            return userDataTable;
        }
        #endregion

        #region Find, Exists

        /// <summary>
        /// Returns the first user row matching name, or null.
        /// </summary>
        public DataRow Find(string name)
        {
            DataRow foundRow = null;

            easySuiteUpgradeDAO_Handler easySuiteFunctions = new easySuiteUpgradeDAO_Handler();
            string mainSelectScript = getMainSelectScript();

            // Add WHERE clause for selection
            mainSelectScript = mainSelectScript +
                   easySuiteFunctions.SQLSCRIPT_WHERE + FIELD_USERNAME + " = '" + easySuiteFunctions.ConvertSpecialCharacters(name, useApostrophe: true) + "'";

            // The database query filters by the converted name, and the result is then filtered
            // again in memory with apostrophes doubled for Select's syntax. Columns.Contains
            // guards Select, which throws on an unknown column. The method gives null when there
            // is no table, no column or no matching row.
            DataTable userDataTable = easySuiteFunctions.GetUserDataTable(mainSelectScript, TABLE_NAME);

            if (userDataTable != null)
            {
                if (userDataTable.Columns.Contains(FIELD_USERNAME))
                {
                    if (userDataTable.Columns.Contains(FIELD_USERNAME))
                    {
                        DataRow[] rows = userDataTable.Select(FIELD_USERNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");

                        if (rows != null)
                        {
                            if (rows.Length > 0)
                            {
                                foundRow = rows[0];
                            }
                        }
                    }
                }
            }

            easySuiteFunctions = null;

            return foundRow;
        }

        /// <summary>
        /// Returns true when Find returns a row. Each call costs one query, and Update calls it
        /// once per modified row.
        /// </summary>
        public bool Exists(string name)
        {
            bool rowFound = false;

            DataRow foundRow = Find(name);
            if (foundRow != null)
            {
                rowFound = true;
            }

            return rowFound;
        }
        #endregion
    }
}
