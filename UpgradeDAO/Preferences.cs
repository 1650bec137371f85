/*
 * Reads, looks up and edits rows of the PREFERENCE table, where each row holds a key id, module
 * id, key name and key value. The Load methods build a SELECT from the DAO's script fragments and
 * the four column names, run it, and cache the result in currentDataTable. Find, Add, Change and
 * Remove then work on that in-memory table, and most of them load it first when it is still null.
 * Every overload that takes a DataTable replaces the cached table before delegating, so the table
 * passed last is the one later calls use. Edits stay in memory until Save hands currentDataTable
 * to UserPreferences.
 */
using System;
using System.Data;
using easySuiteUpgradeDAO = QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Preferences
    {
        // Global Variables
        private const string MODULENAME = "Preferences.cs";

        // Table Name
        public readonly string TABLE_NAME = "PREFERENCE";
        public readonly string PLURAL_TABLE_NAME = "PREFERENCES";

        /// <summary>
        /// These names serve as SQL column names, DataTable column names and filter terms alike, so
        /// they must match the database columns exactly.
        /// </summary>
        public readonly string FIELD_KEYID = "KEYID";
        public readonly string FIELD_MODULEID = "MODULEID";
        public readonly string FIELD_KEYNAME = "KEYNAME";
        public readonly string FIELD_KEYVALUE = "KEYVALUE";

        /// <summary>
        /// Shared state of the instance: every Load and every DataTable overload sets it, and Find,
        /// Add, Change, Remove and Save read it. It is null until one of those sets it.
        /// </summary>
        public DataTable currentDataTable;

        public Preferences()
        {
        }

        #region "Load" functions
        public DataTable Load()
        {
            easySuiteUpgradeDAO dao = new easySuiteUpgradeDAO();
            string sqlText = getMainSelectScript();
            // Runs the unfiltered select, so every preference row is returned and cached.
            DataTable newDataTable = dao.GetUserDataTable(sqlText, TABLE_NAME);
            newDataTable.TableName = TABLE_NAME;

            dao = null;
            currentDataTable = newDataTable;
            return newDataTable;
        }

        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO dao = new easySuiteUpgradeDAO();
            string sqlText = getMainSelectScript();
            // The id is appended unquoted after the DAO's WHERE fragment, so id 12 ends the script
            // with KEYID = 12.
            sqlText = sqlText + dao.SQLSCRIPT_WHERE + FIELD_KEYID + " = " + id;
            DataTable newDataTable = dao.GetUserDataTable(sqlText, TABLE_NAME);

            dao = null;
            currentDataTable = newDataTable;
            return newDataTable;
        }

        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO dao = new easySuiteUpgradeDAO();
            string sqlText = getMainSelectScript();
            // The name is quoted, and EscapeQuotes doubles any single quote inside it, so it's
            // becomes 'it''s'.
            sqlText = sqlText + dao.SQLSCRIPT_WHERE + FIELD_KEYNAME + " = '" + EscapeQuotes(name) + "'";
            DataTable newDataTable = dao.GetUserDataTable(sqlText, TABLE_NAME);

            dao = null;
            currentDataTable = newDataTable;
            return newDataTable;
        }

        public DataTable LoadByModule(int moduleid)
        {
            easySuiteUpgradeDAO dao = new easySuiteUpgradeDAO();
            string sqlText = getMainSelectScript();
            // The module id is appended unquoted, in the same way as KEYID in Load(int).
            sqlText = sqlText + dao.SQLSCRIPT_WHERE + FIELD_MODULEID + " = " + moduleid;
            DataTable newDataTable = dao.GetUserDataTable(sqlText, TABLE_NAME);

            dao = null;
            currentDataTable = newDataTable;
            return newDataTable;
        }

        /// <summary>
        /// Selects KEYID, MODULEID, KEYNAME and KEYVALUE from PREFERENCE. The script ends in a
        /// space so callers can append the WHERE fragment straight after it.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO dao = new easySuiteUpgradeDAO();
            string sqlText = dao.SQLSCRIPT_SELECT +
                FIELD_KEYID + dao.SQLSCRIPT_FIELDDELIMITER +
                FIELD_MODULEID + dao.SQLSCRIPT_FIELDDELIMITER +
                FIELD_KEYNAME + dao.SQLSCRIPT_FIELDDELIMITER +
                FIELD_KEYVALUE + " " +
                dao.SQLSCRIPT_FROM + TABLE_NAME + " ";
            dao = null;
            return sqlText;
        }

        private static string EscapeQuotes(string value)
        {
            // Doubles single quotes for both SQL and DataTable filter literals. Null passes
            // through as null, and concatenating it into a filter gives an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion


        #region "Lookup" / Find Functions

        public DataRow Find(DataTable dataTable, int id)
        {
            // The given table replaces the cache and stays cached after the search.
            currentDataTable = dataTable;
            DataRow row = Find(id);
            return row;
        }

        public DataRow Find(int id)
        {
            DataRow row = null;
            // Loads every preference lazily when nothing is cached.
            if (currentDataTable == null)
            { currentDataTable = Load(); }

            DataColumnCollection dataColumns = currentDataTable.Columns;
            // A table without a KEYID column gives null rather than an exception.
            if (dataColumns.Contains(FIELD_KEYID))
            {
                // Converting to Int32 makes the comparison numeric whatever the column type is; id
                // 7 gives Convert(KEYID, 'System.Int32') = 7. Only the first matching row is
                // returned.
                string filterString = "Convert(" + FIELD_KEYID + ", 'System.Int32') = " + id;
                DataRow[] rows = currentDataTable.Select(filterString);
                if (rows.Length > 0)
                { row = rows[0]; }
            }

            return row;
        }

        public DataRow Find(DataTable dataTable, string name)
        {
            currentDataTable = dataTable;
            DataRow row = Find(name);
            return row;
        }

        public DataRow Find(string name)
        {
            DataRow row = null;
            if (currentDataTable == null)
            { currentDataTable = Load(); }

            DataColumnCollection dataColumns = currentDataTable.Columns;
            if (dataColumns.Contains(FIELD_KEYNAME))
            {
                // Matches on the name alone, so when several modules use the same key name, only
                // the first such row is returned.
                string filterString = FIELD_KEYNAME + " = '" + EscapeQuotes(name) + "'";
                DataRow[] rows = currentDataTable.Select(filterString);
                if (rows.Length > 0)
                { row = rows[0]; }
            }

            return row;
        }

        public DataRow[] FindByModuleID(DataTable dataTable, int moduleid)
        {
            currentDataTable = dataTable;
            DataRow[] rows = FindByModuleID(moduleid);
            return rows;
        }

        public DataRow[] FindByModuleID(int moduleid)
        {
            // With nothing cached, only this module's rows are loaded and cached, so later lookups
            // on this instance search just those rows until currentDataTable is replaced.
            if (currentDataTable == null)
            { currentDataTable = LoadByModule(moduleid); }

            // Stays null, not an empty array, when the table lacks MODULEID. Callers must
            // therefore handle both null and an empty result.
            DataRow[] rows = null;

            if (currentDataTable != null)
            {
                DataColumnCollection dataColumns = currentDataTable.Columns;
                if (dataColumns.Contains(FIELD_MODULEID))
                {
                    string filterString = "Convert(" + FIELD_MODULEID + ", 'System.Int32') = " + moduleid;
                    rows = currentDataTable.Select(filterString);
                }
            }
            return rows;
        }

        public DataRow FindByModuleID(DataTable dataTable, int moduleid, string keyname)
        {
            currentDataTable = dataTable;
            DataRow row = FindByModuleID(moduleid, keyname);
            return row;
        }

        public DataRow FindByModuleID(int moduleid, string keyname)
        {
            DataRow row = null;
            if (currentDataTable == null)
            { currentDataTable = LoadByModule(moduleid); }
            if (currentDataTable != null)
            {
                DataColumnCollection dataColumns = currentDataTable.Columns;
                if (dataColumns.Contains(FIELD_MODULEID) && dataColumns.Contains(FIELD_KEYNAME))
                {
                    // Both conditions must hold; module 3 with key name Width gives
                    // Convert(MODULEID, 'System.Int32') = 3 And KEYNAME= 'Width'.
                    string filterString = "Convert(" + FIELD_MODULEID + ", 'System.Int32') = " + moduleid +
                        " And " + FIELD_KEYNAME + "= '" + EscapeQuotes(keyname) + "'";
                    DataRow[] rows = currentDataTable.Select(filterString);
                    if (rows.Length > 0)
                    { row = rows[0]; }
                }
            }

            return row;
        }
        #endregion

        #region "Save" functions
        public bool Save()
        {
            bool saveSuccessful = false;
            UserPreferences userpref = new UserPreferences();
            // The result is whatever UserPreferences.Save returns for the cached table, which is
            // passed even when it is null.
            saveSuccessful = userpref.Save(this.currentDataTable);
            userpref = null;
            return saveSuccessful;
        }

        public bool Save(DataTable dataTable)
        {
            bool saveSuccessful = false;
            currentDataTable = dataTable;
            saveSuccessful = Save();
            return saveSuccessful;
        }
        #endregion

        #region "Add functions"
        public bool Add(DataTable dataTable, int moduleid, string keyname, string keyvalue)
        {
            bool addSuccessful = false;
            currentDataTable = dataTable;
            addSuccessful = Add(moduleid, keyname, keyvalue);
            return addSuccessful;
        }

        public bool Add(int moduleid, string keyname, string keyvalue)
        {
            bool addSuccessful = false;
            // Without a cached table nothing is loaded, and the method returns false.
            if (currentDataTable != null)
            {
                DataRow newRow = currentDataTable.NewRow();
                if (currentDataTable.Columns.Contains(FIELD_KEYID))
                { newRow[FIELD_KEYID] = System.Math.Max(GetNextID(currentDataTable), GetNextID(new easySuiteUpgradeDAO().GetUserDataTable(getMainSelectScript(), TABLE_NAME))); }
                if (currentDataTable.Columns.Contains(FIELD_MODULEID))
                { newRow[FIELD_MODULEID] = moduleid; }
                if (currentDataTable.Columns.Contains(FIELD_KEYNAME))
                { newRow[FIELD_KEYNAME] = keyname; }
                if (currentDataTable.Columns.Contains(FIELD_KEYVALUE))
                { newRow[FIELD_KEYVALUE] = keyvalue; }
                try
                {
                    // If Rows.Add throws, the exception becomes a false result and the row is left
                    // out of the table.
                    currentDataTable.Rows.Add(newRow);
                    addSuccessful = true;
                }
                catch (Exception)
                { addSuccessful = false; }
            }
            return addSuccessful;
        }
        #endregion

        #region "Change functions"
        public bool Change(DataTable dataTable, int keyid, int moduleid, string keyname, string keyvalue)
        {
            bool changeSuccessful = false;
            currentDataTable = dataTable;
            changeSuccessful = Change(keyid, moduleid, keyname, keyvalue);
            return changeSuccessful;
        }

        public bool Change(int keyid, int moduleid, string keyname, string keyvalue)
        {
            bool changeSuccessful = false;
            // Find may load the full table when none is cached. An unknown keyid returns false
            // without changing anything.
            DataRow row = Find(keyid);

            if (row != null)
            {
                easySuiteUpgradeDAO dao = new easySuiteUpgradeDAO();

                // Fields are written in order, and the chain stops at the first SetField that
                // returns false, so earlier fields may already have changed when false comes back.
                changeSuccessful = dao.SetField(currentDataTable, row, FIELD_KEYID, keyid);

                if (changeSuccessful)
                { changeSuccessful = dao.SetField(currentDataTable, row, FIELD_MODULEID, moduleid); }

                if (changeSuccessful)
                { changeSuccessful = dao.SetField(currentDataTable, row, FIELD_KEYNAME, keyname); }

                if (changeSuccessful)
                { changeSuccessful = dao.SetField(currentDataTable, row, FIELD_KEYVALUE, keyvalue); }

                dao = null;
            }

            return changeSuccessful;
        }
        #endregion

        #region "Remove functions"
        public bool Remove(DataTable dataTable, int keyid)
        {
            bool removeSuccessful = false;
            currentDataTable = dataTable;
            removeSuccessful = Remove(keyid);
            return removeSuccessful;
        }

        /// <summary>
        /// Delete only marks the row; it is removed from the database when the table is saved. The
        /// result tells whether a row was found.
        /// </summary>
        public bool Remove(int keyid)
        {
            bool removeSuccessful = false;
            DataRow dataRow = Find(keyid);
            if (dataRow != null)
            { dataRow.Delete(); removeSuccessful = true; }
            return removeSuccessful;
        }

        public bool Remove(DataTable dataTable, string keyname)
        {
            bool removeSuccessful = false;
            currentDataTable = dataTable;
            removeSuccessful = Remove(keyname);
            return removeSuccessful;
        }

        public bool Remove(string keyname)
        {
            bool removeSuccessful = false;
            // Matches on the key name alone, so the first row with that name is marked whatever
            // its module is.
            DataRow dataRow = Find(keyname);
            if (dataRow != null)
            { dataRow.Delete(); removeSuccessful = true; }
            return removeSuccessful;
        }

        public bool Remove(DataTable dataTable, int moduleid, string keyname)
        {
            bool removeSuccessful = false;
            currentDataTable = dataTable;
            removeSuccessful = Remove(moduleid, keyname);
            return removeSuccessful;
        }

        public bool Remove(int moduleid, string keyname)
        {
            bool removeSuccessful = false;
            // When nothing is cached, this loads only the given module's rows, as FindByModuleID
            // does.
            DataRow dataRow = FindByModuleID(moduleid, keyname);
            if (dataRow != null)
            { dataRow.Delete(); removeSuccessful = true; }
            return removeSuccessful;
        }
        #endregion

        /// <summary>
        /// One more than the highest KEYID; for ids 3, 7 and 5 it returns 8, and for an empty table
        /// 1. Deleted rows still count, through their original values.
        /// </summary>
        public int GetNextID(DataTable currentDataTable)
        {
            int theHighestID = 0;
            // The parameter hides the field of the same name, so only the passed table is read. A
            // null KEYID turns into empty text, which Convert.ToInt32 rejects with a
            // FormatException.
            foreach (DataRow dr in currentDataTable.Rows)
            { theHighestID = System.Math.Max(theHighestID, Convert.ToInt32(easySuiteUpgradeDAO.CopyOriginalIfDeleted(dr)[FIELD_KEYID].ToString())); }
            int retVal = theHighestID + 1;
            return retVal;
        }
    }
}
