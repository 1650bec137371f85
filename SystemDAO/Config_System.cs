/*
 * Builds the suite's configuration in memory from two sources: a settings table, and registry
 * values under one subkey. Load asks Configs for the settings table, which has one row per
 * key/value pair. It turns those rows into a single lookup row and copies each named setting into
 * a private string field. The properties then hand those fields out unchanged. The program,
 * user-data, data and licence directories skip Load entirely, because each read asks
 * easySuiteSQLDAO_Handler for the registry value. Table-backed properties are null until Load has
 * run, so an instance must be loaded before callers read them.
 */
using System;
using System.Security.Permissions;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Microsoft.Win32;
using QuanoLix.easySuite.SystemDAO;

namespace QuanoLix.easySuite.SystemDAO
{
    /// <summary>
    /// Holds suite configuration. The two directory properties come from the registry on every
    /// read, and the other fields are filled only by Load.
    /// </summary>
    public class Config_System
    {
        #region "Declarations"

        private const String MODULENAME = "Config_System.cs";

        /// <summary>
        /// This path is relative to the HKLM or HKCU root. The trailing backslash is accepted by
        /// OpenSubKey.
        /// </summary>
        public const string SUBKEY_EOS = "SOFTWARE\\QuanoLix\\Easy Organizer Suite\\";
        /// <summary>
        /// These are registry value names looked up under SUBKEY_EOS by the Directory_Program and
        /// Directory_UserData getters. They are per-instance readonly strings rather than const, so
        /// they are only reachable through an instance.
        /// </summary>
        private readonly string SUBKEY_VALUE_INSTALLDIRECTORY = "InstallDirectory";
        private readonly string SUBKEY_VALUE_USERDATADIRECTORY = "UserDataDirectory";

        /// <summary>
        /// These are column names in the configuration table that Load reads. Renaming a column in
        /// the database means changing the matching constant.
        /// </summary>
        public readonly string FIELD_COMPANYNAME = "COMPANYNAME";
        /// <summary>
        /// Every FIELD_ string here is a readonly instance field, not a const. Load looks each one
        /// up as a column name in the table it builds, so each needs a KEYNAME row with exactly
        /// that spelling in the settings table.
        /// </summary>
        public readonly string FIELD_PROGRAMNAME = "PROGRAMNAME";
        public readonly string FIELD_COPYRIGHT = "COPYRIGHT";
        public readonly string FIELD_WARNING = "WARNING";
        public readonly string FIELD_PHONE_CUSTOMERSERVICE = "PHONE_CUSTOMERSERVICE";
        /// <summary>
        /// The TRIALPERIODDAYS key supplies the trial length. Load stores it as text with no
        /// numeric check.
        /// </summary>
        public readonly string FIELD_TRIALPERIODDAYS = "TRIALPERIODDAYS";
        /// <summary>
        /// There are three per-tier confirmation-code formats. Each tier's key must be present, or
        /// Load throws when it reaches that lookup.
        /// </summary>
        public readonly string FIELD_CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_BRONZE = "CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_BRONZE";
        public readonly string FIELD_CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_SILVER = "CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_SILVER";
        public readonly string FIELD_CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_GOLD = "CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_GOLD";
        /// <summary>
        /// The trial-file directory comes from the settings table. The program and user-data
        /// directories come from the registry instead.
        /// </summary>
        public readonly string FIELD_DIRECTORY_TRIALFILE = "DIRECTORY_TRIALFILE";
        public readonly string FIELD_EMAIL_ACTIVATION = "EMAIL_ACTIVATION";
        public readonly string FIELD_EMAIL_CUSTOMERSERVICE = "EMAIL_CUSTOMERSERVICE";
        public readonly string FIELD_EMAIL_SALES = "EMAIL_SALES";
        public readonly string FIELD_EMAIL_SMTPSERVER = "EMAIL_SMTPSERVER";
        public readonly string FIELD_EMAIL_SUPPORT = "EMAIL_SUPPORT";
        public readonly string FIELD_EMAIL_UNKNOWN = "EMAIL_UNKNOWN";
        public readonly string FIELD_EXTENSION_IMAGEFILES = "EXTENSION_IMAGEFILES";
        public readonly string FIELD_FILE_PROGRAM = "FILE_PROGRAM";
        public readonly string FIELD_FILE_HELP = "FILE_HELP";
        public readonly string FIELD_FILE_ERRORLOG = "FILE_ERRORLOG";
        public readonly string FIELD_FILE_REPAIRERRORLOG = "FILE_REPAIRERRORLOG";
        public readonly string FIELD_FILE_UPDATECONFIG = "FILE_UPDATECONFIG";
        public readonly string FIELD_FILE_UPDATEERRORLOG = "FILE_UPDATEERRORLOG";
        public readonly string FIELD_FILE_UPGRADECONFIG = "FILE_UPGRADECONFIG";
        public readonly string FIELD_FILE_UPGRADEERRORLOG = "FILE_UPGRADEERRORLOG";
        public readonly string FIELD_FILE_USERLICENSE = "FILE_USERLICENSE";
        public readonly string FIELD_LICENSEFORMAT_BRONZE = "LICENSEFORMAT_BRONZE";
        public readonly string FIELD_LICENSEFORMAT_SILVER = "LICENSEFORMAT_SILVER";
        public readonly string FIELD_LICENSEFORMAT_GOLD = "LICENSEFORMAT_GOLD";
        public readonly string FIELD_WEBSITE_ACTIVATE = "WEBSITE_ACTIVATE";
        public readonly string FIELD_WEBSITE_CHECKFORUPDATES = "WEBSITE_CHECKFORUPDATES";
        public readonly string FIELD_WEBSITE_DATACOLLECTIONPOLICY = "WEBSITE_DATACOLLECTIONPOLICY";
        public readonly string FIELD_WEBSITE_DOWNLOADUPDATE = "WEBSITE_DOWNLOADUPDATE";
        public readonly string FIELD_WEBSITE_HOME = "WEBSITE_HOME";
        public readonly string FIELD_WEBSITE_PURCHASE = "WEBSITE_PURCHASE";
        public readonly string FIELD_WEBSITE_PURCHASEEDITIONUPGRADE = "WEBSITE_PURCHASEEDITIONUPGRADE";
        public readonly string FIELD_WEBSITE_PURCHASESERVICEAGREEMENT = "WEBSITE_PURCHASESERVICEAGREEMENT";
        public readonly string FIELD_WEBSITE_REGISTER = "WEBSITE_REGISTER";
        public readonly string FIELD_WEBSITE_UPDATES = "WEBSITE_UPDATES";

