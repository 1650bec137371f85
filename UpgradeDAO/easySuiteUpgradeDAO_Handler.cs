/*
 * Reads and updates two Access databases through OLE DB: a system database under the program
 * directory and a user database under the user-data directory. Both connection strings are rebuilt
 * on every read and carry security settings only when a password has been read from the registry
 * and decrypted. The constructor loads that password, and each table read loads it again. Rows
 * from the user database, each carrying an ADD, CHANGE or DELETE code, are merged into system
 * tables. Lookup tables are added to a table's DataSet and joined by relations, so expression
 * columns can show names, inventory counts and amounts, alongside text-escaping, conversion and
 * chart-file helpers.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using QuanoLix.easySuite.DALController;
using QuanoLix.easySuite.Controllers.IOFunctions;
using QuanoLix.easySuite.IOFunctions.EncryptDecrypt;
using QuanoLix.easySuite.Controllers.CommonFunctions;
using QuanoLix.easySuite.SystemDAO;

#endregion

namespace QuanoLix.easySuite.UpgradeDAO
{
	#region Class Summary/Documentation
	/// <summary>
	/// Class Name: easySuiteUpgradeDAO_Handler
	/// 
	/// 
	/// </summary>
	#endregion
	public class easySuiteUpgradeDAO_Handler
	{
        /// <summary>
        /// File name appended to the program and data directories to form the system database path.
        /// </summary>
        private static readonly string SYSTEM_DATABASE_FILENAME = "EOSSystem.accdb";
        /// <summary>
        /// File name appended to the user-data and data directories to form the user database path.
        /// </summary>
        private static readonly string USER_DATABASE_FILENAME = "EOSUser.accdb";
        /// <summary>
        /// Passed as the "Jet OLEDB:System Database" setting in both connection strings, and always
        /// looked for under the program directory, even for the user database.
        /// </summary>
        private static readonly string USER_SYSTEM_DATABASE_FILENAME = "EOS.mdw";
		private const string MODULENAME = "easySuiteUpgradeDAO_Handler.cs";
        /// <summary>
        /// Public SQL fragments that callers join by plain concatenation. Keywords that start a
        /// clause end with a space, and operators and joining words are padded on both sides, so
        /// they can be joined without extra spacing. SQLSCRIPT_CREATE holds the insert prefix, so
        /// "INSERT INTO " + table + " " + SQLSCRIPT_VALUES + "(...)" builds an insert.
        /// </summary>
        public readonly string SQLSCRIPT_SELECT = "SELECT ";
        public readonly string SQLSCRIPT_CREATE = "INSERT INTO ";
        public readonly string SQLSCRIPT_VALUES = "VALUES ";
        public readonly string SQLSCRIPT_UPDATE = "UPDATE ";
        public readonly string SQLSCRIPT_SET = "SET ";
        public readonly string SQLSCRIPT_DELETE = "DELETE FROM ";
        public readonly string SQLSCRIPT_FROM = " FROM ";
        public readonly string SQLSCRIPT_WHERE = " WHERE ";
        public readonly string SQLSCRIPT_INNERJOIN = " INNER JOIN ";
        public readonly string SQLSCRIPT_IN = " IN ";
        public readonly string SQLSCRIPT_ON = " ON ";
        public readonly string SQLSCRIPT_AS = " AS ";
        public readonly string SQLSCRIPT_AND = " AND ";
        public readonly string SQLSCRIPT_OR = " OR ";
        public readonly string SQLSCRIPT_TABLEDELIMITER = ".";
        public readonly string SQLSCRIPT_FIELDDELIMITER = ", ";
        public readonly string SQLSCRIPT_LEFT_BRACKET = "[";
        public readonly string SQLSCRIPT_RIGHT_BRACKET = "]";
        public readonly string SQLSCRIPT_LEFT_PARENTHESIS = "(";
        public readonly string SQLSCRIPT_RIGHT_PARENTHESIS = ")";
        /// <summary>
        /// Holds the same text as the PARENTHESIS pair above, so either pair gives identical SQL.
        /// </summary>
        public readonly string SQLSCRIPT_LEFT_PAREN = "(";
        public readonly string SQLSCRIPT_RIGHT_PAREN = ")";
        public readonly string SQLSCRIPT_LESSTHANOREQUALTO = " <= ";
        public readonly string SQLSCRIPT_GREATERTHANOREQUALTO = " >= ";
        public readonly string SQLSCRIPT_EQUALS = " = ";
        public readonly string SQLSCRIPT_ISNOTEQUALTO = " <> ";
        public readonly string SQLSCRIPT_END = ";";

		/// <summary>
		/// Column name that SetUserData looks for in each user row. Its text is passed to
		/// Enum.Parse without ignoring case, so it must match a ChangeCode member name exactly,
		/// such as "ADD" but not "Add".
		/// </summary>
		public readonly string FIELD_CHANGECODE = "CHANGECODE";

        /// <summary>
        /// SetUserData starts from UNKNOWN and keeps it when the change-code cell is empty. Its
        /// switch has no case for UNKNOWN, so such a row changes nothing.
        /// </summary>
        public enum ChangeCode { ADD, CHANGE, DELETE, UNKNOWN };

		/// <summary>
		/// Caches for the two directory properties. An empty string means the directory has not
		/// been read yet, so the next get reads it from Config_System.
		/// </summary>
		private string programDirectory = "";
		private string userDataDirectory = "";
		/// <summary>
		/// Registry value name that getKey passes to GetRegistryKeyValue. The stored value is
		/// encrypted and is decrypted by SetPassword.
		/// </summary>
		private static readonly string SUBKEY_VALUE_AUTHORIZATIONKEY = "tgbtg";

		#region Private Member Variables
		/// <summary>
		/// Each connection-string getter rewrites these fields on every read. They only keep the
		/// last string built and are never returned without being rebuilt first.
		/// </summary>
		private string systemConnectionString = "";
		private string userConnectionString = "";
		/// <summary>
		/// Decrypted database password. While it is empty, both connection strings carry only a
		/// provider and a data source. It is filled by SetPassword when the registry value is
		/// non-empty, or directly through DataBasePassword.
		/// </summary>
		private string dataBasePassword = "";
		#endregion

        #region Constructors and Destructors
        #region Constructor: easySuiteUpgradeDAO_Handler
        /// <summary>
        /// Loading the password here means the connection-string properties include the security
        /// settings from the first read, even for callers that never use GetSystemDataTable or
        /// GetUserDataTable.
        /// </summary>
        public easySuiteUpgradeDAO_Handler()
        {
            SetPassword();
        }
        #endregion
        #endregion

        #region Public Properties
        #region SystemConnectionString
        /// <summary>
        /// Built afresh on each read from a new Config_System, so directory changes there are
        /// picked up at once. This property does not use the ProgramDirectory cache.
        /// </summary>
        public string SystemConnectionString
        {
            get
            {
                OleDbConnectionStringBuilder tempConnectionStringBuilder = new OleDbConnectionStringBuilder();
                Config_System tempConfigSystem = new Config_System();

                tempConnectionStringBuilder["Provider"] = "Microsoft.ACE.OLEDB.12.0";
                // The directories are joined by plain concatenation, so each must already end with
                // a path separator. For example, directories "P\" and "D\" give
                // "P\D\EOSSystem.accdb".
                tempConnectionStringBuilder["Data Source"] = tempConfigSystem.Directory_Program + tempConfigSystem.Directory_Data + SYSTEM_DATABASE_FILENAME;
                // With a password, the string logs in as Admin, supplies the password and the
                // system database, and asks for encryption. Persist Security Info is set to False
                // only in this system string, not in the user string.
                if (dataBasePassword != "")
                {
                    tempConnectionStringBuilder["User Id"] = "Admin";
                    tempConnectionStringBuilder["Jet OLEDB:Database Password"] = dataBasePassword;
                    tempConnectionStringBuilder["Jet OLEDB:System Database"] = tempConfigSystem.Directory_Program + tempConfigSystem.Directory_Data + USER_SYSTEM_DATABASE_FILENAME;
                    tempConnectionStringBuilder["Jet OLEDB:Encrypt Database"] = "True";
                    tempConnectionStringBuilder["Persist Security Info"] = "False";
                }

                systemConnectionString = tempConnectionStringBuilder.ConnectionString;

                tempConnectionStringBuilder = null;
                tempConfigSystem = null;

                return systemConnectionString;
            }
        }
        #endregion
        #region UserConnectionString
        /// <summary>
        /// Same shape as SystemConnectionString, but the data file sits under Directory_UserData
        /// while the system database path is still taken from Directory_Program.
        /// </summary>
        public string UserConnectionString
        {
            get
            {
                OleDbConnectionStringBuilder tempConnectionStringBuilder = new OleDbConnectionStringBuilder();
                Config_System tempConfigSystem = new Config_System();

                tempConnectionStringBuilder["Provider"] = "Microsoft.ACE.OLEDB.12.0";
                tempConnectionStringBuilder["Data Source"] = tempConfigSystem.Directory_UserData + tempConfigSystem.Directory_Data + USER_DATABASE_FILENAME;
                if (dataBasePassword != "")
                {
                    tempConnectionStringBuilder["User Id"] = "Admin";
                    tempConnectionStringBuilder["Jet OLEDB:Database Password"] = dataBasePassword;
                    tempConnectionStringBuilder["Jet OLEDB:System Database"] = tempConfigSystem.Directory_Program + tempConfigSystem.Directory_Data + USER_SYSTEM_DATABASE_FILENAME;
                    tempConnectionStringBuilder["Jet OLEDB:Encrypt Database"] = "True";
                }

                userConnectionString = tempConnectionStringBuilder.ConnectionString;

                tempConnectionStringBuilder = null;
                tempConfigSystem = null;

                return userConnectionString;
            }
        }
        #endregion
		#region ProgramDirectory
		/// <summary>
		/// Lazily cached copy of Config_System.Directory_Program. Setting it overrides the cache,
		/// and setting "" makes the next get read it again. The connection strings read
		/// Config_System themselves, so setting this does not move the databases.
		/// </summary>
		public string ProgramDirectory
		{
			get
			{
				if (programDirectory == "")
				{
					Config_System tempConfig = new Config_System();
					programDirectory = tempConfig.Directory_Program;
					tempConfig = null;
				}
				return programDirectory;
			}
			set
			{
				programDirectory = value;
			}
		}
		#endregion
		#region UserDataDirectory
		/// <summary>
		/// Lazily cached copy of Config_System.Directory_UserData, with the same rule as
		/// ProgramDirectory: an empty value triggers a fresh read on the next get.
		/// </summary>
		public string UserDataDirectory
		{
			get
			{
				if (userDataDirectory == "")
				{
					Config_System tempConfig = new Config_System();
					userDataDirectory = tempConfig.Directory_UserData;
					tempConfig = null;
				}
				return userDataDirectory;
			}
			set
			{
				userDataDirectory = value;
			}
		}
		#endregion
        #region DataBasePassword
        /// <summary>
        /// A value set here stays only until the next SetPassword that finds a non-empty registry
        /// value. GetSystemDataTable and GetUserDataTable both call SetPassword first.
        /// </summary>
        public string DataBasePassword { get { return dataBasePassword; } set { dataBasePassword = value; } }
        #endregion
        #endregion

        #region Public Member Functions
        #region GetSystemDataTable
        /// <summary>
        /// Gets the  DataTable for the given SQL Script and TableName, from the System Database
        /// </summary>
        /// <param name="sqlScript">string</param>
        /// <param name="tableName">string</param>
        /// <returns>DataTable</returns>
        public DataTable GetSystemDataTable(string sqlScript, string tableName)
        {
            // Re-reading the password before each query means the connection string reflects the
            // current registry value. It also replaces any password a caller set through
            // DataBasePassword, unless the registry value is empty.
            SetPassword();

            DataTable tempDataTable = new DataTable();

            tempDataTable = GetDataTable(sqlScript, tableName, SystemConnectionString);

            return tempDataTable;
        }
        #endregion
        #region GetUserDataTable
        /// <summary>
        /// Gets the DataTable for the given SQL Script and TableName, from the User Database
        /// </summary>
        /// <param name="sqlScript">string</param>
        /// <param name="tableName">string</param>
        /// <returns>DataTable</returns>
        public DataTable GetUserDataTable(string sqlScript, string tableName)
        {
            // Same password refresh as GetSystemDataTable, then the same read against the user
            // database's connection string.
            SetPassword();

            DataTable tempDataTable = new DataTable();

            tempDataTable = GetDataTable(sqlScript, tableName, UserConnectionString);

            return tempDataTable;
        }
        #endregion
        #region GetDataTable
        /// <summary>
        /// Gets the DataTable for the given SQL Script and TableName, from the given connection string
        /// </summary>
        /// <param name="sqlScript">string</param>
        /// <param name="tableName">string</param>
        /// <returns>DataTable</returns>
        private DataTable GetDataTable(string sqlScript, string tableName, string connectionString)
        {
            // Returns an empty, column-less table whenever opening, filling or the query fails, or
            // the query produces no result set. Callers therefore see the same result for a
            // failure and for a missing result, while an empty result set still keeps its columns.
            DataTable tempDataTable = new DataTable();
            DataSet tempDataSet = new DataSet();

            // The using block disposes the connection even if an exception escapes the inner
            // handlers.
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = new OleDbCommand(sqlScript, connection);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(adapter);
                try
                {
                    try
                    {
                        connection.Open();
                        try
                        {
                            // Fill uses the already open connection and leaves it open. If the
                            // script returns several result sets, only the first is kept below.
                            adapter.Fill(tempDataSet);
                        }
                        catch (InvalidOperationException owe)
                        {
                            // displayAccessError reacts only to the provider-not-registered
                            // message. Any other InvalidOperationException is dropped here like
                            // the general exceptions below.
                            displayAccessError(owe.Message);
                        }
                        catch (Exception e)
                        {
                            string errorMessage = e.Message;
                            string errorStackTrace = e.StackTrace;
                        }

                        if (tempDataSet.Tables.Count > 0)
                        {
                            // The first table Fill created. Its name is the adapter default, not
                            // the tableName argument.
                            tempDataTable = tempDataSet.Tables[0];
                        }

                        adapter = null;
                        cb = null;
                        // Closing a connection that is already closed does nothing, so this close
                        // and the one in finally can both run.
                        connection.Close();

                    }
                    catch (InvalidOperationException owe)
                    {
                        // Opening a connection whose provider is not installed throws
                        // InvalidOperationException, and its message is what displayAccessError
                        // compares against.
                        displayAccessError(owe.Message);
                    }
                    catch (Exception e)
                    {
                        string errorMessage = e.Message;
                        string errorStackTrace = e.StackTrace;
                    }
                }
                finally
                {
                    connection.Close();
                }
            }

            return tempDataTable;
        }
        #endregion
        #region FormatStringForDisplay
        /// <summary>
        /// Uses the basic set of display rules. Apostrophes stored as "apos;" are left encoded
        /// unless the two-argument form is called with true.
        /// </summary>
        public string FormatStringForDisplay(string strText)
        {
            string returnText = FormatStringForDisplay(strText, false);
            return returnText;
        }
        /// <summary>
        /// Reverses FormatStringForSave's encoding. Null input is returned as null. The order
        /// matters: "#10;" becomes a line break before "amp;" becomes "&amp;". For example "Tom
        /// amp; Jerry#10;(TM)" becomes "Tom &amp; Jerry", a line break, then "™".
        /// </summary>
        public string FormatStringForDisplay(string strText, bool extraFormatting)
        {
            string tempText = strText;
            if (tempText != null)
            {
                tempText = tempText.Replace("#10;", "\r\n");
                tempText = tempText.Replace("amp;", "&");
                tempText = tempText.Replace("(R)", "®");
                tempText = tempText.Replace("(C)", "©");
                tempText = tempText.Replace("(TM)", "™");
                tempText = tempText.Replace("amp;trade;", "™");
                tempText = tempText.Replace("amp;amp;trade;", "™");
                // A fixed word is recased, so any text displayed through this method has that
                // word's capital letter lowered.
                tempText = tempText.Replace("EasyThreads", "easyThreads");
            }

            if (extraFormatting && tempText != null)
            {
                // The extra step turns the "apos;" that save writes back into an apostrophe.
                tempText = tempText.Replace("apos;", "'");
            }

            return tempText;
        }
        #endregion
        #region FormatStringForSave
        /// <summary>
        /// Uses the basic set of save rules, so angle brackets are left as they are.
        /// </summary>
        public string FormatStringForSave(string strText)
        {
            string returnText = FormatStringForSave(strText, false);
            return returnText;
        }
        /// <summary>
        /// Encoding order: line breaks to "#10;", then "&amp;" to "amp;", then apostrophes to
        /// "apos;", then symbols to letter codes. For example "a &amp; b's ®" becomes "a amp;
        /// bapos;s (R)". Null input is returned as null. FormatStringForDisplay restores the
        /// apostrophe only when its extra flag is true.
        /// </summary>
        public string FormatStringForSave(string strText, bool extraFormatting)
        {
            string tempText = strText;
            if (tempText != null)
            {
                tempText = tempText.Replace("\r\n", "#10;");
                tempText = tempText.Replace("&", "amp;");
                tempText = tempText.Replace("'", "apos;");
                tempText = tempText.Replace("®", "(R)");
                tempText = tempText.Replace("©", "(C)");
                tempText = tempText.Replace("™", "(TM)");
                // A line break is placed between adjacent tags, so "<a><b>" becomes "<a>", a
                // newline, "<b>". This runs after line breaks were encoded, so the inserted
                // newline stays literal in the saved text.
                tempText = tempText.Replace("><", ">" + Environment.NewLine + "<");
                // These rules collapse repeated "&amp;amp;" forms back to a single "amp;". The
                // shortest pattern runs first, so each longer form is already partly rewritten
                // before its own rule runs.
                tempText = tempText.Replace("&amp;amp;", "amp;");
                // Each of these rules starts with "&", but every "&" was already turned into
                // "amp;" above, so at this point they act on text that no longer holds that
                // character.
                tempText = tempText.Replace("&amp;amp;amp;", "amp;");
                tempText = tempText.Replace("&amp;amp;amp;amp;", "amp;");
                tempText = tempText.Replace("&amp;amp;amp;amp;amp;", "amp;");
                if (extraFormatting)
                {
                    // The extra flag escapes angle brackets last, so the "&" of "&lt;" is not
                    // turned into "amp;" by the rule above.
                    tempText = tempText.Replace("<", "&lt;");
                    // The "&" in "&lt;" and "&gt;" is never encoded, and FormatStringForDisplay
                    // has no rule that turns these back into brackets.
                    tempText = tempText.Replace(">", "&gt;");
                }
            }
            return tempText;
        }
        #endregion
        #region ConvertStringToBoolean
        /// <summary>
        /// Case-insensitive. "true" and "1" give true. "false", "0" and any other text give false,
        /// so "yes" or "" quietly read as false. A null argument throws NullReferenceException from
        /// ToLower.
        /// </summary>
        public bool ConvertStringToBoolean(string booleanString)
        {
            bool convertedBoolean = false;
            if (booleanString.ToLower() == "true")
            {
                convertedBoolean = true;
            }
            else if (booleanString.ToLower() == "false")
            {
                convertedBoolean = false;
            }
            else if (booleanString.ToLower() == "1")
            {
                convertedBoolean = true;
            }
            else if (booleanString.ToLower() == "0")
            {
                convertedBoolean = false;
            }
            return convertedBoolean;
        }
        #endregion
        #region ConvertBooleanToString
        /// <summary>
        /// Always returns the lowercase words, which ConvertStringToBoolean and
        /// ChangeSpecialCharactersForSaving both treat as boolean literals.
        /// </summary>
        public string ConvertBooleanToString(bool boolean)
        {
            string convertedString = "false";
            if (boolean)
            {
                convertedString = "true";
            }
            else if (!boolean)
            {
                convertedString = "false";
            }
            return convertedString;
        }
        #endregion
		#region ConvertStringToDateTime
		/// <summary>
		/// Returns 1 January 1970 for an empty string or text that fails to parse as a date,
		/// parsing with the current culture. The fallback "01/01/1970" reads the same in day-first
		/// and month-first cultures. A null argument passes the empty check, and Convert.ToDateTime
		/// returns DateTime.MinValue for null, so null gives year 1, not 1970.
		/// </summary>
		public DateTime ConvertStringToDateTime(string dateTimeString)
		{
			DateTime returnDateTime = Convert.ToDateTime("01/01/1970");
			if (dateTimeString != "")
			{
				// attempt to convert the string to datetime, if no error then string is good, else default 
				// to 01/01/1970
				try
				{
					returnDateTime = Convert.ToDateTime(dateTimeString);
				}
				catch (System.FormatException InvalidCastException)
				{
					// Only FormatException is caught, so other conversion errors propagate to the
					// caller.
					string errorMessage = InvalidCastException.Message;
					string stackTrace = InvalidCastException.StackTrace;
				}
			}
			return returnDateTime;
		}
		#endregion
        #region ConvertStringToInt
        /// <summary>
        /// Returns 0 for "" and for any text IsNumber rejects, such as "4.2" or "abc". "42" gives
        /// 42. Null passes both checks, and Convert.ToInt32 turns it into 0.
        /// </summary>
        public int ConvertStringToInt(string intString)
        {
            int retVal = 0;

            if (intString != "")
            {
                if (IsNumber(intString))
                {
                    // then the string is a number
                    retVal = Convert.ToInt32(intString);
                }
            }
            return retVal;
        }
        #endregion
        #region ConvertStringToNumber
        /// <summary>
        /// Null and any text rejected by isNumber's Int32 conversion give 0. Accepted text is then
        /// converted with ToInt64, so " 17 " returns 17.
        /// </summary>
        public long ConvertStringToNumber(string numberString)
        {
            long retVal = 0;

            if (numberString != null)
            {
                if (isNumber(numberString))
                {
                    // then the string is a number
                    retVal = Convert.ToInt64(numberString);
                }
            }
            return retVal;
        }
        #endregion
        #region ConvertStringToShortCut
        /// <summary>
        /// Maps exact, case-sensitive names such as "CtrlS" to Ctrl+letter shortcuts. "", null
        /// (which reaches the default branch) and any other text, such as "ctrls" or "F1", give
        /// Shortcut.Alt0, which this class uses as "no shortcut".
        /// </summary>
        public Shortcut ConvertStringToShortCut(string shortCut)
        {
            // The initial value is Shortcut.None, but every branch below overwrites it.
            Shortcut returnShortCut = new Shortcut();
            if (shortCut == "")
            {
                returnShortCut = Shortcut.Alt0;
            }
            else
            {
                switch (shortCut)
                {
                    case "CtrlA":
                        returnShortCut = Shortcut.CtrlA;
                        break;
                    case "CtrlB":
                        returnShortCut = Shortcut.CtrlB;
                        break;
                    case "CtrlC":
                        returnShortCut = Shortcut.CtrlC;
                        break;
                    case "CtrlD":
                        returnShortCut = Shortcut.CtrlD;
                        break;
                    case "CtrlE":
                        returnShortCut = Shortcut.CtrlE;
                        break;
                    case "CtrlF":
                        returnShortCut = Shortcut.CtrlF;
                        break;
                    case "CtrlG":
                        returnShortCut = Shortcut.CtrlG;
                        break;
                    case "CtrlH":
                        returnShortCut = Shortcut.CtrlH;
                        break;
                    case "CtrlI":
                        returnShortCut = Shortcut.CtrlI;
                        break;
                    case "CtrlJ":
                        returnShortCut = Shortcut.CtrlJ;
                        break;
                    case "CtrlK":
                        returnShortCut = Shortcut.CtrlK;
                        break;
                    case "CtrlL":
                        returnShortCut = Shortcut.CtrlL;
                        break;
                    case "CtrlM":
                        returnShortCut = Shortcut.CtrlM;
                        break;
                    case "CtrlN":
                        returnShortCut = Shortcut.CtrlN;
                        break;
                    case "CtrlO":
                        returnShortCut = Shortcut.CtrlO;
                        break;
                    case "CtrlP":
                        returnShortCut = Shortcut.CtrlP;
                        break;
                    case "CtrlQ":
                        returnShortCut = Shortcut.CtrlQ;
                        break;
                    case "CtrlR":
                        returnShortCut = Shortcut.CtrlR;
                        break;
                    case "CtrlS":
                        returnShortCut = Shortcut.CtrlS;
                        break;
                    case "CtrlT":
                        returnShortCut = Shortcut.CtrlT;
                        break;
                    case "CtrlU":
                        returnShortCut = Shortcut.CtrlU;
                        break;
                    case "CtrlV":
                        returnShortCut = Shortcut.CtrlV;
                        break;
                    case "CtrlW":
                        returnShortCut = Shortcut.CtrlW;
                        break;
                    case "CtrlX":
                        returnShortCut = Shortcut.CtrlX;
                        break;
                    case "CtrlY":
                        returnShortCut = Shortcut.CtrlY;
                        break;
                    case "CtrlZ":
                        returnShortCut = Shortcut.CtrlZ;
                        break;
                    default:
                        returnShortCut = Shortcut.Alt0;
                        break;
                }
            }

            return returnShortCut;
        }
        #endregion
        #region ConvertShortCutToString
        /// <summary>
        /// Reverse of ConvertStringToShortCut for Ctrl+letter shortcuts. Alt0 and every shortcut
        /// outside those cases, such as Shortcut.F1 or CtrlShiftA, give "". ConvertStringToShortCut
        /// turns "" back into Alt0, so such shortcuts do not survive a round trip.
        /// </summary>
        public string ConvertShortCutToString(Shortcut shortCut)
        {
            string returnShortCutString = "";
            switch (shortCut)
            {
                case Shortcut.Alt0:
                    returnShortCutString = "";
                    break;
                case Shortcut.CtrlA:
                    returnShortCutString = "CtrlA";
                    break;
                case Shortcut.CtrlB:
                    returnShortCutString = "CtrlB";
                    break;
                case Shortcut.CtrlC:
                    returnShortCutString = "CtrlC";
                    break;
                case Shortcut.CtrlD:
                    returnShortCutString = "CtrlD";
                    break;
                case Shortcut.CtrlE:
                    returnShortCutString = "CtrlE";
                    break;
                case Shortcut.CtrlF:
                    returnShortCutString = "CtrlF";
                    break;
                case Shortcut.CtrlG:
                    returnShortCutString = "CtrlG";
                    break;
                case Shortcut.CtrlH:
                    returnShortCutString = "CtrlH";
                    break;
                case Shortcut.CtrlI:
                    returnShortCutString = "CtrlI";
                    break;
                case Shortcut.CtrlJ:
                    returnShortCutString = "CtrlJ";
                    break;
                case Shortcut.CtrlK:
                    returnShortCutString = "CtrlK";
                    break;
                case Shortcut.CtrlL:
                    returnShortCutString = "CtrlL";
                    break;
                case Shortcut.CtrlM:
                    returnShortCutString = "CtrlM";
                    break;
                case Shortcut.CtrlN:
                    returnShortCutString = "CtrlN";
                    break;
                case Shortcut.CtrlO:
                    returnShortCutString = "CtrlO";
                    break;
                case Shortcut.CtrlP:
                    returnShortCutString = "CtrlP";
                    break;
                case Shortcut.CtrlQ:
                    returnShortCutString = "CtrlQ";
                    break;
                case Shortcut.CtrlR:
                    returnShortCutString = "CtrlR";
                    break;
                case Shortcut.CtrlS:
                    returnShortCutString = "CtrlS";
                    break;
                case Shortcut.CtrlT:
                    returnShortCutString = "CtrlT";
                    break;
                case Shortcut.CtrlU:
                    returnShortCutString = "CtrlU";
                    break;
                case Shortcut.CtrlV:
                    returnShortCutString = "CtrlV";
                    break;
                case Shortcut.CtrlW:
                    returnShortCutString = "CtrlW";
                    break;
                case Shortcut.CtrlX:
                    returnShortCutString = "CtrlX";
                    break;
                case Shortcut.CtrlY:
                    returnShortCutString = "CtrlY";
                    break;
                case Shortcut.CtrlZ:
                    returnShortCutString = "CtrlZ";
                    break;
                default:
                    returnShortCutString = "";
                    break;
            }

            return returnShortCutString;
        }
        #endregion
        #region ChangeSpecialCharactersForSaving
        /// <summary>
        /// Writes the "&amp;apos;" form, unlike FormatStringForSave's "apos;". The private
        /// changeSpecialCharactersForDisplay reverses this form. A null argument passes the literal
        /// check and throws NullReferenceException from Replace.
        /// </summary>
        public string ChangeSpecialCharactersForSaving(string text)
        {
            string tempText = text;
            // The boolean literals "true" and "false" are passed through untouched. Only the
            // apostrophe is rewritten, for example "it's" becomes "it&apos;s".
            if (tempText != "true" && tempText != "false")
            {
                tempText = tempText.Replace("'", "&apos;");
            }

            return tempText;
        }
        #endregion
        #region ExecuteScript
        /// <summary>
        /// like a nonquery.  Executes the given sql script
        /// </summary>
        public bool ExecuteScript(string sqlScript, string connectionString)
        {
            // Returns true only when exactly one row was affected. An UPDATE touching three rows
            // or a DELETE touching none returns false even though it ran. A command error leaves
            // the count at 0, and a failure to open the connection is caught by the outer handler,
            // so both also give false.
            int retVal = 0;
            bool returnBool = false;
            try
            {
                using (var connection = new OleDbConnection(connectionString))
                {
                    var command = new OleDbCommand(sqlScript, connection);
                    connection.Open();

                    try
                    {
                        retVal = command.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        string errorMessage = e.Message;
                        string errorStackTrace = e.StackTrace;
                    }

                    // Releasing the command reference does not dispose it. The connection is
                    // closed here and disposed again when the using block ends.
                    command = null;
                    connection.Close();
                }

                if (retVal == 1)
                {
                    returnBool = true;
                }
            }
            catch (Exception)
            {
                returnBool = false;
            }

            return returnBool;
        }
        #endregion
        #region ExecuteNonQueryScript
        public bool ExecuteNonQueryScript(string sqlScript, string connectionString)
        {
            // Same exactly-one-row rule as ExecuteScript. The difference is that the connection is
            // closed in a finally block right after the command, whether or not it threw.
            int retVal = 0;
            bool returnBool = false;
            try
            {
                using (OleDbConnection connection = new OleDbConnection(connectionString))
                {
                    OleDbCommand command = new OleDbCommand(sqlScript, connection);
                    connection.Open();
                    try
                    {
                        retVal = command.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        string errorMessage = e.Message;
                        string errorStackTrace = e.StackTrace;
                    }
                    finally
                    {
                        connection.Close();
                    }

                    command = null;
                }

                if (retVal == 1)
                {
                    returnBool = true;
                }
            }
            catch (Exception)
            {
                returnBool = false;
            }

            return returnBool;
        }
        #endregion
        #region ExecuteQueryScript
        public bool ExecuteQueryScript(string sqlScript, string connectionString)
        {
            // Despite its name, this runs ExecuteNonQuery and returns no rows. Its result means
            // "ran without an exception": a DELETE removing zero rows gives true here, but false
            // from ExecuteScript and ExecuteNonQueryScript.
            bool returnBool = false;
            int retVal = 0;

            try
            {
                using (OleDbConnection connection = new OleDbConnection(connectionString))
                {
                    OleDbCommand command = new OleDbCommand(sqlScript, connection);
                    connection.Open();
                    try
                    {
                        retVal = command.ExecuteNonQuery();
                        // True once the command has run, whatever number of rows it affected.
                        returnBool = true;
                    }
                    catch (Exception e)
                    {
                        string errorMessage = e.Message;
                        string errorStackTrace = e.StackTrace;
                    }
                    finally
                    {
                        connection.Close();
                    }
                    command = null;
                }
            }
            catch (Exception)
            {
                returnBool = false;
            }

            return returnBool;
        }
        #endregion
        #region SetField
        /// <summary>
        /// Writes a value into a column even if that column is read-only, then restores the
        /// column's earlier ReadOnly flag. Returns false without writing when the table is null or
        /// lacks the column. The column is looked up on dataTable but written through dataRow, so
        /// the row should belong to that table.
        /// </summary>
        public bool SetField(DataTable dataTable, DataRow dataRow, string fieldName, object value)
        {
            bool retBool = false;

            if (dataTable != null)
            {
                if (dataTable.Columns.Contains(fieldName))
                {
                    bool fieldIsReadOnly = dataTable.Columns[fieldName].ReadOnly;
                    dataTable.Columns[fieldName].ReadOnly = false;
                    dataRow[fieldName] = value;
                    dataTable.Columns[fieldName].ReadOnly = fieldIsReadOnly;
                    retBool = true;
                }
            }

            return retBool;
        }
        #endregion
        #region CopyOriginalIfDeleted
        /// <summary>
        /// A row in the Deleted state has no current values to read or write, so this gives a
        /// detached row of its table holding its original values (expression columns compute their
        /// own). Any other row is returned as it is.
        /// </summary>
        public static DataRow CopyOriginalIfDeleted(DataRow dataRow)
        {
            // Reading a Deleted row's current values throws DeletedRowInaccessibleException, which
            // is why this branch returns the row unchanged only when it is not Deleted.
            if (dataRow.RowState != DataRowState.Deleted)
            {
                return dataRow;
            }
            // NewRow gives a row with the table's default values that is never added to the table,
            // so the copy does not change the table's row count.
            DataRow originalDataRow = dataRow.Table.NewRow();
            foreach (DataColumn column in dataRow.Table.Columns)
            {
                if (column.Expression == "") { originalDataRow[column] = dataRow[column, DataRowVersion.Original]; }
            }
            return originalDataRow;
        }
        #endregion
        #region LoadUserData
        public DataTable LoadUserData(DataTable systemDataTable, DataTable userDataTable, string idFieldName, string isDeletedFieldName)
        {
            // Every user row is handed to SetUserData, which changes systemDataTable in place and
            // returns the same instance. The other overloads differ only in which user rows they
            // hand over.
            foreach (DataRow userDataRow in userDataTable.Rows)
            {
                systemDataTable = SetUserData(systemDataTable, userDataRow, idFieldName, isDeletedFieldName);
            }
            return systemDataTable;
        }
        public DataTable LoadUserData(DataTable systemDataTable, DataTable userDataTable, string idFieldName, string isDeletedFieldName, int id)
        {
            foreach (DataRow userDataRow in userDataTable.Rows)
            {
                // The id cell is converted through its text. A DBNull cell gives "" and makes
                // Convert.ToInt32 throw FormatException, so every user row needs an id. Rows are
                // applied only when this id equals the requested one.
                int tempID = Convert.ToInt32(userDataRow[idFieldName].ToString());
                if (tempID == id)
                {
                    systemDataTable =  SetUserData(systemDataTable, userDataRow, idFieldName, isDeletedFieldName);
                }
            }
            return systemDataTable;
        }
        public DataTable LoadUserData(DataTable systemDataTable, DataTable userDataTable, string idFieldName, string isDeletedFieldName, string threadIDFieldName, int id, int threadid)
        {
            foreach (DataRow userDataRow in userDataTable.Rows)
            {
                // A row is applied only when both its id and its thread id match. The thread id
                // cell is converted only for rows whose id already matches.
                int tempID = Convert.ToInt32(userDataRow[idFieldName].ToString());
                if (tempID == id)
                {
                    int tempThreadID = Convert.ToInt32(userDataRow[threadIDFieldName].ToString());
                    if (tempThreadID == threadid)
                    {
                        systemDataTable = SetUserData(systemDataTable, userDataRow, idFieldName, isDeletedFieldName);
                    }
                }
            }
            return systemDataTable;
        }
        public DataTable LoadUserData(DataTable systemDataTable, DataTable userDataTable, string idFieldName, string nameFieldName, string isDeletedFieldName, string name)
        {
            // A null user table leaves the system table unchanged. If the name column is missing,
            // no row matches. The comparison is exact and case-sensitive.
            if (userDataTable != null)
            {
                foreach (DataRow userDataRow in userDataTable.Rows)
                {
                    if (userDataTable.Columns.Contains(nameFieldName))
                    {
                        string tempName = userDataRow[nameFieldName].ToString();
                        if (tempName == name)
                        {
                            systemDataTable = SetUserData(systemDataTable, userDataRow, idFieldName, isDeletedFieldName);
                        }
                    }
                }
            }
            return systemDataTable;
        }
        public DataTable LoadUserData(DataTable systemDataTable, DataTable userDataTable, string idFieldName, string isDeletedFieldName, bool isDeleted)
        {
            foreach (DataRow userDataRow in userDataTable.Rows)
            {
                // Convert.ToBoolean accepts "True" or "false" in any case, but throws
                // FormatException for "1", "0" or an empty cell, so the flag column must hold
                // boolean text or values.
                bool tempIsDeleted = Convert.ToBoolean(userDataRow[isDeletedFieldName].ToString());
                if (tempIsDeleted == isDeleted)
                {
                    systemDataTable = SetUserData(systemDataTable, userDataRow, idFieldName, isDeletedFieldName);
                }
            }
            return systemDataTable;
        }
        public DataTable LoadUserData(DataTable systemDataTable, DataTable userDataTable, string idFieldName, string isDeletedFieldName, string isIncludedFieldName, bool isIncluded)
        {
            foreach (DataRow userDataRow in userDataTable.Rows)
            {
                // Same filter as the deleted-flag overload but on a separate inclusion column. The
                // parameter order (an extra column name before the bool) is what tells the two
                // overloads apart.
                bool tempIsIncluded = Convert.ToBoolean(userDataRow[isIncludedFieldName].ToString());
                if (tempIsIncluded == isIncluded)
                {
                    systemDataTable = SetUserData(systemDataTable, userDataRow, idFieldName, isDeletedFieldName);
                }
            }
            return systemDataTable;
        }
        public DataTable LoadUserData(DataTable systemDataTable, DataTable userDataTable, string idFieldName, string isDeletedFieldName, string brandIDFieldName, int brandID)
        {
            foreach (DataRow userDataRow in userDataTable.Rows)
            {
                // Only rows whose brand id equals brandID are applied. Each brand id cell must be
                // convertible to Int32.
                int tempBrandID = Convert.ToInt32(userDataRow[brandIDFieldName].ToString());
                if (tempBrandID == brandID)
                {
                    systemDataTable = SetUserData(systemDataTable, userDataRow, idFieldName, isDeletedFieldName);
                }
            }
            return systemDataTable;
        }
        public DataTable LoadUserData(DataTable systemDataTable, DataTable userDataTable, string idFieldName, string isDeletedFieldName, string brandIDFieldName, string brandIDList, string delimiter)
        {
            // Every character of delimiter acts as a separator. For example brandIDList "3,7" with
            // delimiter "," makes a row with brand 7 match, and the break below stops it from
            // being applied twice. An empty entry, as in "3,,7", throws FormatException when it is
            // reached.
            char[] delimiterChar = delimiter.ToCharArray();
            string[] brandIDs = brandIDList.Split(delimiterChar);

            // get all the rows that have the correct brand id
            foreach (DataRow userDataRow in userDataTable.Rows)
            {
                int tempThreadBrandID = Convert.ToInt32(userDataRow[brandIDFieldName].ToString());
                foreach (string brandIDString in brandIDs)
                {
                    if (tempThreadBrandID == Convert.ToInt32(brandIDString))
                    {
                        systemDataTable = SetUserData(systemDataTable, userDataRow, idFieldName, isDeletedFieldName);
                        break;
                    }
                }
            }
            return systemDataTable;
        }
        #endregion
        #region SetUserData
        /// <summary>
        /// Applies one user change row to the system table in place and returns the same table. A
        /// null table or row, or a user table with no change-code column, leaves everything as it
        /// was. Text that is not a ChangeCode name makes Enum.Parse throw ArgumentException, which
        /// is not caught here.
        /// </summary>
        public DataTable SetUserData(DataTable systemDataTable, DataRow userDataRow, string idFieldName, string isDeletedFieldName)
        {
            if (systemDataTable != null)
            {
                if (userDataRow != null)
                {
                    DataRow dataRow = null;
                    string columnName = "";

                    ChangeCode changeCode = ChangeCode.UNKNOWN;
                    if (userDataRow.Table.Columns.Contains(FIELD_CHANGECODE))
                    {
                        if (!string.IsNullOrEmpty(userDataRow[FIELD_CHANGECODE].ToString()))
                        {
                            changeCode = (ChangeCode)Enum.Parse(typeof(ChangeCode), userDataRow[FIELD_CHANGECODE].ToString());
                        }

                        switch (changeCode)
                        {
                            case ChangeCode.ADD:
                                // ADD builds a new row and copies only columns whose names exist
                                // in both tables. Columns missing from the user row keep their
                                // defaults. The new row is added in the Added state, so a later
                                // SaveTable would insert it.
                                DataRow newRow = systemDataTable.NewRow();
                                for (int index = 0; index < systemDataTable.Columns.Count; index++)
                                {
                                    // if so add it.
                                    columnName = systemDataTable.Columns[index].ColumnName;
                                    if (userDataRow.Table.Columns.Contains(columnName))
                                    {
                                        newRow[columnName] = userDataRow[columnName];
                                    }
                                }
                                systemDataTable.Rows.Add(newRow);
                                break;
                            case ChangeCode.CHANGE:
                                // CHANGE finds the first system row with the same id. Copying by
                                // column name leaves system columns that the user row lacks
                                // untouched.
                                dataRow = getDataRow(systemDataTable, idFieldName, Convert.ToInt32(userDataRow[idFieldName].ToString()));
                                if (dataRow != null)
                                {
                                    for (int index = 0; index < dataRow.Table.Columns.Count; index++)
                                    {
                                        // see if the data base has the column
                                        // if so add it.
                                        columnName = systemDataTable.Columns[index].ColumnName;
                                        if (userDataRow.Table.Columns.Contains(columnName))
                                        {
                                            dataRow[columnName] = userDataRow[columnName];
                                        }
                                    }
                                }
                                else
                                {
                                    // add the change
                                    userDataRow[FIELD_CHANGECODE] = ChangeCode.ADD;
                                    // The user row's code was rewritten to ADD just above, so this
                                    // recursive call inserts it. The caller's user row keeps the
                                    // ADD code afterwards. For example, a CHANGE row with id 12
                                    // and no system row 12 leaves the system table with a new row
                                    // 12.
                                    SetUserData(systemDataTable, userDataRow, idFieldName, isDeletedFieldName);
                                }
                                break;
                            case ChangeCode.DELETE:
                                // DELETE on an id with no system row does nothing.
                                dataRow = getDataRow(systemDataTable, idFieldName, Convert.ToInt32(userDataRow[idFieldName].ToString()));
                                if (dataRow != null)
                                {
                                    if (isDeletedFieldName == "")
                                    {
                                        // With no flag column named, the row is removed through
                                        // Delete. Delete marks a loaded row as Deleted and removes
                                        // a row that was itself added in this session outright.
                                        dataRow.Delete();
                                    }
                                    else
                                    {
                                        // With a flag column named, the row stays in the table and
                                        // is only marked through that column.
                                        dataRow[isDeletedFieldName] = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            return systemDataTable;
        }
        #endregion
        #region GetChartXML
        /// <summary>
        /// Shows the corrupted-file message by default.
        /// </summary>
        public string GetChartXML(string filePath)
        {
            string returnXMLText = GetChartXML(filePath, true);
            return returnXMLText;
        }
        /// <summary>
        /// Reads a chart file as decrypted text and brings it to the current column naming. An
        /// empty path returns "" at once. A path whose file does not exist also yields "", after
        /// passing through UpdateChartXML. Any read error returns "".
        /// </summary>
        public string GetChartXML(string filePath, bool alertOfCorruptedFile)
        {
            string tempFileXML = "";

            string messageText = "";
            string messageTitle = "";

            // check if charter file exists
            if (filePath != "")
            {
                FileFunctions fileFunction = new FileFunctions();
                if (fileFunction.IsExistingFile(filePath))
                {
                    bool isEncrypted = true;
                    bool warnOfWrite = true;
                    try
                    {
                        // OpenFile is asked to decrypt the file, and the write-warning flag is
                        // passed as true.
                        tempFileXML = fileFunction.OpenFile(filePath, isEncrypted, warnOfWrite);
                    }
                    catch (QuanoLix.easySuite.IOFunctions.EncryptDecrypt.InvalidQueryStringException)
                    {
                        // A decryption failure is reported only when the caller asked for alerts.
                        // Any other exception below always shows a message, whatever the flag.
                        if (alertOfCorruptedFile)
                        {
                            messageText = "The file (" + filePath + ") has been corrupted and cannot be opened.";
                            messageTitle = "Corrupted File";
                            displayMessage(messageText, messageTitle, MessageBoxButtons.OK);
                        }
                        tempFileXML = "";
                    }
                    catch (Exception)
                    {
                        messageText = "The file (" + filePath + ") cannot be opened.";
                        messageTitle = "Unable to Open File";
                        displayMessage(messageText, messageTitle, MessageBoxButtons.OK);
                        tempFileXML = "";
                    }
                }

                // Runs on whatever text was loaded, including "" after a failed read, so callers
                // always receive the renamed form.
                tempFileXML = UpdateChartXML(tempFileXML);
                
                fileFunction = null;
            }

            return tempFileXML;
        }
        #endregion
        #region UpdateChartXML
        /// <summary>
        /// Renames every occurrence of the older display-name column, so
        /// "&lt;THREADTYPEDISPLAYNAME&gt;" becomes "&lt;BRANDDISPLAYNAME&gt;". Running it twice
        /// changes nothing further, because the new name does not contain the old one. A null
        /// argument throws from Replace.
        /// </summary>
        public string UpdateChartXML(string chartXML)
        {
            string tempChartXML = chartXML;
            tempChartXML = tempChartXML.Replace("THREADTYPEDISPLAYNAME", "BRANDDISPLAYNAME");
            return tempChartXML;
        }
        #endregion

        #region getDataRow
        /// <summary>
        /// Returns the first row whose id column equals id, or null when the table is null, lacks
        /// the column, or has no match.
        /// </summary>
        private DataRow getDataRow(DataTable dataTable, string idFieldName, int id)
        {
            DataRow tempDataRow = null;

            if (dataTable != null)
            {
                if (dataTable.Columns.Contains(idFieldName))
                {
                    // The filter quotes the number, as in "ID = '12'". The DataTable filter
                    // converts the quoted literal to the column's type before comparing. Rows
                    // already marked Deleted are not matched by Select's default row-state filter.
                    DataRow[] dataRows = dataTable.Select(idFieldName + " = '" + id + "'");
                    if (dataRows.Length != 0)
                    {
                        tempDataRow = dataRows[0];
                    }
                }
            }

            return tempDataRow;
        }
        #endregion
        #region SaveTable
        /// <summary>
        /// All three commands must be non-null, or assigning their connections throws. When the
        /// connection or any command fails, null is returned, so the caller can tell the save failed.
        /// </summary>
        public DataTable SaveTable(DataTable dataTable, string connectionString, OleDbCommand insertCommand, OleDbCommand updateCommand, OleDbCommand deleteCommand)
        {
            try
            {
                // On success the same table instance is returned, with its saved rows accepted by
                // Update. The three commands keep a reference to this connection after it is
                // disposed, so they must be given a connection again before any reuse.
                using (OleDbConnection connection = new OleDbConnection(connectionString))
                {
                    OleDbDataAdapter adapter = new OleDbDataAdapter();
                    insertCommand.Connection = connection;
                    adapter.InsertCommand = insertCommand;

                    updateCommand.Connection = connection;
                    adapter.UpdateCommand = updateCommand;

                    deleteCommand.Connection = connection;
                    adapter.DeleteCommand = deleteCommand;

                    connection.Open();
                    try
                    {
                        // Update sends each Added, Modified and Deleted row to the insert, update
                        // or delete command, chosen by the row's state.
                        adapter.Update(dataTable);
                    }
                    catch (Exception e)
                    {
                        // Rows that were saved before the failure may already have been accepted
                        // while later ones stay pending.
                        string errorMessage = e.Message;
                        string errorStackTrace = e.StackTrace;
                        dataTable = null;
                    }
                    adapter = null;
                    connection.Close();
                }
            }
            catch (Exception)
            {
                dataTable = null;
            }

            return dataTable;
        }
        #endregion
        #region GetFileText
        /// <summary>
        /// Reads a file through FileFunctions with the write-warning flag set to true. Unlike
        /// GetChartXML, exceptions from OpenFile are not caught here and reach the caller.
        /// </summary>
        public string GetFileText(string filePath, bool isEncrypted)
        {
            string returnText = "";
            FileFunctions fileFunction = new FileFunctions();
            returnText = fileFunction.OpenFile(filePath, isEncrypted, true);
            fileFunction = null;

            return returnText;
        }
        #endregion
        #region SaveFile
        /// <summary>
        /// Saves through FileFunctions with its third argument fixed to true, and returns whatever
        /// FileFunctions reports.
        /// </summary>
        public bool SaveFile(string filePath, string fileXML)
        {
            bool returnResult = false;
            FileFunctions fileFunction = new FileFunctions();
            returnResult = fileFunction.SaveFile(filePath, fileXML, true);
            fileFunction = null;

            return returnResult;
        }
        #endregion
        #region IsNumber
        /// <summary>
        /// True when Convert.ToInt32 accepts the text, which allows surrounding spaces and a
        /// leading sign, as in " -5 ". "5.0", "abc" and "2147483648" (overflow) give false. Null
        /// counts as a number, because Convert.ToInt32 returns 0 for null.
        /// </summary>
        public bool IsNumber(string numberText)
        {
            try
            {
                int number = Convert.ToInt32(numberText);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region isNumber
        /// <summary>
        /// Same test as IsNumber. ConvertStringToNumber calls this version and ConvertStringToInt
        /// calls the other.
        /// </summary>
        public bool isNumber(string strNumber)
        {
            try
            {
                int intNumber = Convert.ToInt32(strNumber);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region SetPassword
        /// <summary>
        /// When the registry value is empty, the password keeps its previous value, which starts as
        /// "", so the connection strings leave out their security settings. Otherwise the stored
        /// value is decrypted and replaces the password.
        /// </summary>
        public void SetPassword()
        {
            string key = getKey();
            if (key != "")
            {
                key = Decrypt(key);
                dataBasePassword = key;
            }
        }
        #endregion
        #region getKey
        /// <summary>
        /// If the first read returns an empty string, the same value name is read once more, and
        /// that second result is returned whatever it is.
        /// </summary>
        public string getKey()
        {
            string keyValue = GetRegistryKeyValue(SUBKEY_VALUE_AUTHORIZATIONKEY);
            if (keyValue == "")
            {
                keyValue = GetRegistryKeyValue(SUBKEY_VALUE_AUTHORIZATIONKEY);
            }
            return keyValue;
        }
        #endregion
        #region GetRegistryKeyValue
        /// <summary>
        /// Which registry key holds the value is decided inside RegistryManager. A new manager is
        /// created for each call.
        /// </summary>
        public string GetRegistryKeyValue(string valuename)
        {
            string returnKeyValue = "";

            RegistryManager registryManager = new RegistryManager();
            returnKeyValue = registryManager.GetRegistryKeyValue(valuename);   
            registryManager = null;

            return returnKeyValue;
        }
        #endregion
        #region Decrypt
        /// <summary>
        /// The encoded text is handed to SecureFileText, and the decoded result is read back
        /// through its "Text" entry.
        /// </summary>
        private string Decrypt(string strEncodedText)
        {
            SecureFileText encryptedText = new SecureFileText(strEncodedText);
            string decodedText = encryptedText["Text"];
            encryptedText = null;
            return decodedText;
        }
        #endregion
        #region changeSpecialCharactersForDisplay
        /// <summary>
        /// Turns "&amp;apos;" back into an apostrophe in one column of the given row, changing that
        /// row in place and returning the same reference. Cells holding exactly "true" or "false"
        /// are left alone.
        /// </summary>
        private DataRow changeSpecialCharactersForDisplay(DataRow dataRow, string columnName)
        {
            DataRow newDataRow = dataRow;
            string stringToChange = newDataRow[columnName].ToString();
            if (stringToChange != "true" && stringToChange != "false")
            {
                stringToChange = stringToChange.Replace("&apos;", "'");
                newDataRow[columnName] = stringToChange;
            }
            return newDataRow;
        }
        #endregion
        #region ChangeSpecialCharactersForSaving
        /// <summary>
        /// Changes the given row in place and returns the same reference, or null for a null row. A
        /// DBNull cell reads as "", so it is written back as an empty string rather than staying
        /// null.
        /// </summary>
        public DataRow ChangeSpecialCharactersForSaving(DataRow dataRow, string columnName)
        {
            DataRow newDataRow = dataRow;
            if (dataRow != null)
            {
                string stringToChange = dataRow[columnName].ToString();
                if (stringToChange != "true" && stringToChange != "false")
                {
                    stringToChange = stringToChange.Replace("'", "&apos;");
                    newDataRow[columnName] = stringToChange;
                }
            }
            return newDataRow;
        }
        #endregion
        #region ConvertSpecialCharacters
        /// <summary>
        /// With useApostrophe true, single quotes are doubled for use inside an SQL string literal,
        /// so "it's" becomes "it''s". With false, doubled quotes collapse back to one. The exact
        /// literals "true" and "false" pass through unchanged, and null throws from Replace.
        /// </summary>
        public string ConvertSpecialCharacters(string stringText, bool useApostrophe)
        {
            string convertedText = stringText;
            if (convertedText != "true" && convertedText != "false")
            {
                if (useApostrophe)
                {
                    convertedText = convertedText.Replace("'", "''");
                }
                else
                {
                    convertedText = convertedText.Replace("''", "'");
                }
            }

            return convertedText;
        }
        #endregion
        #region MsgBox
        /// <summary>
        /// Gets a Result back from user.
        /// </summary>
        public DialogResult MsgBox(IWin32Window window, string message, string caption, MessageBoxButtons buttons)
        {
            // A null window shows the box without an owner. The button the user pressed is
            // returned.
            DialogResult returnResult = MessageBox.Show(window, message, caption, buttons);
            return returnResult;
        }
        #endregion
        #region Get CategoryID
        /// <summary>
        /// Returns 0 when no category has that name, so 0 also stands for "not found" in the
        /// callers below.
        /// </summary>
        public int GetCategoryID(string categoryName)
        {
            Categories tempCategories = new Categories();
            int categoryID = 0;
            DataRow categoryRow = tempCategories.Find(categoryName);
            
            if (categoryRow != null)
            {
                categoryID = Convert.ToInt32(categoryRow[tempCategories.FIELD_CATEGORYID].ToString());
            }

            tempCategories = null;

            return categoryID;
        }
        #endregion
        #region Get CategoryItemID
        /// <summary>
        /// Looks the item up by its category and name. Returns 0 when none is found.
        /// </summary>
        public int GetCategoryItemID(int categoryID, string categoryItemName)
        {
            int categoryItemID = 0;

            CategoryItems tempCategoryItems = new CategoryItems();
            DataRow categoryItemRow = tempCategoryItems.Find(categoryID, categoryItemName);
            if (categoryItemRow != null)
            {
                categoryItemID = Convert.ToInt32(categoryItemRow[tempCategoryItems.FIELD_CATEGORYITEMID].ToString());
            }

            tempCategoryItems = null;
            
            return categoryItemID;
        }
        #endregion
        #region displayAccessError
        /// <summary>
        /// Acts only on the exact text of the provider-not-registered error. It opens a download
        /// page with the system's default handler and shows installation instructions. Every other
        /// message is ignored.
        /// </summary>
        private void displayAccessError(string message)
        {
            if (message == "The 'Microsoft.ACE.OLEDB.12.0' provider is not registered on the local machine.")
            {
                System.Diagnostics.Process.Start("http://www.product-site.example/freetrial.asp#MSDOWNLOADFILES");
                string messageText = "A file that is necessary for the program to run was not installed automatically.  " + 
                    "Please manually install Microsoft Office Access database engine 2007 (English).  You can find a link to get this file on the Easy Organizer Suite website.  Just click on the Free Trial Version and scroll down the page about half way to the * SPECIAL MICROSOFT DOWNLOAD FILES section.";
                string messageTitle = "Missing Installation File";
                MsgBox(null, messageText, messageTitle, MessageBoxButtons.OK);
            }
        }
        #endregion
        #region SetForeignKeys_Manufacturer
        /// <summary>
        /// The order matters: the lookup table must be in the DataSet before the relation can
        /// reference its columns, and the relation must exist before the expression can name it.
        /// </summary>
        public void SetForeignKeys_Manufacturer(DataTable dataTable,
            string childIDFieldName, string childNameFieldName)
        {
            AddDataTable_Manufacturer(dataTable);
            string relationName = AddRelation_Manufacturer(dataTable, childIDFieldName);
            SetExpression_Manufacturer(dataTable, childNameFieldName, relationName);
        }
        /// <summary>
        /// Does nothing unless the table belongs to a DataSet. A copy of the loaded manufacturer
        /// table is added, so the DataSet owns its own rows, and it is added only when no table
        /// with that name is there yet.
        /// </summary>
        public void AddDataTable_Manufacturer(DataTable dataTable)
        {
            // Brand
            Manufacturers tempManufacturers = new Manufacturers();
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    if (!dataTable.DataSet.Tables.Contains(tempManufacturers.TABLE_NAME))
                    {
                        DataTable loadedManufacturerDataTable = tempManufacturers.Load();
                        if (loadedManufacturerDataTable != null)
                        {
                            dataTable.DataSet.Tables.Add(loadedManufacturerDataTable.Copy());
                        }
                    }
                }
            }
            tempManufacturers = null;
        }
        /// <summary>
        /// Returns "" when the table or its DataSet is missing. Otherwise the name is
        /// "&lt;manufacturer id field&gt;_&lt;childIDFieldName&gt;_DataRelation". The false
        /// argument creates no unique or foreign-key constraints, so child ids without a matching
        /// manufacturer are allowed.
        /// </summary>
        public string AddRelation_Manufacturer(DataTable dataTable, string childIDFieldName)
        {
            // Brand
            string relationName = "";
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    Manufacturers tempManufacturers = new Manufacturers();

                    DataTable tempManufacturerDataTable = dataTable.DataSet.Tables[tempManufacturers.TABLE_NAME];
                    if (tempManufacturerDataTable == null)
                    {
                        tempManufacturerDataTable = tempManufacturers.Load();
                        dataTable.DataSet.Tables.Add(tempManufacturerDataTable.Copy());
                        tempManufacturerDataTable = dataTable.DataSet.Tables[tempManufacturers.TABLE_NAME];
                    }

                    relationName = tempManufacturers.FIELD_MANUFACTURERID + "_" + childIDFieldName + "_DataRelation";
                    DataRelation relation = new DataRelation(relationName,
                        tempManufacturerDataTable.Columns[tempManufacturers.FIELD_MANUFACTURERID],
                        dataTable.Columns[childIDFieldName], false);
                    // If a relation with this name already exists, it is kept and the newly built
                    // one is discarded, so calling this again for the same child column adds
                    // nothing.
                    if (!dataTable.DataSet.Relations.Contains(relation.RelationName))
                    {
                        dataTable.DataSet.Relations.Add(relation);
                    }

                    tempManufacturers = null;
                }
            }
            return relationName;
        }
        /// <summary>
        /// Turns the child name column into a computed column reading the manufacturer name through
        /// the relation, which makes it read-only. A null or empty column name, or a column missing
        /// from the table, is skipped.
        /// </summary>
        public void SetExpression_Manufacturer(DataTable dataTable, string childNameFieldName, string relationName)
        {
            // Brand
            if (dataTable != null)
            {
                Manufacturers tempManufacturers = new Manufacturers();

                if (!string.IsNullOrEmpty(childNameFieldName))
                {
                    if (dataTable.Columns.Contains(childNameFieldName))
                    {
                        dataTable.Columns[childNameFieldName].Expression = "Parent(" + relationName + ")." + tempManufacturers.FIELD_MANUFACTURERNAME;
                    }
                }

                tempManufacturers = null;
            }
        }
        #endregion
        #region SetForeignKeys_Brand
        /// <summary>
        /// Adds the brand table, loaded without its own foreign keys, once per DataSet. It then
        /// links brand ids to the child id column and makes the child name column show the brand
        /// display name. The relation is named after the brand table rather than its id field.
        /// </summary>
        public void SetForeignKeys_Brand(DataTable dataTable,
            string childIDFieldName, string childNameFieldName)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    Brands tempBrands = new Brands();

                    if (dataTable.DataSet != null)
                    {
                        if (dataTable.DataSet.Tables.Count > 0)
                        {
                            if (!dataTable.DataSet.Tables.Contains(tempBrands.TABLE_NAME))
                            {
                                DataTable loadedBrandsDataTable = tempBrands.LoadWithoutForeignKeys();
                                if (loadedBrandsDataTable != null)
                                {
                                    dataTable.DataSet.Tables.Add(loadedBrandsDataTable.Copy());
                                }
                            }
                            DataTable childDataTableBrands = dataTable.DataSet.Tables[tempBrands.TABLE_NAME];
                            string dataRelationName = tempBrands.TABLE_NAME + "_" + childIDFieldName + "_DataRelation";
                            DataRelation tempBrandsRelation = new DataRelation(dataRelationName,
                                childDataTableBrands.Columns[tempBrands.FIELD_BRANDID],
                                dataTable.Columns[childIDFieldName], false);
                            if (dataTable.DataSet.Relations[dataRelationName] == null)
                            {
                                dataTable.DataSet.Relations.Add(tempBrandsRelation);
                            }

                            // Unlike the manufacturer version, this sets the expression without
                            // first checking that the child name column exists.
                            dataTable.Columns[childNameFieldName].Expression = "Parent(" + dataRelationName + ")." + tempBrands.FIELD_BRANDDISPLAYNAME;
                        }
                    }

                    tempBrands = null;
                }
            }
        }
        #endregion
        #region SetForeignKeys_Thread
        /// <summary>
        /// Adds the thread table once, then makes up to four child columns show swatch, color, name
        /// and color-family id from the matching thread row. Each column is set only if it exists.
        /// If loading or copying fails, hasThread stays false and nothing is linked.
        /// </summary>
        public void SetForeignKeys_Thread(DataTable dataTable,
            string childIDFieldName, string childSwatchFieldName,
            string childColorFieldName, string childNameFieldName, string childColorFamilyIDFieldName)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    bool hasThread = false;
                    Threads tempThreads = new Threads();
                    // The DataSet is checked for a table literally named "THREAD", while the
                    // relation name below uses TABLE_NAME, so the loaded table is expected to
                    // carry that literal name.
                    if (!dataTable.DataSet.Tables.Contains("THREAD"))
                    {
                        DataTable loadedThreadsDataTable = tempThreads.LoadWithoutForeignValues();
                        if (loadedThreadsDataTable != null)
                        {
                            try
                            {
                                DataTable copyThreads = loadedThreadsDataTable.Copy();
                                dataTable.DataSet.Tables.Add(copyThreads);
                                hasThread = true;
                            }
                            catch (OutOfMemoryException error)
                            {
                                string errorMessage = error.Message;
                                string stackTrace = error.StackTrace;
                            }
                            catch (Exception error)
                            {
                                string errorMessage = error.Message;
                                string stackTrace = error.StackTrace;
                            }
                        }
                    }
                    else
                    {
                        hasThread = true;
                    }

                    if (hasThread)
                    {
                        DataTable childDataTableThread = dataTable.DataSet.Tables["THREAD"];
                        string dataRelationName = tempThreads.TABLE_NAME + "_" + childIDFieldName + "_DataRelation";
                        DataRelation tempThreadsRelation = new DataRelation(dataRelationName,
                            childDataTableThread.Columns[tempThreads.FIELD_THREADID],
                            dataTable.Columns[childIDFieldName], false);
                        // The relation is added without checking whether it already exists, so a
                        // second call for the same child id column on the same DataSet throws
                        // DuplicateNameException.
                        dataTable.DataSet.Relations.Add(tempThreadsRelation);
                        if (dataTable.Columns.Contains(childSwatchFieldName))
                        {
                            dataTable.Columns[childSwatchFieldName].Expression = "Parent(" + dataRelationName + ")." + tempThreads.FIELD_THREADSWATCH;
                        }
                        if (dataTable.Columns.Contains(childColorFieldName))
                        {
                            dataTable.Columns[childColorFieldName].Expression = "Parent(" + dataRelationName + ")." + tempThreads.FIELD_THREADCOLOR;
                        }
                        if (dataTable.Columns.Contains(childNameFieldName))
                        {
                            dataTable.Columns[childNameFieldName].Expression = "Parent(" + dataRelationName + ")." + tempThreads.FIELD_THREADNAME;
                        }
                        if (dataTable.Columns.Contains(childColorFamilyIDFieldName))
                        {
                            dataTable.Columns[childColorFamilyIDFieldName].Expression = "Parent(" + dataRelationName + ")." + tempThreads.FIELD_THREADCOLORFAMILYID;
                        }
                    }

                    tempThreads = null;
                }
            }
        }
        #endregion
        #region SetForeignKeys_ColorFamily
        /// <summary>
        /// Loads only the items of the category named COLORFAMILY, accepting their changes first so
        /// the copied rows are Unchanged. Because the check is on the shared category-item table
        /// name, a DataSet that already holds that table, for example from the thread-type lookup,
        /// gets no color-family rows, and names are resolved against the table already there.
        /// </summary>
        public void SetForeignKeys_ColorFamily(DataTable dataTable,
            string childIDFieldName, string childNameFieldName)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    CategoryItems tempCategoryItem = new CategoryItems();
                    if (!dataTable.DataSet.Tables.Contains(tempCategoryItem.TABLE_NAME))
                    {
                        int categoryID = GetCategoryID("COLORFAMILY");

                        DataTable loadedColorFamilyDataTable = tempCategoryItem.LoadByCategory(categoryID, false);
                        if (loadedColorFamilyDataTable != null)
                        {
                            loadedColorFamilyDataTable.AcceptChanges();
                            dataTable.DataSet.Tables.Add(loadedColorFamilyDataTable.Copy());
                        }
                    }

                    DataTable categoryItemDataTable = dataTable.DataSet.Tables[tempCategoryItem.TABLE_NAME];
                    string categoryItemDataRelationName = tempCategoryItem.TABLE_NAME + "_" + childIDFieldName + "_DataRelation";

                    // The relation is created only when both id columns exist, but the name
                    // expression below is still set if the name column exists.
                    if (categoryItemDataTable.Columns[tempCategoryItem.FIELD_CATEGORYITEMID] != null && dataTable.Columns[childIDFieldName] != null)
                    {
                        DataRelation categoryItemRelation = new DataRelation(categoryItemDataRelationName,
                            categoryItemDataTable.Columns[tempCategoryItem.FIELD_CATEGORYITEMID],
                            dataTable.Columns[childIDFieldName], false);

                        if (dataTable.DataSet.Relations[categoryItemDataRelationName] == null)
                        {
                            dataTable.DataSet.Relations.Add(categoryItemRelation);
                        }
                    }

                    if (dataTable.Columns.Contains(childNameFieldName))
                    {
                        dataTable.Columns[childNameFieldName].Expression = "Parent(" + categoryItemDataRelationName + ")." + tempCategoryItem.FIELD_CATEGORYITEMNAME;
                    }

                    tempCategoryItem = null;
                }
            }
        }
        #endregion
        #region SetForeignKeys_Parent
        /// <summary>
        /// Loads every category item and renames the table PARENT. This lets it sit in the same
        /// DataSet as the category-item table used by the other lookups without a name clash.
        /// </summary>
        public void SetForeignKeys_Parent(DataTable dataTable,
            string childIDFieldName, string childNameFieldName)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    string parentTableName = "PARENT";
                    CategoryItems tempCategoryItem = new CategoryItems();
                    if (!dataTable.DataSet.Tables.Contains(parentTableName))
                    {
                        DataTable loadedCategoryItemDataTable = tempCategoryItem.Load();
                        loadedCategoryItemDataTable.TableName = parentTableName;
                        if (loadedCategoryItemDataTable != null)
                        {
                            loadedCategoryItemDataTable.AcceptChanges();
                            dataTable.DataSet.Tables.Add(loadedCategoryItemDataTable.Copy());
                        }
                    }

                    DataTable categoryItemDataTable = dataTable.DataSet.Tables[parentTableName];
                    string categoryItemDataRelationName = parentTableName + "_" + childIDFieldName + "_DataRelation";
                    DataRelation categoryItemRelation = new DataRelation(categoryItemDataRelationName,
                        categoryItemDataTable.Columns[tempCategoryItem.FIELD_CATEGORYITEMID],
                        dataTable.Columns[childIDFieldName], false);

                    if (dataTable.DataSet.Relations[categoryItemDataRelationName] == null)
                    {
                        dataTable.DataSet.Relations.Add(categoryItemRelation);
                    }

                    // A DataException while setting the expression is dropped. The name column
                    // then keeps its stored values.
                    try
                    {
                        dataTable.Columns[childNameFieldName].Expression = "Parent(" + categoryItemDataRelationName + ")." + tempCategoryItem.FIELD_CATEGORYITEMNAME;
                    }
                    catch (DataException error)
                    {
                        string errorMessage = error.Message;
                        string errorStackTrace = error.StackTrace;
                    }
                    tempCategoryItem = null;
                }
            }
        }
        #endregion

        #region SetForeignKeys_CategoryItem_BrandType
        /// <summary>
        /// Loads items of the category named THREADTYPE into the shared category-item table, but
        /// only if that table is not yet present.
        /// </summary>
        public void SetForeignKeys_CategoryItem_BrandType(DataTable dataTable,
            string childIDFieldName, string childNameFieldName)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    CategoryItems tempCategoryItem = new CategoryItems();
                    // Type, weight and spool lookups share one category-item table name. The type
                    // lookup adds it; the weight and spool lookups merge their own items into it.
                    if (!dataTable.DataSet.Tables.Contains(tempCategoryItem.TABLE_NAME))
                    {
                        int categoryID = GetCategoryID("THREADTYPE");

                        DataTable loadedCategoryItemDataTable = tempCategoryItem.LoadByCategory(categoryID, false);
                        if (loadedCategoryItemDataTable != null)
                        {
                            loadedCategoryItemDataTable.AcceptChanges();
                            dataTable.DataSet.Tables.Add(loadedCategoryItemDataTable.Copy());
                        }
                    }

                    DataTable categoryItemDataTable = dataTable.DataSet.Tables[tempCategoryItem.TABLE_NAME];
                    // The _TYPE_ suffix keeps this relation apart from the weight and spool
                    // relations built on the same parent table and child-id naming.
                    string categoryItemDataRelationName = tempCategoryItem.TABLE_NAME + "_" + childIDFieldName + "_TYPE_DataRelation";
                    DataRelation categoryItemRelation = new DataRelation(categoryItemDataRelationName,
                        categoryItemDataTable.Columns[tempCategoryItem.FIELD_CATEGORYITEMID],
                        dataTable.Columns[childIDFieldName], false);
                    // Added without an existence check, so calling this twice for one child id
                    // column on the same DataSet throws DuplicateNameException.
                    dataTable.DataSet.Relations.Add(categoryItemRelation);

                    if (dataTable.Columns.Contains(childNameFieldName))
                    {
                        dataTable.Columns[childNameFieldName].Expression = "Parent(" + categoryItemDataRelationName + ")." + tempCategoryItem.FIELD_CATEGORYITEMNAME;
                    }

                    tempCategoryItem = null;
                }
            }
        }
        #endregion
        #region SetForeignKeys_CategoryItem_BrandWeight
        /// <summary>
        /// Loads items of the category named THREADWEIGHT on every call. Merge creates the shared
        /// category-item table if it is missing, or adds the rows to the existing one. With a
        /// primary key, rows with matching keys are updated; without one, they are appended, and
        /// repeated calls can then duplicate them.
        /// </summary>
        public void SetForeignKeys_CategoryItem_BrandWeight(DataTable dataTable,
            string childIDFieldName, string childNameFieldName)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    CategoryItems tempCategoryItem = new CategoryItems();
                    int categoryID = GetCategoryID("THREADWEIGHT");

                    DataTable loadedCategoryItemDataTable = tempCategoryItem.LoadByCategory(categoryID, false);
                    if (loadedCategoryItemDataTable != null)
                    {
                        loadedCategoryItemDataTable.AcceptChanges();
                        dataTable.DataSet.Merge(loadedCategoryItemDataTable);
                    }

                    DataTable categoryItemDataTable = dataTable.DataSet.Tables[tempCategoryItem.TABLE_NAME];
                    // Named with a _WEIGHT_ suffix and added without an existence check, so this
                    // method also throws DuplicateNameException if called twice for one child id
                    // column.
                    string categoryItemDataRelationName = tempCategoryItem.TABLE_NAME + "_" + childIDFieldName + "_WEIGHT_DataRelation";
                    DataRelation categoryItemRelation = new DataRelation(categoryItemDataRelationName,
                        categoryItemDataTable.Columns[tempCategoryItem.FIELD_CATEGORYITEMID],
                        dataTable.Columns[childIDFieldName], false);
                    dataTable.DataSet.Relations.Add(categoryItemRelation);

                    if (dataTable.Columns.Contains(childNameFieldName))
                    {
                        dataTable.Columns[childNameFieldName].Expression = "Parent(" + categoryItemDataRelationName + ")." + tempCategoryItem.FIELD_CATEGORYITEMNAME;
                    }

                    tempCategoryItem = null;
                }
            }
        }
        #endregion
        #region SetForeignKeys_CategoryItem_BrandSpool
        /// <summary>
        /// Same merge-then-relate pattern as the weight lookup, for items of the category named
        /// THREADSPOOL, using a _SPOOL_ relation suffix.
        /// </summary>
        public void SetForeignKeys_CategoryItem_BrandSpool(DataTable dataTable,
            string childIDFieldName, string childNameFieldName)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    CategoryItems tempCategoryItem = new CategoryItems();
                    int categoryID = GetCategoryID("THREADSPOOL");

                    DataTable loadedCategoryItemDataTable = tempCategoryItem.LoadByCategory(categoryID, false);
                    if (loadedCategoryItemDataTable != null)
                    {
                        loadedCategoryItemDataTable.AcceptChanges();
                        dataTable.DataSet.Merge(loadedCategoryItemDataTable);
                    }

                    DataTable categoryItemDataTable = dataTable.DataSet.Tables[tempCategoryItem.TABLE_NAME];
                    string categoryItemDataRelationName = tempCategoryItem.TABLE_NAME + "_" + childIDFieldName + "_SPOOL_DataRelation";
                    DataRelation categoryItemRelation = new DataRelation(categoryItemDataRelationName,
                        categoryItemDataTable.Columns[tempCategoryItem.FIELD_CATEGORYITEMID],
                        dataTable.Columns[childIDFieldName], false);
                    dataTable.DataSet.Relations.Add(categoryItemRelation);

                    if (dataTable.Columns.Contains(childNameFieldName))
                    {
                        dataTable.Columns[childNameFieldName].Expression = "Parent(" + categoryItemDataRelationName + ")." + tempCategoryItem.FIELD_CATEGORYITEMNAME;
                    }

                    tempCategoryItem = null;
                }
            }
        }
        #endregion

        #region SetForeignKeys_Inventory - isInInventory, amount, location, notes
        /// <summary>
        /// Adds the inventory thread table once, then builds two relations over the same pair of
        /// columns in opposite directions. With the child table as parent, Count and Sum aggregate
        /// its inventory rows. With the inventory table as parent, Parent lookups fetch location
        /// and notes. Every column is checked before it is used.
        /// </summary>
        public void SetForeignKeys_Inventory(System.Data.DataTable dataTable,
            string childIDFieldName,
            string childIsInInventoryFieldName, string childInventoryAmountFieldName,
            string childInventoryLocationFieldName, string childInventoryNotesFieldName)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    InventoryThreads inventoryThread = new InventoryThreads();
                    if (!dataTable.DataSet.Tables.Contains("INVENTORYTHREAD"))
                    {
                        DataTable loadedInventoryThreadDataTable = inventoryThread.LoadWithoutDuplicates();
                        if (loadedInventoryThreadDataTable != null)
                        {
                            dataTable.DataSet.Tables.Add(loadedInventoryThreadDataTable.Copy());
                        }
                    }
                    DataTable childDataTableInventoryThread = dataTable.DataSet.Tables["INVENTORYTHREAD"];

                    if (dataTable.Columns.Contains(childIDFieldName))
                    {
                        if (childDataTableInventoryThread.Columns.Contains(inventoryThread.FIELD_INVENTORYTHREADTHREADID))
                        {
                            // get the amount
                            string dataRelationName = childIDFieldName + "_" + inventoryThread.FIELD_INVENTORYTHREADTHREADID + "_DataRelation";
                            DataRelation inventoryThreadRelation = new DataRelation(dataRelationName,
                                dataTable.Columns[childIDFieldName],
                                childDataTableInventoryThread.Columns[inventoryThread.FIELD_INVENTORYTHREADTHREADID], false);
                            if (dataTable.DataSet.Relations[dataRelationName] == null)
                            {
                                dataTable.DataSet.Relations.Add(inventoryThreadRelation);
                            }

                            if (dataTable.Columns.Contains(childIsInInventoryFieldName))
                            {
                                // A thread with no inventory rows gets 0, and one with any rows
                                // gets 1. For example, thread 5 with inventory rows of amounts 2
                                // and 3 shows 1 here and 5 in the amount column below.
                                dataTable.Columns[childIsInInventoryFieldName].Expression = "IIF(Count(Child(" + dataRelationName + ")." + inventoryThread.FIELD_INVENTORYTHREADTHREADID + ") = 0, 0, 1)";
                            }
                            try
                            {
                                if (dataTable.Columns.Contains(childInventoryAmountFieldName))
                                {
                                    dataTable.Columns[childInventoryAmountFieldName].Expression = "Sum(Child(" + dataRelationName + ")." + inventoryThread.FIELD_INVENTORYTHREADAMOUNT + ")";
                                }
                            }
                            catch (Exception error)
                            {
                                string errorMessage = error.Message;
                                string errorStackTrace = error.StackTrace;
                            }
                        }
                    }
                    if (childDataTableInventoryThread.Columns.Contains(inventoryThread.FIELD_INVENTORYTHREADTHREADID))
                    {
                        if (dataTable.Columns.Contains(childIDFieldName))
                        {
                            // The reverse relation, from the inventory table to the child table,
                            // feeds the location and notes lookups.
                            string dataRelationName = inventoryThread.FIELD_INVENTORYTHREADTHREADID + "_" + childIDFieldName + "_DataRelation";
                            DataRelation inventoryThreadRelation = new DataRelation(dataRelationName,
                                childDataTableInventoryThread.Columns[inventoryThread.FIELD_INVENTORYTHREADTHREADID],
                                dataTable.Columns[childIDFieldName], false);
                            if (dataTable.DataSet.Relations[dataRelationName] == null)
                            {
                                dataTable.DataSet.Relations.Add(inventoryThreadRelation);
                            }

                            try
                            {
                                if (dataTable.Columns.Contains(childInventoryLocationFieldName))
                                {
                                    dataTable.Columns[childInventoryLocationFieldName].Expression = "Parent(" + dataRelationName + ")." + inventoryThread.FIELD_INVENTORYTHREADLOCATION;
                                }
                                if (dataTable.Columns.Contains(childInventoryNotesFieldName))
                                {
                                    dataTable.Columns[childInventoryNotesFieldName].Expression = "Parent(" + dataRelationName + ")." + inventoryThread.FIELD_INVENTORYTHREADNOTES;
                                }
                            }
                            catch (Exception error)
                            {
                                string errorMessage = error.Message;
                                string errorStackTrace = error.StackTrace;
                            }
                        }
                    }
                    inventoryThread = null;
                }
            }
        }
        #endregion
        #region SetForeignKeys_Inventory childInventoryIDFieldName
        /// <summary>
        /// Builds the same two relations with the same names as the other overload, so calling both
        /// on one DataSet reuses the existing relations. It also sets an inventory id column. It
        /// checks no columns, so every named column must exist.
        /// </summary>
        public void SetForeignKeys_Inventory(DataTable dataTable,
            string childIDFieldName,
            string childIsInInventoryFieldName, string childInventoryAmountFieldName,
            string childInventoryLocationFieldName, string childInventoryNotesFieldName,
            string childInventoryIDFieldName)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {

                    InventoryThreads inventoryThread = new InventoryThreads();
                    if (!dataTable.DataSet.Tables.Contains("INVENTORYTHREAD"))
                    {
                        DataTable loadedInventoryThreadDataTable = inventoryThread.LoadWithoutDuplicates();
                        if (loadedInventoryThreadDataTable != null)
                        {
                            dataTable.DataSet.Tables.Add(loadedInventoryThreadDataTable.Copy());
                        }
                    }
                    DataTable childDataTableInventoryThread = dataTable.DataSet.Tables["INVENTORYTHREAD"];

                    string dataRelationNameNew = childIDFieldName + "_" + inventoryThread.FIELD_INVENTORYTHREADTHREADID + "_DataRelation";
                    DataRelation inventoryThreadRelationNew = new DataRelation(dataRelationNameNew,
                        dataTable.Columns[childIDFieldName],
                        childDataTableInventoryThread.Columns[inventoryThread.FIELD_INVENTORYTHREADTHREADID], false);
                    if (dataTable.DataSet.Relations[dataRelationNameNew] == null)
                    {
                        dataTable.DataSet.Relations.Add(inventoryThreadRelationNew);
                    }
                    string dataRelationName = inventoryThread.FIELD_INVENTORYTHREADTHREADID + "_" + childIDFieldName + "_DataRelation";
                    DataRelation inventoryThreadRelation = new DataRelation(dataRelationName,
                        childDataTableInventoryThread.Columns[inventoryThread.FIELD_INVENTORYTHREADTHREADID],
                        dataTable.Columns[childIDFieldName], false);
                    if (dataTable.DataSet.Relations[dataRelationName] == null)
                    {
                        dataTable.DataSet.Relations.Add(inventoryThreadRelation);
                    }

                    // Set outside the try block, so an error here reaches the caller. Errors in
                    // the four expressions that follow are dropped, and any expressions set before
                    // the failing one stay in place.
                    dataTable.Columns[childIsInInventoryFieldName].Expression = "IIF(Count(Child(" + dataRelationNameNew + ")." + inventoryThread.FIELD_INVENTORYTHREADTHREADID + ") = 0, 0, 1)";

                    try
                    {
                        dataTable.Columns[childInventoryAmountFieldName].Expression = "Sum(Child(" + dataRelationNameNew + ")." + inventoryThread.FIELD_INVENTORYTHREADAMOUNT + ")";

                        dataTable.Columns[childInventoryLocationFieldName].Expression = "Parent(" + dataRelationName + ")." + inventoryThread.FIELD_INVENTORYTHREADLOCATION;
                        dataTable.Columns[childInventoryNotesFieldName].Expression = "Parent(" + dataRelationName + ")." + inventoryThread.FIELD_INVENTORYTHREADNOTES;
                        dataTable.Columns[childInventoryIDFieldName].Expression = "Parent(" + dataRelationName + ")." + inventoryThread.FIELD_INVENTORYTHREADINVENTORYID;
                    }
                    catch (Exception error)
                    {
                        string errorMessage = error.Message;
                        string errorStackTrace = error.StackTrace;
                    }
                    inventoryThread = null;
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Shows the message without an owner window through CommonFormFunctions. The button
        /// pressed is not returned, so this is only for notices.
        /// </summary>
        public void displayMessage(string message, string caption, MessageBoxButtons buttons)
        {
            CommonFormFunctions tempHandler = new CommonFormFunctions();
            tempHandler.MsgBox(null, message, caption, buttons);
            tempHandler = null;
        }

        #region Inventory Lookup Sets
        #region SetInventoryForeignValues
        /// <summary>
        /// Takes a threadid field and sets the inventory values like inventoryid,
        /// quantity, etc, on the passed in DataTable.
        /// <param name="dataTable">datatable to set
        /// <param name="threadIDFieldName">the threadid field name, to retrieve the inventory values by
        /// <returns>DataTable</returns>
        public DataTable SetInventoryForeignValues(DataTable dataTable, string threadIDFieldName, bool isMatch)
        {
            // Each wrapper in this region creates a new ForeignInventoryValuesManager, delegates
            // to it and returns its result. The returned table is whatever the manager returns.
            ForeignInventoryValuesManager foreignManager = new ForeignInventoryValuesManager();

            dataTable = foreignManager.SetInventoryForeignValues(dataTable, threadIDFieldName, isMatch);
            
            foreignManager = null;

            return dataTable;
        }
        #endregion
        #region SetInventoryForeignValues(DataTable)
        /// <summary>
        /// Takes a threadid field and sets the inventory values like inventoryid,
        /// quantity, etc, on the passed in DataTable.
        /// <param name="inventoryThreadsDataTable">the inventorythread datatable
        /// <param name="dataTable">datatable to set
        /// <param name="threadIDFieldName">the threadid field name, to retrieve the inventory values by
        /// <returns>DataTable</returns>
        public DataTable SetInventoryForeignValues(DataTable inventoryThreadsDataTable, DataTable dataTable, string threadIDFieldName, bool isMatch)
        {
            // Same delegation, passing an inventory thread table the caller already holds.
            ForeignInventoryValuesManager foreignManager = new ForeignInventoryValuesManager();

            dataTable = foreignManager.SetInventoryForeignValues(inventoryThreadsDataTable, dataTable, threadIDFieldName, isMatch);

            foreignManager = null;

            return dataTable;
        }
        #endregion
        #region SetInventoryForeignValues(DataTable, string)
        /// <summary>
        /// Takes a threadid field and sets the inventory values like inventoryid,
        /// quantity, etc, on the passed in DataTable.
        /// <param name="dataTable">datatable to set
        /// <param name="threadIDFieldName">the threadid field name, to retrieve the inventory values by
        /// <param name="inventoryChartIDs">a list of inventorychartids
        /// <returns>DataTable</returns>
        public DataTable SetInventoryForeignValues(DataTable dataTable, string threadIDFieldName, string inventoryChartIDs, bool isMatch)
        {
            // Same delegation, limited by the caller's list of inventory chart ids.
            ForeignInventoryValuesManager foreignManager = new ForeignInventoryValuesManager();

            dataTable = foreignManager.SetInventoryForeignValues(dataTable, threadIDFieldName, inventoryChartIDs, isMatch);

            foreignManager = null;

            return dataTable;
        }
        #endregion
        #region SetInventoryForeignValues(DataRow)
        /// <summary>
        /// Takes a threadid and sets the inventory values like inventoryid,
        /// quantity, etc, on the passed in DataRow.
        /// <param name="dataRow">datarow to set
        /// <param name="threadid">the threadid to retrieve the inventory values by
        /// <returns>DataRow</returns>
        public DataRow SetInventoryForeignValues(DataRow dataRow, int threadid, bool isMatch)
        {
            ForeignInventoryValuesManager foreignManager = new ForeignInventoryValuesManager();

            // Only the row and thread id are passed on. The isMatch argument does not reach the
            // manager here.
            dataRow = foreignManager.SetInventoryDataRow(dataRow, threadid);

            foreignManager = null;

            return dataRow;
        }
        #endregion
        #region SetInventoryForeignValues(DataTable, string, bool)
        /// <summary>
        /// Takes a threadid field and sets the inventory values
        /// on the given datatable
        /// 
        /// <param name="dataTable">datatable to set
        /// <param name="threadIDFieldName">the threadid field name, to retrieve the inventory values by
        /// <param name="inventoryChartIDs">a list of inventorychartids
        /// <returns>DataTable</returns>
        public DataTable SetInventoryForeignValues(DataTable dataTable, string threadIDFieldName, bool isInInventory, string inventoryChartIDs, bool isMatch)
        {
            ForeignInventoryValuesManager foreignManager = new ForeignInventoryValuesManager();

            // Same delegation, also passing the in-inventory flag and chart id list unchanged.
            dataTable = foreignManager.SetInventoryForeignValues(dataTable, threadIDFieldName, isInInventory, inventoryChartIDs, isMatch);

            foreignManager = null;

            return dataTable;
        }
        #endregion
        #region GetInventoryDataTable by WhereClause
        /// <summary>
        /// Gets the Inventory DataTable for the given where clause
        /// <param name="whereClause">the where clause.  Don't include the keyword "WHERE"
        /// <returns>DataTable</returns>
        public DataTable GetInventoryDataTable(string whereClause)
        {
            // The clause is handed to LoadByWhereClause unchanged, so it must already be valid SQL
            // without the WHERE keyword.
            InventoryThreads inventoryThreads = new InventoryThreads();
            DataTable inventoryDataTable = inventoryThreads.LoadByWhereClause(whereClause);

            inventoryThreads = null;

            return inventoryDataTable;
        }
        #endregion
        #region GetFavoriteDataTable by WhereClause
        /// <summary>
        /// Gets the Favorite DataTable for the given where clause
        /// <param name="whereClause">the where clause.  Don't include the keyword "WHERE"
        /// <returns>DataTable</returns>
        public DataTable GetFavoriteDataTable(string whereClause)
        {
            // Same as GetInventoryDataTable, but reads favorite threads.
            FavoriteThreads favoriteThreads = new FavoriteThreads();
            DataTable favoriteDataTable = favoriteThreads.LoadByWhereClause(whereClause);

            favoriteThreads = null;

            return favoriteDataTable;
        }
        #endregion
        #endregion
        #region Thread Manager Lookup Sets
        #region SetThreadForeignValues(DataTable)
        /// <summary>
        /// Takes a threadid field and sets the chart values like inventoryid,
        /// quantity, etc, on the passed in DataTable.
        /// <param name="dataTable">datatable to set
        /// <param name="threadIDFieldName">the threadid field name, to retrieve the inventory or chart values by
        /// <returns>DataTable</returns>
        public DataTable SetThreadForeignValues(DataTable dataTable, string brandIDFieldName, string threadIDFieldName, bool isMatch)
        {
            // Each wrapper in this region creates a new ForeignThreadValuesManager, passes its
            // arguments through unchanged and returns the manager's result.
            ForeignThreadValuesManager foreignManager = new ForeignThreadValuesManager();

            dataTable = foreignManager.SetThreadForeignValues(dataTable, brandIDFieldName, threadIDFieldName, isMatch);

            foreignManager = null;

            return dataTable;
        }
        #endregion
        #region SetThreadForeignValues(DataTable, match)
        /// <summary>
        /// Takes a threadid field and sets the chart values like inventoryid,
        /// quantity, etc, on the passed in DataTable.
        /// <param name="dataTable">datatable to set
        /// <param name="brandIDFieldName">the brandid field name
        /// <param name="matchBrandIDFieldName">the match brandid field name
        /// <param name="threadIDFieldName">the threadid field name, to retrieve the inventory or chart values by
        /// <param name="matchThreadIDFieldName">the match threadid field name
        /// <returns>DataTable</returns>
        public DataTable SetThreadForeignValues(DataTable dataTable, string brandIDFieldName, string matchBrandIDFieldName,
            string threadIDFieldName, string matchThreadIDFieldName, bool isMatch)
        {
            // Passes the matching brand and thread id columns through as well.
            ForeignThreadValuesManager foreignManager = new ForeignThreadValuesManager();

            dataTable = foreignManager.SetThreadForeignValues(dataTable, brandIDFieldName, matchBrandIDFieldName,
            threadIDFieldName, matchThreadIDFieldName, isMatch);

            foreignManager = null;

            return dataTable;
        }
        #endregion
        #region SetThreadForeignValues(DataTable, match, setIsInInventory)
        /// <summary>
        /// Takes a threadid field and sets the chart values like inventoryid,
        /// quantity, etc, on the passed in DataTable.
        /// <param name="dataTable">datatable to set
        /// <param name="brandIDFieldName">the brandid field name
        /// <param name="matchBrandIDFieldName">the match brandid field name
        /// <param name="threadIDFieldName">the threadid field name, to retrieve the inventory or chart values by
        /// <param name="matchThreadIDFieldName">the match threadid field name
        /// <param name="setIsInInventory">if the inventory values for IsInInventory should be set
        /// <returns>DataTable</returns>
        public DataTable SetThreadForeignValues(DataTable dataTable, string brandIDFieldName, string matchBrandIDFieldName,
            string threadIDFieldName, string matchThreadIDFieldName, bool isMatch, bool setIsInInventory)
        {
            // Also passes setIsInInventory through, letting the manager decide whether
            // in-inventory values are filled.
            ForeignThreadValuesManager foreignManager = new ForeignThreadValuesManager();

            dataTable = foreignManager.SetThreadForeignValues(dataTable, brandIDFieldName, matchBrandIDFieldName,
            threadIDFieldName, matchThreadIDFieldName, isMatch, setIsInInventory);

            foreignManager = null;

            return dataTable;
        }
        #endregion
        #region SetThreadForeignValues(DataRow)
        /// <summary>
        /// Takes a threadid and sets the inventory or chart values like inventoryid,
        /// quantity, etc, on the passed in DataRow.
        /// <param name="dataRow">datarow to set
        /// <param name="threadid">the threadid to retrieve the inventory or chart values by
        /// <returns>DataRow</returns>
        public DataRow SetThreadForeignValues(DataRow dataRow, int threadid, bool isMatch)
        {
            ForeignThreadValuesManager foreignManager = new ForeignThreadValuesManager();

            // Delegates to the manager's single-row method, passing isMatch through, unlike the
            // inventory DataRow version.
            dataRow = foreignManager.SetThreadDataRow(dataRow, threadid, isMatch);

            foreignManager = null;

            return dataRow;
        }
        #endregion
        #endregion
        #endregion
	}
}
