using System;
using System.Data;
using System.Data.OleDb;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO {
    /// <summary>
    /// Moves INVENTORY rows between the program's DataTable and the user database. Each row is
    /// identified by the integer INVENTORYID, and deleting a row also deletes its thread records.
    /// </summary>
    public class UserInventories {

        /// <summary>
        /// Kept as a public field. None of the methods shown read or write it.
        /// </summary>
        public DataTable currentDataTable;

        /// <summary>
        /// The field names below are both SQL column names and DataTable column names, so a rename
        /// must match both places.
        /// </summary>
        public readonly string TABLE_NAME = "INVENTORY";
        /// <summary>
        /// Not referenced by any method in this class.
        /// </summary>
        public readonly string PLURAL_TABLE_NAME = "INVENTORIES";
        public readonly string FIELD_INVENTORYID = "INVENTORYID";
        public readonly string FIELD_INVENTORYNAME = "INVENTORYNAME";
        public readonly string FIELD_INVENTORYIMAGEFILENAME = "INVENTORYIMAGEFILENAME";
        public readonly string FIELD_INVENTORYEMBEDDEDIMAGE = "INVENTORYEMBEDDEDIMAGE";
        public readonly string FIELD_INVENTORYLASTUPDATED = "INVENTORYLASTUPDATED";
        public readonly string FIELD_INVENTORYNOTES = "INVENTORYNOTES";
        public readonly string FIELD_INVENTORYSORT = "INVENTORYSORT";
        public readonly string FIELD_INVENTORYISDELETED = "INVENTORYISDELETED";

        /// <summary>
        /// Default constructor
        /// </summary>
        public UserInventories() { }

        /// <summary>
        /// Entry method for Retrieval Scripts. Returns all records.
        /// </summary>
        /// <param name="systemDataTable"> The datatable in the ADO program.</param>
        /// <returns>The processed system datatable</returns>
        public DataTable Load(DataTable systemDataTable) {

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            DataTable userDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);
            // The empty string takes the place of the secondary key field, so rows are matched
            // only on INVENTORYID.
            systemDataTable = handler.LoadUserData(systemDataTable, userDataTable, FIELD_INVENTORYID, "");

            handler = null;
            userDataTable = null;
            return systemDataTable;
        }

        /// <summary>
        /// Entry method for Retrieval Scripts.
        /// Returns the record with the provided ID.
        /// </summary>
        /// <param name="systemDataTable"> The datatable in the ADO program.</param>
        /// <param name="id">The numeric identifier of the record.</param>
        /// <returns>The processed system datatable</returns>
        public DataTable Load(DataTable systemDataTable, int id) {

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            // The ID is an int, so it goes straight into the WHERE clause without quotes.
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_INVENTORYID + " = " + id;
            DataTable userDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);
            systemDataTable = handler.LoadUserData(systemDataTable, userDataTable, FIELD_INVENTORYID, "", id);

            handler = null;
            userDataTable = null;
            return systemDataTable;
        }

        /// <summary>
        /// Entry method for Retrieval Scripts.
        /// Returns the record with the provided Name.
        /// </summary>
        /// <param name="systemDataTable">The datatable in the ADO program.</param>
        /// <param name="name">The title of the selected record.</param>
        /// <returns>The processed system datatable.</returns>
        public DataTable Load(DataTable systemDataTable, string name) {

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions formatCommon = new CommonFormatFunctions();

            string selectScript = getMainSelectScript();
            // The name is formatted for saving and wrapped in single quotes so it matches the
            // stored text form.
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_INVENTORYNAME + " = '" + formatCommon.FormatStringForSave(name) + "'";
            DataTable userDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);
            // The name overload passes both key fields so the handler can match the loaded row by
            // name as well as by ID.
            systemDataTable = handler.LoadUserData(systemDataTable, userDataTable, FIELD_INVENTORYID, FIELD_INVENTORYNAME, "", name);

            handler = null;
            userDataTable = null;
            formatCommon = null;
            return systemDataTable;
        }

        /// <summary>
        /// Returns the base query for the selection script.
        /// Provides the anchor point for all other select queries.
        /// </summary>
        /// <returns>A SQL script string.</returns>
        private string getMainSelectScript() {

            // A fresh handler is created here only to read the SQL keyword strings used to build
            // the query.
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            // Every select query starts from this text; callers append a WHERE clause to it
            // directly. It ends with a trailing space so that clause can follow without extra
            // spacing.
            string SQLSCRIPT_MAINSELECTSCRIPT = handler.SQLSCRIPT_SELECT
                + FIELD_INVENTORYID + handler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_INVENTORYNAME + handler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_INVENTORYIMAGEFILENAME + handler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_INVENTORYEMBEDDEDIMAGE + handler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_INVENTORYLASTUPDATED + handler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_INVENTORYNOTES + handler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_INVENTORYSORT + handler.SQLSCRIPT_FIELDDELIMITER
                + "false" + handler.SQLSCRIPT_AS + FIELD_INVENTORYISDELETED + " "
                + handler.SQLSCRIPT_FROM + TABLE_NAME + " ";

            handler = null;
            return SQLSCRIPT_MAINSELECTSCRIPT;
        }

        /// <summary>
        /// Save command to save all records in the datatable to the database.
        /// </summary>
        /// <param name="systemDataTable"> The datatable in the ADO program.</param>
        /// <returns>True if successful, else false</returns>
        public bool Save(DataTable systemDataTable) {

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            OleDbCommand insertCommand = createInsertCommand();
            OleDbCommand updateCommand = createUpdateCommand();
            OleDbCommand deleteCommand = createDeleteCommand();
            // The three parameterised commands are handed to the handler together, so one call
            // covers every Added, Modified and Deleted row in the table.
            systemDataTable = handler.SaveTable(systemDataTable, handler.UserConnectionString, insertCommand, updateCommand, deleteCommand);

            // AcceptChanges resets every row to Unchanged and drops rows marked Deleted, so a
            // later Save does not send the same inserts, updates or deletes again.
            if (systemDataTable != null) {
                systemDataTable.AcceptChanges();
            }

            handler = null;
            return systemDataTable != null;
        }

        /// <summary>
        /// Entry method for the Save method. This method
        /// will take the system datatable and iterate through all
        /// records to find and save those with the provided ID.
        /// </summary>
        /// <param name="systemDataTable">The datatable in the ADO program.</param>
        /// <param name="id">The numeric identifier of the record.</param>
        public DataTable Save(DataTable systemDataTable, int id) {

            //1) Find the Record
            //2) Check to see if it is added, modified or deleted
            if (systemDataTable != null) {
                // A table without the ID column is returned unchanged rather than failing on
                // Select.
                if (systemDataTable.Columns.Contains(FIELD_INVENTORYID)) {
                    // The ID is an int, so it is placed unquoted in the filter expression.
                    DataRow[] systemDataRows = systemDataTable.Select(FIELD_INVENTORYID + " = " + id, "", DataViewRowState.CurrentRows | DataViewRowState.Deleted);
                    if (systemDataRows != null) {
                        if (systemDataRows.Length != 0) {
                            // Only the first matching row is saved. If several rows share this ID,
                            // the rest are left with their pending changes.
                            systemDataTable = SaveData(systemDataTable, systemDataRows[0]);
                            systemDataRows[0].AcceptChanges();
                        }
                    }
                }
            }
            return systemDataTable;
        }

        /// <summary>
        /// Entry method for the Save method. This method
        /// will take the system datatable and iterate through all
        /// records to find and save those with the provided name.
        /// </summary>
        /// <param name="systemDataTable">The datatable in the ADO program.</param>
        /// <param name="name">The title of the record.</param>
        public DataTable Save(DataTable systemDataTable, string name) {

            CommonFormatFunctions formatCommon = new CommonFormatFunctions();

            //1) Find the Record
            //2) Check to see if it is added, modified or deleted
            if (systemDataTable != null) {
                if (systemDataTable.Columns.Contains(FIELD_INVENTORYNAME)) {
                    // The name goes through FormatStringForSave before being quoted, the same way
                    // it is quoted in Load by name, so both filters compare against the same text.
                    DataRow[] systemDataRows = systemDataTable.Select(FIELD_INVENTORYNAME + " = '" + formatCommon.FormatStringForSave(name) + "'");
                    if (systemDataRows != null) {
                        if (systemDataRows.Length != 0) {
                            // Names are not guaranteed unique here; only the first row whose name
                            // matches is saved, and later matches keep their row state.
                            systemDataTable = SaveData(systemDataTable, systemDataRows[0]);
                        }
                    }
                }
            }
            formatCommon = null;
            return systemDataTable;
        }

        /// <summary>
        /// This method will call the respective CREATE/UPDATE/DELETE
        /// method based on the RowState of the system record.
        /// </summary>
        /// <param name="userDataTable">The copy of the user database.</param>
        /// <param name="systemDataRow">The record in the ADO program to save.</param>
        /// <returns>The processed copy of the user database table.</returns>
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow) {

            if (systemDataRow != null) {
                // Rows in any other state, such as Unchanged or Detached, fall through and nothing
                // is written.
                switch (systemDataRow.RowState) {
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

        /// <summary>
        /// Entry method for CREATE method. This just passes in a string.
        /// </summary>
        /// <param name="userDataTable">User data table.</param>
        /// <param name="systemDataRow">The system record.</param>
        /// <returns>User data table which is processed.</returns>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow) {
            // This produces the upper-cased enum name, for example "ADD". Within this class it is
            // only passed along to the three-argument overload and never appears in the SQL text.
            string crudText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
            userDataTable = Create(userDataTable, systemDataRow, crudText);
            return userDataTable;
        }

        /// <summary>
        /// This method applies inserts a new record into the database.
        /// First it verifies that this ID doesn't exist.
        /// If so it will convert the command to an update.
        /// </summary>
        /// <param name="userDataTable">The copy of the user database.</param>
        /// <param name="systemDataRow">The record in the ADO program to save.</param>
        /// <param name="currentChangeCodeText">String value of the CRUD command - add, change, delete.</param>
        /// <returns>The processed copy of the user database table.</returns>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText) {

            //Local Variables
            int curINVENTORYID = Convert.ToInt32(systemDataRow[FIELD_INVENTORYID].ToString());

            //Process
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions formatCommon = new CommonFormatFunctions();

            // Existence is checked against the user database by ID, not against the passed table.
            // An Added row whose ID is already stored becomes an UPDATE, so re-running an upgrade
            // does not insert duplicate IDs.
            bool recordExists = Exists(curINVENTORYID);
            if (recordExists) {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else {

                string query = handler.SQLSCRIPT_CREATE + TABLE_NAME + " ("
                    + FIELD_INVENTORYID + handler.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_INVENTORYNAME + handler.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_INVENTORYIMAGEFILENAME + handler.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_INVENTORYEMBEDDEDIMAGE + handler.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_INVENTORYLASTUPDATED + handler.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_INVENTORYNOTES + handler.SQLSCRIPT_FIELDDELIMITER
                    + FIELD_INVENTORYSORT + ") " + handler.SQLSCRIPT_VALUES
                    + "(" + curINVENTORYID + handler.SQLSCRIPT_FIELDDELIMITER
                    + "'" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYNAME].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER
                    + " '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYIMAGEFILENAME].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER
                    + " '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYEMBEDDEDIMAGE].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER
                    + " '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYLASTUPDATED].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER
                    + "'" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYNOTES].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER
                    + " '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYSORT].ToString()) + "' ) " + handler.SQLSCRIPT_END;

                // The result of ExecuteScript is not checked, so a failed insert still returns the
                // table unchanged.
                bool querySuccessful = handler.ExecuteScript(query, handler.UserConnectionString);
            }

            //Cleanup
            handler = null;
            formatCommon = null;

            return userDataTable;
        }

        /// <summary>
        /// This is the entry method for the update. This simply
        /// passes a string of the command into the main command.
        /// </summary>
        /// <param name="userDataTable">User data table.</param>
        /// <param name="systemDataRow">The system record.</param>
        /// <returns>User data table which is processed.</returns>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow) {
            // Same as the Create entry, producing "CHANGE" for the Modified path.
            string crudText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
            userDataTable = Update(userDataTable, systemDataRow, crudText);
            return userDataTable;
        }

        /// <summary>
        /// This method updates an existing record in the database.
        /// First it verifies that this ID exists.
        /// If not it will convert the command to an insert.
        /// Records flagged as deleted are removed instead.
        /// </summary>
        /// <param name="userDataTable">The copy of the user database.</param>
        /// <param name="systemDataRow">The record in the ADO program to save.</param>
        /// <param name="currentChangeCodeText">String value of the CRUD command - add, change, delete.</param>
        /// <returns>The processed copy of the user database table.</returns>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText) {

            //Local Variables
            int curINVENTORYID = Convert.ToInt32(systemDataRow[FIELD_INVENTORYID].ToString());
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions formatCommon = new CommonFormatFunctions();

            //Process
            bool recordExists = Exists(curINVENTORYID);
			// A row flagged as deleted in the system table is never written. If the record exists
			// it is removed instead; if it does not exist, nothing happens.
			bool isRecordDeleted = handler.ConvertStringToBoolean(systemDataRow[FIELD_INVENTORYISDELETED].ToString());
			
			if (!recordExists) {
                if (!isRecordDeleted) {
                    // Create and Update hand off to each other on the result of Exists. Create
                    // calls Update only when the ID exists, and Update calls Create only when it
                    // does not, so a single save does not bounce between them unless the row
                    // appears or vanishes between the two checks.
                    userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
                }
            }
            else {
				
                if (!isRecordDeleted) {
                    string query = handler.SQLSCRIPT_UPDATE + TABLE_NAME + " "
                        + handler.SQLSCRIPT_SET
                        + FIELD_INVENTORYID + " = " + curINVENTORYID + handler.SQLSCRIPT_FIELDDELIMITER + " "
                        + FIELD_INVENTORYNAME + " = '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYNAME].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER + " "
                        + FIELD_INVENTORYIMAGEFILENAME + " = '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYIMAGEFILENAME].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER + " "
                        + FIELD_INVENTORYEMBEDDEDIMAGE + " = '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYEMBEDDEDIMAGE].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER + " "
                        + FIELD_INVENTORYLASTUPDATED + " = '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYLASTUPDATED].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER + " "
                        + FIELD_INVENTORYNOTES + " = '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYNOTES].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER + " "
                        + FIELD_INVENTORYSORT + " = '" + formatCommon.FormatStringForSave(systemDataRow[FIELD_INVENTORYSORT].ToString()) + "' "
                        + handler.SQLSCRIPT_WHERE + FIELD_INVENTORYID + " = " + curINVENTORYID + handler.SQLSCRIPT_END;

                    // As with the insert, the outcome is not passed back to the caller.
                    bool querySuccessful = handler.ExecuteScript(query, handler.UserConnectionString);
                }
                else{
					userDataTable = Delete(userDataTable, systemDataRow);
				}
            }

            //Cleanup
            handler = null;
            formatCommon = null;

            return userDataTable;
        }

        /// <summary>
        /// The main delete command.
        /// </summary>
        /// <param name="userDataTable">User data table.</param>
        /// <param name="systemDataRow">The system record.</param>
        /// <returns>User data table which is processed.</returns>
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow) {

            //Local Variables
            string crudText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
            int curINVENTORYID = Convert.ToInt32(systemDataRow[FIELD_INVENTORYID, systemDataRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default].ToString());

            //Process
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            // The delete is keyed only on INVENTORYID, so every row with that ID is removed.
            string query = handler.SQLSCRIPT_DELETE + TABLE_NAME + " "
                + handler.SQLSCRIPT_WHERE + FIELD_INVENTORYID + " = " + curINVENTORYID + handler.SQLSCRIPT_END;
            bool querySuccessful = handler.ExecuteScript(query, handler.UserConnectionString);

            // Thread records are removed only after the inventory delete reports success. A failed
            // parent delete leaves its threads in place.
            if (querySuccessful) {
                querySuccessful = deleteInventoryThreads(curINVENTORYID);
            }

            return userDataTable;
        }

        /// <summary>
        /// Deletes all child threads attached to this inventory
        /// </summary>
        /// <param name="inventoryid">The numeric identifier of the parent</param>
        /// <returns>True if Successful, False if not.</returns>
        private bool deleteInventoryThreads(int inventoryid) {
            // Threads are deleted through their own data-access class, keyed by the parent
            // inventory ID.
            UserInventoryThreads u = new UserInventoryThreads();
            bool success = u.DeleteByInventory(inventoryid);
            u = null;
            return success;
        }

        /// <summary>
        /// Finds the record with the provided ID in the user database.
        /// </summary>
        /// <param name="id">The numeric identifier of the record to find.</param>
        /// <returns>The matching records, or null if the table could not be read.</returns>
        public DataRow[] Find(int id) {

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_INVENTORYID + " = " + id;
            DataTable userDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);
            DataRow[] userDataRows = null;
            if (userDataTable != null) {
                if (userDataTable.Columns.Contains(FIELD_INVENTORYID)) {
                    // The rows are filtered again on the client side by ID after the WHERE clause,
                    // and only when the result actually has the ID column.
                    userDataRows = userDataTable.Select(FIELD_INVENTORYID + " = " + id);
                }
            }

            handler = null;
            userDataTable = null;
            return userDataRows;
        }

        /// <summary>
        /// Verifies the existence of a record.
        /// </summary>
        /// <param name="id">The numerical identifier of the record to verify.</param>
        /// <returns>True if exists, False if it does not.</returns>
        public bool Exists(int id) {
            // Exists is false unless Find returns at least one row.
            bool exists = false;
            DataRow[] userDataRows = Find(id);
            if (userDataRows.Length != 0) {
                exists = true;
            }
            return exists;
        }

        /// <summary>
        /// Configures insert command.
        /// </summary>
        /// <returns>System.Data.OleDb.OleDbCommand - insert command.</returns>
        private OleDbCommand createInsertCommand() {

            // SQL data insert string using parameter markers
            string insertStr = "INSERT INTO " + TABLE_NAME + " ("
                + FIELD_INVENTORYID + ", "
                + FIELD_INVENTORYNAME + ", "
                + FIELD_INVENTORYIMAGEFILENAME + ", "
                + FIELD_INVENTORYEMBEDDEDIMAGE + ", "
                + FIELD_INVENTORYLASTUPDATED + ", "
                + FIELD_INVENTORYNOTES + ", "
                + FIELD_INVENTORYSORT + ") VALUES (?, ?, ?, ?, ?, ?, ?)";

            // Assign insert string to command object
            OleDbCommand cmd = new OleDbCommand(insertStr);

            // Register the parameters
            cmd.Parameters.Add("@" + FIELD_INVENTORYID, OleDbType.Integer, 5, FIELD_INVENTORYID);
            // These parameters are added in the same order as the column list in insertStr,
            // because OleDb binds "?" markers by position and not by the "@" names. The name, text
            // and sort columns are bound as fixed-length Char of 255.
            cmd.Parameters.Add("@" + FIELD_INVENTORYNAME, OleDbType.Char, 255, FIELD_INVENTORYNAME);
            cmd.Parameters.Add("@" + FIELD_INVENTORYIMAGEFILENAME, OleDbType.Char, 255, FIELD_INVENTORYIMAGEFILENAME);
            // The embedded image is stored as text, so its parameter gets a larger size of 63999
            // than the 255 used for the other text fields.
            cmd.Parameters.Add("@" + FIELD_INVENTORYEMBEDDEDIMAGE, OleDbType.Char, 63999, FIELD_INVENTORYEMBEDDEDIMAGE);
            cmd.Parameters.Add("@" + FIELD_INVENTORYLASTUPDATED, OleDbType.Char, 255, FIELD_INVENTORYLASTUPDATED);
            cmd.Parameters.Add("@" + FIELD_INVENTORYNOTES, OleDbType.Char, 255, FIELD_INVENTORYNOTES);
            cmd.Parameters.Add("@" + FIELD_INVENTORYSORT, OleDbType.Char, 255, FIELD_INVENTORYSORT);
            return cmd;
        }

        /// <summary>
        /// Configures update command.
        /// </summary>
        /// <returns>System.Data.OleDb.OleDbCommand - update command.</returns>
        private OleDbCommand createUpdateCommand() {
            // SQL data update string using parameter markers
            string updateStr = "UPDATE " + TABLE_NAME +
                " SET " + FIELD_INVENTORYNAME + " = ?, "
                + FIELD_INVENTORYIMAGEFILENAME + " = ?, "
                + FIELD_INVENTORYEMBEDDEDIMAGE + " = ?, "
                + FIELD_INVENTORYLASTUPDATED + " = ?, "
                + FIELD_INVENTORYNOTES + " = ?, "
                + FIELD_INVENTORYSORT + " = ? "
                + " WHERE " + FIELD_INVENTORYID + " = ?";

            // Assign update string to command object
            OleDbCommand cmd = new OleDbCommand(updateStr);

            // Register the parameters
            cmd.Parameters.Add("@" + FIELD_INVENTORYNAME, OleDbType.Char, 255, FIELD_INVENTORYNAME);
            cmd.Parameters.Add("@" + FIELD_INVENTORYIMAGEFILENAME, OleDbType.Char, 255, FIELD_INVENTORYIMAGEFILENAME);
            cmd.Parameters.Add("@" + FIELD_INVENTORYEMBEDDEDIMAGE, OleDbType.Char, 63999, FIELD_INVENTORYEMBEDDEDIMAGE);
            cmd.Parameters.Add("@" + FIELD_INVENTORYLASTUPDATED, OleDbType.Char, 255, FIELD_INVENTORYLASTUPDATED);
            cmd.Parameters.Add("@" + FIELD_INVENTORYNOTES, OleDbType.Char, 255, FIELD_INVENTORYNOTES);
            cmd.Parameters.Add("@" + FIELD_INVENTORYSORT, OleDbType.Char, 255, FIELD_INVENTORYSORT);
            // OleDb ignores parameter names and binds values by position, so the ID must be added
            // last to match the final "?" in the WHERE clause. Moving it up would write the ID
            // into INVENTORYNAME and filter on the wrong value.
            cmd.Parameters.Add("@" + FIELD_INVENTORYID, OleDbType.Integer, 5, FIELD_INVENTORYID);

            return cmd;
        }

        /// <summary>
        /// Configures the delete command
        /// </summary>
        /// <returns>System.Data.OleDb.OleDbCommand - delete command.</returns>
        private OleDbCommand createDeleteCommand() {
            // SQL data delete string using parameter markers
            string deleteStr = "DELETE FROM " + TABLE_NAME
                + " WHERE " + FIELD_INVENTORYID + " = ?";

            // Assign delete string to command object
            OleDbCommand cmd = new OleDbCommand(deleteStr);

            // Register the parameters
            cmd.Parameters.Add("@" + FIELD_INVENTORYID, OleDbType.Integer, 5, FIELD_INVENTORYID);
            return cmd;
        }
    }
}