        /// <summary>
        /// The backing fields below start as null, because the constructor sets nothing. Load
        /// assigns each one from its matching column. A later Load overwrites anything stored
        /// through a setter in the meantime.
        /// </summary>
        private string companyName;
        private string programName;
        private string copyright;
        private string warning;
        private string phone_CustomerService;
        /// <summary>
        /// The trial period is kept as text exactly as read from the table. Callers must parse it
        /// themselves.
        /// </summary>
        private string trialPeriodDays;
        private string confirmationCodeFormat_ServiceAgreement_Bronze;
        private string confirmationCodeFormat_ServiceAgreement_Silver;
        private string confirmationCodeFormat_ServiceAgreement_Gold;
        /// <summary>
        /// This field is written by every Directory_Program get, so it only holds the result of the
        /// last registry read. A value stored by the setter lasts only until the next get.
        /// </summary>
        private string directory_Program;
        /// <summary>
        /// This field is overwritten by every Directory_UserData get, and by every
        /// Directory_UserLicense get, since that getter delegates here.
        /// </summary>
        private string directory_UserData;
        /// <summary>
        /// Unlike the two fields above, this one is filled from the DIRECTORY_TRIALFILE column by
        /// Load and is never refreshed from the registry.
        /// </summary>
        private string directory_TrialFile;
        private string email_Activation;
        private string email_CustomerService;
        private string email_Sales;
        private string email_SMTPServer;
        private string email_Support;
        private string email_Unknown;
        private string extension_ImageFiles;
        private string file_Program;
        private string file_Help;
        private string file_ErrorLog;
        private string file_RepairErrorLog;
        private string file_UpdateConfig;
        private string file_UpdateErrorLog;
        private string file_UpgradeConfig;
        private string file_UpgradeErrorLog;
        private string file_UserLicense;
        private string licenseFormat_Bronze;
        private string licenseFormat_Silver;
        private string licenseFormat_Gold;
        private string website_Activate;
        private string website_CheckForUpdates;
        private string website_DataCollectionPolicy;
        private string website_DownloadUpdate;
        private string website_Home;
        private string website_Purchase;
        private string website_PurchaseEditionUpgrade;
        private string website_PurchaseServiceAgreement;
        private string website_Register;
        private string website_Updates;

