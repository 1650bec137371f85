/*
 * Brand edits are kept in a BRAND table on the user connection and merged over a system brand
 * DataTable. The Load overloads build a select, sometimes filtered, fetch the user rows through
 * easySuiteUpgradeDAO_Handler and pass both tables to LoadUserData. Saving walks the system rows
 * and sends each one, by its RowState, to Create, Update or Delete, which build INSERT or UPDATE
 * text and run it. Create and Update each check Exists against the database first and hand over to
 * the other when a user row is, or is not, already there. The saveFailed field carries failures
 * from those writers back to Save(DataTable).
 */
using System;
using System.Linq;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// User brand rows live in their own BRAND table and are merged over the shipped system brands;
    /// every write also stores a change code of ADD, CHANGE or DELETE.
    /// </summary>
    public class UserBrands
    {
        //Class Level Variables
        public DataTable currentDataTable;
        /// <summary>
        /// Used as the FROM table of every select, as the target of the INSERT and UPDATE text, and
        /// as the table name given to GetUserDataTable.
        /// </summary>
        public readonly string TABLE_NAME = "BRAND";
        public readonly string PLURAL_TABLE_NAME = "BRANDS";
        /// <summary>
        /// The key column: it is the id column given to LoadUserData, the filter in Find and
        /// Save(int), and the WHERE of every UPDATE.
        /// </summary>
        public readonly string FIELD_BRANDID = "BRANDID";
        public readonly string FIELD_BRANDMANUFACTURERID = "BRANDMANUFACTURERID";
        public readonly string FIELD_BRANDNAME = "BRANDNAME";
        public readonly string FIELD_BRANDDISPLAYNAME = "BRANDDISPLAYNAME";
        public readonly string FIELD_BRANDTYPEID = "BRANDTYPEID";
        public readonly string FIELD_BRANDWEIGHTID = "BRANDWEIGHTID";
        public readonly string FIELD_BRANDSPOOLID = "BRANDSPOOLID";
        public readonly string FIELD_BRANDDESCRIPTION = "BRANDDESCRIPTION";
        /// <summary>
        /// Written into SQL as the bare word true or false, and passed by name to LoadUserData by
        /// the two overloads that take isIncluded.
        /// </summary>
        public readonly string FIELD_BRANDISINCLUDED = "BRANDISINCLUDED";
        /// <summary>
        /// Delete sets this flag to true instead of removing the user row, and its name goes to
        /// LoadUserData on every load.
        /// </summary>
        public readonly string FIELD_BRANDISDELETED = "BRANDISDELETED";
        /// <summary>
        /// Mixed-case column name; its stored values are enum names of ChangeCode upper-cased, such
        /// as ADD, CHANGE or DELETE.
        /// </summary>
        public readonly string FIELD_CHANGECODE = "ChangeCode";
        /// <summary>
        /// Set to true by Create and Update when ExecuteScript fails; only Save(DataTable) resets
        /// it to false, so Save(int) and Save(string) leave it as the last call left it.
        /// </summary>
        private bool saveFailed;

        public UserBrands()
        {
        }

        /// <summary>
        /// The user rows are handed to LoadUserData together with the id and deleted-flag column
        /// names, and the merged system table is returned in place of the one passed in.
        /// </summary>
        public DataTable Load(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";
            DataTable userDataTable = new DataTable();

            sqlString = getMainSelectScript();

            // No WHERE is added, so every user brand row is read and offered to LoadUserData.
            userDataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            // The returned table replaces the local reference, so the caller must use the return
            // value to see the merged result.
            systemDataTable = dataHandler.LoadUserData(systemDataTable, userDataTable, FIELD_BRANDID, FIELD_BRANDISDELETED);

            dataHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        public DataTable Load(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";
            DataTable userDataTable = new DataTable();

            sqlString = getMainSelectScript();
            // The id is appended as a bare number, giving a select that ends in BRANDID = 7 for id
            // 7, since the base select ends with a space.
            sqlString = sqlString + dataHandler.SQLSCRIPT_WHERE + FIELD_BRANDID + " = " + id;

            userDataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            // The id is passed on as well, so LoadUserData gets the filter value along with the
            // filtered user rows.
            systemDataTable = dataHandler.LoadUserData(systemDataTable, userDataTable, FIELD_BRANDID, FIELD_BRANDISDELETED, id);

            dataHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        /// <summary>
        /// The select filters on display name, while Save(DataTable, string) matches on BRANDNAME,
        /// so the two overloads can pick different rows for the same text.
        /// </summary>
        public DataTable Load(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();
            string sqlString = "";
            DataTable userDataTable = new DataTable();

            sqlString = getMainSelectScript();
            // The SQL uses the FormatStringForSave result inside single quotes, while LoadUserData
            // below receives the name unformatted.
            sqlString = sqlString + dataHandler.SQLSCRIPT_WHERE + FIELD_BRANDDISPLAYNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'";

            userDataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            systemDataTable = dataHandler.LoadUserData(systemDataTable, userDataTable, FIELD_BRANDID, FIELD_BRANDDISPLAYNAME, FIELD_BRANDISDELETED, name);

            dataHandler = null;
            userDataTable = null;
            commonFormatFunctions = null;
            return systemDataTable;
        }
        public DataTable Load(DataTable systemDataTable, bool isIncluded)
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";
            DataTable userDataTable = new DataTable();

            // The included flag is not part of the select; all user rows are read and the flag
            // goes to LoadUserData with the BRANDISINCLUDED column name.
            sqlString = getMainSelectScript();

            userDataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            systemDataTable = dataHandler.LoadUserData(systemDataTable, userDataTable, FIELD_BRANDID, FIELD_BRANDISDELETED, FIELD_BRANDISINCLUDED, isIncluded);

            dataHandler = null;
            userDataTable = null;
            return systemDataTable;
        }
        /// <summary>
        /// A zero id means no filter on that column; the first non-zero filter adds WHERE and each
        /// later one AND. For type 0, weight 4 and spool 2 this gives WHERE BRANDWEIGHTID = 4 AND
        /// BRANDSPOOLID = 2.
        /// </summary>
        public DataTable Load(DataTable systemDataTable, int brandTypeID, int brandWeightID, int brandSpoolID, bool isIncluded)
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";
            DataTable userDataTable = new DataTable();

            sqlString = getMainSelectScript();
            // A negative id is non-zero, so it still adds a filter.
            if (brandTypeID != 0)
            {
                sqlString = sqlString + dataHandler.SQLSCRIPT_WHERE + FIELD_BRANDTYPEID + " = " + brandTypeID;
            }
            if (brandWeightID != 0)
            {
                // WHERE is needed here only when the type filter was skipped; otherwise the clause
                // is already open and AND joins this condition.
                if (brandTypeID == 0)
                {
                    sqlString = sqlString + dataHandler.SQLSCRIPT_WHERE;
                }
                else
                {
                    sqlString = sqlString + dataHandler.SQLSCRIPT_AND;
                }
                sqlString = sqlString + FIELD_BRANDWEIGHTID + " = " + brandWeightID;
            }
            if (brandSpoolID != 0)
            {
                // Spool opens the clause only when both earlier filters were skipped. For type 5,
                // weight 0 and spool 2, the weight block is skipped, the type is non-zero, so AND
                // is used, giving WHERE BRANDTYPEID = 5 AND BRANDSPOOLID = 2.
                if (brandTypeID == 0 && brandWeightID == 0)
                {
                    sqlString = sqlString + dataHandler.SQLSCRIPT_WHERE;
                }
                else
                {
                    sqlString = sqlString + dataHandler.SQLSCRIPT_AND;
                }
                sqlString = sqlString + FIELD_BRANDSPOOLID + " = " + brandSpoolID;
            }

            userDataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            // The column filters above shape only the user rows; the included flag is applied
            // through LoadUserData.
            systemDataTable = dataHandler.LoadUserData(systemDataTable, userDataTable, FIELD_BRANDID, FIELD_BRANDISDELETED, FIELD_BRANDISINCLUDED, isIncluded);

            dataHandler = null;
            userDataTable = null;
            return systemDataTable;
        }

        /// <summary>
        /// ChangeCode is selected along with the data columns, so user rows carry the change code
        /// stored with them.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";

            // The string ends with a space after the table name, so callers append SQLSCRIPT_WHERE
            // directly without adding their own separator.
            sqlString = dataHandler.SQLSCRIPT_SELECT +
                        FIELD_BRANDID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDMANUFACTURERID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDNAME + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDDISPLAYNAME + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDTYPEID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDWEIGHTID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDSPOOLID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDDESCRIPTION + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDISINCLUDED + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDISDELETED + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_CHANGECODE + " " +
                        dataHandler.SQLSCRIPT_FROM + TABLE_NAME + " ";

            dataHandler = null;
            return sqlString;
        }

        /// <summary>
        /// Each row is written by its RowState, and AcceptChanges runs only after every row is
        /// handled; calling it earlier would turn pending changes to Unchanged and nothing would be
        /// written. Returns false, leaving the changes pending, when any write fails.
        /// </summary>
        public bool Save(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";
            DataTable userDataTable = new DataTable();

            sqlString = getMainSelectScript();
            // The whole user table is read before the loop and passed through every SaveData call.
            userDataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            // The flag is reset before any row is written, so only failures from this call decide
            // the result.
            saveFailed = false;
            // With a null table nothing is written and the method returns true.
            if (systemDataTable != null)
            {
                // Rows are handled one by one in table order; a failed write sets saveFailed but
                // does not stop the later rows.
                foreach (DataRow systemDataRow in systemDataTable.Rows)
                {
                    userDataTable = SaveData(userDataTable, systemDataRow);
                }
                if (!saveFailed)
                {
                    // AcceptChanges drops rows left in Deleted state, including those Delete
                    // marked again, and sets Added and Modified rows to Unchanged.
                    systemDataTable.AcceptChanges();
                }
            }

            dataHandler = null;
            userDataTable = null;

            // True means every write in this call succeeded, or that there was nothing to write.
            return !saveFailed;
        }
        /// <summary>
        /// Only the first system row with this id is written, and AcceptChanges is not called, so
        /// the row keeps its pending state.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";
            DataTable userDataTable = new DataTable();

            sqlString = getMainSelectScript();
            // This user-table select is filtered by id, but the system row to write is chosen
            // separately by the Select below.
            sqlString = sqlString + dataHandler.SQLSCRIPT_WHERE + FIELD_BRANDID + " = " + id;
            userDataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            if (systemDataTable != null)
            {
                // A system table without a BRANDID column makes this a no-op that still returns
                // the table.
                if (systemDataTable.Columns.Contains(FIELD_BRANDID))
                {
                    DataRow[] systemDataRows = systemDataTable.Select(FIELD_BRANDID + " = " + id);
                    if (systemDataRows != null)
                    {
                        if (systemDataRows.Length > 0)
                        {
                            // SaveData dispatches on the row's RowState, so an Unchanged row with
                            // this id writes nothing.
                            userDataTable = SaveData(userDataTable, systemDataRows[0]);
                        }
                    }
                }
            }

            dataHandler = null;
            userDataTable = null;
            // Returns the same instance it was given; success is reported only through saveFailed,
            // which this overload does not reset.
            return systemDataTable;
        }
        public DataTable Save(DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();
            string sqlString = "";
            DataTable userDataTable = new DataTable();

            sqlString = getMainSelectScript();
            // The database select matches BRANDNAME on the FormatStringForSave text, while the
            // in-memory Select below doubles quotes itself.
            sqlString = sqlString + dataHandler.SQLSCRIPT_WHERE + FIELD_BRANDNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'";
            userDataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_BRANDNAME))
                {
                    // Quotes are doubled because DataTable.Select treats a single quote as the end
                    // of the string literal.
                    string filterName = (name == null) ? null : name.Replace("'", "''");
                    // A null name gives BRANDNAME = '' after concatenation, so it matches the
                    // first row with an empty name.
                    DataRow[] systemDataRows = systemDataTable.Select(FIELD_BRANDNAME + " = '" + filterName + "'");
                    if (systemDataRows != null)
                    {
                        if (systemDataRows.Length > 0)
                        {
                            userDataTable = SaveData(userDataTable, systemDataRows[0]);
                        }
                    }
                }
            }

            dataHandler = null;
            userDataTable = null;
            commonFormatFunctions = null;
            return systemDataTable;
        }

        /// <summary>
        /// Rows in Unchanged or Detached state fall through, so nothing is written for them.
        /// </summary>
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
        {
            // RowState decides the write: Added inserts, Modified updates, Deleted writes a
            // deleted-flagged row.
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
            // Produces the text ADD from the enum member name, upper-cased.
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }
        /// <summary>
        /// Looks up the id in the BRAND table itself; if a user row already exists the insert turns
        /// into an update, so saving the same added row twice does not insert a duplicate.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // The id is read as text and parsed, so a null or non-numeric BRANDID throws here.
            int id = Convert.ToInt32(systemDataRow[FIELD_BRANDID].ToString());
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

            // Exists queries the BRANDID in the database, not userDataTable, so the check sees
            // rows written earlier in the same save loop.
            bool recordIsFound = this.Exists(id);
            if (!recordIsFound)
            {
                // The flags go into the SQL as the literal words true or false, parsed from the
                // row's text by ConvertStringToBoolean.
                string IsDeletedText = "false";
                // Each flag is parsed from the row's text by ConvertStringToBoolean and turned
                // into a literal word for the SQL.
                bool IsDeleted = dataHandler.ConvertStringToBoolean(systemDataRow[FIELD_BRANDISDELETED].ToString());
                if (IsDeleted) { IsDeletedText = "true"; }
                string IsIncludedText = "false";
                bool IsIncluded = dataHandler.ConvertStringToBoolean(systemDataRow[FIELD_BRANDISINCLUDED].ToString());
                if (IsIncluded) { IsIncludedText = "true"; }

                //Create sqlstring for insert row

                string sqlString = dataHandler.SQLSCRIPT_CREATE + TABLE_NAME + " (" +
                        FIELD_BRANDID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDMANUFACTURERID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDNAME + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDDISPLAYNAME + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDTYPEID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDWEIGHTID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDSPOOLID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDDESCRIPTION + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDISINCLUDED + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_BRANDISDELETED + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_CHANGECODE + ") " +
                        dataHandler.SQLSCRIPT_VALUES +
                        "(" + systemDataRow[FIELD_BRANDID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        systemDataRow[FIELD_BRANDMANUFACTURERID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        "'" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_BRANDNAME].ToString()) + "'" + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        " '" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_BRANDDISPLAYNAME].ToString()) + "'" + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        " " + systemDataRow[FIELD_BRANDTYPEID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        systemDataRow[FIELD_BRANDWEIGHTID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        systemDataRow[FIELD_BRANDSPOOLID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        "'" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_BRANDDESCRIPTION].ToString()) + "'" + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        " " + IsIncludedText + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        IsDeletedText + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        "'" + currentChangeCodeText + "') " +
                        dataHandler.SQLSCRIPT_END;

                // The insert runs on UserConnectionString; a false result marks the whole save as
                // failed but does not throw.
                bool updateSuccessfull = dataHandler.ExecuteScript(sqlString, dataHandler.UserConnectionString);
                if (!updateSuccessfull) { saveFailed = true; }
            }
            else
            {
                // The change code passed in is kept, though Update replaces it with CHANGE when
                // the row is marked deleted.
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            dataHandler = null;
            commonFormatFunctions = null;

            return userDataTable;
        }

        private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
        {
            // Produces the text CHANGE; Modified rows always reach the three-argument Update with
            // this code.
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
            userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }
        /// <summary>
        /// When no user row exists yet the update becomes an insert, so a change to a shipped
        /// system brand creates its first user copy.
        /// </summary>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // Parsed the same way as in Create; this parsed value forms the WHERE, while the SET
            // writes the id text from the row, so both carry the same number.
            int id = Convert.ToInt32(systemDataRow[FIELD_BRANDID].ToString());
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

            // When no user row is found, Create runs its own Exists check and inserts. As long as
            // the table does not change between the two checks, the hand-over happens at most
            // once.
            bool recordIsFound = this.Exists(id);
            if (!recordIsFound)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                string IsIncludedText = "false";
                bool IsIncluded = dataHandler.ConvertStringToBoolean(systemDataRow[FIELD_BRANDISINCLUDED].ToString());
                if (IsIncluded) { IsIncludedText = "true"; }
                string IsDeletedText = "false";
                bool IsDeleted = dataHandler.ConvertStringToBoolean(systemDataRow[FIELD_BRANDISDELETED].ToString());
                // A row already marked deleted is stored with change code CHANGE, which replaces
                // any code passed in, DELETE included.
                if (IsDeleted)
                {
                    IsDeletedText = "true";
                    currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();

                }

                //Create sqlstring for update row
                string sqlString = dataHandler.SQLSCRIPT_UPDATE + TABLE_NAME + " " +

                    dataHandler.SQLSCRIPT_SET +

                    FIELD_BRANDID + " = " +
                    systemDataRow[FIELD_BRANDID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_BRANDMANUFACTURERID + " = " +
                    systemDataRow[FIELD_BRANDMANUFACTURERID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_BRANDNAME + " = " +
                    "'" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_BRANDNAME].ToString()) + "'" + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_BRANDDISPLAYNAME + " = " +
                    "'" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_BRANDDISPLAYNAME].ToString()) + "'" + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_BRANDTYPEID + " = " +
                    systemDataRow[FIELD_BRANDTYPEID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_BRANDWEIGHTID + " = " +
                    systemDataRow[FIELD_BRANDWEIGHTID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_BRANDSPOOLID + " = " +
                    systemDataRow[FIELD_BRANDSPOOLID].ToString() + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_BRANDDESCRIPTION + " = " +
                    "'" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_BRANDDESCRIPTION].ToString()) + "'" + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_BRANDISINCLUDED + " = " +
                    IsIncludedText + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_BRANDISDELETED + " = " +
                    IsDeletedText + dataHandler.SQLSCRIPT_FIELDDELIMITER + " " +

                    FIELD_CHANGECODE + " = '" +
                    currentChangeCodeText + "' " +

                    dataHandler.SQLSCRIPT_WHERE +

                    FIELD_BRANDID + " = " +
                    id +

                    dataHandler.SQLSCRIPT_END;


                // Like the insert, the update runs on UserConnectionString and only records
                // failure in saveFailed.
                bool updateSuccessfull = dataHandler.ExecuteScript(sqlString, dataHandler.UserConnectionString);
                if (!updateSuccessfull) { saveFailed = true; }
            }
            dataHandler = null;
            commonFormatFunctions = null;

            return userDataTable;
        }

        /// <summary>
        /// The deleted flag is set on the system row before writing, so the user table keeps a row
        /// marked deleted rather than losing it.
        /// </summary>
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            // Produces DELETE, which stays in effect only on the Create path; on the Update path,
            // the deleted flag set below makes Update store CHANGE.
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
            // The values of a Deleted row cannot be read from its current version, so the row is
            // first returned to its last accepted values; edits made before the delete are lost.
            systemDataRow.RejectChanges();
            // The id is read after the rollback, because reading it from the Deleted row would
            // throw.
            int id = Convert.ToInt32(systemDataRow[FIELD_BRANDID].ToString());
            // Setting the flag marks the row Modified, and Create and Update read this value when
            // they build their SQL.
            systemDataRow[FIELD_BRANDISDELETED] = true;

            // This check only picks the path; Create and Update repeat it before writing.
            bool recordIsFound = this.Exists(id);
            if (!recordIsFound)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            // The row is marked Deleted again, so the AcceptChanges in Save(DataTable) removes it,
            // while a failed save leaves it pending.
            systemDataRow.Delete();
            return userDataTable;
        }

        /// <summary>
        /// Queries the BRAND table on every call rather than using a loaded table; the result is
        /// null when no table comes back.
        /// </summary>
        public DataRow[] Find(int id)
        {
            DataRow[] dataRows = null;
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();

            string sqlString = "";
            sqlString = getMainSelectScript();
            // The database query already filters on the id; the Select below runs the same filter
            // on the returned rows.
            sqlString = sqlString + dataHandler.SQLSCRIPT_WHERE + FIELD_BRANDID + " = " + id;

            DataTable userDataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            if (userDataTable != null)
            {
                // A returned table without a BRANDID column also gives null, not an empty array.
                if (userDataTable.Columns.Contains(FIELD_BRANDID))
                {
                    // No match gives an empty array, so Exists returns false for an unknown id.
                    dataRows = userDataTable.Select(FIELD_BRANDID + " = " + id);
                }
            }

            dataHandler = null;
            userDataTable = null;

            return dataRows;
        }
        /// <summary>
        /// Reads Length straight from Find, so a null result from Find throws here instead of
        /// returning false.
        /// </summary>
        public bool Exists(int id)
        {
            bool result = false;
            DataRow[] dataRows = Find(id);

            // Any number of matching rows, duplicates included, counts as existing.
            if (dataRows.Length > 0)
            {
                result = true;
            }

            return result;
        }
    }
}
