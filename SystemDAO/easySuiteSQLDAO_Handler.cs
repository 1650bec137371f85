/*
 * Reads data from two .accdb database files through the ACE OLE DB provider: a system file under
 * the program directory and a user file under the user-data directory. It also offers text,
 * registry and shortcut conversion helpers. GetSystemDataTable and GetUserDataTable differ only in
 * the connection string they pass to GetDataTable, which opens a connection, fills a DataSet from
 * the caller's SQL and returns its first table. Both connection strings are rebuilt on every read,
 * from directories fetched from a new Config_System and from DataBasePassword, so the password has
 * to be set before the first query. FormatStringForSave and FormatStringForDisplay encode and
 * decode entities in a fixed order that each relies on.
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
    public class easySuiteSQLDAO_Handler
    {
        #region Declarations

        /// <summary>
        /// Hold the last directory read; both getters overwrite these fields from Config_System on
        /// every access.
        /// </summary>
        private string programDirectory;
        private string userDataDirectory;
        private string systemConnectionString;
        private string userConnectionString;
        /// <summary>
        /// Copied unchanged into both connection strings and has no default, so callers assign it
        /// before running any query.
        /// </summary>
        private string dataBasePassword;

        /// <summary>
        /// SQL fragments for callers to join into scripts. Each keyword keeps its trailing space so
        /// pieces join without extra separators: SQLSCRIPT_SELECT + "Name " + SQLSCRIPT_FROM + "T"
        /// + SQLSCRIPT_END gives "SELECT Name FROM T;".
        /// </summary>
        public readonly string SQLSCRIPT_SELECT = "SELECT ";
        public readonly string SQLSCRIPT_CREATE = "INSERT INTO ";
        public readonly string SQLSCRIPT_VALUES = "VALUES ";
        public readonly string SQLSCRIPT_UPDATE = "UPDATE ";
        public readonly string SQLSCRIPT_SET = "SET ";
        public readonly string SQLSCRIPT_DELETE = "DELETE FROM ";
        public readonly string SQLSCRIPT_FROM = "FROM ";
        public readonly string SQLSCRIPT_WHERE = "WHERE ";
        public readonly string SQLSCRIPT_FIELDDELIMITER = ", ";
        public readonly string SQLSCRIPT_END = ";";
        public readonly string FIELD_CHANGECODE = "CHANGECODE";

        /// <summary>
        /// Appended straight to the directory values with no separator added in between.
        /// </summary>
        private static readonly string SYSTEM_DATABASE_FILENAME = "EOSSystem.accdb";
        private static readonly string USER_DATABASE_FILENAME = "EOSUser.accdb";

        #endregion

        #region Setup Functions

        public easySuiteSQLDAO_Handler()
        {

        }

        #endregion

        #region Setters/Getters

        public string SystemConnectionString
        {
            get
            {
                // A new builder is used on each read, so changes to the directory or password show
                // up on the next query. Data Source is ProgramDirectory followed directly by the
                // file name, so that directory must end with a path separator.
                OleDbConnectionStringBuilder connectionString = new OleDbConnectionStringBuilder();
                connectionString["Provider"] = "Microsoft.ACE.OLEDB.12.0";
                connectionString["Data Source"] = this.ProgramDirectory + SYSTEM_DATABASE_FILENAME;
                connectionString["Database Password"] = this.DataBasePassword;

                systemConnectionString = connectionString.ConnectionString;

                connectionString = null;

                return systemConnectionString;
            }
        }

        public string UserConnectionString
        {
            get
            {
                // Built the same way as SystemConnectionString but rooted at UserDataDirectory and
                // the user file; both files share the one password.
                OleDbConnectionStringBuilder connectionString = new OleDbConnectionStringBuilder();
                connectionString["Provider"] = "Microsoft.ACE.OLEDB.12.0";
                connectionString["Data Source"] = this.UserDataDirectory + USER_DATABASE_FILENAME;
                connectionString["Database Password"] = this.DataBasePassword;

                userConnectionString = connectionString.ConnectionString;

                connectionString = null;

                return userConnectionString;
            }
        }

        public string ProgramDirectory
        {
            get
            {
                // Each read creates a Config_System and takes its program directory, replacing
                // whatever the field held before.
                Config_System config = new Config_System();
                programDirectory = config.Directory_Program;
                config = null;

                return programDirectory;
            }
            set
            {
                programDirectory = value;
            }
        }

        public string UserDataDirectory
        {
            get
            {
                // Each read likewise takes the user-data directory from a fresh Config_System,
                // replacing the field's earlier value.
                Config_System config = new Config_System();
                userDataDirectory = config.Directory_UserData;
                config = null;

                return userDataDirectory;
            }
            set
            {
                userDataDirectory = value;
            }
        }

        public string DataBasePassword
        {
            get
            {
                return dataBasePassword;
            }
            set
            {
                dataBasePassword = value;
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Runs sqlScript against the system database file and returns the first table it produces.
        /// </summary>
        public DataTable GetSystemDataTable(string sqlScript, string tableName)
        {
            DataTable dataTable = GetDataTable(sqlScript, tableName, this.SystemConnectionString);
            return dataTable;
        }
        /// <summary>
        /// Runs sqlScript against the user database file and returns the first table it produces.
        /// </summary>
        public DataTable GetUserDataTable(string sqlScript, string tableName)
        {
            DataTable dataTable = GetDataTable(sqlScript, tableName, this.UserConnectionString);
            return dataTable;
        }

        /// <summary>
        /// The connection is open only while the fill runs. The using block closes and disposes it
        /// even when Open or Fill throws, and the returned table stays usable afterwards because a
        /// DataTable keeps its rows in memory.
        /// </summary>
        private DataTable GetDataTable(string sqlScript, string tableName, string connectionString)
        {
            DataTable dataTable = new DataTable();
            DataSet dataSet = new DataSet();

            using (OleDbConnection dataConnection = new OleDbConnection(connectionString))
            {
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter();
                dataAdapter.SelectCommand = new OleDbCommand(sqlScript, dataConnection);
                OleDbCommandBuilder dataCommandBuilder = new OleDbCommandBuilder(dataAdapter);
                dataConnection.Open();
                dataAdapter.Fill(dataSet);
                // Only the first table from the fill is kept; any further result sets of the
                // script are dropped.
                dataTable = dataSet.Tables[0];

                dataAdapter = null;
                dataCommandBuilder = null;

                dataConnection.Close();
            }

            return dataTable;
        }

        /// <summary>
        /// Same as the two-argument overload with extraFormatting false, so "&amp;apos;" stays
        /// encoded in the result.
        /// </summary>
        public string FormatStringForDisplay(string strText)
        {
            string formattedValue = FormatStringForDisplay(strText, false);
            return formattedValue;
        }
        public string FormatStringForDisplay(string strText, bool extraFormatting)
        {
            // A null input is returned as null with no replacement applied.
            string formattedValue = strText;
            if (formattedValue != null)
            {
                // The line-break entity is decoded before &amp;. This way, text that was saved as
                // "&amp;#10;", from a literal "&#10;", first becomes "&#10;" and does not turn
                // into a line break on the same pass.
                formattedValue = formattedValue.Replace("&#10;", "\r\n");
                formattedValue = formattedValue.Replace("&amp;", "&");
                // The replacements run in order on the running result, so each one works on the
                // output of the one before it.
                formattedValue = formattedValue.Replace("(R)", "®");
                formattedValue = formattedValue.Replace("(C)", "©");
                formattedValue = formattedValue.Replace("(TM)", "™");
                // This runs after the ampersand pass, so it only matches text that was encoded
                // twice. "&amp;amp;trade;" becomes "&amp;trade;" above and then "™" here, while a
                // single "&amp;trade;" ends as "&trade;".
                formattedValue = formattedValue.Replace("&amp;trade;", "™");
                formattedValue = formattedValue.Replace("&amp;amp;trade;", "™");
                // Rewrites one fixed capitalised word to lower case; the match is case-sensitive.
                formattedValue = formattedValue.Replace("EasyThreads", "easythreads");

                // Apostrophes are decoded only when asked, though FormatStringForSave encodes them
                // whatever its flag.
                if (extraFormatting)
                {
                    formattedValue = formattedValue.Replace("&apos;", "'");
                }
            }

            return formattedValue;
        }
        /// <summary>
        /// Same as the two-argument overload with extraFormatting false, so "&lt;" and "&gt;" are
        /// left unescaped.
        /// </summary>
        public string FormatStringForSave(string strText)
        {
            string formattedValue = FormatStringForSave(strText, false);
            return formattedValue;
        }
        public string FormatStringForSave(string strText, bool extraFormatting)
        {
            // A null input is returned as null with no replacement applied.
            string formattedValue = strText;
            if (formattedValue != null)
            {
                // Line breaks must be encoded before the ampersand pass. That pass then doubles
                // the new entity, so "\r\n" is stored as "&amp;#10;" and FormatStringForDisplay
                // decodes it in two steps.
                formattedValue = formattedValue.Replace("\r\n", "&#10;");
                formattedValue = formattedValue.Replace("&", "&amp;");
                // The apostrophe is encoded after the ampersand pass, so its new entity is not
                // doubled: "it's" is stored as "it&apos;s".
                formattedValue = formattedValue.Replace("'", "&apos;");
                formattedValue = formattedValue.Replace("®", "(R)");
                formattedValue = formattedValue.Replace("©", "(C)");
                formattedValue = formattedValue.Replace("™", "(TM)");
                // This split comes after the line-break encoding, so the breaks it inserts are
                // stored raw rather than as entities: "<a><b>" becomes "<a>", a newline, then
                // "<b>".
                formattedValue = formattedValue.Replace("><", ">" + Environment.NewLine + "<");
                // This collapses ampersands that were encoded more than once, as when
                // already-saved text is saved again. For example, "&amp;" becomes "&amp;amp;", and
                // this step turns it back into "&amp;". The longer patterns below only match what
                // is left after this step.
                formattedValue = formattedValue.Replace("&amp;amp;", "&amp;");
                formattedValue = formattedValue.Replace("&amp;amp;amp;", "&amp;");
                formattedValue = formattedValue.Replace("&amp;amp;amp;amp;", "&amp;");
                formattedValue = formattedValue.Replace("&amp;amp;amp;amp;amp;", "&amp;");

                // Angle brackets are escaped last, after the tag split and the collapse steps, so
                // their new entities are neither doubled nor collapsed.
                if (extraFormatting)
                {
                    formattedValue = formattedValue.Replace("<", "&lt;");
                    formattedValue = formattedValue.Replace(">", "&gt;");
                }
            }

            return formattedValue;
        }

        /// <summary>
        /// Looks under HKEY_LOCAL_MACHINE first and falls back to HKEY_CURRENT_USER only when the
        /// subkey is missing there. If the subkey exists under LOCAL_MACHINE but lacks the value,
        /// CURRENT_USER is not checked. It returns an empty string when nothing is found, and the
        /// value's ToString text otherwise, so a DWORD comes back as its decimal text.
        /// </summary>
        public string GetRegistryKeyValue(string subKeyName, string valuename)
        {
            string RegistrySetting = "";
            RegistryKey rkSubKey;
            rkSubKey = Registry.LocalMachine.OpenSubKey(subKeyName);

            if (rkSubKey == null)
            {
                rkSubKey = Registry.CurrentUser.OpenSubKey(subKeyName);
            }

            if (rkSubKey != null)
            {
                object registryValue = rkSubKey.GetValue(valuename);
                if (registryValue != null)
                {
                    RegistrySetting = registryValue.ToString();
                }
            }

            rkSubKey = null;

            return RegistrySetting;
        }

        /// <summary>
        /// Accepts "true" and "false" in any letter case, plus "1" and "0"; any other text gives
        /// false. booleanString must not be null, because ToLower is called on it first.
        /// </summary>
        public bool ConvertStringToBoolean(string booleanString)
        {
            bool answer = false;

            if (booleanString.ToLower() == "true")
            {
                answer = true;
            }
            else if (booleanString.ToLower() == "false")
            {
                answer = false;
            }
            else if (booleanString.ToLower() == "1")
            {
                answer = true;
            }
            else if (booleanString.ToLower() == "0")
            {
                answer = false;
            }

            return answer;
        }

        /// <summary>
        /// Maps "CtrlA" through "CtrlZ" to Shortcut values by exact, case-sensitive match. An empty
        /// string, null (which falls to the default case) and any other text, such as "ctrla" or
        /// "F1", all give Shortcut.Alt0.
        /// </summary>
        public Shortcut ConvertStringToShortCut(string shortCut)
        {
            Shortcut shortCutValue;

            if (shortCut == "")
            {
                shortCutValue = Shortcut.Alt0;
            }
            else
            {
                switch (shortCut)
                {
                    case "CtrlA":
                        shortCutValue = Shortcut.CtrlA;
                        break;
                    case "CtrlB":
                        shortCutValue = Shortcut.CtrlB;
                        break;
                    case "CtrlC":
                        shortCutValue = Shortcut.CtrlC;
                        break;
                    case "CtrlD":
                        shortCutValue = Shortcut.CtrlD;
                        break;
                    case "CtrlE":
                        shortCutValue = Shortcut.CtrlE;
                        break;
                    case "CtrlF":
                        shortCutValue = Shortcut.CtrlF;
                        break;
                    case "CtrlG":
                        shortCutValue = Shortcut.CtrlG;
                        break;
                    case "CtrlH":
                        shortCutValue = Shortcut.CtrlH;
                        break;
                    case "CtrlI":
                        shortCutValue = Shortcut.CtrlI;
                        break;
                    case "CtrlJ":
                        shortCutValue = Shortcut.CtrlJ;
                        break;
                    case "CtrlK":
                        shortCutValue = Shortcut.CtrlK;
                        break;
                    case "CtrlL":
                        shortCutValue = Shortcut.CtrlL;
                        break;
                    case "CtrlM":
                        shortCutValue = Shortcut.CtrlM;
                        break;
                    case "CtrlN":
                        shortCutValue = Shortcut.CtrlN;
                        break;
                    case "CtrlO":
                        shortCutValue = Shortcut.CtrlO;
                        break;
                    case "CtrlP":
                        shortCutValue = Shortcut.CtrlP;
                        break;
                    case "CtrlQ":
                        shortCutValue = Shortcut.CtrlQ;
                        break;
                    case "CtrlR":
                        shortCutValue = Shortcut.CtrlR;
                        break;
                    case "CtrlS":
                        shortCutValue = Shortcut.CtrlS;
                        break;
                    case "CtrlT":
                        shortCutValue = Shortcut.CtrlT;
                        break;
                    case "CtrlU":
                        shortCutValue = Shortcut.CtrlU;
                        break;
                    case "CtrlV":
                        shortCutValue = Shortcut.CtrlV;
                        break;
                    case "CtrlW":
                        shortCutValue = Shortcut.CtrlW;
                        break;
                    case "CtrlX":
                        shortCutValue = Shortcut.CtrlX;
                        break;
                    case "CtrlY":
                        shortCutValue = Shortcut.CtrlY;
                        break;
                    case "CtrlZ":
                        shortCutValue = Shortcut.CtrlZ;
                        break;
                    default:
                        shortCutValue = Shortcut.Alt0;
                        break;
                }
            }

            return shortCutValue;
        }

        /// <summary>
        /// Reverses ConvertStringToShortCut for Alt0 and CtrlA through CtrlZ. Any other Shortcut
        /// value also yields an empty string, which converts back to Alt0.
        /// </summary>
        public string ConvertShortCutToString(Shortcut shortCut)
        {
            string shortCutValue = "";

            switch (shortCut)
            {
                // Alt0 stands for no shortcut and is written as an empty string, matching how
                // ConvertStringToShortCut reads empty text.
                case Shortcut.Alt0:
                    shortCutValue = "";
                    break;
                case Shortcut.CtrlA:
                    shortCutValue = "CtrlA";
                    break;
                case Shortcut.CtrlB:
                    shortCutValue = "CtrlB";
                    break;
                case Shortcut.CtrlC:
                    shortCutValue = "CtrlC";
                    break;
                case Shortcut.CtrlD:
                    shortCutValue = "CtrlD";
                    break;
                case Shortcut.CtrlE:
                    shortCutValue = "CtrlE";
                    break;
                case Shortcut.CtrlF:
                    shortCutValue = "CtrlF";
                    break;
                case Shortcut.CtrlG:
                    shortCutValue = "CtrlG";
                    break;
                case Shortcut.CtrlH:
                    shortCutValue = "CtrlH";
                    break;
                case Shortcut.CtrlI:
                    shortCutValue = "CtrlI";
                    break;
                case Shortcut.CtrlJ:
                    shortCutValue = "CtrlJ";
                    break;
                case Shortcut.CtrlK:
                    shortCutValue = "CtrlK";
                    break;
                case Shortcut.CtrlL:
                    shortCutValue = "CtrlL";
                    break;
                case Shortcut.CtrlM:
                    shortCutValue = "CtrlM";
                    break;
                case Shortcut.CtrlN:
                    shortCutValue = "CtrlN";
                    break;
                case Shortcut.CtrlO:
                    shortCutValue = "CtrlO";
                    break;
                case Shortcut.CtrlP:
                    shortCutValue = "CtrlP";
                    break;
                case Shortcut.CtrlQ:
                    shortCutValue = "CtrlQ";
                    break;
                case Shortcut.CtrlR:
                    shortCutValue = "CtrlR";
                    break;
                case Shortcut.CtrlS:
                    shortCutValue = "CtrlS";
                    break;
                case Shortcut.CtrlT:
                    shortCutValue = "CtrlT";
                    break;
                case Shortcut.CtrlU:
                    shortCutValue = "CtrlU";
                    break;
                case Shortcut.CtrlV:
                    shortCutValue = "CtrlV";
                    break;
                case Shortcut.CtrlW:
                    shortCutValue = "CtrlW";
                    break;
                case Shortcut.CtrlX:
                    shortCutValue = "CtrlX";
                    break;
                case Shortcut.CtrlY:
                    shortCutValue = "CtrlY";
                    break;
                case Shortcut.CtrlZ:
                    shortCutValue = "CtrlZ";
                    break;
                default:
                    shortCutValue = "";
                    break;
            }

            return shortCutValue;
        }

        #endregion

        #region Non-Public Functions

        #endregion
    }
}