        #endregion

        #region "Setup Functions"

        /// <summary>
        /// The constructor does no work. Reading a table-backed property before calling Load
        /// returns null, while the registry-backed directory properties already work.
        /// </summary>
        public Config_System()
        {
        }

        #endregion

        #region "Setters/Getters"

        //Configuration

        public string CompanyName
        {
            // Returns null before Load has run. After Load it returns the COMPANYNAME value, or ""
            // if that value was DBNull.
            get
            {
                return companyName;
            }
            // A value set here is kept only until the next Load, which replaces it from the table.
            set
            {
                companyName = value;
            }
        }

        public string ProgramName
        {
            get
            {
                return programName;
            }
            set
            {
                programName = value;
            }
        }

        public string Copyright
        {
            get
            {
                return copyright;
            }
            set
            {
                copyright = value;
            }
        }

        public string Warning
        {
            get
            {
                return warning;
            }
            set
            {
                warning = value;
            }
        }

        public string Phone_CustomerService
        {
            get
            {
                return phone_CustomerService;
            }
            set
            {
                phone_CustomerService = value;
            }
        }

        /// <summary>
        /// The setter accepts any text without checking that it is a whole number of days.
        /// </summary>
        public string TrialPeriodDays
        {
            get
            {
                return trialPeriodDays;
            }
            set
            {
                trialPeriodDays = value;
            }
        }

        /// <summary>
        /// The Bronze, Silver and Gold confirmation-code formats are three independent strings
        /// filled from three separate columns. This class never compares them or picks one by tier.
        /// </summary>
        public string ConfirmationCodeFormat_ServiceAgreement_Bronze
        {
            get
            {
                return confirmationCodeFormat_ServiceAgreement_Bronze;
            }
            set
            {
                confirmationCodeFormat_ServiceAgreement_Bronze = value;
            }
        }

        public string ConfirmationCodeFormat_ServiceAgreement_Silver
        {
            get
            {
                return confirmationCodeFormat_ServiceAgreement_Silver;
            }
            set
            {
                confirmationCodeFormat_ServiceAgreement_Silver = value;
            }
        }

        public string ConfirmationCodeFormat_ServiceAgreement_Gold
        {
            get
            {
                return confirmationCodeFormat_ServiceAgreement_Gold;
            }
            set
            {
                confirmationCodeFormat_ServiceAgreement_Gold = value;
            }
        }

        /// <summary>
        /// The getter reads the registry on every call through a new handler and replaces any value
        /// given to the setter. It returns "" when the key or value is missing. The value must end
        /// with a separator, because the handler appends file names directly to it.
        /// </summary>
        public string Directory_Program
        {
            get
            {
                // A new handler is built on every get, with no caching. A change to the registry
                // is therefore seen on the next read, at the cost of one registry lookup per
                // access.
                easySuiteSQLDAO_Handler orgSQLDAOHandler = new easySuiteSQLDAO_Handler();
                // Assigning the lookup result to the backing field is what discards any value
                // given to the setter.
                directory_Program = orgSQLDAOHandler.GetRegistryKeyValue(SUBKEY_EOS, SUBKEY_VALUE_INSTALLDIRECTORY);
                // Setting the local to null only drops this method's reference to the handler.
                // Nothing is closed or disposed here.
                orgSQLDAOHandler = null;
                return directory_Program;
            }
            set
            {
                directory_Program = value;
            }
        }

        /// <summary>
        /// Works like Directory_Program, but reads the UserDataDirectory value.
        /// </summary>
        public string Directory_UserData
        {
            get
            {
                easySuiteSQLDAO_Handler orgSQLDAOHandler = new easySuiteSQLDAO_Handler();
                // This uses the same subkey as Directory_Program, but the UserDataDirectory value
                // name.
                directory_UserData = orgSQLDAOHandler.GetRegistryKeyValue(SUBKEY_EOS, SUBKEY_VALUE_USERDATADIRECTORY);
                orgSQLDAOHandler = null;
                return directory_UserData;
            }
            set
            {
                directory_UserData = value;
            }
        }

