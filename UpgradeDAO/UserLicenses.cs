/*
 * Keeps license records for the user data store in two forms: SQL text run through
 * easySuiteUpgradeDAO_Handler, and an XML file written per user. Select, insert, update and delete
 * statements are built by joining the FIELD_ column constants with the handler's SQL keyword
 * strings. Quoted text values go through escapeSqlText first. Lookups by id or activation key run
 * a query but take their answer from the public currentDataTable, so Find, Exists and the
 * insert-or-update choice in Update depend on a caller filling that table first. Save writes every
 * row of the given table to a file whose name comes from the configured file name and the first
 * stored user name, then accepts the table's changes.
 */
using System;
using System.Data;
using QuanoLix.easySuite.CommonFunctions;
using QuanoLix.easySuite.SystemDAO;
using QuanoLix.easySuite.IOFunctions.EncryptDecrypt;

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// Each method makes its own handler and drops it before returning. The only instance state is
    /// currentDataTable, so calls share nothing else.
    /// </summary>
    public class UserLicenses
    {
        /// <summary>
        /// Lookup source for both Find overloads and, through them, Exists and Update. It stays
        /// null until a caller assigns it, and while it is null every Find returns null.
        /// </summary>
        public DataTable currentDataTable = null;

        /// <summary>
        /// Used both as the SQL table name in every statement and as the element name of each
        /// record in the saved XML.
        /// </summary>
        public readonly string TABLE_NAME = "LICENSE";
        /// <summary>
        /// Root element name of the saved XML document, which wraps one TABLE_NAME element per row.
        /// </summary>
        public readonly string PLURAL_TABLE_NAME = "LICENSES";

        /// <summary>
        /// Key column. Find(int), the UPDATE WHERE clause and the DELETE WHERE clause match on it,
        /// but getXML does not write it to the file.
        /// </summary>
        public readonly string FIELD_LICENSEID = "LICENSEID";
        public readonly string FIELD_LICENSEMODULEID = "MODULEID";

        /// <summary>
        /// Each package group (product, edition, edition upgrade, service agreement) has a key, a
        /// date and a confirmation code. getXML blanks the group's date whenever its key is empty.
        /// </summary>
        public readonly string FIELD_LICENSEPRODUCTACTIVATIONKEY = "PRODUCTACTIVATIONKEY";
        public readonly string FIELD_LICENSEPRODUCTACTIVATIONDATE = "PRODUCTACTIVATIONDATE";
        public readonly string FIELD_LICENSEPRODUCTCONFIRMATIONCODE = "PRODUCTCONFIRMATIONCODE";

        /// <summary>
        /// These strings serve at once as SQL column names, DataRow column indexers and XML
        /// attribute names, so renaming one changes all three uses.
        /// </summary>
        public readonly string FIELD_LICENSEEDITIONPACKAGE = "EDITIONPACKAGE";
        public readonly string FIELD_LICENSEEDITIONACTIVATIONKEY = "EDITIONACTIVATIONKEY";
        public readonly string FIELD_LICENSEEDITIONACTIVATIONDATE = "EDITIONACTIVATIONDATE";
        public readonly string FIELD_LICENSEEDITIONCONFIRMATIONCODE = "EDITIONCONFIRMATIONCODE";

        public readonly string FIELD_LICENSEEDITIONUPGRADEPACKAGE = "EDITIONUPGRADEPACKAGE";
        public readonly string FIELD_LICENSEEDITIONUPGRADEACTIVATIONKEY = "EDITIONUPGRADEACTIVATIONKEY";
        public readonly string FIELD_LICENSEEDITIONUPGRADEACTIVATIONDATE = "EDITIONUPGRADEACTIVATIONDATE";
        public readonly string FIELD_LICENSEEDITIONUPGRADECONFIRMATIONCODE = "EDITIONUPGRADECONFIRMATIONCODE";

        public readonly string FIELD_LICENSESERVICEAGREEMENTPACKAGE = "SERVICEAGREEMENTPACKAGE";
        public readonly string FIELD_LICENSESERVICEAGREEMENTACTIVATIONKEY = "SERVICEAGREEMENTACTIVATIONKEY";
        public readonly string FIELD_LICENSESERVICEAGREEMENTACTIVATIONDATE = "SERVICEAGREEMENTACTIVATIONDATE";
        public readonly string FIELD_LICENSESERVICEAGREEMENTCONFIRMATIONCODE = "SERVICEAGREEMENTCONFIRMATIONCODE";

        public readonly string FIELD_LICENSESPECIALEDITIONNAME = "SPECIALEDITIONNAME";
        public readonly string FIELD_LICENSESPECIALEDITIONIDLIST = "SPECIALEDITIONIDLIST";

        /// <summary>
        /// These two columns appear only in the select list. No insert, update or XML output writes
        /// them.
        /// </summary>
        public readonly string FIELD_LICENSEISDELETED = "LICENSEISDELETED";
        
        public readonly string FIELD_CHANGECODE = "CHANGECODE";
        
        public UserLicenses() { }

        /// <summary>
        /// Queries every license row on the user connection. The value handed back is the
        /// systemDataTable argument as given, and the queried table is not stored in
        /// currentDataTable.
        /// </summary>
        public DataTable Load(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
            string sqlScript = "";
            DataTable userDataTable = null;

            sqlScript = getMainSelectScript();

            // The table name passed here is the name given to the DataTable that the handler fills
            // from the query.
            userDataTable = daoHandler.GetUserDataTable(sqlScript, TABLE_NAME);

            daoHandler = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Same as Load(DataTable) but limited to rows whose product activation key equals the
        /// argument. The return value is again the systemDataTable argument.
        /// </summary>
        public DataTable Load(DataTable systemDataTable, string productactivationkey)
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
            string sqlScript = "";
            DataTable userDataTable = null;

            sqlScript = getMainSelectScript();

            // The key is wrapped in single quotes after its own quotes are doubled, so a key such
            // as it's becomes 'it''s'. A null key is escaped to null and concatenates as an empty
            // string, giving = ''.
            sqlScript = sqlScript + daoHandler.SQLSCRIPT_WHERE + FIELD_LICENSEPRODUCTACTIVATIONKEY + " = '" + escapeSqlText(productactivationkey) + "'";
            
            userDataTable = daoHandler.GetUserDataTable(sqlScript, TABLE_NAME);

            daoHandler = null;
            userDataTable = null;

            return systemDataTable;
        }

        /// <summary>
        /// Builds the SELECT column list shared by Load and Find. Callers append a WHERE clause
        /// directly to the returned text.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
            // The text ends with the table name plus a space, which is what lets callers
            // concatenate SQLSCRIPT_WHERE straight onto it. The column order here differs from the
            // INSERT and UPDATE order in Create and Update.
            string sqlScript = daoHandler.SQLSCRIPT_SELECT +
                FIELD_LICENSEID + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEMODULEID + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEPRODUCTACTIVATIONKEY + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEPRODUCTACTIVATIONDATE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEPRODUCTCONFIRMATIONCODE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONPACKAGE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONACTIVATIONKEY + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONACTIVATIONDATE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONCONFIRMATIONCODE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONUPGRADEPACKAGE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONUPGRADEACTIVATIONKEY + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONUPGRADEACTIVATIONDATE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONUPGRADECONFIRMATIONCODE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESERVICEAGREEMENTPACKAGE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESERVICEAGREEMENTACTIVATIONKEY + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESERVICEAGREEMENTACTIVATIONDATE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESERVICEAGREEMENTCONFIRMATIONCODE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESPECIALEDITIONNAME + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESPECIALEDITIONIDLIST + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEISDELETED + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_CHANGECODE + " " +
                daoHandler.SQLSCRIPT_FROM + TABLE_NAME + " ";
            daoHandler = null;

            return sqlScript;
        }

        /// <summary>
        /// Writes the whole table to the license XML file and returns whether the handler reported
        /// the file write as successful.
        /// </summary>
        public bool Save(DataTable systemDataTable)
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            // The table's rows are read here before AcceptChanges below, while they still carry
            // their pending changes.
            bool isSuccessfull = SaveData(systemDataTable);

            // AcceptChanges runs whether or not the file write succeeded. It turns Added and
            // Modified rows into Unchanged and removes rows marked Deleted. A null table skips
            // this and is still written as an empty root element.
            if (systemDataTable != null) { systemDataTable.AcceptChanges(); }
            daoHandler = null;

            return isSuccessfull;
        }

        /// <summary>
        /// Builds the XML as one string by appending a self-closing element per row, then hands the
        /// text and the computed path to the handler's SaveFile.
        /// </summary>
        private bool SaveData(DataTable userDataTable)
        {
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            string Xml = "";
            // Each line of the document ends with Environment.NewLine. getXML adds its own newline
            // after every record.
            Xml = "<" + PLURAL_TABLE_NAME + ">" + Environment.NewLine;
            // A null table gives a document with only the opening and closing root tags, so the
            // file is still written.
            if (userDataTable != null)
            {
                foreach (DataRow dataRow in userDataTable.Rows)
                {
                    Xml = Xml + getXML(dataRow);
                }
            }
            Xml = Xml + "</" + PLURAL_TABLE_NAME + ">" + Environment.NewLine;

            // The path depends on configuration and on the first user's name, so different users
            // get different file names in the same directory.
            string filePath = getFilePath();
            bool isSuccessfull = daoHandler.SaveFile(filePath, Xml);
            daoHandler = null;

            return isSuccessfull;
        }

        /// <summary>
        /// Renders one row as a self-closing element whose attributes are written in single quotes
        /// and separated by spaces. Every value is taken with ToString, so a DBNull cell becomes an
        /// empty attribute.
        /// </summary>
        private string getXML(DataRow dataRow)
        {
            string Xml = "";
            string blankSpace = " ";
            string assignmentOperator = "=";
            string openQuote = "'";
            // Compared as text against each activation date's ToString output. If the column holds
            // DateTime values, that output follows the current culture, so the match only fires
            // where the formatted text equals this string exactly.
            string defaultDate = "1/1/1970 12:00:00 AM";
            string activationDate = "";

            // The element starts with TABLE_NAME followed by a space. LICENSEID, LICENSEISDELETED
            // and CHANGECODE are never written as attributes.
            Xml = Xml + "<" + TABLE_NAME + blankSpace;

            Xml = Xml + FIELD_LICENSEMODULEID + assignmentOperator + openQuote + dataRow[FIELD_LICENSEMODULEID].ToString() + openQuote + blankSpace;

            Xml = Xml +
                FIELD_LICENSEPRODUCTACTIVATIONKEY + assignmentOperator + openQuote + dataRow[FIELD_LICENSEPRODUCTACTIVATIONKEY].ToString() + openQuote + blankSpace;
            // Date rule applied to each of the four package groups: a date equal to defaultDate is
            // written as empty. An empty key also forces the date to empty even when the date
            // column has a value, because the key check runs second.
            activationDate = dataRow[FIELD_LICENSEPRODUCTACTIVATIONDATE].ToString();
            if (activationDate == defaultDate) { activationDate = ""; }
            // A DBNull key gives an empty string from ToString, so a null key clears the date the
            // same way an empty one does.
            if (dataRow[FIELD_LICENSEPRODUCTACTIVATIONKEY].ToString() == "") { activationDate = ""; }
            Xml = Xml +
                FIELD_LICENSEPRODUCTACTIVATIONDATE + assignmentOperator + openQuote + activationDate + openQuote + blankSpace +
                FIELD_LICENSEPRODUCTCONFIRMATIONCODE + assignmentOperator + openQuote + dataRow[FIELD_LICENSEPRODUCTCONFIRMATIONCODE].ToString() + openQuote + blankSpace;

            Xml = Xml +
                FIELD_LICENSEEDITIONPACKAGE + assignmentOperator + openQuote + dataRow[FIELD_LICENSEEDITIONPACKAGE].ToString() + openQuote + blankSpace +
                FIELD_LICENSEEDITIONACTIVATIONKEY + assignmentOperator + openQuote + dataRow[FIELD_LICENSEEDITIONACTIVATIONKEY].ToString() + openQuote + blankSpace;
            // Same date rule as the product group, applied to the edition key and date.
            activationDate = dataRow[FIELD_LICENSEEDITIONACTIVATIONDATE].ToString();
            if (activationDate == defaultDate) { activationDate = ""; }
            if (dataRow[FIELD_LICENSEEDITIONACTIVATIONKEY].ToString() == "") { activationDate = ""; }
            Xml = Xml +
                FIELD_LICENSEEDITIONACTIVATIONDATE + assignmentOperator + openQuote + activationDate + openQuote + blankSpace +
                FIELD_LICENSEEDITIONCONFIRMATIONCODE + assignmentOperator + openQuote + dataRow[FIELD_LICENSEEDITIONCONFIRMATIONCODE].ToString() + openQuote + blankSpace;
            Xml = Xml +
                FIELD_LICENSEEDITIONUPGRADEPACKAGE + assignmentOperator + openQuote + dataRow[FIELD_LICENSEEDITIONUPGRADEPACKAGE].ToString() + openQuote + blankSpace +
                FIELD_LICENSEEDITIONUPGRADEACTIVATIONKEY + assignmentOperator + openQuote + dataRow[FIELD_LICENSEEDITIONUPGRADEACTIVATIONKEY].ToString() + openQuote + blankSpace;
            // Same date rule, applied to the edition upgrade key and date.
            activationDate = dataRow[FIELD_LICENSEEDITIONUPGRADEACTIVATIONDATE].ToString();
            if (activationDate == defaultDate) { activationDate = ""; }
            if (dataRow[FIELD_LICENSEEDITIONUPGRADEACTIVATIONKEY].ToString() == "") { activationDate = ""; }
            Xml = Xml +
                FIELD_LICENSEEDITIONUPGRADEACTIVATIONDATE + assignmentOperator + openQuote + activationDate + openQuote + blankSpace +
                FIELD_LICENSEEDITIONUPGRADECONFIRMATIONCODE + assignmentOperator + openQuote + dataRow[FIELD_LICENSEEDITIONUPGRADECONFIRMATIONCODE].ToString() + openQuote + blankSpace;

            Xml = Xml +
                FIELD_LICENSESERVICEAGREEMENTPACKAGE + assignmentOperator + openQuote + dataRow[FIELD_LICENSESERVICEAGREEMENTPACKAGE].ToString() + openQuote + blankSpace +
                FIELD_LICENSESERVICEAGREEMENTACTIVATIONKEY + assignmentOperator + openQuote + dataRow[FIELD_LICENSESERVICEAGREEMENTACTIVATIONKEY].ToString() + openQuote + blankSpace;
            // Same date rule, applied to the service agreement key and date.
            activationDate = dataRow[FIELD_LICENSESERVICEAGREEMENTACTIVATIONDATE].ToString();
            if (activationDate == defaultDate) { activationDate = ""; }
            if (dataRow[FIELD_LICENSESERVICEAGREEMENTACTIVATIONKEY].ToString() == "") { activationDate = ""; }
            Xml = Xml +
                FIELD_LICENSESERVICEAGREEMENTACTIVATIONDATE + assignmentOperator + openQuote + activationDate + openQuote + blankSpace +
                FIELD_LICENSESERVICEAGREEMENTCONFIRMATIONCODE + assignmentOperator + openQuote + dataRow[FIELD_LICENSESERVICEAGREEMENTCONFIRMATIONCODE].ToString() + openQuote + blankSpace;
            // The special edition name and id list are copied as text. Neither goes through the
            // date rule.
            Xml = Xml +
                FIELD_LICENSESPECIALEDITIONNAME + assignmentOperator + openQuote + dataRow[FIELD_LICENSESPECIALEDITIONNAME].ToString() + openQuote + blankSpace +
                FIELD_LICENSESPECIALEDITIONIDLIST + assignmentOperator + openQuote + dataRow[FIELD_LICENSESPECIALEDITIONIDLIST].ToString() + openQuote + blankSpace;

            // Closes the element with a self-closing tag and a newline, so each record occupies
            // one line in the file.
            Xml = Xml + "/>" + Environment.NewLine;

            return Xml;
        }

        /// <summary>
        /// Inserts systemDataRow tagged with the ADD change code name. Enum.GetName gives the
        /// member name, which ToUpper then upper-cases.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }
        
        /// <summary>
        /// Builds one INSERT statement from systemDataRow and runs it on the user connection. The
        /// returned value is userDataTable exactly as received.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // Convert.ToInt32 throws FormatException when LICENSEID is empty or DBNull (whose
            // ToString is empty) or not an integer, so a row without a numeric id stops before any
            // SQL is run.
            int id = Convert.ToInt32(systemDataRow[FIELD_LICENSEID].ToString());

            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            // The column list and the VALUES list must stay in the same order, with service
            // agreement columns before edition upgrade columns. This order differs from
            // getMainSelectScript. Every value, the id included, is quoted and escaped.
            string sqlScript = daoHandler.SQLSCRIPT_CREATE + TABLE_NAME +
                " (" +
                FIELD_LICENSEID + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEMODULEID + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEPRODUCTACTIVATIONKEY + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEPRODUCTACTIVATIONDATE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEPRODUCTCONFIRMATIONCODE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONPACKAGE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONACTIVATIONKEY + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONACTIVATIONDATE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONCONFIRMATIONCODE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESERVICEAGREEMENTPACKAGE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESERVICEAGREEMENTACTIVATIONKEY + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESERVICEAGREEMENTACTIVATIONDATE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESERVICEAGREEMENTCONFIRMATIONCODE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONUPGRADEPACKAGE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONUPGRADEACTIVATIONKEY + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONUPGRADEACTIVATIONDATE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSEEDITIONUPGRADECONFIRMATIONCODE + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESPECIALEDITIONNAME + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                FIELD_LICENSESPECIALEDITIONIDLIST +
                ") " +
                daoHandler.SQLSCRIPT_VALUES +
                "('" + escapeSqlText(systemDataRow[FIELD_LICENSEID].ToString()) + "' " + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                "'" + escapeSqlText(systemDataRow[FIELD_LICENSEMODULEID].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEPRODUCTACTIVATIONKEY].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEPRODUCTACTIVATIONDATE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEPRODUCTCONFIRMATIONCODE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONPACKAGE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONACTIVATIONKEY].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONACTIVATIONDATE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONCONFIRMATIONCODE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSESERVICEAGREEMENTPACKAGE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSESERVICEAGREEMENTACTIVATIONKEY].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSESERVICEAGREEMENTACTIVATIONDATE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSESERVICEAGREEMENTCONFIRMATIONCODE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONUPGRADEPACKAGE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONUPGRADEACTIVATIONKEY].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONUPGRADEACTIVATIONDATE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONUPGRADECONFIRMATIONCODE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSESPECIALEDITIONNAME].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER +
                " '" + escapeSqlText(systemDataRow[FIELD_LICENSESPECIALEDITIONIDLIST].ToString()) + "'" + ") " +
                daoHandler.SQLSCRIPT_END;

            // Runs on daoHandler.UserConnectionString, the same user store that Load and Find
            // query.
            bool isSuccessful = daoHandler.ExecuteScript(sqlScript, daoHandler.UserConnectionString);

            return userDataTable;
        }

        /// <summary>
        /// Update tagged with the CHANGE change code name, taken from the enum the same way as in
        /// Create.
        /// </summary>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
            userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            return userDataTable;
        }

        /// <summary>
        /// Chooses between insert and update through Exists, which reads currentDataTable rather
        /// than the database. With no matching row there, the record is inserted through Create
        /// instead.
        /// </summary>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            int id = Convert.ToInt32(systemDataRow[FIELD_LICENSEID].ToString());

            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            // Exists(id) calls Find(id), which also runs a SELECT on the user connection before
            // checking currentDataTable.
            bool idExists = Exists(id);
            if (!idExists)
            {
                // The change code text is passed on unchanged, so a fallback insert keeps the
                // caller's code rather than ADD.
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                // LICENSEID and MODULEID are written unquoted and unescaped, so both must be
                // numeric text. The other columns are quoted and escaped. The WHERE clause uses
                // the integer parsed above, so for id 7 it ends with LICENSEID = 7.
                string sqlScript = daoHandler.SQLSCRIPT_UPDATE + TABLE_NAME +
                    " " +
                    daoHandler.SQLSCRIPT_SET +
                    FIELD_LICENSEID + " = " + systemDataRow[FIELD_LICENSEID].ToString() + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEMODULEID + " = " + systemDataRow[FIELD_LICENSEMODULEID].ToString() + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEPRODUCTACTIVATIONKEY + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEPRODUCTACTIVATIONKEY].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEPRODUCTACTIVATIONDATE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEPRODUCTACTIVATIONDATE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEPRODUCTCONFIRMATIONCODE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEPRODUCTCONFIRMATIONCODE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEEDITIONPACKAGE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONPACKAGE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEEDITIONACTIVATIONKEY + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONACTIVATIONKEY].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEEDITIONACTIVATIONDATE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONACTIVATIONDATE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEEDITIONCONFIRMATIONCODE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONCONFIRMATIONCODE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSESERVICEAGREEMENTPACKAGE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSESERVICEAGREEMENTPACKAGE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSESERVICEAGREEMENTACTIVATIONKEY + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSESERVICEAGREEMENTACTIVATIONKEY].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSESERVICEAGREEMENTACTIVATIONDATE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSESERVICEAGREEMENTACTIVATIONDATE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSESERVICEAGREEMENTCONFIRMATIONCODE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSESERVICEAGREEMENTCONFIRMATIONCODE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEEDITIONUPGRADEPACKAGE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONUPGRADEPACKAGE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEEDITIONUPGRADEACTIVATIONKEY + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONUPGRADEACTIVATIONKEY].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEEDITIONUPGRADEACTIVATIONDATE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONUPGRADEACTIVATIONDATE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSEEDITIONUPGRADECONFIRMATIONCODE + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSEEDITIONUPGRADECONFIRMATIONCODE].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSESPECIALEDITIONNAME + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSESPECIALEDITIONNAME].ToString()) + "'" + daoHandler.SQLSCRIPT_FIELDDELIMITER + " " +
                    FIELD_LICENSESPECIALEDITIONIDLIST + " = '" + escapeSqlText(systemDataRow[FIELD_LICENSESPECIALEDITIONIDLIST].ToString()) + "'" +
                    daoHandler.SQLSCRIPT_WHERE + FIELD_LICENSEID + " = " + id +
                    " " + daoHandler.SQLSCRIPT_END;

                bool isSuccessful = daoHandler.ExecuteScript(sqlScript, daoHandler.UserConnectionString);
            }

            daoHandler = null;

            return userDataTable;
        }

        /// <summary>
        /// Deletes the record whose LICENSEID matches systemDataRow, first parsing the id with
        /// Convert.ToInt32, which throws on non-numeric text.
        /// </summary>
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
            int id = Convert.ToInt32(systemDataRow[FIELD_LICENSEID].ToString());

            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

            // The id is quoted here, unlike in the UPDATE WHERE clause. Because it was parsed to
            // an int first, the quotes only ever hold digits and an optional minus sign.
            string sqlScript = daoHandler.SQLSCRIPT_DELETE + TABLE_NAME +
                " " +
                daoHandler.SQLSCRIPT_WHERE + FIELD_LICENSEID + " = '" + id + "' " +
                daoHandler.SQLSCRIPT_END;

            bool isSuccessful = daoHandler.ExecuteScript(sqlScript, daoHandler.UserConnectionString);

            return userDataTable;
        }

        /// <summary>
        /// Finds a license row by numeric id. It returns the first matching row of
        /// currentDataTable, or null when that table is null, lacks the LICENSEID column or has no
        /// match.
        /// </summary>
        public DataRow Find(int id)
        {
            DataRow dataRow = null;

            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
            string sqlScript = getMainSelectScript();

            // The int is appended as-is, so no quoting or escaping is needed, e.g. LICENSEID = 42.
            sqlScript = sqlScript + daoHandler.SQLSCRIPT_WHERE + FIELD_LICENSEID + " = " + id;
            // The queried table stays local. The answer below comes only from currentDataTable.
            DataTable dataTable = daoHandler.GetUserDataTable(sqlScript, TABLE_NAME);

            if (currentDataTable != null)
            {
                if (currentDataTable.Columns.Contains(FIELD_LICENSEID))
                {
                    // DataTable.Select filters with the DataColumn expression syntax, here
                    // LICENSEID = 42 as a numeric comparison.
                    DataRow[] foundColumns = currentDataTable.Select(FIELD_LICENSEID + " = " + id);
                    if (foundColumns != null)
                    {
                        if (foundColumns.Length > 0)
                        {
                            // When more than one row matches, only the first in Select's result
                            // order is returned.
                            dataRow = foundColumns[0];
                        }
                    }
                }
            }

            daoHandler = null;

            return dataRow;
        }

        /// <summary>
        /// Finds a license row by product activation key, again answering only from
        /// currentDataTable.
        /// </summary>
        public DataRow Find(string productactivationkey)
        {
            DataRow dataRow = null;

            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
            string sqlScript = getMainSelectScript();

            // The key is escaped and quoted for the SQL text exactly as in Load(DataTable,
            // string).
            sqlScript = sqlScript + daoHandler.SQLSCRIPT_WHERE + FIELD_LICENSEPRODUCTACTIVATIONKEY + " = '" + escapeSqlText(productactivationkey) + "'";

            DataTable dataTable = daoHandler.GetUserDataTable(sqlScript, TABLE_NAME);

            if (currentDataTable != null)
            {
                if (currentDataTable.Columns.Contains(FIELD_LICENSEPRODUCTACTIVATIONKEY))
                {
                    // DataColumn expressions also escape a single quote by doubling it, so
                    // escapeSqlText makes the key safe for this filter as well as for SQL.
                    DataRow[] foundColumns = currentDataTable.Select(FIELD_LICENSEPRODUCTACTIVATIONKEY + " = '" + escapeSqlText(productactivationkey) + "'");
                    if (foundColumns != null)
                    {
                        if (foundColumns.Length > 0)
                        {
                            dataRow = foundColumns[0];
                        }
                    }
                }
            }

            daoHandler = null;

            return dataRow;
        }

        /// <summary>
        /// True only when Find(id) returns a row, so the result follows currentDataTable.
        /// </summary>
        public bool Exists(int id)
        {
            bool recordExists = false;

            DataRow dataRow = Find(id);
            if (dataRow != null)
            {
                recordExists = true;
            }

            return recordExists;
        }

        /// <summary>
        /// The argument is matched against the product activation key column through Find(string),
        /// not against any name column.
        /// </summary>
        public bool Exists(string name)
        {
            bool recordExists = false;

            DataRow dataRow = Find(name);
            if (dataRow != null)
            {
                recordExists = true;
            }

            return recordExists;
        }

        /// <summary>
        /// Joins the configured user-license directory and a per-user file name into the path that
        /// SaveData writes to.
        /// </summary>
        private string getFilePath()
        {
            Config_System Config = new Config_System();
            // The Load result is not checked, so the directory and file name are whatever
            // Config_System holds after the call.
            bool flagLoadSuccess = Config.Load();

            string flagDirectory = Config.Directory_UserLicense;
            string flagFileName = getFileName(Config.File_UserLicense);

            Config = null;

            // The two parts are concatenated without a separator, so Directory_UserLicense must
            // already end with one for the file to land inside that directory.
            return (flagDirectory + flagFileName);
        }

        /// <summary>
        /// Splits the configured name at its first dot and then passes the base name plus an
        /// underscore and the user name to encrypt. For users.data.xml the base is users and the
        /// extension is .data.xml, which is kept unchanged.
        /// </summary>
        private string getFileName(string defaultFileName)
        {
            // IndexOf returns -1 when the name has no dot, and Substring(-1) then throws
            // ArgumentOutOfRangeException, so the configured file name must contain a dot.
            string flagExtension = defaultFileName.Substring(defaultFileName.IndexOf("."));

            string flagFileName = defaultFileName.Substring(0, defaultFileName.IndexOf("."));
            string flagUserName = getUserName();
            // With no stored user the name part is empty, giving the base followed by a lone
            // underscore before encryption.
            flagFileName = encrypt(flagFileName + "_" + flagUserName) + flagExtension;
            // Slash and backslash would act as directory separators inside the file name, so they
            // are replaced with words. The replacement also applies to the extension text.
            flagFileName = flagFileName.Replace("/", "fslash");
            flagFileName = flagFileName.Replace(@"\", "bslash");

            return flagFileName;
        }

        /// <summary>
        /// Returns the user name from the first row that Users.Load gives back, or an empty string
        /// when there are no rows.
        /// </summary>
        private string getUserName()
        {
            string userName = "";

            Users Users = new Users();
            DataTable dataTable = Users.Load();
            // Only the first row is used, so with several stored users the file name always
            // follows the first one returned.
            if (dataTable.Rows.Count > 0)
            {
                userName = dataTable.Rows[0][Users.FIELD_USERNAME].ToString();
            }

            dataTable = null;
            Users = null;

            return userName;
        }

        /// <summary>
        /// Stores the text in the SecureFileText instance under the key Text and returns that
        /// object's ToString result.
        /// </summary>
        private string encrypt(string strText)
        {
            SecureFileText secureFileText = new SecureFileText();
            secureFileText["Text"] = strText;
            var enctxt = secureFileText.ToString();
            secureFileText = null;
            return enctxt;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal or DataTable
        /// filter. For example, a'b becomes a''b.
        /// </summary>
        private string escapeSqlText(string value)
        {
            // A null value is returned as null. When concatenated into a string it contributes
            // nothing, so the literal becomes ''.
            if (value == null) { return value; }
            return value.Replace("'", "''");
        }
    }
}
