/*
 * Reads the COLUMN table joined to CHARTTYPE through the upgrade data handler and keeps the result
 * in one shared in-memory DataTable that later calls edit. Every Load variant builds its SQL from
 * getMainSelectScript, appends a filter or ordering, and stores the returned table in
 * currentDataTable. All but LoadDefault then pass that table through UserColumns before storing
 * it. Find, Add, Change and Remove all act on currentDataTable, and each overload that takes a
 * DataTable first replaces it. Edits stay in memory until Save hands currentDataTable to
 * UserColumns.Save. Remove only flags a row as deleted and leaves it in the table.
 */
using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Columns
    {
        /// <summary>
        /// Shared state for every method below. It is set by each Load, by Save(DataTable) and by
        /// every DataTable overload. Find loads all rows into it when it is null, but Add does not.
        /// </summary>
        public DataTable currentDataTable;

        /// <summary>
        /// Serves as the SQL table name, wrapped in the handler's brackets and aliased C, and as
        /// the TableName of every returned DataTable.
        /// </summary>
        public readonly string TABLE_NAME = "COLUMN";
        public readonly string PLURAL_TABLE_NAME = "COLUMNS";
        public readonly string CHARTTYPE_TABLE_NAME = "CHARTTYPE";

        public readonly string FIELD_COLUMNID = "COLUMNID";
        public readonly string FIELD_COLUMNCHARTTYPEID = "COLUMNCHARTTYPEID";
        public readonly string FIELD_CHARTTYPENAME = "CHARTTYPENAME";
        public readonly string FIELD_COLUMNMAPPINGNAME = "COLUMNMAPPINGNAME";
        public readonly string FIELD_COLUMNNAME = "COLUMNNAME";
        public readonly string FIELD_COLUMNWIDTH = "COLUMNWIDTH";
        public readonly string FIELD_COLUMNALIGNMENT = "COLUMNALIGNMENT";
        /// <summary>
        /// This is not read from storage. The select script produces it from a constant false, so
        /// every loaded row starts as not deleted, and Remove sets it to true in memory.
        /// </summary>
        public readonly string FIELD_COLUMNISDELETED = "COLUMNISDELETED";
        public readonly string FIELD_CHARTTYPEID = "CHARTTYPEID";

        public Columns()
        {
        }

        #region Load
        /// <summary>
        /// Loads every row ordered by COLUMNID. The rows are then passed through UserColumns.Load,
        /// whose returned table replaces the one read from the database.
        /// </summary>
        public DataTable Load()
        {
            easySuiteUpgradeDAO_Handler myEasySuiteDAODataHandler = new easySuiteUpgradeDAO_Handler();

            string mainSelectScript_SQL = getMainSelectScript();
            // The main script ends with a space, so ORDER BY can be appended directly.
            mainSelectScript_SQL = mainSelectScript_SQL + " ORDER BY " + FIELD_COLUMNID;
            DataTable myDataTable = myEasySuiteDAODataHandler.GetSystemDataTable(mainSelectScript_SQL, TABLE_NAME);
            UserColumns myUserColumns = new UserColumns();
            myDataTable = myUserColumns.Load(myDataTable);

            // TableName is reassigned after UserColumns.Load, so the result is named TABLE_NAME
            // whatever table that call returns.
            myDataTable.TableName = TABLE_NAME;
            currentDataTable = myDataTable;

            myUserColumns = null;
            myEasySuiteDAODataHandler = null;

            return myDataTable;
        }

        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler myEasySuiteDAODataHandler = new easySuiteUpgradeDAO_Handler();

            string mainSelectScript_SQL = getMainSelectScript();
            // Because id is an int, the filter is plain digits. With id 7 it appends the handler's
            // WHERE text followed by "COLUMNID = 7".
            mainSelectScript_SQL = mainSelectScript_SQL + myEasySuiteDAODataHandler.SQLSCRIPT_WHERE + FIELD_COLUMNID + " = " + id;
            mainSelectScript_SQL = mainSelectScript_SQL + " ORDER BY " + FIELD_COLUMNID;
            DataTable myDataTable = myEasySuiteDAODataHandler.GetSystemDataTable(mainSelectScript_SQL, TABLE_NAME);
            UserColumns myUserColumns = new UserColumns();
            myDataTable = myUserColumns.Load(myDataTable, id);

            myDataTable.TableName = TABLE_NAME;
            currentDataTable = myDataTable;

            myUserColumns = null;
            myEasySuiteDAODataHandler = null;

            return myDataTable;
        }

        /// <summary>
        /// Matches on COLUMNMAPPINGNAME, not COLUMNNAME, and unlike the other loads it adds no
        /// ORDER BY.
        /// </summary>
        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler myEasySuiteDAODataHandler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions myCommonFormatFunctions = new CommonFormatFunctions();

            string mainSelectScript_SQL = getMainSelectScript();
            // The name goes through FormatStringForSave before being wrapped in single quotes as
            // an SQL literal.
            mainSelectScript_SQL = mainSelectScript_SQL + myEasySuiteDAODataHandler.SQLSCRIPT_WHERE + FIELD_COLUMNMAPPINGNAME + " = '" + myCommonFormatFunctions.FormatStringForSave(name) + "'";
            DataTable myDataTable = myEasySuiteDAODataHandler.GetSystemDataTable(mainSelectScript_SQL, TABLE_NAME);
            UserColumns myUserColumns = new UserColumns();
            myDataTable = myUserColumns.Load(myDataTable, name);

            myDataTable.TableName = TABLE_NAME;
            currentDataTable = myDataTable;

            myUserColumns = null;
            myEasySuiteDAODataHandler = null;
            myCommonFormatFunctions = null;

            return myDataTable;
        }

        /// <summary>
        /// Same as Load(int), but it filters on the chart type column and post-processes with
        /// UserColumns.LoadByChartType.
        /// </summary>
        public DataTable LoadByChartType(int id)
        {
            easySuiteUpgradeDAO_Handler myEasySuiteDAODataHandler = new easySuiteUpgradeDAO_Handler();

            string mainSelectScript_SQL = getMainSelectScript();
            mainSelectScript_SQL = mainSelectScript_SQL + myEasySuiteDAODataHandler.SQLSCRIPT_WHERE + FIELD_COLUMNCHARTTYPEID + " = " + id;
            mainSelectScript_SQL = mainSelectScript_SQL + " ORDER BY " + FIELD_COLUMNID;
            DataTable myDataTable = myEasySuiteDAODataHandler.GetSystemDataTable(mainSelectScript_SQL, TABLE_NAME);
            UserColumns myUserColumns = new UserColumns();
            myDataTable = myUserColumns.LoadByChartType(myDataTable, id);

            myDataTable.TableName = TABLE_NAME;
            currentDataTable = myDataTable;

            myUserColumns = null;
            myEasySuiteDAODataHandler = null;

            return myDataTable;
        }

        /// <summary>
        /// Applies the same chart type filter but skips UserColumns and ORDER BY entirely. The
        /// caller gets the handler's rows as returned, with no guaranteed order.
        /// </summary>
        public DataTable LoadDefault(int id)
        {
            easySuiteUpgradeDAO_Handler myEasySuiteDAODataHandler = new easySuiteUpgradeDAO_Handler();

            string mainSelectScript_SQL = getMainSelectScript();
            mainSelectScript_SQL = mainSelectScript_SQL + myEasySuiteDAODataHandler.SQLSCRIPT_WHERE + FIELD_COLUMNCHARTTYPEID + " = " + id;
            DataTable myDataTable = myEasySuiteDAODataHandler.GetSystemDataTable(mainSelectScript_SQL, TABLE_NAME);
            myDataTable.TableName = TABLE_NAME;
            currentDataTable = myDataTable;
            myEasySuiteDAODataHandler = null;

            return myDataTable;
        }

        /// <summary>
        /// Builds the shared SELECT text: the column fields, CHARTTYPE.CHARTTYPENAME, and a literal
        /// false as COLUMNISDELETED. The source is COLUMN aliased C, inner-joined to CHARTTYPE on
        /// C.COLUMNCHARTTYPEID = CHARTTYPE.CHARTTYPEID. Because of the inner join, a column whose
        /// chart type id has no CHARTTYPE row is never returned. The text ends in ")) " so callers
        /// can append a WHERE or ORDER BY clause.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler myEasySuiteDAODataHandler = new easySuiteUpgradeDAO_Handler();

            string mainSelectScript_SQL =
                myEasySuiteDAODataHandler.SQLSCRIPT_SELECT
                + FIELD_COLUMNID + myEasySuiteDAODataHandler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_COLUMNCHARTTYPEID + myEasySuiteDAODataHandler.SQLSCRIPT_FIELDDELIMITER
                + CHARTTYPE_TABLE_NAME + myEasySuiteDAODataHandler.SQLSCRIPT_TABLEDELIMITER + FIELD_CHARTTYPENAME + myEasySuiteDAODataHandler.SQLSCRIPT_AS + FIELD_CHARTTYPENAME + myEasySuiteDAODataHandler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_COLUMNMAPPINGNAME + myEasySuiteDAODataHandler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_COLUMNNAME + myEasySuiteDAODataHandler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_COLUMNWIDTH + myEasySuiteDAODataHandler.SQLSCRIPT_FIELDDELIMITER
                + FIELD_COLUMNALIGNMENT + myEasySuiteDAODataHandler.SQLSCRIPT_FIELDDELIMITER
                + "false" + myEasySuiteDAODataHandler.SQLSCRIPT_AS + FIELD_COLUMNISDELETED + " "
                + myEasySuiteDAODataHandler.SQLSCRIPT_FROM + "(" + myEasySuiteDAODataHandler.SQLSCRIPT_LEFT_BRACKET
                + TABLE_NAME + myEasySuiteDAODataHandler.SQLSCRIPT_RIGHT_BRACKET + " C "
                + myEasySuiteDAODataHandler.SQLSCRIPT_INNERJOIN
                + CHARTTYPE_TABLE_NAME + myEasySuiteDAODataHandler.SQLSCRIPT_ON
                + "(C" + myEasySuiteDAODataHandler.SQLSCRIPT_TABLEDELIMITER + FIELD_COLUMNCHARTTYPEID
                + myEasySuiteDAODataHandler.SQLSCRIPT_EQUALS
                + CHARTTYPE_TABLE_NAME + myEasySuiteDAODataHandler.SQLSCRIPT_TABLEDELIMITER + FIELD_CHARTTYPEID
                + ")) ";

            myEasySuiteDAODataHandler = null;

            return mainSelectScript_SQL;
        }
        #endregion 

        #region Save
        /// <summary>
        /// Persists whatever currentDataTable holds, including added rows, changed fields and
        /// deleted flags. The result is UserColumns.Save's own bool.
        /// </summary>
        public bool Save()
        {
            bool isSuccess = false;

            UserColumns myUserColumns = new UserColumns();
            isSuccess = myUserColumns.Save(currentDataTable);
            myUserColumns = null;

            return isSuccess;
        }

        public bool Save(DataTable dataTable)
        {
            bool isSuccess = false;
            // The given table replaces the shared one before saving, so later calls without a
            // table keep working on it.
            currentDataTable = dataTable;
            isSuccess = Save();

            return isSuccess;
        }
        #endregion

        #region Find
        //returns the datatable row in the datatable using the name
        //if it does not exists, the result is null
        public DataRow Find(DataTable dataTable, int id)
        {
            // Each DataTable overload follows this pattern. It swaps the shared table and then
            // calls the table-less version, which may replace it again with Load() when the
            // argument is null.
            currentDataTable = dataTable;
            DataRow myDataRow = Find(id);
            return myDataRow;
        }

        public DataRow Find(int id)
        {
            DataRow myDataRow = null;

            // A null table is loaded with all columns, which replaces currentDataTable.
            if (currentDataTable == null) { currentDataTable = Load(); }
            // When the table lacks COLUMNID, the method returns null without filtering.
            if (currentDataTable.Columns.Contains(FIELD_COLUMNID) == true)
            {
                // The Convert makes the comparison numeric whatever the column's stored type. With
                // id 12 the filter is "Convert(COLUMNID, 'System.Int32') = 12".
                DataRow[] myDataRows = currentDataTable.Select("Convert(" + FIELD_COLUMNID + ", 'System.Int32') = " + id);
                if (myDataRows.Length > 0)
                {
                    // When several rows match, only the first in Select order is returned. Rows
                    // flagged as deleted are still found.
                    myDataRow = myDataRows[0];
                }
            }
            return myDataRow;
        }

        public DataRow Find(DataTable dataTable, string name)
        {
            currentDataTable = dataTable;
            DataRow myDataRow = Find(name);
            return myDataRow;
        }

        /// <summary>
        /// Looks up by COLUMNMAPPINGNAME, and a null name is searched as an empty string.
        /// </summary>
        public DataRow Find(string name)
        {
            DataRow myDataRow = null;

            // A null table is filled with all rows here, just as in Find(int).
            if (currentDataTable == null) { currentDataTable = Load(); }
            if (currentDataTable.Columns.Contains(FIELD_COLUMNMAPPINGNAME) == true)
            {
                // Single quotes in the name are doubled so it stays one filter literal.
                DataRow[] myDataRows = currentDataTable.Select(FIELD_COLUMNMAPPINGNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");
                if (myDataRows.Length > 0)
                {
                    myDataRow = myDataRows[0];
                }
            }
            return myDataRow;
        }

        public DataRow Find(DataTable dataTable, int charttypeid, string name)
        {
            currentDataTable = dataTable;
            DataRow myDataRow = Find(charttypeid, name);
            return myDataRow;
        }

        public DataRow Find(int charttypeid, string name)
        {
            DataRow myDataRow = null;

            // When the table is null, all columns are loaded. The chart type filter below is then
            // applied to that loaded set.
            if (currentDataTable == null) { currentDataTable = Load(); }
            // Both columns must exist, or the result is null.
            if (currentDataTable.Columns.Contains(FIELD_COLUMNCHARTTYPEID) == true && currentDataTable.Columns.Contains(FIELD_COLUMNMAPPINGNAME) == true)
            {
                // With chart type 3 and name Sales'Q1, the filter is "Convert(COLUMNCHARTTYPEID,
                // 'System.Int32') = 3 and COLUMNMAPPINGNAME = 'Sales''Q1'".
                DataRow[] myDataRows = currentDataTable.Select("Convert(" + FIELD_COLUMNCHARTTYPEID + ", 'System.Int32') = " + charttypeid + " and " + FIELD_COLUMNMAPPINGNAME + " = '" + (name ?? string.Empty).Replace("'", "''") + "'");
                if (myDataRows.Length > 0)
                {
                    myDataRow = myDataRows[0];
                }
            }
            return myDataRow;
        }
        #endregion

        #region Add
        //adds a row with the following conditions
        //returns true if successfully added, else returns false
        public bool Add(DataTable dataTable, int charttypeid, string mappingname, string name, int width, string alignment)
        {
            bool isSuccess = false;
            currentDataTable = dataTable;
            isSuccess = Add(charttypeid, mappingname, name, width, alignment);
            return isSuccess;
        }

        /// <summary>
        /// Adds a row only to the in-memory table, so Save must be called to persist it. When
        /// currentDataTable is null this returns false and does not load anything.
        /// </summary>
        public bool Add(int charttypeid, string mappingname, string name, int width, string alignment)
        {
            bool isSuccess = false;

            if (currentDataTable != null)
            {
                DataRow newDataRow = currentDataTable.NewRow();

                // Each field is set only when the table has that column, so a table missing some
                // columns still accepts the row with the rest left empty.
                if (currentDataTable.Columns.Contains(FIELD_COLUMNID))
                {
                    // The id comes from the rows already present, including unsaved ones added
                    // earlier in the same table.
                    newDataRow[FIELD_COLUMNID] = GetNextID(currentDataTable);
                }

                if (currentDataTable.Columns.Contains(FIELD_COLUMNCHARTTYPEID))
                {
                    newDataRow[FIELD_COLUMNCHARTTYPEID] = charttypeid;
                }

                if (currentDataTable.Columns.Contains(FIELD_COLUMNMAPPINGNAME))
                {
                    newDataRow[FIELD_COLUMNMAPPINGNAME] = mappingname;
                }

                if (currentDataTable.Columns.Contains(FIELD_COLUMNNAME))
                {
                    newDataRow[FIELD_COLUMNNAME] = name;
                }

                if (currentDataTable.Columns.Contains(FIELD_COLUMNWIDTH))
                {
                    newDataRow[FIELD_COLUMNWIDTH] = width;
                }

                if (currentDataTable.Columns.Contains(FIELD_COLUMNALIGNMENT))
                {
                    newDataRow[FIELD_COLUMNALIGNMENT] = alignment;
                }

                if (currentDataTable.Columns.Contains(FIELD_COLUMNISDELETED))
                {
                    newDataRow[FIELD_COLUMNISDELETED] = false;
                }

                // Rows.Add can throw, for example on a unique or non-null constraint of the table.
                // Any exception here is reported as false, and the row is not added.
                try
                {
                    currentDataTable.Rows.Add(newDataRow);
                    isSuccess = true;
                }
                catch (Exception)
                {
                    isSuccess = false;
                }

            }

            return isSuccess;
        }
        #endregion

        #region Change
        //changes a row with the following conditions
        //returns true if aucessfully changed; else, false
        public bool Change(DataTable dataTable, int id, int charttypeid, string mappingname, string name, int width, string alignment)
        {
            bool isSuccess = false;
            currentDataTable = dataTable;
            isSuccess = Change(id, charttypeid, mappingname, name, width, alignment);
            return isSuccess;
        }

        /// <summary>
        /// Finds the row by id and writes each field through the handler in a fixed order. The
        /// chain stops at the first SetField that returns false, and fields written before that
        /// stay changed. COLUMNISDELETED is left as it is, so this does not undo a Remove.
        /// </summary>
        public bool Change(int id, int charttypeid, string mappingname, string name, int width, string alignment)
        {
            bool isSuccess = false;

            DataRow editedRow = Find(id);
            if (editedRow != null)
            {
                easySuiteUpgradeDAO_Handler myEasySuiteDAODataHandler = new easySuiteUpgradeDAO_Handler();

                // The id is written back unchanged as the first step, so a failure here leaves
                // every other field untouched.
                isSuccess = myEasySuiteDAODataHandler.SetField(currentDataTable, editedRow, FIELD_COLUMNID, id);
                if (isSuccess == true) { isSuccess = myEasySuiteDAODataHandler.SetField(currentDataTable, editedRow, FIELD_COLUMNCHARTTYPEID, charttypeid); }
                if (isSuccess == true) { isSuccess = myEasySuiteDAODataHandler.SetField(currentDataTable, editedRow, FIELD_COLUMNMAPPINGNAME, mappingname); }
                if (isSuccess == true) { isSuccess = myEasySuiteDAODataHandler.SetField(currentDataTable, editedRow, FIELD_COLUMNNAME, name); }
                if (isSuccess == true) { isSuccess = myEasySuiteDAODataHandler.SetField(currentDataTable, editedRow, FIELD_COLUMNWIDTH, width); }
                if (isSuccess == true) { isSuccess = myEasySuiteDAODataHandler.SetField(currentDataTable, editedRow, FIELD_COLUMNALIGNMENT, alignment); }

                myEasySuiteDAODataHandler = null;
            }

            return isSuccess;
        }
        #endregion

        #region Remove
        //removes a row in the datatable
        //if the row exists, the return boolean result is true; else, it is false
        public bool Remove(DataTable dataTable, int id)
        {
            bool isSuccess = false;
            currentDataTable = dataTable;
            isSuccess = Remove(id);
            return isSuccess;
        }

        /// <summary>
        /// A soft delete: the row stays in the table with COLUMNISDELETED set to true. The result
        /// is false when no row has that id.
        /// </summary>
        public bool Remove(int id)
        {
            bool isSuccess = false;

            DataRow editedRow = Find(id);
            if (editedRow != null)
            {
                easySuiteUpgradeDAO_Handler myEasySuiteDAODataHandler = new easySuiteUpgradeDAO_Handler();
                isSuccess = myEasySuiteDAODataHandler.SetField(currentDataTable, editedRow, FIELD_COLUMNISDELETED, true);
                myEasySuiteDAODataHandler = null;
            }

            return isSuccess;
        }

        //removes a row in the datatable
        //if the row exists, the return boolean result is true; else, it is false
        public bool Remove(DataTable dataTable, string name)
        {
            bool isSuccess = false;
            currentDataTable = dataTable;
            isSuccess = Remove(name);
            return isSuccess;
        }

        /// <summary>
        /// Finds the row by COLUMNMAPPINGNAME, so when names repeat only the first match is
        /// flagged.
        /// </summary>
        public bool Remove(string name)
        {
            bool isSuccess = false;

            DataRow editedRow = Find(name);
            if (editedRow != null)
            {
                easySuiteUpgradeDAO_Handler myEasySuiteDAODataHandler = new easySuiteUpgradeDAO_Handler();
                isSuccess = myEasySuiteDAODataHandler.SetField(currentDataTable, editedRow, FIELD_COLUMNISDELETED, true);
                myEasySuiteDAODataHandler = null;
            }

            return isSuccess;
        }

        /// <summary>
        /// The parameter shadows the field, so the id is computed over the table passed in. Each
        /// COLUMNID is parsed from its string form, so every row, including ones flagged as
        /// deleted, needs a numeric id or Convert.ToInt32 throws.
        /// </summary>
        public int GetNextID(DataTable currentDataTable)
        {
            int lastID = 0;
            foreach (DataRow row in currentDataTable.Rows)
            {
                lastID = Math.Max(lastID, Convert.ToInt32(row[FIELD_COLUMNID].ToString()));
            }
            // Ids are raised to at least 500001. An empty table gives 0, then 500000, then 500001.
            // A highest id of 42 gives 500043. A highest id of 500010 is left as it is and gives
            // 500011.
            if (lastID < 500000)
            {
                lastID = lastID + 500000;
            }
            int nextID = lastID + 1;
            return nextID;
        }
        #endregion

    }
}