        /// <summary>
        /// The data subfolder under the program and user-data folders ("" when the registry names
        /// none, so both data layers open the same database files).
        /// </summary>
        public string Directory_Data
        {
            // There is no backing field and no setter. Each read builds its own handler and asks
            // for the DataDirectory value name, which is written inline rather than as a declared
            // constant.
            get { return new easySuiteSQLDAO_Handler().GetRegistryKeyValue(SUBKEY_EOS, "DataDirectory"); }
        }

        /// <summary>
        /// The licence files live in the user-data folder.
        /// </summary>
        public string Directory_UserLicense
        {
            // Each read goes through the Directory_UserData getter. It therefore costs a registry
            // lookup and also refreshes the directory_UserData field.
            get { return Directory_UserData; }
        }

        /// <summary>
        /// This property holds the DIRECTORY_TRIALFILE text as stored in the table. No registry
        /// lookup is involved.
        /// </summary>
        public string Directory_TrialFile
        {
            get
            {
                return directory_TrialFile;
            }
            set
            {
                directory_TrialFile = value;
            }
        }

        public string Email_Activation
        {
            get
            {
                return email_Activation;
            }
            set
            {
                email_Activation = value;
            }
        }

        public string Email_CustomerService
        {
            get
            {
                return email_CustomerService;
            }
            set
            {
                email_CustomerService = value;
            }
        }

        public string Email_Sales
        {
            get
            {
                return email_Sales;
            }
            set
            {
                email_Sales = value;
            }
        }

        /// <summary>
        /// This property holds the EMAIL_SMTPSERVER text from the table. This class does not check
        /// whether it names a reachable host.
        /// </summary>
        public string Email_SMTPServer
        {
            get
            {
                return email_SMTPServer;
            }
            set
            {
                email_SMTPServer = value;
            }
        }

        public string Email_Support
        {
            get
            {
                return email_Support;
            }
            set
            {
                email_Support = value;
            }
        }

        public string Email_Unknown
        {
            get
            {
                return email_Unknown;
            }
            set
            {
                email_Unknown = value;
            }
        }

        /// <summary>
        /// This property holds the EXTENSION_IMAGEFILES text exactly as stored. Any list format
        /// inside it is not split or parsed here.
        /// </summary>
        public string Extension_ImageFiles
        {
            get
            {
                return extension_ImageFiles;
            }
            set
            {
                extension_ImageFiles = value;
            }
        }

        /// <summary>
        /// The File_ properties hold only what their FILE_ columns contain. This class does not
        /// join them with Directory_Program or Directory_UserData.
        /// </summary>
        public string File_Program
        {
            get
            {
                return file_Program;
            }
            set
            {
                file_Program = value;
            }
        }

        public string File_Help
        {
            get
            {
                return file_Help;
            }
            set
            {
                file_Help = value;
            }
        }

        public string File_ErrorLog
        {
            get
            {
                return file_ErrorLog;
            }
            set
            {
                file_ErrorLog = value;
            }
        }

        public string File_RepairErrorLog
        {
            get
            {
                return file_RepairErrorLog;
            }
            set
            {
                file_RepairErrorLog = value;
            }
        }

        public string File_UpdateConfig
        {
            get
            {
                return file_UpdateConfig;
            }
            set
            {
                file_UpdateConfig = value;
            }
        }

        public string File_UpdateErrorLog
        {
            get
            {
                return file_UpdateErrorLog;
            }
            set
            {
                file_UpdateErrorLog = value;
            }
        }

        public string File_UpgradeConfig
        {
            get
            {
                return file_UpgradeConfig;
            }
            set
            {
                file_UpgradeConfig = value;
            }
        }

        public string File_UpgradeErrorLog
        {
            get
            {
                return file_UpgradeErrorLog;
            }
            set
            {
                file_UpgradeErrorLog = value;
            }
        }

        public string File_UserLicense
        {
            get
            {
                return file_UserLicense;
            }
            set
            {
                file_UserLicense = value;
            }
        }

        /// <summary>
        /// The LicenseFormat properties are three per-tier strings taken unchanged from their
        /// LICENSEFORMAT_ columns.
        /// </summary>
        public string LicenseFormat_Bronze
        {
            get
            {
                return licenseFormat_Bronze;
            }
            set
            {
                licenseFormat_Bronze = value;
            }
        }

