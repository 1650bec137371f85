/*
 * Copies design chart column rows between an in-memory system DataTable and a user database table.
 * The Load overloads build a SELECT from getMainSelectScript and optionally narrow it by id,
 * mapping name or chart type. They read the user rows through the handler and pass them, with the
 * system table, to LoadUserData. The Save overloads route each system row by its DataRowState
 * through SaveData to Create, Update or Delete, which build INSERT or UPDATE scripts by string
 * concatenation and run them on the user connection. A row is identified by the pair COLUMNID and
 * COLUMNCHARTINDEX, which Exists checks before every write; saveFailed is shared state that the
 * bulk Save resets, any failed script raises, and the bulk Save reports.
 */
using System;
using System.Linq;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class UserDesignChartColumns
    {
        #region Class Variables

        public System.Data.DataTable currentDataTable;
        /// <summary>
        /// Set to false only at the start of the bulk Save and set to true by Create or Update
        /// whenever ExecuteScript reports failure. The single-row Save overloads neither reset nor
        /// return it, so a value they leave behind lasts until the next bulk Save clears it.
        /// </summary>
        private bool saveFailed;

        /// <summary>
        /// These names serve both as SQL column names in the generated scripts and as DataTable
        /// column names looked up on system rows, so the system table passed in must use the same
        /// column names.
        /// </summary>
        public readonly string TABLE_NAME = "DESIGNCHARTCOLUMN";
        public readonly string PLURAL_TABLE_NAME = "DESIGNCHARTCOLUMNS";
        public readonly string FIELD_COLUMNID = "COLUMNID";
        public readonly string FIELD_COLUMNCHARTTYPEID = "COLUMNCHARTTYPEID";
        public readonly string FIELD_COLUMNCHARTINDEX = "COLUMNCHARTINDEX";
        public readonly string FIELD_CHARTTYPENAME = "CHARTTYPENAME";
        public readonly string FIELD_COLUMNMAPPINGNAME = "COLUMNMAPPINGNAME";
        public readonly string FIELD_COLUMNNAME = "COLUMNNAME";
        public readonly string FIELD_COLUMNWIDTH = "COLUMNWIDTH";
        public readonly string FIELD_COLUMNALIGNMENT = "COLUMNALIGNMENT";
        public readonly string FIELD_COLUMNISDELETED = "COLUMNISDELETED";
        public readonly string FIELD_CHANGECODE = "CHANGECODE";

        #endregion

        #region Constructor and Destructors

        public UserDesignChartColumns()
        {
        }

        #endregion

        #region Load Methods

        /// <summary>
        /// Reads every user row with the unfiltered SELECT and passes it to the handler's
        /// LoadUserData, with the system table and the id and delete-flag field names. The caller
        /// gets whatever table that call returns, which need not be the instance passed in.
        /// </summary>
        public System.Data.DataTable Load(System.Data.DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();
            System.Data.DataTable userDataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(sqlScript, TABLE_NAME);
            systemDataTable = easySuiteUpgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_COLUMNID, FIELD_COLUMNISDELETED);

            easySuiteUpgradeDAO_Handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Same as the unfiltered Load, but the SELECT is narrowed to one COLUMNID and the id is
        /// also passed on to LoadUserData. Because the filter uses only COLUMNID, every chart index
        /// stored for that id comes back; with id 7 the script ends in COLUMNID = 7.
        /// </summary>
        public System.Data.DataTable Load(System.Data.DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();
            sqlScript = sqlScript + easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNID + " = " + id;
            System.Data.DataTable userDataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(sqlScript, TABLE_NAME);
            systemDataTable = easySuiteUpgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_COLUMNID, FIELD_COLUMNISDELETED, id);

            easySuiteUpgradeDAO_Handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Filters on COLUMNMAPPINGNAME. The name goes through FormatStringForSave before it is
        /// placed between single quotes in the SQL, while the raw name is what LoadUserData
        /// receives.
        /// </summary>
        public System.Data.DataTable Load(System.Data.DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions CommonFormatFunctions = new QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions();

            string sqlScript = getMainSelectScript();
            sqlScript = sqlScript + easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNMAPPINGNAME + " = '" + CommonFormatFunctions.FormatStringForSave(name) + "'";
            System.Data.DataTable userDataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(sqlScript, TABLE_NAME);
            systemDataTable = easySuiteUpgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_COLUMNID, FIELD_COLUMNMAPPINGNAME, FIELD_COLUMNISDELETED, name);

            easySuiteUpgradeDAO_Handler = null;
            userDataTable = null;
            CommonFormatFunctions = null;

            return systemDataTable;
        }

        /// <summary>
        /// Narrows the read to one COLUMNCHARTTYPEID and passes both that field name and the value
        /// on to LoadUserData.
        /// </summary>
        public System.Data.DataTable LoadByChartType(System.Data.DataTable systemDataTable, int charttypeid)
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();
            sqlScript = sqlScript + easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNCHARTTYPEID + " = " + charttypeid;
            System.Data.DataTable userDataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(sqlScript, TABLE_NAME);
            systemDataTable = easySuiteUpgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_COLUMNID, FIELD_COLUMNISDELETED, FIELD_COLUMNCHARTTYPEID, charttypeid);

            easySuiteUpgradeDAO_Handler = null;
            userDataTable = null;

            return systemDataTable;
        }


        /// <summary>
        /// Builds the shared SELECT listing the eight columns other than COLUMNISDELETED, followed
        /// by FROM and the bracketed table name. The trailing space lets the Load, Save and Find
        /// methods append a WHERE clause directly.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlScript =
                easySuiteUpgradeDAO_Handler.SQLSCRIPT_SELECT + FIELD_COLUMNID + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                               FIELD_COLUMNCHARTTYPEID + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                               FIELD_COLUMNCHARTINDEX + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                               FIELD_COLUMNMAPPINGNAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                               FIELD_COLUMNNAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                               FIELD_COLUMNWIDTH + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                               FIELD_COLUMNALIGNMENT + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                               FIELD_CHANGECODE + " "
                                                   + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FROM + easySuiteUpgradeDAO_Handler.SQLSCRIPT_LEFT_BRACKET +
                                                   TABLE_NAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_RIGHT_BRACKET + " ";

            easySuiteUpgradeDAO_Handler = null;

            return sqlScript;
        }


        #endregion

        #region Save Methods

        /// <summary>
        /// Writes each row of the system table and returns true only if no script failed. The user
        /// table is read first and threaded through SaveData, but the shown write paths return it
        /// unchanged; all database changes go through ExecuteScript. AcceptChanges clears only the
        /// in-memory state of that local table, and the system table is not accepted, so its rows
        /// keep their states after the call.
        /// </summary>
        public bool Save(System.Data.DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();
            System.Data.DataTable userDataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(sqlScript, TABLE_NAME);
            saveFailed = false;

            foreach(System.Data.DataRow systemDataRow in systemDataTable.Rows)
            {
                userDataTable = SaveData(userDataTable, systemDataRow);
            }

            userDataTable.AcceptChanges();

            easySuiteUpgradeDAO_Handler = null;
            userDataTable = null;

            return !saveFailed;
        }

        /// <summary>
        /// Saves only the first system row whose COLUMNID equals id and returns the system table
        /// rather than a success flag. A null table, a table without COLUMNID, or no matching row
        /// writes nothing.
        /// </summary>
        public System.Data.DataTable Save(System.Data.DataTable systemDataTable, int id)
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();
            sqlScript = sqlScript + easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNID + " = " + id;
            System.Data.DataTable userDataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(sqlScript, TABLE_NAME);

            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_COLUMNID) == true)
                {
                    // Including DataViewRowState.Deleted lets a row removed in memory still be
                    // found and turned into a logical delete. With id 7 the filter is COLUMNID =
                    // 7; if that id appears under several chart indexes, only the first returned
                    // row is saved.
                    System.Data.DataRow[] systemDataRow = systemDataTable.Select(FIELD_COLUMNID + " = " + id, "", System.Data.DataViewRowState.CurrentRows | System.Data.DataViewRowState.Deleted);

                    if (systemDataRow != null)
                    {
                        if (systemDataRow.Length > 0)
                        {
                            userDataTable = SaveData(userDataTable, systemDataRow[0]);
                        }
                    }
                }
            }

            easySuiteUpgradeDAO_Handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Finds the system row by mapping name instead of by id and, like the id overload, returns
        /// the system table and writes at most one row.
        /// </summary>
        public System.Data.DataTable Save(System.Data.DataTable systemDataTable, string name)
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions CommonFormatFunctions = new QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions();

            string sqlScript = getMainSelectScript();
            sqlScript = sqlScript + easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNMAPPINGNAME + " = '" + CommonFormatFunctions.FormatStringForSave(name) + "'";
            System.Data.DataTable userDataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(sqlScript, TABLE_NAME);

            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_COLUMNID) == true)
                {
                    // Select with only a filter looks at current rows, so a row already deleted in
                    // memory is not matched and no logical delete is written for it. Single quotes
                    // are doubled for the filter syntax, so O'Neil becomes 'O''Neil'; a null name
                    // is matched as an empty string.
                    System.Data.DataRow[] systemDataRow = systemDataTable.Select(FIELD_COLUMNMAPPINGNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");

                    if (systemDataRow != null)
                    {
                        if (systemDataRow.Length > 0)
                        {
                            userDataTable = SaveData(userDataTable, systemDataRow[0]);
                        }
                    }
                }
            }

            easySuiteUpgradeDAO_Handler = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Chooses the write by row state. Added becomes an ADD insert and Unchanged a CHANGE
        /// update. Modified becomes a logical delete when COLUMNISDELETED reads as true, otherwise
        /// an update, and Deleted becomes a logical delete. Create, Update and Delete each recheck
        /// existence, so the chosen operation may still end as an insert or an update.
        /// </summary>
        private System.Data.DataTable SaveData(System.Data.DataTable userDataTable, System.Data.DataRow systemDataRow)
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            switch (systemDataRow.RowState)
            {
                case System.Data.DataRowState.Added:
                    userDataTable = Create(userDataTable, systemDataRow);
                    break;
                case System.Data.DataRowState.Modified:
                    // A DBNull flag reaches ConvertStringToBoolean as an empty string, and that
                    // method decides how it converts.
                    bool currentIsDeleted = easySuiteUpgradeDAO_Handler.ConvertStringToBoolean(systemDataRow[FIELD_COLUMNISDELETED].ToString());
                        
                    if(currentIsDeleted == true)
                    {
                        userDataTable = Delete(userDataTable, systemDataRow);
                    }
                    else
                    {
                        userDataTable = Update(userDataTable, systemDataRow);
                    }
                    break;
                case System.Data.DataRowState.Deleted:
                    // The field values of a Deleted row cannot be read as current values, so the
                    // deletion is undone first. The row returns to its original values, which
                    // Delete then reads for the key and writes back with the DELETE change code.
                    systemDataRow.RejectChanges();
                    userDataTable = Delete(userDataTable, systemDataRow);
                    break;
                case System.Data.DataRowState.Unchanged:
                    userDataTable = Update(userDataTable, systemDataRow);
                    break;
            }

            easySuiteUpgradeDAO_Handler = null;

            return userDataTable;
        }


        #endregion

        #region Create Methods

        /// <summary>
        /// The change code comes from the enum member name, so ChangeCode.ADD yields the text ADD,
        /// which the overload below stores in CHANGECODE.
        /// </summary>
        private System.Data.DataTable Create(System.Data.DataTable userDataTable, System.Data.DataRow systemDataRow)
        {
            string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }

        /// <summary>
        /// Inserts the row unless a user row with the same COLUMNID and COLUMNCHARTINDEX already
        /// exists; if one does, it hands off to Update with the same change code, so a re-added row
        /// keeps ADD rather than CHANGE. Update hands back to Create only when its own Exists check
        /// disagrees, so the pair settles after one hop as long as the row's presence does not
        /// change between checks.
        /// </summary>
        private System.Data.DataTable Create(System.Data.DataTable userDataTable, System.Data.DataRow systemDataRow, string currentChangeCodeText)
        {
            // Convert.ToInt32 of the string form throws FormatException when the id is DBNull or
            // not an integer, before any SQL is built; the chart index below is converted the same
            // way.
            int currentId = System.Convert.ToInt32(systemDataRow[FIELD_COLUMNID].ToString());
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions CommonFormatFunctions = new QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions();

            // Does row exist?
            bool exists = Exists(currentId, System.Convert.ToInt32(systemDataRow[FIELD_COLUMNCHARTINDEX].ToString()));

            if (exists == true)
            {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                // Numeric fields are written unquoted as their ToString text, and string fields
                // pass through FormatStringForSave inside single quotes. COLUMNISDELETED is not
                // among the inserted columns, so a logical delete reaches the database only
                // through the CHANGECODE value. For id 7, chart type 3 and index 2, the values
                // begin with 7, 3 and 2, separated by the field delimiter.
                string sqlScript =
                    easySuiteUpgradeDAO_Handler.SQLSCRIPT_CREATE + easySuiteUpgradeDAO_Handler.SQLSCRIPT_LEFT_BRACKET + TABLE_NAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_RIGHT_BRACKET +
                    " (" + 
                        FIELD_COLUMNID + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_COLUMNCHARTTYPEID + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_COLUMNCHARTINDEX + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_COLUMNMAPPINGNAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_COLUMNNAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_COLUMNWIDTH + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_COLUMNALIGNMENT + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_CHANGECODE +
                    ") " + 
                        easySuiteUpgradeDAO_Handler.SQLSCRIPT_VALUES + "(" +
                        systemDataRow[FIELD_COLUMNID].ToString() + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        systemDataRow[FIELD_COLUMNCHARTTYPEID].ToString() + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        systemDataRow[FIELD_COLUMNCHARTINDEX].ToString() + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        "'" + CommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_COLUMNMAPPINGNAME].ToString()) + "'" + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        " '" + CommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_COLUMNNAME].ToString()) + "'" + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        " " + systemDataRow[FIELD_COLUMNWIDTH].ToString() + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        " '" + CommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_COLUMNALIGNMENT].ToString()) + "'" + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                        " '" + currentChangeCodeText.ToString() + "'" +
                    ") " + easySuiteUpgradeDAO_Handler.SQLSCRIPT_END;

                bool scriptSuccess = easySuiteUpgradeDAO_Handler.ExecuteScript(sqlScript, easySuiteUpgradeDAO_Handler.UserConnectionString);
                // A failed insert only marks saveFailed; processing moves on to the next row, and
                // scripts already executed stay in effect.
                if (!scriptSuccess) { saveFailed = true; }
            }


            easySuiteUpgradeDAO_Handler = null;
            CommonFormatFunctions = null;

            return userDataTable;
        }

        #endregion

        #region Update Methods

        /// <summary>
        /// Derives the change code the same way as Create, giving CHANGE for edited rows and for
        /// Unchanged rows sent through SaveData.
        /// </summary>
        private System.Data.DataTable Update(System.Data.DataTable userDataTable, System.Data.DataRow systemDataRow)
        {
            string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
            userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }

        /// <summary>
        /// Updates the existing user row. When no row with this id and chart index exists, it
        /// inserts the row through Create with the same change code instead.
        /// </summary>
        private System.Data.DataTable Update(System.Data.DataTable userDataTable, System.Data.DataRow systemDataRow, string currentChangeCodeText)
        {
            int currentId = System.Convert.ToInt32(systemDataRow[FIELD_COLUMNID].ToString());
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions CommonFormatFunctions = new QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions();

            // Does row exist?
            bool exists = Exists(currentId, System.Convert.ToInt32(systemDataRow[FIELD_COLUMNCHARTINDEX].ToString()));

            if (exists == false)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);

            }
            else
            {


                // The SET list writes COLUMNID and COLUMNCHARTINDEX with the same values used in
                // the WHERE clause, so the key pair itself does not change here. With id 7 and
                // index 2, only the row matching COLUMNID = 7 and COLUMNCHARTINDEX = 2 is touched;
                // as with inserts, COLUMNISDELETED is not written.
                string sqlScript =
                easySuiteUpgradeDAO_Handler.SQLSCRIPT_UPDATE + easySuiteUpgradeDAO_Handler.SQLSCRIPT_LEFT_BRACKET + TABLE_NAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_RIGHT_BRACKET + " " +
                easySuiteUpgradeDAO_Handler.SQLSCRIPT_SET + FIELD_COLUMNID + " = " + systemDataRow[FIELD_COLUMNID].ToString() + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                                                    " " + FIELD_COLUMNCHARTTYPEID + " = " + systemDataRow[FIELD_COLUMNCHARTTYPEID].ToString() + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                                                    " " + FIELD_COLUMNCHARTINDEX + " = " + systemDataRow[FIELD_COLUMNCHARTINDEX].ToString() + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                                                    " " + FIELD_COLUMNMAPPINGNAME + " = '" + CommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_COLUMNMAPPINGNAME].ToString()) + "'" + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                                                    " " + FIELD_COLUMNNAME + " = '" + CommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_COLUMNNAME].ToString()) + "'" + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                                                    " " + FIELD_COLUMNWIDTH + " = " + systemDataRow[FIELD_COLUMNWIDTH].ToString() + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                                                    " " + FIELD_COLUMNALIGNMENT + " = '" + CommonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_COLUMNALIGNMENT].ToString()) + "'" + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
                                                                                    " " + FIELD_CHANGECODE + " = '" + currentChangeCodeText.ToString() + "' " +
                easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE  + FIELD_COLUMNID + " = " + currentId + easySuiteUpgradeDAO_Handler.SQLSCRIPT_AND + FIELD_COLUMNCHARTINDEX + " = " + systemDataRow[FIELD_COLUMNCHARTINDEX].ToString() + easySuiteUpgradeDAO_Handler.SQLSCRIPT_END;

                bool scriptSuccess = easySuiteUpgradeDAO_Handler.ExecuteScript(sqlScript, easySuiteUpgradeDAO_Handler.UserConnectionString);
                // Failure is handled as for the insert: the flag is raised and the caller carries
                // on with later rows.
                if (!scriptSuccess) { saveFailed = true; }
            }


            easySuiteUpgradeDAO_Handler = null;
            CommonFormatFunctions = null;

            return userDataTable;
        }

        #endregion

        #region Delete Methods
        
        /// <summary>
        /// Performs a logical delete by flagging the system row and writing it with the DELETE
        /// change code. When the user table lacks the id and chart index pair, the row is inserted
        /// so the deletion is still recorded.
        /// </summary>
        private System.Data.DataTable Delete(System.Data.DataTable userDataTable, System.Data.DataRow systemDataRow)
        {
            string currentChangeCodeText = System.Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();

            int currentId = System.Convert.ToInt32(systemDataRow[FIELD_COLUMNID].ToString());

            // Set logical delete flag.
            systemDataRow[FIELD_COLUMNISDELETED] = true;

            // Does row exist?
            bool exists = Exists(currentId, System.Convert.ToInt32(systemDataRow[FIELD_COLUMNCHARTINDEX].ToString()));

            // The flag set above edits the system row itself. A row that was Unchanged, or was
            // restored by RejectChanges in SaveData, is left Modified with COLUMNISDELETED true
            // after saving ends.
            if (exists == false)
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

        #region Misc Methods

        /// <summary>
        /// Queries the user table by both COLUMNID and COLUMNCHARTINDEX and returns the matching
        /// rows. It returns null when the handler gives no table or a table without COLUMNID, and
        /// an empty array when nothing matches.
        /// </summary>
        public System.Data.DataRow[] Find(int id, int chartindex)
        {
            easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();
            sqlScript = sqlScript + easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNID + " = " + id + easySuiteUpgradeDAO_Handler.SQLSCRIPT_AND + FIELD_COLUMNCHARTINDEX + " = " + chartindex;
            System.Data.DataTable dt = easySuiteUpgradeDAO_Handler.GetUserDataTable(sqlScript, TABLE_NAME);

            System.Data.DataRow[] r = null;

            if (dt != null)
            {
                if (dt.Columns.Contains(FIELD_COLUMNID) == true)
                {
                    // This second filter on COLUMNID alone repeats part of the SQL condition, so
                    // it keeps every row the query returned for the pair.
                    r = dt.Select(FIELD_COLUMNID + " = " + id);
                }
            }
            
            easySuiteUpgradeDAO_Handler = null;
            dt = null;

            return r;
        }

        /// <summary>
        /// Returns true when Find gives at least one row for the id and chart index pair. Create,
        /// Update and Delete all use it to choose between INSERT and UPDATE, and each call runs a
        /// fresh query against the user table.
        /// </summary>
        public bool Exists(int id, int chartindex)
        {
            bool blnFound = false;

            System.Data.DataRow[] dr = this.Find(id, chartindex);

            if(dr.Length > 0)
            {
                blnFound = true;
            }
            
            return blnFound;
        }

        #endregion
    }
}
