/*
 * Reads and edits rows of the TRIAL table through one in-memory DataTable, currentDataTable, that
 * every method shares. The Load methods build a SELECT from getMainSelectScript, run it through
 * easySuiteUpgradeDAO_Handler and keep the result. Add, Change, Find and Exists then work on that
 * table in memory, and Save hands it to UserTrials.Save and returns that result. Overloads taking
 * a DataTable first replace currentDataTable, which changes what later parameterless calls act on.
 * Find, FindByModule and Exists load the table themselves when none is held.
 */
using System;
using System.Linq;
using System.Data;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Trials
    {
        //Class Level Variables
        public DataTable currentDataTable;
        /// <summary>
        /// These names are used both to build the SQL text and in DataTable.Select filters and
        /// column lookups, so each must match the database and the loaded column names alike.
        /// </summary>
        public readonly string TABLE_NAME = "TRIAL";
        public readonly string PLURAL_TABLE_NAME = "TRIALS";
        public readonly string FIELD_TRIALID = "TRIALID";
        public readonly string FIELD_TRIALMODULEID = "TRIALMODULEID";
        public readonly string FIELD_TRIALDAYSLEFT = "TRIALDAYSLEFT";
        public readonly string FIELD_TRIALISEXPIRED = "TRIALISEXPIRED";
        public readonly string FIELD_TRIALFILENAME = "TRIALFILENAME";
        public readonly string FIELD_TRIALEXTENDED = "TRIALEXTENDED";
        public readonly string FIELD_TRIALISDELETED = "TRIALISDELETED";


        public Trials()
        {
        }

        public DataTable Load()
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";
            DataTable dataTable = new DataTable();

            sqlString = getMainSelectScript();

            dataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            dataTable.TableName = TABLE_NAME;

            currentDataTable = dataTable;
            // AcceptChanges marks every loaded row Unchanged, so only rows later touched by Add or
            // Change carry Added or Modified state.
            currentDataTable.AcceptChanges();

            dataHandler = null;
            return dataTable;
        }

        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";
            DataTable dataTable = new DataTable();

            sqlString = getMainSelectScript();
            // Appends the handler's WHERE token and TRIALID = id, so id 5 ends in TRIALID = 5. The
            // shared table then holds only rows with that id, and a later Add numbers its row from
            // that subset alone.
            sqlString = sqlString + dataHandler.SQLSCRIPT_WHERE + FIELD_TRIALID + " = " + id;

            dataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            dataTable.TableName = TABLE_NAME;

            currentDataTable = dataTable;
            currentDataTable.AcceptChanges();

            dataHandler = null;
            return dataTable;
        }

        public DataTable LoadByModule()
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";
            DataTable dataTable = new DataTable();

            sqlString = getMainSelectScript();

            dataTable = dataHandler.GetUserDataTable(sqlString, TABLE_NAME);
            dataTable.TableName = TABLE_NAME;

            currentDataTable = dataTable;
            currentDataTable.AcceptChanges();

            dataHandler = null;
            return dataTable;
        }

        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();
            string sqlString = "";

            // Lists the seven columns in a fixed order, separated by the handler's delimiter, then
            // FROM TRIAL; the trailing space keeps the table name apart from any appended WHERE
            // clause.
            sqlString = dataHandler.SQLSCRIPT_SELECT +
                        FIELD_TRIALID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_TRIALMODULEID + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_TRIALDAYSLEFT + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_TRIALISEXPIRED + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_TRIALFILENAME + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_TRIALEXTENDED + dataHandler.SQLSCRIPT_FIELDDELIMITER +
                        FIELD_TRIALISDELETED + " " +
                        dataHandler.SQLSCRIPT_FROM + TABLE_NAME + " ";

            dataHandler = null;
            return sqlString;
        }

        public bool Save()
        {
            bool result = false;
            UserTrials dataUpgradeHandler = new UserTrials();

            result = dataUpgradeHandler.Save(currentDataTable);
            dataUpgradeHandler = null;
            return result;
        }
        public bool Save(DataTable dataTable)
        {
            bool result = false;

            // Later Add, Change and Find calls made without a table also act on the table given
            // here.
            currentDataTable = dataTable;
            result = Save();

            return result;
        }

        public bool Add(DataTable dataTable, int trialmoduleid, int trialdaysleft, bool trialisexpired, string trialfile, bool trialextended)
        {
            bool result = false;

            currentDataTable = dataTable;
            result = Add(trialmoduleid, trialdaysleft, trialisexpired, trialfile, trialextended);
            return result;
        }
        public bool Add(int trialmoduleid, int trialdaysleft, bool trialisexpired, string trialfile, bool trialextended)
        {
            bool result = false;

            // With no table held, Add does nothing and returns false; unlike Find, it does not
            // load one.
            if (currentDataTable != null)
            {
                // NewRow gives a detached row with column defaults. Only columns present in the
                // table are filled, and TRIALISDELETED keeps its default.
                DataRow dataRow = currentDataTable.NewRow();

                if (currentDataTable.Columns.Contains(FIELD_TRIALID))
                {
                    // The id is one above the highest TRIALID among the rows in memory.
                    dataRow[FIELD_TRIALID] = GetNextID(currentDataTable);
                }
                if (currentDataTable.Columns.Contains(FIELD_TRIALMODULEID))
                {
                    dataRow[FIELD_TRIALMODULEID] = trialmoduleid;
                }
                if (currentDataTable.Columns.Contains(FIELD_TRIALDAYSLEFT))
                {
                    dataRow[FIELD_TRIALDAYSLEFT] = trialdaysleft;
                }
                if (currentDataTable.Columns.Contains(FIELD_TRIALISEXPIRED))
                {
                    dataRow[FIELD_TRIALISEXPIRED] = trialisexpired;
                }
                if (currentDataTable.Columns.Contains(FIELD_TRIALFILENAME))
                {
                    dataRow[FIELD_TRIALFILENAME] = trialfile;
                }
                if (currentDataTable.Columns.Contains(FIELD_TRIALEXTENDED))
                {
                    dataRow[FIELD_TRIALEXTENDED] = trialextended;
                }
                // Rows.Add can throw, for example on a constraint violation; the exception is
                // swallowed and reported as false.
                try
                {
                    currentDataTable.Rows.Add(dataRow);
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            return result;
        }

        public bool Change(DataTable dataTable, int trialid, int trialmoduleid, int trialdaysleft, bool trialisexpired, string trialfile, bool trialextended)
        {
            bool result = false;

            currentDataTable = dataTable;
            result = Change(trialid, trialmoduleid, trialdaysleft, trialisexpired, trialfile, trialextended);
            return result;
        }
        public bool Change(int trialid, int trialmoduleid, int trialdaysleft, bool trialisexpired, string trialfile, bool trialextended)
        {
            bool result = false;
            // Find may load the whole table first; an unknown id leaves result false and nothing
            // changed.
            DataRow dataRow = Find(trialid);

            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler dataHandler = new easySuiteUpgradeDAO_Handler();

                // Each SetField runs only if the previous one returned true, so a failure stops
                // the chain and leaves the earlier fields already changed. TRIALID itself is not
                // rewritten.
                result = dataHandler.SetField(currentDataTable, dataRow, FIELD_TRIALMODULEID, trialmoduleid);
                if (result) { result = dataHandler.SetField(currentDataTable, dataRow, FIELD_TRIALDAYSLEFT, trialdaysleft); }
                if (result) { result = dataHandler.SetField(currentDataTable, dataRow, FIELD_TRIALISEXPIRED, trialisexpired); }
                if (result) { result = dataHandler.SetField(currentDataTable, dataRow, FIELD_TRIALFILENAME, trialfile); }
                if (result) { result = dataHandler.SetField(currentDataTable, dataRow, FIELD_TRIALEXTENDED, trialextended); }
                dataHandler = null;
            }

            return result;
        }

        public DataRow Find(DataTable dataTable, int id)
        {
            currentDataTable = dataTable;
            DataRow areaRow = Find(id);

            return areaRow;
        }
        public DataRow Find(int id)
        {
            DataRow dataRow = null;

            if (currentDataTable == null)
            {
                // Loading here fills the shared table with every trial, and later Add and Save
                // calls reuse it.
                currentDataTable = Load();
            }

            DataRow[] dataRows = null;
            if (currentDataTable.Columns.Contains(FIELD_TRIALID))
            {
                // Builds a filter such as TRIALID = 12. When several rows match, the first one
                // Select returns is used, and a table without the column yields null.
                dataRows = currentDataTable.Select(FIELD_TRIALID + " = " + id);
                if (dataRows.Length > 0)
                {
                    dataRow = dataRows[0];
                }
            }

            return dataRow;
        }

        public DataRow FindByModule(DataTable dataTable, int moduleid)
        {
            currentDataTable = dataTable;
            DataRow areaRow = FindByModule(moduleid);

            return areaRow;
        }
        /// <summary>
        /// With no table loaded, all trials are read first, and the module filter below then runs
        /// on them.
        /// </summary>
        public DataRow FindByModule(int moduleid)
        {
            DataRow dataRow = null;

            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            if (currentDataTable.Columns.Contains(FIELD_TRIALMODULEID))
            {
                // Several trials can share a module id; only the first match is returned.
                DataRow[] dataRows = currentDataTable.Select(FIELD_TRIALMODULEID + " = " + moduleid);
                if (dataRows.Length > 0)
                {
                    dataRow = dataRows[0];
                }
            }

            return dataRow;
        }

        public bool Exists(int id)
        {
            bool result = false;
            // Goes through Find, so calling Exists with no table held loads one as a side effect.
            DataRow dataRow = Find(id);

            if (dataRow != null)
            {
                result = true;
            }

            return result;
        }

        //Get Next available table id
        public int GetNextID(DataTable currentDataTable)
        {
            // Starting at 0 means an empty table gives 1, and ids at or below zero never raise the
            // result; ids 3, 7 and 5 give 8.
            int curID = 0;

            foreach (DataRow dataRow in currentDataTable.Rows)
            {
                // The parameter named currentDataTable hides the field, so only the table passed
                // in is scanned; each TRIALID is read through its string form.
                curID = Math.Max(curID, Convert.ToInt32(dataRow[FIELD_TRIALID].ToString()));
            }
            int result = curID + 1;
            return result;
        }
    }
}
