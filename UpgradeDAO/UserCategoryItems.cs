/*
 * Copies category item rows from a system DataTable into a user database and reads them back,
 * building SQL text from the column-name constants. Each read uses getMainSelectScript, adds an
 * optional WHERE on id, name or category id, and passes the fetched user table and the system
 * table to the handler's LoadUserData. Each save routes a system row by its RowState to Create,
 * Update or Delete. Each of those calls Exists, which queries the user table again, to choose
 * between an INSERT and an UPDATE statement. A failed statement sets saveFailed, which only the
 * table-wide Save resets and reports.
 */
#region using directives

using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;

#endregion

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class UserCategoryItems
    {
        /// <summary>
        /// Also qualifies CHANGECODE in the select list and is the table name passed to
        /// GetUserDataTable.
        /// </summary>
        public readonly string TABLE_NAME = "CATEGORYITEM";
        public readonly string PLURAL_TABLE_NAME = "CATEGORYITEMS";
        public readonly string CATEGORY_TABLE_NAME = "CATEGORY";

        /// <summary>
        /// Key column: the id-based WHERE clauses, the in-memory Select filters of Save(id) and
        /// Find, and LoadUserData's key argument all use it.
        /// </summary>
        public readonly string FIELD_CATEGORYITEMID = "CATEGORYITEMID";
        public readonly string FIELD_CATEGORYITEMCATEGORYID = "CATEGORYITEMCATEGORYID";
        public readonly string FIELD_CATEGORYNAME = "CATEGORYNAME";
        public readonly string FIELD_CATEGORYITEMNAME = "CATEGORYITEMNAME";
        public readonly string FIELD_CATEGORYITEMDESCRIPTION = "CATEGORYITEMDESCRIPTION";
        public readonly string FIELD_CATEGORYITEMPARENTID = "CATEGORYITEMPARENTID";
        public readonly string FIELD_CATEGORYITEMLASTUPDATED = "CATEGORYITEMLASTUPDATED";
        public readonly string FIELD_CATEGORYITEMIMAGEFILENAME = "CATEGORYITEMIMAGEFILENAME";
        public readonly string FIELD_CATEGORYITEMEMBEDDEDIMAGE = "CATEGORYITEMEMBEDDEDIMAGE";
        /// <summary>
        /// Create and Update write this as an unquoted true or false literal, and Delete sets it to
        /// true before writing.
        /// </summary>
        public readonly string FIELD_CATEGORYITEMISDELETED = "CATEGORYITEMISDELETED";
        /// <summary>
        /// Read back qualified with TABLE_NAME and written as an uppercased ChangeCode member name:
        /// ADD, CHANGE or DELETE.
        /// </summary>
        public readonly string FIELD_CHANGECODE = "CHANGECODE";

        public readonly string FIELD_CATEGORYID = "CATEGORYID";

        public DataTable currentDataTable;
        /// <summary>
        /// Cleared at the start of the table-wide Save and set by Create or Update whenever
        /// ExecuteScript returns false.
        /// </summary>
        private bool saveFailed;

        public UserCategoryItems() {}


        /// <summary>
        /// Fetches every user row with no WHERE clause and returns whatever LoadUserData builds
        /// from the system table and those rows, keyed by id, with the deleted column passed along.
        /// </summary>
        public DataTable Load(DataTable systemDataTable)
        {
            var handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            DataTable userCurrentDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);
            systemDataTable = handler.LoadUserData(systemDataTable, userCurrentDataTable, FIELD_CATEGORYITEMID,
                FIELD_CATEGORYITEMISDELETED);

            handler = null;
            userCurrentDataTable = null;

            return systemDataTable;
        }

        public DataTable Load(DataTable systemDataTable, int id)
        {
            var handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            // The id is appended as a bare number after the trailing space of the main script, so
            // id 7 yields the FROM clause, then SQLSCRIPT_WHERE, then CATEGORYITEMID = 7.
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMID + " = " + id;

            DataTable userCurrentDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);
            // The id is also forwarded to LoadUserData, next to the key and deleted columns.
            systemDataTable = handler.LoadUserData(systemDataTable, userCurrentDataTable, FIELD_CATEGORYITEMID,
                FIELD_CATEGORYITEMISDELETED, id);

            handler = null;
            userCurrentDataTable = null;

            return systemDataTable;
        }

        public DataTable Load(DataTable systemDataTable, string name)
        {
            var handler = new easySuiteUpgradeDAO_Handler();
            var ff = new CommonFormatFunctions();

            string selectScript = getMainSelectScript();
            // The name goes through FormatStringForSave and is wrapped in single quotes, so
            // Save(name) builds the same WHERE text for the same name.
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMNAME + " = '" +
                           ff.FormatStringForSave(name) + "'";

            DataTable userCurrentDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);

            // LoadUserData receives the name column and the raw, unformatted name, along with the
            // key and deleted columns.
            systemDataTable = handler.LoadUserData(systemDataTable, userCurrentDataTable, FIELD_CATEGORYITEMID,
                FIELD_CATEGORYITEMNAME,
                FIELD_CATEGORYITEMISDELETED, name);

            handler = null;
            userCurrentDataTable = null;
            ff = null;

            return systemDataTable;
        }

        public DataTable LoadByCategory(DataTable systemDataTable, int categoryid)
        {
            var handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            // Filters on the item's category column rather than on its key.
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMCATEGORYID + " = " + categoryid;
            DataTable userCurrentDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);

            systemDataTable = handler.LoadUserData(systemDataTable, userCurrentDataTable, FIELD_CATEGORYITEMID,
                FIELD_CATEGORYITEMISDELETED, FIELD_CATEGORYITEMCATEGORYID, categoryid);

            handler = null;
            userCurrentDataTable = null;

            return systemDataTable;
        }


        /// <summary>
        /// Builds the SELECT text used by every load, save and Find: nine item columns in a fixed
        /// order, then CHANGECODE prefixed with TABLE_NAME and the table delimiter, then the FROM
        /// clause. The text ends in a space so callers can append handler.SQLSCRIPT_WHERE directly.
        /// </summary>
        private string getMainSelectScript()
        {
            var handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = handler.SQLSCRIPT_SELECT + FIELD_CATEGORYITEMID + handler.SQLSCRIPT_FIELDDELIMITER +
                                  FIELD_CATEGORYITEMCATEGORYID + handler.SQLSCRIPT_FIELDDELIMITER +
                                  FIELD_CATEGORYITEMNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                                  FIELD_CATEGORYITEMDESCRIPTION + handler.SQLSCRIPT_FIELDDELIMITER +
                                  FIELD_CATEGORYITEMPARENTID + handler.SQLSCRIPT_FIELDDELIMITER +
                                  FIELD_CATEGORYITEMLASTUPDATED + handler.SQLSCRIPT_FIELDDELIMITER +
                                  FIELD_CATEGORYITEMIMAGEFILENAME + handler.SQLSCRIPT_FIELDDELIMITER +
                                  FIELD_CATEGORYITEMEMBEDDEDIMAGE + handler.SQLSCRIPT_FIELDDELIMITER +
                                  FIELD_CATEGORYITEMISDELETED + handler.SQLSCRIPT_FIELDDELIMITER +
                                  TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_CHANGECODE + " " +
                                  handler.SQLSCRIPT_FROM +
                                  TABLE_NAME + " ";

            handler = null;
            return selectScript;
        }

        /// <summary>
        /// Writes each changed row of systemDataTable and returns false if any statement failed.
        /// The user table is read once and passed through SaveData, but the actual writes are
        /// per-row SQL statements. A null systemDataTable writes nothing and leaves the result
        /// true.
        /// </summary>
        public bool Save(DataTable systemDataTable)
        {
            var handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();

            DataTable userCurrentDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);
            // Reset before the loop so a failure from an earlier call does not carry into this
            // result.
            saveFailed = false;

            if (systemDataTable != null)
            {
                // Rows are handled in table order, and each costs at least one Exists query plus
                // one INSERT or UPDATE.
                foreach (DataRow systemDataRow in systemDataTable.Rows)
                {
                    userCurrentDataTable = SaveData(userCurrentDataTable, systemDataRow);
                }
            }

            // Only the local user copy is marked unchanged. systemDataTable keeps its Added,
            // Modified and Deleted states, so a second Save call writes the same rows again.
            userCurrentDataTable.AcceptChanges();

            handler = null;
            userCurrentDataTable = null;

            return !saveFailed;
        }

        /// <summary>
        /// Writes only the first system row whose id matches, then returns systemDataTable itself
        /// rather than a status. A write failure only sets saveFailed.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, int id)
        {
            var handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMID + " = " + id;
            DataTable userCurrentDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);

            if (systemDataTable != null)
            {
                // Guard: DataTable.Select throws an EvaluateException when its filter names a
                // column the table lacks.
                if (systemDataTable.Columns.Contains(FIELD_CATEGORYITEMID))
                {
                    // A Select with only a filter searches current rows, so a row in the Deleted
                    // state is not found here and this overload does not write its deletion.
                    DataRow[] rows = systemDataTable.Select(FIELD_CATEGORYITEMID + " = " + id);
                    if (rows != null)
                    {
                        if (rows.Length != 0) userCurrentDataTable = SaveData(userCurrentDataTable, rows[0]);
                    }
                }
            }


            handler = null;
            userCurrentDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Same flow as the id overload but matches the system row by name. When several rows share
        /// the name, only the first is written.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, string name)
        {
            var handler = new easySuiteUpgradeDAO_Handler();
            var ff = new CommonFormatFunctions();

            string selectScript = getMainSelectScript();
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMNAME + " = '" + ff.FormatStringForSave(name) + "'";

            DataTable userCurrentDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);

            if (systemDataTable != null)
            {
                // This guard tests the id column, while the filter below reads the name column.
                if (systemDataTable.Columns.Contains(FIELD_CATEGORYITEMID))
                {
                    // The filter uses the same FormatStringForSave text as the SQL WHERE clause
                    // above, so both sides compare the same formatted name.
                    DataRow[] rows = systemDataTable.Select(FIELD_CATEGORYITEMNAME + " = '" + ff.FormatStringForSave(name) + "'");
                    if (rows != null)
                    {
                        if (rows.Length != 0) userCurrentDataTable = SaveData(userCurrentDataTable, rows[0]);
                    }
                }
            }


            handler = null;
            userCurrentDataTable = null;

            return systemDataTable;
        }


        /// <summary>
        /// Unchanged and Detached rows match no case, so nothing is written for them and the table
        /// comes back as received.
        /// </summary>
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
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
            return userDataTable;
        }

        private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
        {
            // The ADD member name, uppercased, becomes the CHANGECODE text of a newly added row.
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode),
                easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }

        /// <summary>
        /// Inserts the row, or hands it to Update with the same change code when Exists already
        /// finds the id. Update in turn calls back here when the id is missing, so each call's
        /// choice rests on its own Exists query.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // The id is read as text and parsed; a DBNull id gives an empty string, which
            // Convert.ToInt32 rejects with a FormatException.
            int id = Convert.ToInt32(systemDataRow[FIELD_CATEGORYITEMID].ToString());

            var handler = new easySuiteUpgradeDAO_Handler();
            var ff = new CommonFormatFunctions();

            bool exists = Exists(id);
            if (exists)
            {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                // Any value that ConvertStringToBoolean does not map to true is stored as false.
                string isDeletedText = "false";
                bool currentIsDeleted = handler.ConvertStringToBoolean((systemDataRow[FIELD_CATEGORYITEMISDELETED].ToString()));
                if (currentIsDeleted)
                {
                    isDeletedText = "true";
                }

                // The column list and the VALUES list must stay in the same order: id, category
                // id, name, description, parent id, last updated, image file name, embedded image,
                // deleted flag, change code. Id columns go in unquoted, and text columns are
                // quoted after FormatStringForSave. A new column needs matching entries in both
                // lists, in Update's SET list and in getMainSelectScript.
                string createScript = handler.SQLSCRIPT_CREATE + TABLE_NAME + " (" +
                                      FIELD_CATEGORYITEMID + handler.SQLSCRIPT_FIELDDELIMITER +
                                      FIELD_CATEGORYITEMCATEGORYID + handler.SQLSCRIPT_FIELDDELIMITER +
                                      FIELD_CATEGORYITEMNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                                      FIELD_CATEGORYITEMDESCRIPTION + handler.SQLSCRIPT_FIELDDELIMITER +
                                      FIELD_CATEGORYITEMPARENTID + handler.SQLSCRIPT_FIELDDELIMITER +
                                      FIELD_CATEGORYITEMLASTUPDATED + handler.SQLSCRIPT_FIELDDELIMITER +
                                      FIELD_CATEGORYITEMIMAGEFILENAME + handler.SQLSCRIPT_FIELDDELIMITER +
                                      FIELD_CATEGORYITEMEMBEDDEDIMAGE + handler.SQLSCRIPT_FIELDDELIMITER +
                                      FIELD_CATEGORYITEMISDELETED + handler.SQLSCRIPT_FIELDDELIMITER +
                                      FIELD_CHANGECODE +
                                      ") " + handler.SQLSCRIPT_VALUES + "(" +
                                      systemDataRow[FIELD_CATEGORYITEMID].ToString() + handler.SQLSCRIPT_FIELDDELIMITER +
                                      systemDataRow[FIELD_CATEGORYITEMCATEGORYID].ToString() + handler.SQLSCRIPT_FIELDDELIMITER +
                                      "'" + ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMNAME].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER +
                                      " '" + ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMDESCRIPTION].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER +
                                      " " + systemDataRow[FIELD_CATEGORYITEMPARENTID].ToString() + handler.SQLSCRIPT_FIELDDELIMITER +
                                      "'" + ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMLASTUPDATED].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER +
                                      "'" + ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMIMAGEFILENAME].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER +
                                      " '" + ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMEMBEDDEDIMAGE].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER +
                                      " " + isDeletedText + handler.SQLSCRIPT_FIELDDELIMITER +
                                      "'" + currentChangeCodeText + "') " + handler.SQLSCRIPT_END;

                // Only saveFailed records the outcome; userDataTable is returned as it was
                // received.
                bool success = handler.ExecuteScript(createScript, handler.UserConnectionString);
                if (!success) { saveFailed = true; }
            }


            handler = null;
            ff = null;

            return userDataTable;
        }


        private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
        {
            // The CHANGE member name, uppercased, marks a modified row.
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode),
                easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
            userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }

        /// <summary>
        /// Updates the existing row by id, or falls back to Create when Exists does not find it.
        /// </summary>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {

            // Parsed the same way as in Create, and later reused in the WHERE clause.
            int id = Convert.ToInt32(systemDataRow[FIELD_CATEGORYITEMID].ToString());

            var handler = new easySuiteUpgradeDAO_Handler();
            var ff = new CommonFormatFunctions();

            bool exists = Exists(id);
            if (!exists)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                string isDeletedText = "false";
                bool currentIsDeleted = handler.ConvertStringToBoolean((systemDataRow[FIELD_CATEGORYITEMISDELETED].ToString()));
                if (currentIsDeleted)
                {
                    isDeletedText = "true";
                    // A row carrying the deleted flag is written with CHANGE in place of the code
                    // passed in. For example, Delete passes DELETE: if the id exists, this UPDATE
                    // stores CHANGE, while a missing id goes to Create, whose INSERT keeps DELETE.
                    currentChangeCodeText = Enum.GetName(typeof (easySuiteUpgradeDAO_Handler.ChangeCode),
                        easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
                }

                // SET rewrites every column, including the key, which is set to its own value. The
                // WHERE clause uses the parsed id, so id 7 gives CATEGORYITEMID = 7 in both the
                // SET list and the WHERE clause.
                string updateScript = handler.SQLSCRIPT_UPDATE + TABLE_NAME + " " + handler.SQLSCRIPT_SET +
                                      FIELD_CATEGORYITEMID + " = " + systemDataRow[FIELD_CATEGORYITEMID].ToString() +
                                      handler.SQLSCRIPT_FIELDDELIMITER + " " +
                                      FIELD_CATEGORYITEMCATEGORYID + " = " +
                                      systemDataRow[FIELD_CATEGORYITEMCATEGORYID].ToString() +
                                      handler.SQLSCRIPT_FIELDDELIMITER + " " +
                                      FIELD_CATEGORYITEMNAME + " = '" +
                                      ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMNAME].ToString()) + "'" +
                                      handler.SQLSCRIPT_FIELDDELIMITER + " " +
                                      FIELD_CATEGORYITEMDESCRIPTION + " = '" +
                                      ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMDESCRIPTION].ToString()) + "'" +
                                      handler.SQLSCRIPT_FIELDDELIMITER + " " +
                                      FIELD_CATEGORYITEMPARENTID + " = " +
                                      systemDataRow[FIELD_CATEGORYITEMPARENTID].ToString() +
                                      handler.SQLSCRIPT_FIELDDELIMITER + " " +
                                      FIELD_CATEGORYITEMLASTUPDATED + " = '" + ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMLASTUPDATED].ToString()) +
                                      "'" + handler.SQLSCRIPT_FIELDDELIMITER + " " +
                                      FIELD_CATEGORYITEMIMAGEFILENAME + " = '" +
                                      ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMIMAGEFILENAME].ToString()) + "'" +
                                      handler.SQLSCRIPT_FIELDDELIMITER + " " +
                                      FIELD_CATEGORYITEMEMBEDDEDIMAGE + " = '" +
                                      ff.FormatStringForSave(systemDataRow[FIELD_CATEGORYITEMEMBEDDEDIMAGE].ToString()) + "'" + handler.SQLSCRIPT_FIELDDELIMITER + " " +
                                      FIELD_CATEGORYITEMISDELETED + " = " +
                                      isDeletedText + handler.SQLSCRIPT_FIELDDELIMITER + " " +
                                      FIELD_CHANGECODE + " = '" + currentChangeCodeText + "' " +
                                      handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMID + " = " + id +
                                      handler.SQLSCRIPT_END;
                // A false result only sets saveFailed; the statement is not retried.
                bool success = handler.ExecuteScript(updateScript, handler.UserConnectionString);
                if (!success) { saveFailed = true; }
            }

            handler = null;
            ff = null;

            return userDataTable;            
        }

        /// <summary>
        /// Turns a deleted system row into a kept user row with its deleted flag set: through
        /// Create when the id is absent, or Update when it is present, with DELETE as the requested
        /// change code.
        /// </summary>
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof (easySuiteUpgradeDAO_Handler.ChangeCode),
                easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();

            // Reading the current version of a row in the Deleted state throws
            // DeletedRowInaccessibleException, so the id comes from the Original version.
            int id = Convert.ToInt32(systemDataRow[FIELD_CATEGORYITEMID, DataRowVersion.Original].ToString());


            // The flag is set on a detached copy of the original values before writing, so the
            // insert or update stores it as deleted.
            systemDataRow = easySuiteUpgradeDAO_Handler.CopyOriginalIfDeleted(systemDataRow);
            systemDataRow[FIELD_CATEGORYITEMISDELETED] = true;

            // Create and Update each call Exists again, so a delete runs this check twice before
            // its statement.
            bool exists = Exists(id);
            if (!exists)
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
        /// Queries the user table for one id, then filters the result again in memory. Returns null
        /// when no table comes back or it lacks the id column, and otherwise an array that may be
        /// empty.
        /// </summary>
        public DataRow[] Find(int id)
        {
            var handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_CATEGORYITEMID + " = " + id;
            DataTable userCurrentDataTable = handler.GetUserDataTable(selectScript, TABLE_NAME);

            DataRow[] allRows = null;

            if (userCurrentDataTable != null)
            {
                if (userCurrentDataTable.Columns.Contains(FIELD_CATEGORYITEMID))
                {
                    allRows = userCurrentDataTable.Select(FIELD_CATEGORYITEMID + " = " + id);
                }
            }

            handler = null;
            userCurrentDataTable = null;

            return allRows;
        }

        /// <summary>
        /// Each call runs a fresh Find query and returns true when at least one row has the id.
        /// </summary>
        public bool Exists(int id)
        {
            bool exists = false;
            DataRow[] rows = Find(id);
            if (rows.Length != 0) exists = true;
            return exists;
        }
    }
}
