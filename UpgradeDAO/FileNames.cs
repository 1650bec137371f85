using System;
using System.Data;

namespace QuanoLix.easySuite.UpgradeDAO {
    /// <summary>
    /// Data access for the FILENAME settings. Load and Find work on currentDataTable, and the
    /// overloads that take a DataTable replace it first.
    /// </summary>
    public class FileNames {

        /// <summary>
        /// Shared state for Find. If it is null, Find loads all filenames.
        /// </summary>
        public DataTable currentDataTable;

        // Name Parts

        public readonly string TABLE_NAME = "FILENAME";

        public readonly string PLURAL_TABLE_NAME = "FILENAMES";

        public readonly string FIELD_FILENAMEID = "FILENAMEID";

        public readonly string FIELD_FILENAMENAME = "NAME";

        public readonly string FIELD_FILENAMEVALUE = "VALUE";

        public FileNames() {}

        /// <summary>
        /// This method loads all filenames from the Access database
        /// </summary>
        /// <returns>a DataTable of data corresponding to the FILENAME table</returns>
        public DataTable Load() {
            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();

            // build a select statement
            string SQLSCRIPT = myHandler.SQLSCRIPT_SELECT + FIELD_FILENAMEID + myHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMENAME + myHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMEVALUE +
                " " + myHandler.SQLSCRIPT_FROM + TABLE_NAME;

            // Reads through GetSystemDataTable, unlike the favourite threads, which are read
            // through GetUserDataTable.
            DataTable myDataTable = myHandler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);
            myDataTable.TableName = TABLE_NAME;

            // set our class-level variable to this DataTable
            currentDataTable = myDataTable;

            // call AcceptChanges because otherwise, when you do currentDataTable.Rows.Add(myNewRow) in Add(); 
            // you get "Row has been removed from table and does not have any data exception.
            currentDataTable.AcceptChanges();

            myHandler = null;
            return myDataTable;
        }
        /// <summary>
        /// This method loads a specific FILENAME record by the id, for testing purposes
        /// </summary>
        /// <param name="id">the selected FILENAME (as determined by the id)</param>
        /// <returns>a DataTable of 1 record corresponding to the FILENAME table</returns>
        public DataTable Load(int id) {
            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();  
            // The id is an int, so only digits reach the SQL text.
            string SQLSCRIPT = myHandler.SQLSCRIPT_SELECT + FIELD_FILENAMEID + myHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMENAME + myHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMEVALUE +
                " " + myHandler.SQLSCRIPT_FROM + TABLE_NAME + " " +
                myHandler.SQLSCRIPT_WHERE + FIELD_FILENAMEID + " = " + id;
            // Unlike Load(), this path does not reset TableName after loading.
            DataTable myDataTable = myHandler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);

            // set our class-level variable to this DataTable
            currentDataTable = myDataTable;

            // Marks the loaded rows as unchanged, for the same reason as in Load().
            currentDataTable.AcceptChanges();

            myHandler = null;
            return myDataTable;
        }
        //
        /// <summary>
        /// This method loads a specific FILENAME record by the name, for testing purposes
        /// </summary>
        /// <param name="name">the selected FILENAME (as determined by the name)</param>
        /// <returns>a DataTable of 1 record corresponding to the FILENAME table</returns>
        public DataTable Load(string name) {
            easySuiteUpgradeDAO_Handler myHandler = new easySuiteUpgradeDAO_Handler();

            // A null name is treated as empty, and single quotes are doubled so the name stays one
            // SQL string literal. For example, it's becomes 'it''s'.
            string SQLSCRIPT = myHandler.SQLSCRIPT_SELECT + FIELD_FILENAMEID + myHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMENAME + myHandler.SQLSCRIPT_FIELDDELIMITER + FIELD_FILENAMEVALUE +
                " " + myHandler.SQLSCRIPT_FROM + TABLE_NAME + " " +
                myHandler.SQLSCRIPT_WHERE + FIELD_FILENAMENAME + " = '" + (name ?? "").Replace("'", "''") + "'";
            DataTable myDataTable = myHandler.GetSystemDataTable(SQLSCRIPT, TABLE_NAME);

            // set our class-level variable to this DataTable
            currentDataTable = myDataTable;

            currentDataTable.AcceptChanges();

            myHandler = null;
            return myDataTable;
        }
        //
        /// <summary>
        /// This method finds a DataRow in filenames, specifying DataTable and ID
        /// IMPORTANT NOTE: It is assumed ID is unique across ALL filenames.
        /// </summary>
        /// <param name="dataTable">the FILENAME table to be searched</param>
        /// <param name="id">the unique identifier of FILENAME</param>
        /// <returns>the found row</returns>
        public DataRow Find(DataTable dataTable, int id) {
            currentDataTable = dataTable;
            DataRow myRow = this.Find(id);

            return myRow;
        }
        //
        public DataRow Find(int id) {
            DataRow myRow = null;

            // if the table isn't filled yet, call Load
            if (this.currentDataTable == null) {
                // A lazy load fetches all filenames, so later lookups can use the same table.
                this.currentDataTable = Load();
            }

            // then it should be filled
            // if it is, then search the datatable for the requested record
            // NOTE: It is assumed ID is unique across ALL filenames.
            //       (avoid a for each and just take the first match...)
            if (this.currentDataTable.Columns.Contains(FIELD_FILENAMEID)) {
                DataRow[] myRows = currentDataTable.Select(
                    "Convert(" + FIELD_FILENAMEID + ", 'System.Int32') = " + id);

                // Returns null when no row matches or when the FILENAMEID column is missing.
                if (myRows.Length > 0){
                    myRow = myRows[0];
                }
            }

            return myRow;
        }
        //
        /// <summary>
        /// This method finds a DataRow in filenames, specifying DataTable and Name
        /// IMPORTANT NOTE: It is assumed Name is unique across ALL filenames.
        /// </summary>
        /// <param name="dataTable">the FILENAME table to be searched</param>
        /// <param name="name">the unique identifier of FILENAME</param>
        /// <returns>the found row</returns>
        public DataRow Find(DataTable dataTable, string name) {
            currentDataTable = dataTable;
            DataRow myRow = this.Find(name);

            return myRow;
        }
        //
        public DataRow Find(string name) {
            DataRow myRow = null;

            // if the table isn't filled yet, call Load
            if (this.currentDataTable == null) {
                // A lazy load fetches all filenames.
                this.currentDataTable = Load();
            }

            // then it should be filled
            // if it is, then search the datatable for the requested record
            if (this.currentDataTable.Columns.Contains(FIELD_FILENAMENAME)) {

                // NOTE: It is assumed Name is unique across ALL filenames.
                //       (avoid a for each and just take the first match...)
                DataRow[] myRows = currentDataTable.Select(
                FIELD_FILENAMENAME + " = '" + (name ?? "").Replace("'", "''") + "'");

                // DataTable.Select compares the name using the table's CaseSensitive setting. Null
                // is returned when nothing matches.
                if (myRows.Length > 0) {
                    myRow = myRows[0];
                }
            }

            return myRow;
        }
    }
}
