/*
 * Moves inventory-thread rows between an in-memory DataTable and the INVENTORYTHREAD table of the
 * user database over OLE DB, taking connection strings and SQL keywords from
 * easySuiteUpgradeDAO_Handler. Load runs one SELECT, optionally narrowed to one ITID, and gives
 * the result to the handler to fill the caller's table. Saving works two ways: the whole table
 * goes through the handler's SaveTable with three column-mapped commands, or a single row is
 * routed by its RowState to Create, Update or Delete. Those three query Exists first and may hand
 * a row to one another. Methods build a fresh handler per call, and the shown methods keep no
 * loaded data between calls.
 */
#region NAMESPACES

using System;
using System.Data;
using System.Data.OleDb;
using QuanoLix.easySuite.Controllers.CommonFunctions;

#endregion

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class UserInventoryThreads
    {
        #region LOCAL VARIABLES

        public DataTable currentDataTable;

        public readonly string TABLE_NAME = "INVENTORYTHREAD";
        public readonly string PLURAL_TABLE_NAME = "INVENTORYTHREADS";
        public readonly string INVENTORY_TABLE_NAME = "INVENTORY";
        public readonly string BRAND_TABLE_NAME = "BRAND";
        public readonly string THREAD_TABLE_NAME = "THREAD";
        
        /// <summary>
        /// Key column for every lookup here: the WHERE clauses of Load, Find, Update and Delete,
        /// the Select filter in Save, and the key handed to LoadUserData.
        /// </summary>
        public readonly string FIELD_INVENTORYTHREADID = "ITID";
        public readonly string FIELD_INVENTORYTHREADROWNUMBER = "INVENTORYTHREADROWNUMBER";
        public readonly string FIELD_INVENTORYTHREADINVENTORYID = "INVENTORYTHREADINVENTORYID";
        public readonly string FIELD_INVENTORYNAME = "INVENTORYNAME";
        public readonly string FIELD_INVENTORYTHREADBRANDID = "INVENTORYTHREADBRANDID";
        public readonly string FIELD_BRANDNAME = "BRANDNAME";
        public readonly string FIELD_INVENTORYTHREADTHREADID = "INVENTORYTHREADTHREADID";
        public readonly string FIELD_THREADNAME = "THREADNAME";
        public readonly string FIELD_INVENTORYTHREADAMOUNT = "INVENTORYTHREADAMOUNT";
        public readonly string FIELD_INVENTORYTHREADLOCATION = "INVENTORYTHREADLOCATION";
        public readonly string FIELD_INVENTORYTHREADNOTES = "INVENTORYTHREADNOTES";
        /// <summary>
        /// Not a stored column; the SELECT produces it as a literal false, and Update reads it from
        /// a row to decide between writing and deleting.
        /// </summary>
        public readonly string FIELD_INVENTORYTHREADISDELETED = "INVENTORYTHREADISDELETED";

        // Tables to reference
        public readonly string FIELD_INVENTORYID = "INVENTORYID";
        public readonly string FIELD_BRANDID = "BRANDID";
        public readonly string FIELD_THREADID = "THREADID";

        #endregion


        #region Constructors

        public UserInventoryThreads()
        {
        }

        #endregion
        
        #region OBJECT METHOD: Load

        /// <summary>
        /// Reads every INVENTORYTHREAD row and passes it, with the caller's table and the ITID key,
        /// to the handler. The handler's returned table is what comes back, so callers should use
        /// the return value rather than their argument.
        /// </summary>
        public DataTable Load(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            // The select script ends with a trailing space after the table name, so a WHERE clause
            // can be appended directly, as the id overload and Find do.
            string query = getMainSelectScript();

            // Retrieve data for populating user tables
            DataTable userDataTable = handler.GetUserDataTable(query, TABLE_NAME);

            systemDataTable = handler.LoadUserData(systemDataTable, userDataTable, FIELD_INVENTORYTHREADID, "");

            handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Same as the other Load, but the SELECT is narrowed to one ITID and the id is also passed
        /// on to LoadUserData.
        /// </summary>
        public DataTable Load(DataTable systemDataTable, int id )
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string query = getMainSelectScript();
            // The int id is concatenated as digits; for id 42 the query ends with the handler's
            // WHERE text followed by "ITID = 42".
            query = query + handler.SQLSCRIPT_WHERE + FIELD_INVENTORYTHREADID + " = " + id;

            // Retrieve data for populating user tables
            DataTable userDataTable = handler.GetUserDataTable(query, TABLE_NAME);

             systemDataTable = handler.LoadUserData(systemDataTable, userDataTable, FIELD_INVENTORYTHREADID, "", id);

            handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Builds the shared SELECT used by both Load overloads and by Find.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            // Columns come back in this order, followed by the literal false aliased as
            // INVENTORYTHREADISDELETED. Every freshly read row therefore carries a false deleted
            // flag until the caller changes it.
            string query = handler.SQLSCRIPT_SELECT + FIELD_INVENTORYTHREADID + handler.SQLSCRIPT_FIELDDELIMITER +
                  FIELD_INVENTORYTHREADROWNUMBER + handler.SQLSCRIPT_FIELDDELIMITER +
                  FIELD_INVENTORYTHREADINVENTORYID + handler.SQLSCRIPT_FIELDDELIMITER +
                  FIELD_INVENTORYTHREADBRANDID + handler.SQLSCRIPT_FIELDDELIMITER +
                  FIELD_INVENTORYTHREADTHREADID + handler.SQLSCRIPT_FIELDDELIMITER +
                  FIELD_INVENTORYTHREADAMOUNT + handler.SQLSCRIPT_FIELDDELIMITER +
                  FIELD_INVENTORYTHREADLOCATION + handler.SQLSCRIPT_FIELDDELIMITER +
                  FIELD_INVENTORYTHREADNOTES + handler.SQLSCRIPT_FIELDDELIMITER +
                  "false" + handler.SQLSCRIPT_AS + FIELD_INVENTORYTHREADISDELETED + " " +
                  handler.SQLSCRIPT_FROM + TABLE_NAME + " ";

            handler = null;

            return query;
        }


        #endregion

        #region OBJECT METHOD: Save Table

        /// <summary>
        /// Saves the whole table in one pass through the handler, using the three column-mapped
        /// commands below. It returns false when the handler reports a failed save.
        /// </summary>
        public bool Save(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            OleDbCommand insertCommand = createInsertCommand();
            OleDbCommand updateCommand = createUpdateCommand();
            OleDbCommand deleteCommand = createDeleteCommand();

            // SaveTable receives the three adapter-style commands, whose parameters are bound to
            // row columns by name. A null result is treated as failure.
            systemDataTable = handler.SaveTable(systemDataTable, handler.UserConnectionString, insertCommand, updateCommand, deleteCommand);

            if (systemDataTable != null)
            {
                // Resets every row to Unchanged and removes rows marked Deleted, so a later Save
                // does not resend the same changes. This is skipped on failure, so the pending
                // changes stay in place for another attempt.
                systemDataTable.AcceptChanges();
            }

            handler = null;

            return systemDataTable != null;
        }
        #endregion

        #region OBJECT METHOD: Save Record

        /// <summary>
        /// Saves only the row whose ITID equals id and returns the table. A null table, a table
        /// without the ITID column, or no matching row all return the table untouched and touch no
        /// database.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, int id)
        {
            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_INVENTORYTHREADID))
                {
                    // Including DataViewRowState.Deleted lets a row already marked deleted still
                    // be matched, so its removal can be carried to the database. For id 7 the
                    // filter is "ITID = 7".
                    DataRow[] systemDataRow = systemDataTable.Select(FIELD_INVENTORYTHREADID + " = " + id, null, DataViewRowState.CurrentRows | DataViewRowState.Deleted);
                    if (systemDataRow != null)
                    {
                        if (systemDataRow.Length > 0)
                        {
                            // Only the first match is saved; with duplicate ITIDs the others keep
                            // their pending state.
                            systemDataTable = SaveData(systemDataTable, systemDataRow[0]);
                            // Runs only if SaveData did not throw. A row that was Deleted is
                            // removed from the table here; an Added or Modified row becomes
                            // Unchanged.
                            systemDataRow[0].AcceptChanges();
                        }
                    }
                }
            }

            return systemDataTable;
        }
        #endregion

        #region OBJECT METHOD: Save Data

        /// <summary>
        /// Chooses the database action from the row's state; Unchanged and Detached rows fall
        /// through and nothing is written.
        /// </summary>
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
        {
            ///Check changecode on row
            ///Cases:
            ///Create = create record
            ///Update = see Update
            ///Delete = delete record
            if (systemDataRow != null)
            {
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
        #endregion

        #region OBJECT METHOD: Create

        private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
        {
            // Produces the upper-cased enum name for ADD, which is passed on through Create into
            // Update when the record already exists.
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();

            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);

            return userDataTable;
        }

        /// <summary>
        /// Inserts the row, or updates it if a record with its ITID is already in the database. An
        /// Added row whose ID was stored earlier therefore overwrites that record instead of
        /// failing on a duplicate key.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // The ID is read through its string form, so a DBNull ID becomes "" and
            // Convert.ToInt32 throws a FormatException before any database access.
            int id = Convert.ToInt32(systemDataRow[FIELD_INVENTORYTHREADID].ToString());

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions common = new CommonFormatFunctions();

            // Check for record
            bool bRecordExists = Exists(id);

            if (bRecordExists)
            {
                // Update repeats the Exists check. It finds the record and writes the row, or
                // deletes the record if the row's deleted flag is set.
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                // Eight columns against eight positional ? markers; the deleted flag is not
                // stored.
                string query = handler.SQLSCRIPT_CREATE + TABLE_NAME + " (" +
                    FIELD_INVENTORYTHREADID + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_INVENTORYTHREADROWNUMBER + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_INVENTORYTHREADINVENTORYID + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_INVENTORYTHREADBRANDID + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_INVENTORYTHREADTHREADID + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_INVENTORYTHREADAMOUNT + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_INVENTORYTHREADLOCATION + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_INVENTORYTHREADNOTES + ") " +
                    handler.SQLSCRIPT_VALUES +
                    "(?" + handler.SQLSCRIPT_FIELDDELIMITER +
                     "?" + handler.SQLSCRIPT_FIELDDELIMITER +
                     "?" + handler.SQLSCRIPT_FIELDDELIMITER +
                     "?" + handler.SQLSCRIPT_FIELDDELIMITER +
                     "?" + handler.SQLSCRIPT_FIELDDELIMITER +
                     "?" + handler.SQLSCRIPT_FIELDDELIMITER +
                     "?" + handler.SQLSCRIPT_FIELDDELIMITER +
                     "?) " +
                     handler.SQLSCRIPT_END;

                OleDbCommand command = new OleDbCommand(query);
                command.CommandType = CommandType.Text;
                // OLE DB binds these by position, not by name, so they must stay in the same order
                // as the column list above.
                command.Parameters.Add("@" + FIELD_INVENTORYTHREADID, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADID];
                command.Parameters.Add("@" + FIELD_INVENTORYTHREADROWNUMBER, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADROWNUMBER];
                command.Parameters.Add("@" + FIELD_INVENTORYTHREADINVENTORYID, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADINVENTORYID];
                command.Parameters.Add("@" + FIELD_INVENTORYTHREADBRANDID, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADBRANDID];
                command.Parameters.Add("@" + FIELD_INVENTORYTHREADTHREADID, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADTHREADID];
                // The three text values go through ToString, so a DBNull amount, location or notes
                // is written as an empty string rather than NULL.
                command.Parameters.Add("@" + FIELD_INVENTORYTHREADAMOUNT, OleDbType.VarWChar).Value = systemDataRow[FIELD_INVENTORYTHREADAMOUNT].ToString();
                command.Parameters.Add("@" + FIELD_INVENTORYTHREADLOCATION, OleDbType.VarWChar).Value = systemDataRow[FIELD_INVENTORYTHREADLOCATION].ToString();
                command.Parameters.Add("@" + FIELD_INVENTORYTHREADNOTES, OleDbType.VarWChar).Value = systemDataRow[FIELD_INVENTORYTHREADNOTES].ToString();

                // A failed insert leaves userDataTable unchanged. executeCommand returns false
                // only for OleDbException, and that result is raised as a DataException here.
                bool bExecuted = executeCommand(command, handler.UserConnectionString);
                if (!bExecuted)
                {
                    throw new DataException("Insert into " + TABLE_NAME + " failed for " + FIELD_INVENTORYTHREADID + " " + id + ".");
                }
            }

            handler = null;
            common = null;

            return userDataTable;
        }

        #endregion

        #region OBJECT METHOD: Update
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();

            userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);

            return userDataTable;
        }

       /// <summary>
       /// Writes a row to the database according to whether its record exists and whether its
       /// deleted flag is set. No record and not deleted leads to an insert. No record but deleted
       /// writes nothing. An existing record that is not deleted gets an UPDATE, and one that is
       /// deleted is removed.
       /// </summary>
       private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            int id = Convert.ToInt32(systemDataRow[FIELD_INVENTORYTHREADID].ToString());

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions common = new CommonFormatFunctions();

            // Check for record
            bool bRecordExists = Exists(id);
            // Rows straight from Load carry false here, so the delete branch is reached only when
            // the caller has set the flag.
            bool bIsDeleted = handler.ConvertStringToBoolean(systemDataRow[FIELD_INVENTORYTHREADISDELETED].ToString());

            if (!bRecordExists)
            {
                if (!bIsDeleted)
                {
                    // Create checks Exists again, finds nothing, and performs the INSERT.
                    userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
                }
            }
            else
            {
                if (!bIsDeleted)
                {
                    // The SET list writes ITID as well, with nine ? markers in all: eight for SET
                    // and one for the WHERE.
                    string query = handler.SQLSCRIPT_UPDATE + TABLE_NAME + " " + handler.SQLSCRIPT_SET +
                    FIELD_INVENTORYTHREADID + " = ?" + handler.SQLSCRIPT_FIELDDELIMITER +
                    " " + FIELD_INVENTORYTHREADROWNUMBER + " = ?" + handler.SQLSCRIPT_FIELDDELIMITER +
                    " " + FIELD_INVENTORYTHREADINVENTORYID + " = ?" + handler.SQLSCRIPT_FIELDDELIMITER +
                    " " + FIELD_INVENTORYTHREADBRANDID + " = ?" + handler.SQLSCRIPT_FIELDDELIMITER +
                    " " + FIELD_INVENTORYTHREADTHREADID + " = ?" + handler.SQLSCRIPT_FIELDDELIMITER +
                    " " + FIELD_INVENTORYTHREADAMOUNT + " = ?" + handler.SQLSCRIPT_FIELDDELIMITER +
                    " " + FIELD_INVENTORYTHREADLOCATION + " = ?" + handler.SQLSCRIPT_FIELDDELIMITER +
                    " " + FIELD_INVENTORYTHREADNOTES + " = ? " +
                     handler.SQLSCRIPT_WHERE + FIELD_INVENTORYTHREADID + " = ?" +
                     handler.SQLSCRIPT_END;

                    OleDbCommand command = new OleDbCommand(query);
                    command.CommandType = CommandType.Text;
                    command.Parameters.Add("@" + FIELD_INVENTORYTHREADID, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADID];
                    command.Parameters.Add("@" + FIELD_INVENTORYTHREADROWNUMBER, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADROWNUMBER];
                    command.Parameters.Add("@" + FIELD_INVENTORYTHREADINVENTORYID, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADINVENTORYID];
                    command.Parameters.Add("@" + FIELD_INVENTORYTHREADBRANDID, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADBRANDID];
                    command.Parameters.Add("@" + FIELD_INVENTORYTHREADTHREADID, OleDbType.Integer).Value = systemDataRow[FIELD_INVENTORYTHREADTHREADID];
                    command.Parameters.Add("@" + FIELD_INVENTORYTHREADAMOUNT, OleDbType.VarWChar).Value = systemDataRow[FIELD_INVENTORYTHREADAMOUNT].ToString();
                    command.Parameters.Add("@" + FIELD_INVENTORYTHREADLOCATION, OleDbType.VarWChar).Value = systemDataRow[FIELD_INVENTORYTHREADLOCATION].ToString();
                    command.Parameters.Add("@" + FIELD_INVENTORYTHREADNOTES, OleDbType.VarWChar).Value = systemDataRow[FIELD_INVENTORYTHREADNOTES].ToString();
                    // Fills the WHERE marker with the id read at the top, which is the row's
                    // current ITID, so the SET writes the same ID back. For ITID 7 both the first
                    // and the last parameter are 7.
                    command.Parameters.Add("@ORIGINAL_" + FIELD_INVENTORYTHREADID, OleDbType.Integer).Value = id;

                    bool bExecuted = executeCommand(command, handler.UserConnectionString);
                    if (!bExecuted)
                    {
                        throw new DataException("Update of " + TABLE_NAME + " failed for " + FIELD_INVENTORYTHREADID + " " + id + ".");
                    }
                }
                else
                {
                    // Delete receives a Modified row here, so it reads the current ITID value.
                    userDataTable = Delete(userDataTable, systemDataRow);
                }
            }

            handler = null;
            common = null;

            return userDataTable;
        }

        /// <summary>
        /// Runs one command on its own new connection and reports success as a bool. Only
        /// OleDbException is turned into false; any other exception propagates. The using block
        /// closes the connection before returning. The finally block disposes the command in every
        /// case, so a command cannot be run twice.
        /// </summary>
        private bool executeCommand(OleDbCommand command, string connectionString)
        {
            try
            {
                using (OleDbConnection connection = new OleDbConnection(connectionString))
                {
                    command.Connection = connection;
                    connection.Open();
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (OleDbException)
            {
                return false;
            }
            finally
            {
                command.Dispose();
            }
        }
        #endregion

        #region OBJECT METHOD: Delete

        /// <summary>
        /// Removes the database record for the row's ITID and returns the table unchanged; the
        /// in-memory row is left for the caller.
        /// </summary>
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();

            // Reading the Current version of a Deleted row throws, so the Original value is used
            // for deleted rows. A Modified row with ITID 7 gives 7 from its current values.
            int id = Convert.ToInt32(systemDataRow[FIELD_INVENTORYTHREADID, systemDataRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current].ToString());

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            // Built by concatenation rather than parameters; the int id only ever contributes
            // digits.
            string query = handler.SQLSCRIPT_DELETE + TABLE_NAME + " " + handler.SQLSCRIPT_WHERE + FIELD_INVENTORYTHREADID + " = " + id + handler.SQLSCRIPT_END;

            bool bExecuted = handler.ExecuteScript(query, handler.UserConnectionString);

             return userDataTable;
        }

        #endregion

        #region TABLE-SPECIFIC METHOD: Delete By Inventory ID
        /// <summary>
        /// Deletes every INVENTORYTHREAD row whose inventory ID equals inventoryID, which may be
        /// none, one or many. The handler's result is returned as is.
        /// </summary>
        public bool DeleteByInventory(int inventoryID)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string query = handler.SQLSCRIPT_DELETE + TABLE_NAME + " " + handler.SQLSCRIPT_WHERE + FIELD_INVENTORYTHREADINVENTORYID + " = " + inventoryID + handler.SQLSCRIPT_END;

            bool bExecuted = handler.ExecuteScript(query, handler.UserConnectionString);

            handler = null;

            return bExecuted;
        }

        #endregion

        #region UTILITY METHOD: Record Methods

        /// <summary>
        /// Queries the database, not any in-memory table, for one ITID. Returns null if the handler
        /// gives no table or the result lacks the ITID column; otherwise returns an array that may
        /// be empty.
        /// </summary>
        public DataRow[] Find(int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string query = getMainSelectScript();
            query = query + handler.SQLSCRIPT_WHERE + FIELD_INVENTORYTHREADID + " = " + id;

            DataTable data = handler.GetUserDataTable(query, TABLE_NAME);
            DataRow[] dataRows = null;

            if (data != null)
            {
                if (data.Columns.Contains(FIELD_INVENTORYTHREADID))
                {
                   // Applies the same filter to the returned rows, so only exact ITID matches are
                   // kept.
                   dataRows = data.Select(FIELD_INVENTORYTHREADID + " = " + id);
                }
            }

            handler = null;
            data = null;

            return dataRows;
        }

        /// <summary>
        /// True only for a non-null, non-empty Find result. Each call is a separate database query,
        /// and Create and Update both call it.
        /// </summary>
        public bool Exists(int id)
        {
            bool bExists = false;

            DataRow[] row = Find(id);
            if (row != null && row.Length > 0)
            {
                bExists = true;
            }

            return bExists;
        }
        #endregion

        #region Object Method: createInsertCommand

        /// <summary>
        /// Builds the insert command for SaveTable. Each parameter names its source column, so the
        /// adapter reads the values from every Added row.
        /// </summary>
        private OleDbCommand createInsertCommand()
        {
            string sqlInsert = "INSERT INTO " + TABLE_NAME +
                                    " (" + FIELD_INVENTORYTHREADID +
                                    ", " + FIELD_INVENTORYTHREADROWNUMBER +
                                    ", " + FIELD_INVENTORYTHREADINVENTORYID +
                                    ", " + FIELD_INVENTORYTHREADBRANDID +
                                    ", " + FIELD_INVENTORYTHREADTHREADID +
                                    ", " + FIELD_INVENTORYTHREADAMOUNT +
                                    ", " + FIELD_INVENTORYTHREADLOCATION +
                                    ", " + FIELD_INVENTORYTHREADNOTES +
                                    ") VALUES (@" +  FIELD_INVENTORYTHREADID +
                                    ", @" + FIELD_INVENTORYTHREADROWNUMBER +
                                    ", @" + FIELD_INVENTORYTHREADINVENTORYID +
                                    ", @" + FIELD_INVENTORYTHREADBRANDID +
                                    ", @" + FIELD_INVENTORYTHREADTHREADID +
                                    ", @" + FIELD_INVENTORYTHREADAMOUNT +
                                    ", @" + FIELD_INVENTORYTHREADLOCATION +
                                    ", @" + FIELD_INVENTORYTHREADNOTES + ")";


            OleDbCommand insertCommand = new OleDbCommand(sqlInsert);
            // Parameters are added in the same order as the VALUES list, because OLE DB binds them
            // by position.
            insertCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADID, OleDbType.Integer, 5, FIELD_INVENTORYTHREADID);
            insertCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADROWNUMBER, OleDbType.Integer, 5, FIELD_INVENTORYTHREADROWNUMBER);
            insertCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADINVENTORYID, OleDbType.Integer, 5, FIELD_INVENTORYTHREADINVENTORYID);
            insertCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADBRANDID, OleDbType.Integer, 5, FIELD_INVENTORYTHREADBRANDID);
            insertCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADTHREADID, OleDbType.Integer, 5, FIELD_INVENTORYTHREADTHREADID);
            insertCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADAMOUNT, OleDbType.Char, 255, FIELD_INVENTORYTHREADAMOUNT);
            // The text parameters accept nulls, so empty text columns can be saved through the
            // table path.
            insertCommand.Parameters["@" + FIELD_INVENTORYTHREADAMOUNT].IsNullable = true;
            insertCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADLOCATION, OleDbType.Char, 255, FIELD_INVENTORYTHREADLOCATION);
            insertCommand.Parameters["@" + FIELD_INVENTORYTHREADLOCATION].IsNullable = true;
            insertCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADNOTES, OleDbType.Char, 255, FIELD_INVENTORYTHREADNOTES);
            insertCommand.Parameters["@" + FIELD_INVENTORYTHREADNOTES].IsNullable = true;

            insertCommand.CommandType = CommandType.Text;

            return insertCommand;
        }

        #endregion

        #region Object Method: createUpdateCommand

        /// <summary>
        /// Builds the update command for SaveTable. ITID is not in the SET list and appears only in
        /// the WHERE clause.
        /// </summary>
        private OleDbCommand createUpdateCommand()
        {
            string sqlUpdate = "UPDATE " + TABLE_NAME + " SET " +
                                FIELD_INVENTORYTHREADINVENTORYID + " = @" + FIELD_INVENTORYTHREADINVENTORYID +
                                ", " + FIELD_INVENTORYTHREADROWNUMBER + " = @" + FIELD_INVENTORYTHREADROWNUMBER +
                                ", " + FIELD_INVENTORYTHREADBRANDID + " = @" + FIELD_INVENTORYTHREADBRANDID +
                                ", " + FIELD_INVENTORYTHREADTHREADID + " = @" + FIELD_INVENTORYTHREADTHREADID +
                                ", " + FIELD_INVENTORYTHREADAMOUNT + " = @" + FIELD_INVENTORYTHREADAMOUNT +
                                ", " + FIELD_INVENTORYTHREADLOCATION + " = @" + FIELD_INVENTORYTHREADLOCATION +
                                ", " + FIELD_INVENTORYTHREADNOTES + " = @" + FIELD_INVENTORYTHREADNOTES +
                                "  WHERE " + FIELD_INVENTORYTHREADID + " = @" + FIELD_INVENTORYTHREADID;

            OleDbCommand updateCommand = new OleDbCommand(sqlUpdate);
            updateCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADINVENTORYID, OleDbType.Integer, 5, FIELD_INVENTORYTHREADINVENTORYID);
            updateCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADROWNUMBER, OleDbType.Integer, 5, FIELD_INVENTORYTHREADROWNUMBER);
            updateCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADBRANDID, OleDbType.Integer, 5, FIELD_INVENTORYTHREADBRANDID);
            updateCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADTHREADID, OleDbType.Integer, 5, FIELD_INVENTORYTHREADTHREADID);
            updateCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADAMOUNT, OleDbType.Char, 255, FIELD_INVENTORYTHREADAMOUNT);
            updateCommand.Parameters["@" + FIELD_INVENTORYTHREADAMOUNT].IsNullable = true;
            updateCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADLOCATION, OleDbType.Char, 255, FIELD_INVENTORYTHREADLOCATION);
            updateCommand.Parameters["@" + FIELD_INVENTORYTHREADLOCATION].IsNullable = true;
            updateCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADNOTES, OleDbType.Char, 255, FIELD_INVENTORYTHREADNOTES);
            updateCommand.Parameters["@" + FIELD_INVENTORYTHREADNOTES].IsNullable = true;
            // Added last to line up with the final WHERE placeholder, since OLE DB binds by
            // position, not by name.
            updateCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADID, OleDbType.Integer, 5, FIELD_INVENTORYTHREADID);

            updateCommand.CommandType = CommandType.Text;

            return updateCommand;
        }

        #endregion
        #region Object Method: createDeleteCommand

        /// <summary>
        /// Builds the delete command for SaveTable, with one positional parameter mapped to the
        /// ITID column of each deleted row.
        /// </summary>
        private OleDbCommand createDeleteCommand()
        {
            string sqlDelete = "DELETE FROM " + TABLE_NAME + " WHERE " + FIELD_INVENTORYTHREADID + " = ?";

            OleDbCommand deleteCommand = new OleDbCommand(sqlDelete);
            deleteCommand.Parameters.Add("@" + FIELD_INVENTORYTHREADID, OleDbType.Integer, 5, FIELD_INVENTORYTHREADID);

            return deleteCommand;
        }

        #endregion
    }
}