        public string LicenseFormat_Silver
        {
            get
            {
                return licenseFormat_Silver;
            }
            set
            {
                licenseFormat_Silver = value;
            }
        }

        public string LicenseFormat_Gold
        {
            get
            {
                return licenseFormat_Gold;
            }
            set
            {
                licenseFormat_Gold = value;
            }
        }

        /// <summary>
        /// The Website_ properties return the WEBSITE_ column text unchanged. Nothing here checks
        /// that a value is a well-formed address.
        /// </summary>
        public string Website_Activate
        {
            get
            {
                return website_Activate;
            }
            set
            {
                website_Activate = value;
            }
        }

        public string Website_CheckForUpdates
        {
            get
            {
                return website_CheckForUpdates;
            }
            set
            {
                website_CheckForUpdates = value;
            }
        }

        public string Website_DataCollectionPolicy
        {
            get
            {
                return website_DataCollectionPolicy;
            }
            set
            {
                website_DataCollectionPolicy = value;
            }
        }

        public string Website_DownloadUpdate
        {
            get
            {
                return website_DownloadUpdate;
            }
            set
            {
                website_DownloadUpdate = value;
            }
        }

        public string Website_Home
        {
            get
            {
                return website_Home;
            }
            set
            {
                website_Home = value;
            }
        }

        public string Website_Purchase
        {
            get
            {
                return website_Purchase;
            }
            set
            {
                website_Purchase = value;
            }
        }

        public string Website_PurchaseEditionUpgrade
        {
            get
            {
                return website_PurchaseEditionUpgrade;
            }
            set
            {
                website_PurchaseEditionUpgrade = value;
            }
        }

        public string Website_PurchaseServiceAgreement
        {
            get
            {
                return website_PurchaseServiceAgreement;
            }
            set
            {
                website_PurchaseServiceAgreement = value;
            }
        }

        public string Website_Register
        {
            get
            {
                return website_Register;
            }
            set
            {
                website_Register = value;
            }
        }

        public string Website_Updates
        {
            get
            {
                return website_Updates;
            }
            set
            {
                website_Updates = value;
            }
        }

        #endregion

        #region "Public Functions"

