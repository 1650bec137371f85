#region NameSpaces
using System;
using System.Data;

using QuanoLix.easySuite.Controllers.CommonFunctions;
using QuanoLix.easySuite.Controllers.IOFunctions;
using QuanoLix.easySuite.Controllers.DALController;
#endregion

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// Objects created from this class are meant to be used as an abstractized way of handling Brands.
    /// </summary>
    public class Brands
    {
        #region Variables
        /// <summary>
        /// Gets and Sets the Brands DataTable.
        /// </summary>
        public DataTable currentDataTable;

        /// <summary>
        /// The Table Name for Brands. This is a Readonly variable.
        /// </summary>
        public readonly string TABLE_NAME = "BRAND";

        /// <summary>
        /// The plural version of the table name. This is a Readonly variable.
        /// </summary>
        public readonly string PLURAL_TABLE_NAME = "BRANDS";

        /// <summary>
        /// The Table Name for the Manufacturer Table. This is a Readonly variable.
        /// </summary>
        public readonly string MANUFACTURER_TABLE_NAME = "MANUFACTURER";

        /// <summary>
        /// The Table Name for the Category Item Table. This is a Readonly variable.
        /// </summary>
        public readonly string CATEGORYITEM_TABLE_NAME = "CATEGORYITEM";

        /// <summary>
        /// The Table Name for the Item Type Category Item Table. This is a Readonly variable.
        /// </summary>
        public readonly string TYPE_TABLE_NAME = "TYPE_CATEGORYITEM";

        /// <summary>
        /// The Table Name for the Item Weight Category Item Table. This is a Readonly variable.
        /// </summary>
        public readonly string WEIGHT_TABLE_NAME = "WEIGHT_CATEGORYITEM";

        /// <summary>
        /// The Table Name for the Item Spool Category Item Table. This is a Readonly variable.
        /// </summary>
        public readonly string SPOOL_TABLE_NAME = "SPOOL_CATEGORYITEM";


        /// <summary>
        /// The Brands ID Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDID = "BRANDID";

        /// <summary>
        /// The Brands Manufacturer ID Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDMANUFACTURERID = "BRANDMANUFACTURERID";

        /// <summary>
        /// The Brands Manufacturer Name Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDMANUFACTURERNAME = "BRANDMANUFACTURERNAME";

        /// <summary>
        /// The Brands Name Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDNAME = "BRANDNAME";

        /// <summary>
        /// The Brands Display Name Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDDISPLAYNAME = "BRANDDISPLAYNAME";

        /// <summary>
        /// The Brands Item Type ID Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDTYPEID = "BRANDTYPEID";

        /// <summary>
        /// The Brands Item Type Name Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_TYPENAME = "TYPENAME";

        /// <summary>
        /// The Brands Item Weight ID Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDWEIGHTID = "BRANDWEIGHTID";

        /// <summary>
        /// The Brands Item Weight Name Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_WEIGHTNAME = "WEIGHTNAME";

        /// <summary>
        /// The Brands Item Spool ID Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDSPOOLID = "BRANDSPOOLID";

        /// <summary>
        /// The Brands Item Spool Name Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_SPOOLNAME = "SPOOLNAME";

        /// <summary>
        /// The Brands Description Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDDESCRIPTION = "BRANDDESCRIPTION";

        /// <summary>
        /// The Brands IsIncluded Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDISINCLUDED = "BRANDISINCLUDED";

        /// <summary>
        /// The Brands IsDeleted Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_BRANDISDELETED = "BRANDISDELETED";


        /// <summary>
        /// The Manufacturer ID Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_MANUFACTURERID = "MANUFACTURERID";

        /// <summary>
        /// The Manufacturer Name Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_MANUFACTURERNAME = "MANUFACTURERNAME";


        /// <summary>
        /// The Category Item ID Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_CATEGORYITEMID = "CATEGORYITEMID";

        /// <summary>
        /// The Category Item Name Field. This is a Readonly variable.
        /// </summary>
        public readonly string FIELD_CATEGORYITEMNAME = "CATEGORYITEMNAME";
        #endregion


        #region Constructors
        /// <summary>
        /// Constructor for QuanoLix.easySuite.UpgradeDAO.Brands.
        /// </summary>
        public Brands()
        {
        }
        #endregion



        #region Main Load Functions
        /// <summary>
        /// Function to load the main Brands table.
        /// </summary>
        /// <returns>Returns a DataTable with loaded Brands details.</returns>
        public DataTable Load()
        {
            // Each call builds its own handler and drops it on return, so no connection or script
            // state is shared between loads.
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string selectScript;
            selectScript = get_mainSelectScript();

            DataTable loadTable;
            // The joined script is used here, so a brand with no matching manufacturer, type,
            // weight or spool row is not returned.
            loadTable = handler.GetSystemDataTable(selectScript, TABLE_NAME);

            UserBrands userFunctions = new UserBrands();
            // The rows from the database are passed through UserBrands, and its result replaces
            // the table, so the name is set again after it returns.
            loadTable = userFunctions.Load(loadTable);
            loadTable.TableName = TABLE_NAME;

            loadTable.TableName = TABLE_NAME;
            // currentDataTable has to be set before SetForeignKeys, because SetForeignKeys works
            // on this field rather than on a parameter.
            currentDataTable = loadTable;

            // Foreign keys are set only after the table is stored and named;
            // LoadWithoutForeignKeys runs the same steps but leaves this out.
            SetForeignKeys();

            userFunctions = null;

            handler = null;
            return loadTable;
        }

        /// <summary>
        /// Function to load a certain record stored in the Brand table by the ID.
        /// </summary>
        /// <param name="id">The ID of the record to retrieve.</param>
        /// <returns>Returns a DataTable with loaded Brands details.</returns>
        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string selectScript;
            selectScript = get_mainSelectScript();

            // The id is an int, so it is put into the WHERE clause as digits, for example "BRANDID
            // = 12".
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_BRANDID + " = " + id;

            DataTable loadTable;
            loadTable = handler.GetSystemDataTable(selectScript, TABLE_NAME);

            UserBrands userFunctions = new UserBrands();
            loadTable = userFunctions.Load(loadTable, id);
            loadTable.TableName = TABLE_NAME;

            currentDataTable = loadTable;

            SetForeignKeys();

            userFunctions = null;

            handler = null;
            return loadTable;
        }

        /// <summary>
        /// Function to load a certain record stored in the Brands table by the Display Name.
        /// </summary>
        /// <param name="name">The Display Name for the record to retrieve.</param>
        /// <returns>Returns a DataTable with loaded Brands details.</returns>
        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

            string selectScript;
            selectScript = get_mainSelectScript();

            // The display name goes through FormatStringForSave before it is placed in quotes, so
            // it matches the form in which names are saved.
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_BRANDDISPLAYNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'";

            DataTable loadTable;
            loadTable = handler.GetSystemDataTable(selectScript, TABLE_NAME);

            UserBrands userFunctions = new UserBrands();
            loadTable = userFunctions.Load(loadTable, name);
            loadTable.TableName = TABLE_NAME;

            currentDataTable = loadTable;

            SetForeignKeys();

            userFunctions = null;

            handler = null;
            commonFormatFunctions = null;
            return loadTable;
        }

        /// <summary>
        /// Function to load Brands records by if they are included or not.
        /// </summary>
        /// <param name="isIncluded">The IsIncluded status for the records to retrieve.</param>
        /// <returns>Returns a DataTable with loaded Brands details.</returns>
        public DataTable Load(bool isIncluded)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string selectScript;
            selectScript = get_mainSelectScript();

            // bool.ToString() gives "True" or "False", so the condition reads, for example,
            // "BRANDISINCLUDED = True".
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_BRANDISINCLUDED + " = " + isIncluded.ToString();

            DataTable loadTable;
            loadTable = handler.GetSystemDataTable(selectScript, TABLE_NAME);

            UserBrands userFunctions = new UserBrands();
            loadTable = userFunctions.Load(loadTable, isIncluded);
            loadTable.TableName = TABLE_NAME;

            currentDataTable = loadTable;

            SetForeignKeys();

            userFunctions = null;

            handler = null;
            return loadTable;
        }

        /// <summary>
        /// Function to load Brands records by their categories and if they are included or not.
        /// </summary>
        /// <param name="brandTypeID">The ID for the Item Type category of the records to retrieve.</param>
        /// <param name="brandWeightID">The ID for the Item Weight category of the records to retrieve.</param>
        /// <param name="brandSpoolID">The ID for the Item Spool category of the records to retrieve.</param>
        /// <param name="isIncluded">The IsIncluded status for the records to retrieve.</param>
        /// <returns>Returns a DataTable with loaded Brands details.</returns>
        public DataTable Load(int brandTypeID, int brandWeightID, int brandSpoolID, bool isIncluded)
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string selectScript;
            selectScript = get_mainSelectScript();

            // The IsIncluded condition is always present, so each category filter can safely start
            // with AND.
            selectScript = selectScript + handler.SQLSCRIPT_WHERE + FIELD_BRANDISINCLUDED + " = " + isIncluded.ToString();

            // A category ID of zero means no filter on that category, so Load(0, 0, 0, true)
            // returns every included brand.
            if (brandTypeID != 0)
            {
                selectScript = selectScript + handler.SQLSCRIPT_AND + FIELD_BRANDTYPEID + " = " + brandTypeID;
            }

            if (brandWeightID != 0)
            {
                selectScript = selectScript + handler.SQLSCRIPT_AND + FIELD_BRANDWEIGHTID + " = " + brandWeightID;
            }

            if (brandSpoolID != 0)
            {
                selectScript = selectScript + handler.SQLSCRIPT_AND + FIELD_BRANDSPOOLID + " = " + brandSpoolID;
            }

            DataTable loadTable;
            loadTable = handler.GetSystemDataTable(selectScript, TABLE_NAME);

            UserBrands userFunctions = new UserBrands();
            loadTable = userFunctions.Load(loadTable, brandTypeID, brandWeightID, brandSpoolID, isIncluded);
            loadTable.TableName = TABLE_NAME;

            currentDataTable = loadTable;

            SetForeignKeys();

            userFunctions = null;

            handler = null;
            return loadTable;
        }

        /// <summary>
        /// Function to load the main Brands table without Foreign Keys.
        /// </summary>
        /// <returns>Returns a DataTable with loaded Brands details.</returns>
        public DataTable LoadWithoutForeignKeys()
        {
            // This matches Load() except that SetForeignKeys is not called, so the key columns get
            // no lookup setup.
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            string selectScript;
            selectScript = get_mainSelectScript();

            DataTable loadTable;
            loadTable = handler.GetSystemDataTable(selectScript, TABLE_NAME);

            UserBrands userFunctions = new UserBrands();
            loadTable = userFunctions.Load(loadTable);
            loadTable.TableName = TABLE_NAME;

            loadTable.TableName = TABLE_NAME;
            currentDataTable = loadTable;

            userFunctions = null;

            handler = null;
            return loadTable;
        }

        /// <summary>
        /// Builds the SELECT that every Load overload extends with WHERE and AND clauses, so the
        /// script has to end with the FROM part and no WHERE of its own.
        /// </summary>
        private string get_mainSelectScript()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            // Build the SQL Script
            string selectScript;
            // Manufacturer and category names come back under the BRAND* and *NAME aliases that
            // SetForeignKeys and the Find methods expect.
            selectScript =
                handler.SQLSCRIPT_SELECT +
                    FIELD_BRANDID + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDMANUFACTURERID + handler.SQLSCRIPT_FIELDDELIMITER +
                        MANUFACTURER_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER +
                            FIELD_MANUFACTURERNAME +
                        handler.SQLSCRIPT_AS + FIELD_BRANDMANUFACTURERNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDDISPLAYNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDTYPEID + handler.SQLSCRIPT_FIELDDELIMITER +
                        TYPE_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER +
                            FIELD_CATEGORYITEMNAME +
                        handler.SQLSCRIPT_AS + FIELD_TYPENAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDWEIGHTID + handler.SQLSCRIPT_FIELDDELIMITER +
                        WEIGHT_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER +
                            FIELD_CATEGORYITEMNAME +
                        handler.SQLSCRIPT_AS + FIELD_WEIGHTNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDSPOOLID + handler.SQLSCRIPT_FIELDDELIMITER +
                        SPOOL_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER +
                            FIELD_CATEGORYITEMNAME +
                        handler.SQLSCRIPT_AS + FIELD_SPOOLNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDDESCRIPTION + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDISINCLUDED + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDISDELETED + " " +
                handler.SQLSCRIPT_FROM +
                    "((((" +
                        TABLE_NAME + " " + handler.SQLSCRIPT_INNERJOIN + MANUFACTURER_TABLE_NAME + handler.SQLSCRIPT_ON + "(" + TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_BRANDMANUFACTURERID + handler.SQLSCRIPT_EQUALS + MANUFACTURER_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_MANUFACTURERID + ")) " +
                        handler.SQLSCRIPT_INNERJOIN + CATEGORYITEM_TABLE_NAME + " " + TYPE_TABLE_NAME + " " + handler.SQLSCRIPT_ON + "(" + TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_BRANDTYPEID + handler.SQLSCRIPT_EQUALS + TYPE_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_CATEGORYITEMID + ")) " +
                    handler.SQLSCRIPT_INNERJOIN + CATEGORYITEM_TABLE_NAME + " " + WEIGHT_TABLE_NAME + " " + handler.SQLSCRIPT_ON + "(" + TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_BRANDWEIGHTID + handler.SQLSCRIPT_EQUALS + WEIGHT_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_CATEGORYITEMID + ")) " +
                handler.SQLSCRIPT_INNERJOIN + CATEGORYITEM_TABLE_NAME + " " + SPOOL_TABLE_NAME + " " + handler.SQLSCRIPT_ON + "(" + TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_BRANDSPOOLID + handler.SQLSCRIPT_EQUALS + SPOOL_TABLE_NAME + handler.SQLSCRIPT_TABLEDELIMITER + FIELD_CATEGORYITEMID + ")) ";

            handler = null;
            return selectScript;
        }

        /// <summary>
        /// Returns the same column list as the main script, with empty strings in place of the
        /// joined names, and reads BRAND without any join.
        /// </summary>
        private string get_mainSelectScript_Basic()
        {
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            // Build the SQL Script
            string selectScript;
            selectScript =
                handler.SQLSCRIPT_SELECT +
                    FIELD_BRANDID + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDMANUFACTURERID + handler.SQLSCRIPT_FIELDDELIMITER +
                        "''" + handler.SQLSCRIPT_AS + FIELD_MANUFACTURERNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDDISPLAYNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDTYPEID + handler.SQLSCRIPT_FIELDDELIMITER +
                        "''" + handler.SQLSCRIPT_AS + FIELD_TYPENAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDWEIGHTID + handler.SQLSCRIPT_FIELDDELIMITER +
                        "''" + handler.SQLSCRIPT_AS + FIELD_WEIGHTNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDSPOOLID + handler.SQLSCRIPT_FIELDDELIMITER +
                        "''" + handler.SQLSCRIPT_AS + FIELD_SPOOLNAME + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDDESCRIPTION + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDISINCLUDED + handler.SQLSCRIPT_FIELDDELIMITER +
                    FIELD_BRANDISDELETED + " " +
                handler.SQLSCRIPT_FROM +
                    "(" +
                        TABLE_NAME + ") ";
            
            handler = null;
            return selectScript;
        }


        /// <summary>
        /// Function to set the Foreign Key fields.
        /// </summary>
        public void SetForeignKeys()
        {
            // All four lookups work on currentDataTable, so it must already be loaded or assigned
            // when this is called.
            easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

            // Set the Manufacturer
            handler.SetForeignKeys_Manufacturer(currentDataTable, FIELD_BRANDMANUFACTURERID, FIELD_BRANDMANUFACTURERNAME);
            // The type, weight and spool lookups each point at the same kind of category item, but
            // each pair uses its own ID and name columns.
            handler.SetForeignKeys_CategoryItem_BrandType(currentDataTable, FIELD_BRANDTYPEID, FIELD_TYPENAME);
            handler.SetForeignKeys_CategoryItem_BrandWeight(currentDataTable, FIELD_BRANDWEIGHTID, FIELD_WEIGHTNAME);
            handler.SetForeignKeys_CategoryItem_BrandSpool(currentDataTable, FIELD_BRANDSPOOLID, FIELD_SPOOLNAME);

            handler = null;
        }
        #endregion



        #region Main Save Functions  >  Datatable
        /// <summary>
        /// Function to save the the Datatable with Brands details to the database.
        /// </summary>
        public bool Save()
        {
            // The save works on whatever currentDataTable holds, including rows that Add, Change
            // or Remove marked earlier.
            bool isSaved = false;

            UserBrands userFunctions = new UserBrands();
            isSaved = userFunctions.Save(currentDataTable);

            return isSaved;
        }

        /// <summary>
        /// Function to save the the handed Datatable with Brands details to the database.
        /// </summary>
        /// <param name="dataTable">The Datatable with Brands information to save.</param>
        /// <returns>Returns a True or False value depending on if the save was successful or not.</returns>
        public bool Save(DataTable dataTable)
        {
            bool isSaved = false;

            // The handed table replaces currentDataTable, so later calls on this object work on it
            // too.
            currentDataTable = dataTable;

            isSaved = Save();

            return isSaved;
        }
        #endregion


        #region Find Functions
        /// <summary>
        /// Function to find a specific Brands record by the ID.
        /// </summary>
        /// <param name="dataTable">The DataTable to take the record from.</param>
        /// <param name="id">The ID of the record to find.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow Find(DataTable dataTable, int id)
        {
            // Each overload that takes a DataTable stores it first, so the lookup that follows
            // runs against that table.
            currentDataTable = dataTable;

            DataRow targetRow;
            targetRow = Find(id);

            return targetRow;
        }
        /// <summary>
        /// Function to find a specific Brand record by the ID.
        /// </summary>
        /// <param name="id">The ID of the record to find.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow Find(int id)
        {
            DataRow targetRow = null;

            // With no table loaded, all brands are read from the database.
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDID))
            {
                DataRow[] foundRecords;
                // Convert to System.Int32 lets the match work whether BRANDID is held as a number
                // or as text.
                foundRecords = currentDataTable.Select("Convert(" + FIELD_BRANDID + ", 'System.Int32') = " + id);

                if (foundRecords.Length > 0)
                {
                    // When several rows share an ID, only the first is returned.
                    targetRow = foundRecords[0];
                }
            }

            return targetRow;
        }

        /// <summary>
        /// Function to find a specific Brands record by the Display Name.
        /// </summary>
        /// <param name="dataTable">The DataTable to take the record from.</param>
        /// <param name="name">The Display Name of the record to find.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow Find(DataTable dataTable, string name)
        {
            currentDataTable = dataTable;

            DataRow targetRow;
            targetRow = Find(name);

            return targetRow;
        }
        /// <summary>
        /// Function to find a specific Brands record by the Display Name.
        /// </summary>
        /// <param name="name">The Display Name of the record to find.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow Find(string name)
        {
            DataRow targetRow = null;

            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

            if (currentDataTable == null)
            {
                // With no table loaded, every brand is loaded, not only the one with this name.
                currentDataTable = Load();
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDDISPLAYNAME))
            {
                DataRow[] foundRecords;
                // The first attempt uses the name formatted as it is saved.
                foundRecords = currentDataTable.Select(FIELD_BRANDDISPLAYNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'");

                if (foundRecords.Length > 0)
                {
                    targetRow = foundRecords[0];
                }
                else
                {
                    // The raw name is tried only if it has no single quote, because a quote would
                    // end the string literal in the filter expression.
                    if (name.IndexOf("'") == -1)
                    {
                        foundRecords = currentDataTable.Select(FIELD_BRANDDISPLAYNAME + " = '" + name + "'");

                        if (foundRecords.Length > 0)
                        {
                            targetRow = foundRecords[0];
                        }
                        else
                        {
                            // The last attempt matches names stored with "&" written as "&amp;".
                            foundRecords = currentDataTable.Select(FIELD_BRANDDISPLAYNAME + " = '" + name.Replace("&", "&amp;") + "'");

                            if (foundRecords.Length > 0)
                            {
                                targetRow = foundRecords[0];
                            }
                        }
                    }
                }
            }

            commonFormatFunctions = null;
            return targetRow;
        }

        /// <summary>
        /// Function to find a specific Brands record by the Display Name and if it is included.
        /// </summary>
        /// <param name="dataTable">The DataTable to take the record from.</param>
        /// <param name="name">The Display Name of the record to find.</param>
        /// <param name="isIncluded">Used to verify whether the brand is (or is not) excluded.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow Find(DataTable dataTable, string name, bool isIncluded)
        {
            currentDataTable = dataTable;

            DataRow targetRow;
            targetRow = Find(name, isIncluded);

            return targetRow;
        }
        /// <summary>
        /// Function to find a specific Brands record by the Display Name and if it is included.
        /// </summary>
        /// <param name="name">The Display Name of the record to find.</param>
        /// <param name="isIncluded">Used to verify whether the brand is (or is not) excluded.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow Find(string name, bool isIncluded)
        {
            DataRow targetRow = null;

            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDDISPLAYNAME) && currentDataTable.Columns.Contains(FIELD_BRANDISINCLUDED))
            {
                DataRow[] foundRecords;
                // The first attempt also requires IsIncluded to match; Convert to System.Boolean
                // handles the flag whether it is held as a bool or as text.
                foundRecords = currentDataTable.Select(FIELD_BRANDDISPLAYNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "' And Convert(" + FIELD_BRANDISINCLUDED + ", 'System.Boolean') = " + isIncluded.ToString());

                if (foundRecords.Length > 0)
                {
                    targetRow = foundRecords[0];
                }
                else
                {
                    if (name.IndexOf("'") == -1)
                    {
                        foundRecords = currentDataTable.Select(FIELD_BRANDDISPLAYNAME + " = '" + name + "' And Convert(" + FIELD_BRANDISINCLUDED + ", 'System.Boolean') = " + isIncluded.ToString());

                        if (foundRecords.Length > 0)
                        {
                            targetRow = foundRecords[0];
                        }
                    }
                }
            }

            commonFormatFunctions = null;
            return targetRow;
        }

        /// <summary>
        /// Function to find a specific Brands records by if they are included or not.
        /// </summary>
        /// <param name="dataTable">The DataTable to take the record from.</param>
        /// <param name="isIncluded">Used to verify whether the brand is (or is not) excluded.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow[] Find(DataTable dataTable, bool isIncluded)
        {
            currentDataTable = dataTable;

            DataRow[] targetRows;
            targetRows = Find(isIncluded);

            return targetRows;
        }
        /// <summary>
        /// Function to find a specific Brands records by if they are included or not.
        /// </summary>
        /// <param name="isIncluded">Used to verify whether the brand is (or is not) excluded.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow[] Find(bool isIncluded)
        {
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            // The result is null rather than empty when the IsIncluded column is missing.
            string foundCriteria = "Convert(" + FIELD_BRANDISINCLUDED + ", 'System.Boolean') = " + isIncluded.ToString();

            DataRow[] foundRecords = null;
            if (currentDataTable.Columns.Contains(FIELD_BRANDISINCLUDED))
            {
                foundRecords = currentDataTable.Select(foundCriteria);
            }

            return foundRecords;
        }

        /// <summary>
        /// Function to find specific Brands records by their Item Type, Weight and Spool.
        /// </summary>
        /// <param name="dataTable">The DataTable to take the record from.</param>
        /// <param name="typeID">Used to verify the Brand Item Type.</param>
        /// <param name="weightID">Used to verify the Brand Item weight.</param>
        /// <param name="spoolID">Used to verify the Brand Item spool.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow[] Find(DataTable dataTable, int typeID, int weightID, int spoolID)
        {
            currentDataTable = dataTable;

            DataRow[] targetRows;
            targetRows = Find(typeID, weightID, spoolID);

            return targetRows;
        }
        /// <summary>
        /// Function to find specific Brands records by their Item Type, Weight and Spool.
        /// </summary>
        /// <param name="typeID">Used to verify the Brand Item Type.</param>
        /// <param name="weightID">Used to verify the Brand Item weight.</param>
        /// <param name="spoolID">Used to verify the Brand Item spool.</param>
        /// <returns>Returns the target record if it is found.</returns>
        public DataRow[] Find(int typeID, int weightID, int spoolID)
        {
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }


            // Criteria are joined with " And " as they are added; a zero ID adds nothing for that
            // category.
            string andString = " And ";
            string foundCriteria = "";

            if (typeID != 0)
            {
                foundCriteria = "Convert(" + FIELD_BRANDTYPEID + ", 'System.Int32') = " + typeID;
            }
            if (weightID != 0)
            {
                foundCriteria = foundCriteria + andString + "Convert(" + FIELD_BRANDWEIGHTID + ", 'System.Int32') = " + weightID;
            }
            if (spoolID != 0)
            {
                foundCriteria = foundCriteria + andString + "Convert(" + FIELD_BRANDSPOOLID + ", 'System.Int32') = " + spoolID;
            }

            // If typeID is zero, the text starts with " And ", which is cut off here. For example,
            // weight 3 and spool 7 give "Convert(BRANDWEIGHTID, 'System.Int32') = 3 And
            // Convert(BRANDSPOOLID, 'System.Int32') = 7".
            if (foundCriteria.StartsWith(andString))
            {
                foundCriteria = foundCriteria.Substring(andString.Length);
            }


            DataRow[] foundRecords = null;
            // When all three IDs are zero, the criteria are empty and Select returns every row;
            // when any category column is missing, the result is null.
            if (currentDataTable.Columns.Contains(FIELD_BRANDTYPEID) && currentDataTable.Columns.Contains(FIELD_BRANDWEIGHTID) && currentDataTable.Columns.Contains(FIELD_BRANDSPOOLID))
            {
                foundRecords = currentDataTable.Select(foundCriteria);
            }

            return foundRecords;
        }
        #endregion


        #region Add Functions
        /// <summary>
        /// Function to add a DataRow to the Brands DataTable.
        /// </summary>
        /// <param name="dataTable">The DataTable to add the new DataRow to.</param>
        /// <param name="manufacturerid">The Brands ManufacturerID.</param>
        /// <param name="name">The Brands Name.</param>
        /// <param name="displayname">The Brands Display Name.</param>
        /// <param name="typeid">The Brands Item Type ID.</param>
        /// <param name="weightid">The Brands Item Weight ID.</param>
        /// <param name="spoolid">The Brands Item Spool ID.</param>
        /// <param name="description">The Brands Description.</param>
        /// <param name="isincluded">Flags whether the Brands Value should be included.</param>
        /// <returns>A True or False value depending on if the new DataRow was added successfully or not.</returns>
        public bool Add(DataTable dataTable, int manufacturerid, string name, string displayname, int typeid, int weightid, int spoolid, string description, bool isincluded)
        {
            bool isAdded = false;

            currentDataTable = dataTable;

            isAdded = Add(manufacturerid, name, displayname, typeid, weightid, spoolid, description, isincluded);

            return isAdded;
        }
        /// <summary>
        /// Function to add a DataRow to the Brands DataTable.
        /// </summary>
        /// <param name="manufacturerid">The Brands ManufacturerID.</param>
        /// <param name="name">The Brands Name.</param>
        /// <param name="displayname">The Brands Display Name.</param>
        /// <param name="typeid">The Brands Item Type ID.</param>
        /// <param name="weightid">The Brands Item Weight ID.</param>
        /// <param name="spoolid">The Brands Item Spool ID.</param>
        /// <param name="description">The Brands Description.</param>
        /// <param name="isincluded">Flags whether the Brands Value should be included.</param>
        /// <returns>A True or False value depending on if the new DataRow was added successfully or not.</returns>
        public bool Add(int manufacturerid, string name, string displayname, int typeid, int weightid, int spoolid, string description, bool isincluded)
        {
            bool isAdded = false;

            if (currentDataTable == null)
            {
                // An empty object loads every brand first, so the new ID is worked out against the
                // full table.
                currentDataTable = Load();
            }

            DataRow currentRow;
            currentRow = currentDataTable.NewRow();

            // Only the columns present in the table are filled; the rest keep their defaults.
            if (currentDataTable.Columns.Contains(FIELD_BRANDID))
            {
                // The ID comes from the rows already in memory, so two objects adding to separate
                // tables can hand out the same ID.
                currentRow[FIELD_BRANDID] = GetNextID(currentDataTable);
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDMANUFACTURERID))
            {
                currentRow[FIELD_BRANDMANUFACTURERID] = manufacturerid;
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDNAME))
            {
                currentRow[FIELD_BRANDNAME] = name;
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDDISPLAYNAME))
            {
                currentRow[FIELD_BRANDDISPLAYNAME] = displayname;
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDTYPEID))
            {
                currentRow[FIELD_BRANDTYPEID] = typeid;
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDWEIGHTID))
            {
                currentRow[FIELD_BRANDWEIGHTID] = weightid;
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDSPOOLID))
            {
                currentRow[FIELD_BRANDSPOOLID] = spoolid;
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDDESCRIPTION))
            {
                currentRow[FIELD_BRANDDESCRIPTION] = description;
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDISINCLUDED))
            {
                currentRow[FIELD_BRANDISINCLUDED] = isincluded;
            }

            if (currentDataTable.Columns.Contains(FIELD_BRANDISDELETED))
            {
                // A new brand always starts as not deleted.
                currentRow[FIELD_BRANDISDELETED] = false;
            }

            try
            {
                // The ID is set before the row is added, so a constraint failure during the add is
                // caught here and reported as false rather than thrown.
                currentDataTable.Rows.Add(currentRow);
                isAdded = true;
            }
            catch (Exception)
            {
                isAdded = false;
            }

            return isAdded;
        }
        #endregion

        #region Change Functions
        /// <summary>
        /// Function to change the Details of the current Row in the Brands DataTable.
        /// </summary>
        /// <param name="dataTable">The DataTable to change the specified record in.</param>
        /// <param name="id">The ID of the Row to change.</param>
        /// <param name="manufacturerid">The Brands ManufacturerID.</param>
        /// <param name="name">The Brands Name.</param>
        /// <param name="displayname">The Brands Display Name.</param>
        /// <param name="typeid">The Brands Item Type ID.</param>
        /// <param name="weightid">The Brands Item Weight ID.</param>
        /// <param name="spoolid">The Brands Item Spool ID.</param>
        /// <param name="description">The Brands Description.</param>
        /// <param name="isincluded">Flags whether the Brands Value should be included.</param>
        /// <returns>A True or False value depending on if the specified DataRow was changed successfully or not.</returns>
        public bool Change(DataTable dataTable, int id, int manufacturerid, string name, string displayname, int typeid, int weightid, int spoolid, string description, bool isincluded)
        {
            bool isChanged = false;

            currentDataTable = dataTable;

            isChanged = Change(id, manufacturerid, name, displayname, typeid, weightid, spoolid, description, isincluded);

            return isChanged;
        }
        /// <summary>
        /// Function to change the Details of the current Row in the Brands DataTable.
        /// </summary>
        /// <param name="id">The ID of the Row to change.</param>
        /// <param name="manufacturerid">The Brands ManufacturerID.</param>
        /// <param name="name">The Brands Name.</param>
        /// <param name="displayname">The Brands Display Name.</param>
        /// <param name="typeid">The Brands Item Type ID.</param>
        /// <param name="weightid">The Brands Item Weight ID.</param>
        /// <param name="spoolid">The Brands Item Spool ID.</param>
        /// <param name="description">The Brands Description.</param>
        /// <param name="isincluded">Flags whether the Brands Value should be included.</param>
        /// <returns>A True or False value depending on if the specified DataRow was changed successfully or not.</returns>
        public bool Change(int id, int manufacturerid, string name, string displayname, int typeid, int weightid, int spoolid, string description, bool isincluded)
        {
            // This returns false when no row has the ID; loading by ID follows the same rule as
            // Find(int).
            bool isChanged = false;

            DataRow targetRow;
            targetRow = Find(id);

            if (targetRow != null)
            {
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

                // Fields are set in order, and the first failure stops the rest; fields that were
                // set before the failure stay changed.
                isChanged = handler.SetField(currentDataTable, targetRow, FIELD_BRANDMANUFACTURERID, manufacturerid);
                if (isChanged == true)
                {
                    isChanged = handler.SetField(currentDataTable, targetRow, FIELD_BRANDNAME, name);
                }
                if (isChanged == true)
                {
                    isChanged = handler.SetField(currentDataTable, targetRow, FIELD_BRANDDISPLAYNAME, displayname);
                }
                if (isChanged == true)
                {
                    isChanged = handler.SetField(currentDataTable, targetRow, FIELD_BRANDTYPEID, typeid);
                }
                if (isChanged == true)
                {
                    isChanged = handler.SetField(currentDataTable, targetRow, FIELD_BRANDWEIGHTID, weightid);
                }
                if (isChanged == true)
                {
                    isChanged = handler.SetField(currentDataTable, targetRow, FIELD_BRANDSPOOLID, spoolid);
                }
                if (isChanged == true)
                {
                    isChanged = handler.SetField(currentDataTable, targetRow, FIELD_BRANDDESCRIPTION, description);
                }
                if (isChanged == true)
                {
                    isChanged = handler.SetField(currentDataTable, targetRow, FIELD_BRANDISINCLUDED, isincluded);
                }
            
                handler = null;
            }

            return isChanged;
        }
        #endregion

        #region Remove Functions
        /// <summary>
        /// Function to remove the specified Brand DataRow from the Brands DataTable.
        /// </summary>
        /// <param name="dataTable">The DataTable to remove the specified record from.</param>
        /// <param name="id">The ID of the Brands DataRow to remove.</param>
        /// <returns>A True or False value depending on if the Brands DataRow was removed successfully or not.</returns>
        public bool Remove(DataTable dataTable, int id)
        {
            bool isRemoved = false;

            currentDataTable = dataTable;

            isRemoved = Remove(id);

            return isRemoved;
        }
        /// <summary>
        /// Function to remove the specified Brand DataRow from the Brands DataTable.
        /// </summary>
        /// <param name="id">The ID of the Brands DataRow to remove.</param>
        /// <returns>A True or False value depending on if the Brands DataRow was removed successfully or not.</returns>
        public bool Remove(int id)
        {
            bool isRemoved = false;

            DataRow targetRow;
            targetRow = Find(id);

            if (targetRow != null)
            {
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

                // Removal is a soft delete: the row stays in the table with BRANDISDELETED set to
                // true, so Find still returns it.
                isRemoved = handler.SetField(currentDataTable, targetRow, FIELD_BRANDISDELETED, true);

                handler = null;
            }

            return isRemoved;
        }

        /// <summary>
        /// Function to remove the specified Brand DataRow from the Brands DataTable.
        /// </summary>
        /// <param name="dataTable">The DataTable to remove the specified record from.</param>
        /// <param name="name">The Name of the Brands DataRow to remove.</param>
        /// <returns>A True or False value depending on if the Brands DataRow was removed successfully or not.</returns>
        public bool Remove(DataTable dataTable, string name)
        {
            bool isRemoved = false;

            currentDataTable = dataTable;

            isRemoved = Remove(name);

            return isRemoved;
        }
        /// <summary>
        /// Function to remove the specified Brand DataRow from the Brands DataTable.
        /// </summary>
        /// <param name="name">The Name of the Brands DataRow to remove.</param>
        /// <returns>A True or False value depending on if the Brands DataRow was removed successfully or not.</returns>
        public bool Remove(string name)
        {
            bool isRemoved = false;

            DataRow targetRow;
            // The name is matched against the display name, with the same fallbacks as
            // Find(string).
            targetRow = Find(name);

            if (targetRow != null)
            {
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();

                isRemoved = handler.SetField(currentDataTable, targetRow, FIELD_BRANDISDELETED, true);

                handler = null;
            }

            return isRemoved;
        }

        #endregion

        #region GetNextID Function
        /// <summary>
        /// This function is to get the next ID value.
        /// </summary>
        /// <returns>The next ID value.</returns>
        public int GetNextID(DataTable currentDataTable)
        {
            int maxValue = 0;

            // Rows that are marked deleted are skipped; soft-deleted brands still count, because
            // their rows remain.
            foreach (DataRow currentRow in currentDataTable.Rows)
            {
                if (currentRow.RowState != DataRowState.Deleted)
                {
                    // Every counted row needs a BRANDID that converts to an int, or
                    // Convert.ToInt32 throws.
                    maxValue = Math.Max(maxValue, Convert.ToInt32(currentRow[FIELD_BRANDID].ToString()));
                }
            }

            // IDs are raised into a range starting above 500000. For example, a highest ID of 42
            // gives 500043, an empty table gives 500001, and a highest ID of 500010 gives 500011.
            if (maxValue < 500000)
            {
                maxValue = maxValue + 500000;
            }

            int nextValue = maxValue + 1;
            return nextValue;
        }
        #endregion
    }
}
