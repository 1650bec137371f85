/*
 * Moves category rows between an in-memory system DataTable and the CATEGORY table of a user
 * database, with easySuiteUpgradeDAO_Handler supplying SQL keywords, queries and script execution.
 * The Load overloads build on one shared SELECT and narrow it by id, by name or by a
 * MODULECATEGORY join, then hand the rows to the handler's LoadUserData to merge into the system
 * table. The Save overloads pass system rows to SaveData, which dispatches on DataRowState to
 * Create, Update or Delete. Each of those checks existence by id with a fresh query, so an insert
 * for an id already stored becomes an update and an update for a missing id becomes an insert.
 * Script failures are collected in the saveFailed field, which only the whole-table Save resets
 * and reports.
 */
using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class UserCategories
    {
        public DataTable currentDataTable;

        public readonly string TABLE_NAME = "CATEGORY";
        public readonly string PLURAL_TABLE_NAME = "CATEGORIES";
        /// <summary>
        /// These names serve both as SQL column names and as column names in the system DataTable,
        /// so both schemas must use them.
        /// </summary>
        public readonly string FIELD_CATEGORYID = "CATEGORYID";
        public readonly string FIELD_CATEGORYNAME = "CATEGORYNAME";
        public readonly string FIELD_CATEGORYDESCRIPTION = "CATEGORYDESCRIPTION";
        public readonly string FIELD_CATEGORYPARENTID = "CATEGORYPARENTID";
        public readonly string FIELD_CATEGORYISDELETED = "CATEGORYISDELETED";
        public readonly string FIELD_CHANGECODE = "CHANGECODE";
        /// <summary>
        /// Set to true by Create or Update when ExecuteScript returns false, and never cleared
        /// there, so it holds a failure from any earlier row of the same save.
        /// </summary>
        private bool saveFailed;

        public UserCategories()
        {

        }

        #region QUERY
        /// <summary>
        /// Reads every category row and merges by CATEGORYID, passing the deleted-flag column name
        /// along; how the merge treats that flag is decided in LoadUserData.
        /// </summary>
        public DataTable Load(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            string sql = getMainSelectScript();

            DataTable userDataTable = handler.GetUserDataTable(sql, TABLE_NAME);

            systemDataTable = handler.LoadUserData(systemDataTable, userDataTable, FIELD_CATEGORYID, FIELD_CATEGORYISDELETED);

            handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        public DataTable Load(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            string sql = getMainSelectScript();
            // The id is an int, so it is appended as bare digits with no quoting, e.g. id 7 ends
            // the text with "CATEGORYID = 7".
            sql = sql + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYID + " = " + id;

            DataTable userDataTable = handler.GetUserDataTable(sql, TABLE_NAME);

            // Unlike the full load, this passes the id as well, so the handler can limit the merge
            // to that one category.
            systemDataTable = handler.LoadUserData(systemDataTable, userDataTable, FIELD_CATEGORYID, FIELD_CATEGORYISDELETED, id);

            handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        public DataTable Load(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions common = new QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions();

            string sql = getMainSelectScript();
            // The name is passed through FormatStringForSave before being wrapped in single quotes
            // in the SQL text.
            sql = sql + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYNAME + " = '" + common.FormatStringForSave(name) + "'" ;

            DataTable userDataTable = handler.GetUserDataTable(sql, TABLE_NAME);

            // Here the raw, unformatted name goes to LoadUserData along with the name column as an
            // extra key.
            systemDataTable = handler.LoadUserData(systemDataTable, userDataTable, FIELD_CATEGORYID, FIELD_CATEGORYNAME, FIELD_CATEGORYISDELETED, name);

            handler = null;
            userDataTable = null;
            common = null;

            return systemDataTable;
        }

        /// <summary>
        /// Joins through MODULECATEGORY so only categories linked to the module are read; they are
        /// merged by category id.
        /// </summary>
        public DataTable LoadByModule(DataTable systemDataTable, int moduleid)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            string sql = getMainSelectScript();
            sql = sql + handler.SQLSCRIPT_INNERJOIN + "MODULECATEGORY" + handler.SQLSCRIPT_ON + "MODULECATEGORY.MODULECATEGORYCATEGORYID" + handler.SQLSCRIPT_EQUALS + TABLE_NAME + "." + FIELD_CATEGORYID ;
            // The filter is on the join table's module column, so a category linked to several
            // modules appears once per matching link row.
            sql = sql + handler.SQLSCRIPT_WHERE + "MODULECATEGORY.MODULECATEGORYMODULEID" + handler.SQLSCRIPT_EQUALS + moduleid;


            DataTable userDataTable = handler.GetUserDataTable(sql, TABLE_NAME);

            systemDataTable = handler.LoadUserData(systemDataTable, userDataTable, FIELD_CATEGORYID, FIELD_CATEGORYISDELETED);

            handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Shared SELECT text that every query and Exists check builds on, ending with a space so
        /// callers can append WHERE or JOIN text directly. Each field after CATEGORYID is preceded
        /// by TABLE_NAME and SQLSCRIPT_TABLEDELIMITER, and the table name is wrapped in the
        /// handler's bracket tokens.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string sql = handler.SQLSCRIPT_SELECT;

            sql = sql + FIELD_CATEGORYID + handler.SQLSCRIPT_FIELDDELIMITER + TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_CATEGORYNAME + handler.SQLSCRIPT_FIELDDELIMITER + TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER 
                + FIELD_CATEGORYDESCRIPTION + handler.SQLSCRIPT_FIELDDELIMITER + TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER 
                + FIELD_CATEGORYPARENTID + handler.SQLSCRIPT_FIELDDELIMITER + TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_CATEGORYISDELETED + handler.SQLSCRIPT_FIELDDELIMITER + TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER 
                + FIELD_CHANGECODE + " ";
            sql = sql + handler.SQLSCRIPT_FROM + handler.SQLSCRIPT_LEFT_BRACKET + TABLE_NAME +handler.SQLSCRIPT_RIGHT_BRACKET + " ";

            handler = null;

            return sql;
        }
        #endregion

        #region SAVING DATA
        /// <summary>
        /// Writes each system row through SaveData and returns true only if no script failed; a
        /// null system table writes nothing and returns true. The user table read here is only
        /// passed along; the writes themselves go through ExecuteScript.
        /// </summary>
        public bool Save(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string sql = getMainSelectScript();

            DataTable userDataTable = handler.GetUserDataTable(sql, TABLE_NAME);
            // Reset here and nowhere else, so the id and name overloads neither clear nor report
            // it.
            saveFailed = false;

            if (systemDataTable != null)
            {
                foreach (DataRow currentSystemDataRow in systemDataTable.Rows)
                {
                    userDataTable = SaveData(userDataTable, currentSystemDataRow);
                }
            }

            userDataTable.AcceptChanges();

            handler = null;
            userDataTable = null;

            return !saveFailed;
        }

        /// <summary>
        /// Writes only the first system row whose CATEGORYID matches; a missing column or no match
        /// writes nothing. The same system table reference is returned, and a failed script is not
        /// reported to the caller.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            string sql = getMainSelectScript();
            sql = sql + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYID + " = " + id;

            DataTable userDataTable = handler.GetUserDataTable(sql, TABLE_NAME);

            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_CATEGORYID))
                {
                    // DataTable.Select with only a filter searches current rows, so a row marked
                    // Deleted is not matched here and the Delete path is not reached through this
                    // overload.
                    DataRow[] currentSystemDataRowArray = systemDataTable.Select(FIELD_CATEGORYID + " = " + id);
                    if (currentSystemDataRowArray != null) { if (currentSystemDataRowArray.Length > 0) { userDataTable = SaveData(userDataTable, currentSystemDataRowArray[0]); } }
                }
            }

            handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        public DataTable Save(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions common = new CommonFormatFunctions();

            string sql = getMainSelectScript();
            sql = sql + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYNAME + " = '" + common.FormatStringForSave(name) + "'";

            DataTable userDataTable = handler.GetUserDataTable(sql, TABLE_NAME);

            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_CATEGORYNAME))
                {
                    // The name is escaped for DataTable filter syntax by doubling single quotes,
                    // so O'Neil becomes 'O''Neil'; a null name is matched as an empty string.
                    DataRow[] currentSystemDataRowArray = systemDataTable.Select(FIELD_CATEGORYNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");
                    if (currentSystemDataRowArray != null) { if (currentSystemDataRowArray.Length > 0) { userDataTable = SaveData(userDataTable, currentSystemDataRowArray[0]); } }
                }
            }

            handler = null;
            userDataTable = null;
            common = null;

            return systemDataTable;
        }

        /// <summary>
        /// Rows in Unchanged or Detached state match no case and are returned without any write.
        /// </summary>
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
        {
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

        private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
        {
            // The change code is the enum member's name upper-cased, so the ADD member yields
            // "ADD".
            string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();

            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);

            return userDataTable;
        }

        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // The id is parsed from the column's string form; a DBNull or non-numeric value gives
            // a string Convert.ToInt32 cannot parse, and it throws.
            int id = Convert.ToInt32(systemDataRow[FIELD_CATEGORYID].ToString());

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions common = new CommonFormatFunctions();

            // Exists runs its own SELECT against the user database, so every created row costs an
            // extra query.
            bool dataFound = Exists(id);
            if (dataFound == true)
            {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                // The flag is written as a bare true or false literal, not quoted.
                string dataIsDeleted = "false";
                bool boolValue = handler.ConvertStringToBoolean(systemDataRow[FIELD_CATEGORYISDELETED].ToString());
                if (boolValue == true) { dataIsDeleted = "true"; }

                // Id and parent id go in unquoted, name and description quoted after
                // FormatStringForSave, and the change code quoted as given.
                string sql = handler.SQLSCRIPT_CREATE + TABLE_NAME + " (" + FIELD_CATEGORYID + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_CATEGORYNAME + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_CATEGORYDESCRIPTION + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_CATEGORYPARENTID + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_CATEGORYISDELETED + handler.SQLSCRIPT_FIELDDELIMITER + FIELD_CHANGECODE + ") " 
                    + handler.SQLSCRIPT_VALUES + "(" +
                    systemDataRow[FIELD_CATEGORYID].ToString() + handler.SQLSCRIPT_FIELDDELIMITER + "'" + common.FormatStringForSave(systemDataRow[FIELD_CATEGORYNAME].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER +  " '" + common.FormatStringForSave(systemDataRow[FIELD_CATEGORYDESCRIPTION].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER +  " " + systemDataRow[FIELD_CATEGORYPARENTID].ToString() + handler.SQLSCRIPT_FIELDDELIMITER + dataIsDeleted + handler.SQLSCRIPT_FIELDDELIMITER + "'" + currentChangeCodeText + "') "
                    + handler.SQLSCRIPT_END;

                // A failed script only sets saveFailed; the caller keeps going with the remaining
                // rows.
                bool scriptExecuted = handler.ExecuteScript(sql, handler.UserConnectionString);
                if (!scriptExecuted) { saveFailed = true; }
            }

            return userDataTable;
        }

        private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
        {
            // The CHANGE member's name upper-cased, e.g. "CHANGE", tags rows written through the
            // modified path.
            string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();

            userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);

            return userDataTable;
        }

        private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            int id = Convert.ToInt32(systemDataRow[FIELD_CATEGORYID].ToString());

            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions common = new CommonFormatFunctions();

            bool dataFound = Exists(id);
            // A modified row whose id is not yet stored is inserted instead, keeping the change
            // code passed in.
            if (dataFound == false)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                string dataIsDeleted = "false";
                bool boolValue = handler.ConvertStringToBoolean(systemDataRow[FIELD_CATEGORYISDELETED].ToString());
                // A row flagged deleted always gets CHANGE here. So when Delete passes DELETE for
                // an id that already exists, the stored code ends up CHANGE; DELETE is kept only
                // when Delete falls through to Create.
                if (boolValue == true)
                {
                    dataIsDeleted = "true";
                    currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
                }

                // CATEGORYID is set to the row's own id, the same value the WHERE clause matches,
                // so the key is rewritten unchanged.
                string sql = handler.SQLSCRIPT_UPDATE + TABLE_NAME + " " + handler.SQLSCRIPT_SET +
                    FIELD_CATEGORYID + " = " + systemDataRow[FIELD_CATEGORYID].ToString() + handler.SQLSCRIPT_FIELDDELIMITER + " " + 
                    FIELD_CATEGORYNAME + " = '" + common.FormatStringForSave(systemDataRow[FIELD_CATEGORYNAME].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_CATEGORYDESCRIPTION + " = '" + common.FormatStringForSave(systemDataRow[FIELD_CATEGORYDESCRIPTION].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_CATEGORYPARENTID + " = " + systemDataRow[FIELD_CATEGORYPARENTID].ToString() + handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_CATEGORYISDELETED + " = " + dataIsDeleted + handler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_CHANGECODE + " = '" + currentChangeCodeText + "' " +
                    handler.SQLSCRIPT_WHERE + FIELD_CATEGORYID + " = " + id + handler.SQLSCRIPT_END;

                bool scriptExecuted = handler.ExecuteScript(sql, handler.UserConnectionString);
                if (!scriptExecuted) { saveFailed = true; }
            }

            handler = null;
            common = null;

            return userDataTable;
        }

        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
            // Reading a column of a row in Deleted state throws, so the id is read from, and the
            // flag set on, the row this call returns.
            systemDataRow = easySuiteUpgradeDAO_Handler.CopyOriginalIfDeleted(systemDataRow);
            int id = Convert.ToInt32(systemDataRow[FIELD_CATEGORYID].ToString());
            // The deleted flag is set on a detached copy of the system row, so Create or Update below write
            // CATEGORYISDELETED as true whichever path runs.
            systemDataRow[FIELD_CATEGORYISDELETED] = true;

            // No row is removed: an existing category is updated with the deleted flag, and a
            // missing one is inserted already flagged.
            bool dataFound = Exists(id);
            if (dataFound == false)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }

            return userDataTable;
        }
        #endregion

        #region COMMON DAO FUNCTIONS
        /// <summary>
        /// Returns null when the query gives no table or the table lacks CATEGORYID, otherwise the
        /// matching rows, possibly an empty array.
        /// </summary>
        public DataRow[] Find(int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            string sql = getMainSelectScript();
            sql = sql + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYID + " = " + id;


            DataTable userDataTable = handler.GetUserDataTable(sql, TABLE_NAME);

            DataRow[] currentDataRowArray = null;
            if (userDataTable != null)
            {
                if (userDataTable.Columns.Contains(FIELD_CATEGORYID))
                {
                    // Rows are filtered by id again in memory even though the SQL already
                    // restricted them.
                    currentDataRowArray = userDataTable.Select(FIELD_CATEGORYID + " = " + id);
                }
            }

            handler = null;
            userDataTable = null;

            return currentDataRowArray;
        }

        /// <summary>
        /// Treats both a null result and an empty array from Find as not found; true means at least
        /// one stored row has this id.
        /// </summary>
        public bool Exists(int id)
        {
            bool foundFlag = false;
            DataRow[] currentDataRowArray = Find(id);
            if (currentDataRowArray != null) { if (currentDataRowArray.Length > 0) { foundFlag = true; } }
            return foundFlag;
        }
        #endregion
    }
}