        /// <summary>
        /// Copies the configuration values into the fields. CONFIG holds one row per setting, so
        /// its rows are first turned into one row with a column per KEYNAME. It throws if any
        /// named setting is missing. It always returns true when it finishes. The directory fields
        /// are not loaded here, because their getters read the registry.
        /// </summary>
        public bool Load()
        {
            // Configs.Load supplies the settings table. Each of its rows carries a key name and a
            // value, read through Configs.FIELD_KEYNAME and Configs.FIELD_KEYVALUE.
            Configs configs = new Configs();
            // This table only ever gets columns, one per key, and no rows are added to it. It
            // serves as a name-to-value lookup.
            DataTable configDataTable = new DataTable();
            // For example, two settings rows (COMPANYNAME, "A") and (TRIALPERIODDAYS, "30") give
            // two columns named COMPANYNAME and TRIALPERIODDAYS, with defaults "A" and "30".
            foreach (DataRow keyRow in configs.Load().Rows)
            {
                // Columns.Add(string) creates a string column, and its DefaultValue is set to that
                // row's KEYVALUE. A repeated KEYNAME makes Columns.Add throw a
                // DuplicateNameException, which aborts Load before any field is assigned. A DBNull
                // KEYNAME becomes "", which gets an automatic column name.
                configDataTable.Columns.Add(keyRow[configs.FIELD_KEYNAME].ToString()).DefaultValue = keyRow[configs.FIELD_KEYVALUE];
            }
            // NewRow builds a detached row whose cells start at each column's DefaultValue. That
            // turns the key rows into one record without any loop over values. The row is never
            // added, so the table stays empty.
            DataRow configData = configDataTable.NewRow();

            // ToString turns a DBNull column into "", so the fields are never null after Load.
            this.companyName = configData[FIELD_COMPANYNAME].ToString();
            this.programName = configData[FIELD_PROGRAMNAME].ToString();
            this.copyright = configData[FIELD_COPYRIGHT].ToString();
            this.warning = configData[FIELD_WARNING].ToString();
            this.phone_CustomerService = configData[FIELD_PHONE_CUSTOMERSERVICE].ToString();
            // This stays text. A value such as "30" is stored as the string "30", and an empty
            // setting becomes "".
            this.trialPeriodDays = configData[FIELD_TRIALPERIODDAYS].ToString();
            this.confirmationCodeFormat_ServiceAgreement_Bronze = configData[FIELD_CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_BRONZE].ToString();
            this.confirmationCodeFormat_ServiceAgreement_Silver = configData[FIELD_CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_SILVER].ToString();
            this.confirmationCodeFormat_ServiceAgreement_Gold = configData[FIELD_CONFIRMATIONCODEFORMAT_SERVICEAGREEMENT_GOLD].ToString();
            // This is the only directory value Load sets. The other directory fields belong to the
            // registry-backed getters.
            this.directory_TrialFile = configData[FIELD_DIRECTORY_TRIALFILE].ToString();
            this.email_Activation = configData[FIELD_EMAIL_ACTIVATION].ToString();
            this.email_CustomerService = configData[FIELD_EMAIL_CUSTOMERSERVICE].ToString();
            this.email_Sales = configData[FIELD_EMAIL_SALES].ToString();
            this.email_SMTPServer = configData[FIELD_EMAIL_SMTPSERVER].ToString();
            this.email_Support = configData[FIELD_EMAIL_SUPPORT].ToString();
            this.email_Unknown = configData[FIELD_EMAIL_UNKNOWN].ToString();
            this.extension_ImageFiles = configData[FIELD_EXTENSION_IMAGEFILES].ToString();
            // The FILE_ settings are copied one for one into fields of matching names. Their order
            // here does not matter, since each lookup is independent.
            this.file_Program = configData[FIELD_FILE_PROGRAM].ToString();
            this.file_Help = configData[FIELD_FILE_HELP].ToString();
            this.file_ErrorLog = configData[FIELD_FILE_ERRORLOG].ToString();
            this.file_RepairErrorLog = configData[FIELD_FILE_REPAIRERRORLOG].ToString();
            this.file_UpdateConfig = configData[FIELD_FILE_UPDATECONFIG].ToString();
            this.file_UpdateErrorLog = configData[FIELD_FILE_UPDATEERRORLOG].ToString();
            this.file_UpgradeConfig = configData[FIELD_FILE_UPGRADECONFIG].ToString();
            this.file_UpgradeErrorLog = configData[FIELD_FILE_UPGRADEERRORLOG].ToString();
            this.file_UserLicense = configData[FIELD_FILE_USERLICENSE].ToString();
            // The license formats are copied as plain text, with no check on their content.
            this.licenseFormat_Bronze = configData[FIELD_LICENSEFORMAT_BRONZE].ToString();
            this.licenseFormat_Silver = configData[FIELD_LICENSEFORMAT_SILVER].ToString();
            this.licenseFormat_Gold = configData[FIELD_LICENSEFORMAT_GOLD].ToString();
            // The website values are copied last. A missing WEBSITE_ key therefore fails only
            // after every earlier field has already been updated.
            this.website_Activate = configData[FIELD_WEBSITE_ACTIVATE].ToString();
            this.website_CheckForUpdates = configData[FIELD_WEBSITE_CHECKFORUPDATES].ToString();
            this.website_DataCollectionPolicy = configData[FIELD_WEBSITE_DATACOLLECTIONPOLICY].ToString();
            this.website_DownloadUpdate = configData[FIELD_WEBSITE_DOWNLOADUPDATE].ToString();
            this.website_Home = configData[FIELD_WEBSITE_HOME].ToString();
            this.website_Purchase = configData[FIELD_WEBSITE_PURCHASE].ToString();
            this.website_PurchaseEditionUpgrade = configData[FIELD_WEBSITE_PURCHASEEDITIONUPGRADE].ToString();
            this.website_PurchaseServiceAgreement = configData[FIELD_WEBSITE_PURCHASESERVICEAGREEMENT].ToString();
            this.website_Register = configData[FIELD_WEBSITE_REGISTER].ToString();
            this.website_Updates = configData[FIELD_WEBSITE_UPDATES].ToString();

            // These assignments only release local references. The settings table returned by
            // configs.Load() is not disposed here.
            configs = null;
            configDataTable = null;
            configData = null;

            // Callers cannot learn of a failure from the result. Any problem arrives as an
            // exception, so a caller that needs to react must catch it rather than test the return
            // value.
            return true;
        }

        #endregion

        #region "Non-Public Functions"

        #endregion
    }
}
