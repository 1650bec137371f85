/*
 * Reads thread rows from the THREAD table through easySuiteUpgradeDAO_Handler, merges them into a
 * caller's system DataTable, and writes that table's added, modified and deleted rows back as SQL
 * insert and update scripts. Each load method builds the same twelve-column SELECT, mostly
 * narrowed by its own WHERE filter, fetches the rows with GetUserDataTable and returns what
 * LoadUserData makes of both tables. Save walks the system rows and sends each one, by row state,
 * to Create, Update or Delete. Create and Update call Exists first and hand off to each other when
 * the id is or is not already stored, so every write becomes an insert or an update. The
 * saveSystemThreads flag, set at construction, picks the target connection, the column set written
 * and how Exists looks up ids, while saveFailed collects write failures for Save(DataTable).
 */
using System;
using System.Data;
using System.Globalization;

namespace QuanoLix.easySuite.UpgradeDAO
{
	public class UserThreads
	{
		public DataTable currentDataTable = null;

		/// <summary>
		/// The table that every SELECT, INSERT and UPDATE built in this class names.
		/// </summary>
		public readonly string TABLE_NAME = "THREAD";
		public readonly string PLURAL_TABLE_NAME = "THREADS";
        public readonly string BRAND_TABLE_NAME = "BRAND";
        public readonly string CATEGORYITEM_TABLE_NAME = "CATEGORYITEM";
        public readonly string COLOR_TABLE_NAME = "TYPE_CATEGORYITEM";

		/// <summary>
		/// Column names of THREAD. Several constants carry a THREAD prefix that the column lacks,
		/// e.g. FIELD_THREADCOLORFAMILYID holds COLORFAMILYID and FIELD_THREADISDELETED holds
		/// ISDELETED, so go by the string value when reading the SQL.
		/// </summary>
		public readonly string FIELD_THREADID = "THREADID";
        public readonly string FIELD_THREADBRANDID = "THREADBRANDID";
        public readonly string FIELD_BRANDNAME = "BRANDNAME";
        public readonly string FIELD_THREADCOLORFAMILYID = "COLORFAMILYID";
        public readonly string FIELD_COLORFAMILYNAME = "COLORFAMILYNAME";
        public readonly string FIELD_THREADNAME = "THREADNAME";
		public readonly string FIELD_THREADCOLOR = "THREADCOLOR";
        public readonly string FIELD_RED = "RED";
        public readonly string FIELD_GREEN = "GREEN";
        public readonly string FIELD_BLUE = "BLUE";
        public readonly string FIELD_THREADISVARIEGATED = "ISVARIEGATED";
        public readonly string FIELD_THREADSWATCH = "THREADSWATCH";
        public readonly string FIELD_THREADISDELETED = "ISDELETED";
        public readonly string FIELD_THREADPERCENTAGEMATCH = "PERCENTAGEMATCH";
        /// <summary>
        /// Written only in user mode, holding the uppercased ChangeCode member name such as ADD,
        /// CHANGE or DELETE.
        /// </summary>
        public readonly string FIELD_CHANGECODE = "CHANGECODE";
        public readonly string FIELD_BRANDID = "BRANDID";
        public readonly string FIELD_CATEGORYITEMID = "CATEGORYITEMID";
        public readonly string FIELD_CATEGORYITEMNAME = "CATEGORYITEMNAME";

		/// <summary>
		/// When true, writes use the system connection, inserts and updates leave out ISDELETED and
		/// CHANGECODE, and Exists queries the system table; Load and Find read through
		/// GetUserDataTable either way.
		/// </summary>
		public bool saveSystemThreads = false;
		/// <summary>
		/// Set to true by Create and Update when ExecuteScript reports failure; only
		/// Save(DataTable) clears it before a run and returns its negation.
		/// </summary>
		private bool saveFailed;

		/// <summary>
		/// Leaves saveSystemThreads false, so writes go to the user connection.
		/// </summary>
		public UserThreads()
		{
		}
		public UserThreads(bool savesystemthreads)
		{
			saveSystemThreads = savesystemthreads;
		}

        /// <summary>
        /// Fetches every THREAD row and lets LoadUserData merge it into systemDataTable, matching
        /// on THREADID with ISDELETED given as the deletion column.
        /// </summary>
        public DataTable Load(DataTable systemDataTable)
		{
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            // The fetched table is named THREAD; with no WHERE clause this reads the whole table.
            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

            systemDataTable = upgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_THREADID, FIELD_THREADISDELETED);

			upgradeDAO_Handler = null;
            userDataTable = null;

			return systemDataTable;
		}

        /// <summary>
        /// Same as the unfiltered load but narrowed to one id, which is also passed on to
        /// LoadUserData.
        /// </summary>
        public DataTable Load(DataTable systemDataTable, int id)
		{
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADID + " = " + id;
            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

            systemDataTable = upgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_THREADID, FIELD_THREADISDELETED, id);

			upgradeDAO_Handler = null;
            userDataTable = null;

			return systemDataTable;
		}

        /// <summary>
        /// Looks up by THREADNAME; the SQL gets the name after FormatStringForSave, while
        /// LoadUserData receives the raw name together with the name column.
        /// </summary>
        public DataTable Load(DataTable systemDataTable, string name)
		{
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions commonFormatFunctions = new QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions();

            string selectScript = getMainSelectScript();
            selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'";
            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

            systemDataTable = upgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_THREADID, FIELD_THREADNAME, FIELD_THREADISDELETED, name);

            upgradeDAO_Handler = null;
            userDataTable = null;
            commonFormatFunctions = null;

            return systemDataTable;
		}

        /// <summary>
        /// Loads the threads whose brand id is in a comma-separated list such as "3,12".
        /// </summary>
        public DataTable Load(DataTable systemDataTable, bool isIncluded, string brandIDList)
        {
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            // getIDListScript throws on an empty or non-numeric item, so an empty brandIDList
            // fails here, whereas LoadByBrands returns early for it.
            selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADBRANDID + " IN (" + getIDListScript(brandIDList) + ")";
            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

            systemDataTable = upgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_THREADID, FIELD_THREADISDELETED);

            upgradeDAO_Handler = null;
            userDataTable = null;

            return systemDataTable;
        }
		
        /// <summary>
        /// Finds threads close in colour to a swatch: the thread threadID itself is left out, only
        /// the listed brands count, the colour ranges and match score come from
        /// getColorWhereClause, and a colour family and a non-variegated filter are optional.
        /// </summary>
        public DataTable Load( DataTable systemDataTable, int threadID, string brandIDList, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated )
        {
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string clause = getColorWhereClause( swatch, matchingPercentage );
            string selectScript = getMainSelectScript();
            // The colour clause comes back wrapped in parentheses, so its internal ORs stay
            // grouped under the ANDs joined here.
            selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADID + upgradeDAO_Handler.SQLSCRIPT_ISNOTEQUALTO + threadID + upgradeDAO_Handler.SQLSCRIPT_AND + FIELD_THREADBRANDID + upgradeDAO_Handler.SQLSCRIPT_IN + upgradeDAO_Handler.SQLSCRIPT_LEFT_PARENTHESIS + getIDListScript(brandIDList) + upgradeDAO_Handler.SQLSCRIPT_RIGHT_PARENTHESIS + upgradeDAO_Handler.SQLSCRIPT_AND + clause;
            // Zero stands for any colour family, so no filter is added.
            if( colorFamilyID != 0 )
            {
                selectScript += upgradeDAO_Handler.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + upgradeDAO_Handler.SQLSCRIPT_EQUALS + colorFamilyID;
            }
            // ISVARIEGATED is compared with the bare literal false, the same text Create and
            // Update write for the flag.
            if( !includeVariegated )
            {
                selectScript += upgradeDAO_Handler.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + upgradeDAO_Handler.SQLSCRIPT_EQUALS + "false";
            }

            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable( selectScript, TABLE_NAME );

			systemDataTable = upgradeDAO_Handler.LoadUserData( systemDataTable, userDataTable, FIELD_THREADID, FIELD_THREADISDELETED );

            upgradeDAO_Handler = null;
            userDataTable = null;

			return systemDataTable;
		}

        /// <summary>
        /// Same search as the brand-list overload but for one brand, where a brandID of 0 drops the
        /// brand filter.
        /// </summary>
        public DataTable Load( DataTable systemDataTable, int threadID, int brandID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated )
        {
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string clause = getColorWhereClause( swatch, matchingPercentage );
            string selectScript = getMainSelectScript();
            // Here the colour clause follows the id test directly and the brand test, when
            // present, is appended after it.
            selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADID + upgradeDAO_Handler.SQLSCRIPT_ISNOTEQUALTO + threadID + upgradeDAO_Handler.SQLSCRIPT_AND + clause;
            if( brandID != 0 )
            {
                selectScript += upgradeDAO_Handler.SQLSCRIPT_AND + FIELD_THREADBRANDID + upgradeDAO_Handler.SQLSCRIPT_EQUALS + brandID;
            }
            if (colorFamilyID != 0)
            {
                selectScript += upgradeDAO_Handler.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + upgradeDAO_Handler.SQLSCRIPT_EQUALS + colorFamilyID;
            }
            if( !includeVariegated )
            {
                selectScript += upgradeDAO_Handler.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + upgradeDAO_Handler.SQLSCRIPT_EQUALS + "false";
            }

            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable( selectScript, TABLE_NAME );

			systemDataTable = upgradeDAO_Handler.LoadUserData( systemDataTable, userDataTable, FIELD_THREADID, FIELD_THREADISDELETED );

            upgradeDAO_Handler = null;
            userDataTable = null;

			return systemDataTable;
		}

        /// <summary>
        /// Loads one brand's threads and also passes the brand column and id to LoadUserData.
        /// </summary>
        public DataTable LoadByBrand(DataTable systemDataTable, int brandid)
		{
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADBRANDID + " = " + brandid;
            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

            systemDataTable = upgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_THREADID, FIELD_THREADISDELETED, FIELD_THREADBRANDID, brandid);

			upgradeDAO_Handler = null;
            userDataTable = null;

			return systemDataTable;
		}

        /// <summary>
        /// An empty list returns systemDataTable untouched without a query; otherwise every item
        /// must parse as an int.
        /// </summary>
        public DataTable LoadByBrands(DataTable systemDataTable, string brandIDList)
        {
            if (brandIDList != "")
            {
                easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

                string selectScript = getMainSelectScript();
                selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADBRANDID + " IN (" + getIDListScript(brandIDList) + ")";
                DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

                // LoadUserData receives the raw list with its comma separator, not the normalised
                // text built by getIDListScript.
                systemDataTable = upgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_THREADID, FIELD_THREADISDELETED, FIELD_THREADBRANDID, brandIDList, ",");

                upgradeDAO_Handler = null;
                userDataTable = null;
            }

            return systemDataTable;
        }

        /// <summary>
        /// Loads the threads whose ids are in a comma-separated list, optionally capped at
        /// numberOfRows; an empty list returns the input unchanged.
        /// </summary>
        public DataTable LoadByList(DataTable systemDataTable, string threadIDList, int numberOfRows)
        {
            if (threadIDList != "")
            {
                easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

                string selectScript = getMainSelectScript();
                selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADID + " IN (" + getIDListScript(threadIDList) + ")";
                if (numberOfRows > 0)
                {
                    // The cap is spliced in by text replacement, e.g. 5 turns "SELECT THREADID,
                    // ..." into "SELECT TOP 5 THREADID, ..."; Replace changes every occurrence of
                    // "SELECT " and none if the prefix is not written that way. Zero or a negative
                    // count adds no cap.
                    selectScript = selectScript.Replace("SELECT ", "SELECT TOP " + numberOfRows + " ");
                }

                DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

                systemDataTable = upgradeDAO_Handler.LoadUserData(systemDataTable, userDataTable, FIELD_THREADID, FIELD_THREADISDELETED, FIELD_THREADID, threadIDList, ",");

                upgradeDAO_Handler = null;
                userDataTable = null;
            }

			return systemDataTable;
		}

        /// <summary>
        /// Normalises a comma-separated id list by trimming each item, parsing it as an
        /// invariant-culture int and writing the number back, e.g. " 3, 12 ,07" becomes "3,12,7".
        /// An empty item, as in "3,,7" or an empty string, or non-numeric text makes
        /// Convert.ToInt32 throw FormatException, and a value beyond the int range throws
        /// OverflowException.
        /// </summary>
        private string getIDListScript(string idList)
        {
            string[] ids = idList.Split(',');
            for (int x = 0; x < ids.Length; x++)
            {
                ids[x] = Convert.ToInt32(ids[x].Trim(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
            return string.Join(",", ids);
        }

		/// <summary>
		/// Builds the twelve-column SELECT from THREAD shared by every load, save and find. It ends
		/// with a space after the table name so callers can append a WHERE clause straight onto it.
		/// </summary>
		private string getMainSelectScript()
		{
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = upgradeDAO_Handler.SQLSCRIPT_SELECT + FIELD_THREADID
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADBRANDID
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADCOLORFAMILYID
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADNAME
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADCOLOR
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_RED
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_GREEN
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_BLUE
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADISVARIEGATED
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADSWATCH
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADISDELETED
                + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_CHANGECODE + " "
            + upgradeDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME + " ";

            upgradeDAO_Handler = null;
			return selectScript;
		}

        /// <summary>
        /// Writes every added, modified or deleted row of systemDataTable and returns false when
        /// any script failed. The fetched user table is threaded through SaveData, but each write
        /// goes to the database as its own SQL script.
        /// </summary>
        public bool Save(DataTable systemDataTable)
		{
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);
            // Cleared per call so a failure from an earlier Save does not carry into this result.
            saveFailed = false;

			if (systemDataTable != null)
			{
				// Rows are visited in table order; Delete leaves each deleted row in the table in
				// Deleted state, so the collection being enumerated keeps its rows.
				foreach(DataRow systemRow in systemDataTable.Rows)
				{
                    userDataTable = SaveData(userDataTable, systemRow);
				}
			}

            if (userDataTable != null)
            {
                // Only the fetched user table has its changes accepted; systemDataTable keeps the
                // row states it came in with.
                userDataTable.AcceptChanges();
            }

            upgradeDAO_Handler = null;
            userDataTable = null;

			return !saveFailed;
		}

        /// <summary>
        /// Writes only the first system row whose THREADID equals id and returns systemDataTable; a
        /// failed write sets saveFailed, which this overload neither clears nor returns.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, int id)
		{
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            // The rows fetched here are only passed along through SaveData; whether to insert or
            // update is decided by Exists.
            selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADID + " = " + id;
            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_THREADID))
                {
                    // Select with only a filter searches current rows, so a row already marked
                    // Deleted is not found and nothing is written for it.
                    DataRow[] rows = systemDataTable.Select(FIELD_THREADID + " = " + id);
                    if (rows != null)
                    {
                        if (rows.Length > 0)
                        {
                            userDataTable = SaveData(userDataTable, rows[0]);
                        }
                    }
                }
            }

            upgradeDAO_Handler = null;
            userDataTable = null;

			return systemDataTable;
		}

        /// <summary>
        /// Writes the first system row whose THREADNAME matches name, using the FormatStringForSave
        /// text in both the SQL and the DataTable filter.
        /// </summary>
        public DataTable Save(DataTable systemDataTable, string name)
		{
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions commonFormatFunctions = new QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions();

            string selectScript = getMainSelectScript();
            selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'";
            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

            if (systemDataTable != null)
            {
                if (systemDataTable.Columns.Contains(FIELD_THREADNAME))
                {
                    DataRow[] rows = systemDataTable.Select(FIELD_THREADNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'");
                    if (rows != null)
                    {
                        if (rows.Length > 0)
                        {
                            userDataTable = SaveData(userDataTable, rows[0]);
                        }
                    }
                }
            }

            upgradeDAO_Handler = null;
            userDataTable = null;
            commonFormatFunctions = null;

			return systemDataTable;
		}

        /// <summary>
        /// Dispatches on row state: Added goes to Create, Modified to Update and Deleted to Delete;
        /// Unchanged and Detached rows and a null row are passed over, and the table comes back as
        /// given.
        /// </summary>
        private DataTable SaveData(DataTable userDataTable, DataRow systemDataRow)
        {
            if (systemDataRow != null)
            {
                switch (systemDataRow.RowState)
                {
                    case DataRowState.Added:
                        userDataTable = Create(userDataTable, systemDataRow);
                        break;
                    case DataRowState.Modified:
                        userDataTable = Update(userDataTable, systemDataRow);
                        break;
                    case DataRowState.Deleted:
                        userDataTable = Delete(userDataTable, systemDataRow);
                        break;
                }
            }

            return userDataTable;
        }

        /// <summary>
        /// Runs one script on the system or user connection, as saveSystemThreads says, and returns
        /// ExecuteScript's result.
        /// </summary>
        private bool SaveData(string sqlScript)
        {
            bool returnBoolean = false;
            string connectionString = "";

            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            if (saveSystemThreads)
            {
                connectionString = upgradeDAO_Handler.SystemConnectionString;
            }
            else
            {
                connectionString = upgradeDAO_Handler.UserConnectionString;
            }

            returnBoolean = upgradeDAO_Handler.ExecuteScript(sqlScript, connectionString);

            upgradeDAO_Handler = null;

            return returnBoolean;
        }

        /// <summary>
        /// Entry point for Added rows, tagging the write with the ADD change code.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow)
		{
            // Enum.GetName yields the member name, here ADD, which is uppercased and, in user
            // mode, stored in CHANGECODE.
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.ADD).ToString().ToUpper();
            userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
			return userDataTable;
		}

        /// <summary>
        /// Inserts the row unless Exists finds its id in the target database, in which case it
        /// hands off to Update with the same change code; Update does the reverse, so the write
        /// matches what is already stored.
        /// </summary>
        private DataTable Create(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            // THREADID must hold an int; a DBNull turns into an empty string, and that or any
            // non-numeric text throws FormatException before anything is written.
            int id = Convert.ToInt32(systemDataRow[FIELD_THREADID].ToString());

            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions commonFormatFunctions = new QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions();

            bool exists = Exists(id);
            if (exists)
            {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                // Flags are written as the bare SQL literals true and false, converted from
                // whatever text the row holds by ConvertStringToBoolean.
                string isDeleted = "false";
                bool systemIsDeleted = upgradeDAO_Handler.ConvertStringToBoolean(systemDataRow[FIELD_THREADISDELETED].ToString());
                if (systemIsDeleted) isDeleted = "true";

                string isVariegated = "false";
                bool systemIsVariegated = upgradeDAO_Handler.ConvertStringToBoolean(systemDataRow[FIELD_THREADISVARIEGATED].ToString());
                if (systemIsVariegated) isVariegated = "true";

                string sqlScript = "";

                // System mode inserts ten columns and leaves ISDELETED and CHANGECODE out.
                if (saveSystemThreads)
                {
                    sqlScript = upgradeDAO_Handler.SQLSCRIPT_CREATE + TABLE_NAME + " (" + FIELD_THREADID
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADBRANDID
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADCOLORFAMILYID
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADNAME
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADCOLOR
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_RED
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_GREEN
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_BLUE
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADISVARIEGATED
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADSWATCH + ") "
                        + upgradeDAO_Handler.SQLSCRIPT_VALUES + "(" + systemDataRow[FIELD_THREADID].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + systemDataRow[FIELD_THREADBRANDID].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + upgradeDAO_Handler.ConvertStringToNumber(systemDataRow[FIELD_THREADCOLORFAMILYID].ToString())
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + "'" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_THREADNAME].ToString()) + "'"
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " '" + upgradeDAO_Handler.ChangeSpecialCharactersForSaving(systemDataRow, FIELD_THREADCOLOR)[FIELD_THREADCOLOR].ToString() + "'"
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + systemDataRow[FIELD_RED].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + systemDataRow[FIELD_GREEN].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + systemDataRow[FIELD_BLUE].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + isVariegated
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + "'" + systemDataRow[FIELD_THREADSWATCH].ToString().Replace("'", "''") + "') " + upgradeDAO_Handler.SQLSCRIPT_END;
                }
                else
                {
                    // User mode adds ISDELETED and CHANGECODE to the same ten columns. The swatch
                    // has its single quotes doubled before quoting, e.g. a'b becomes 'a''b', while
                    // RED, GREEN and BLUE go in as their raw text.
                    sqlScript = upgradeDAO_Handler.SQLSCRIPT_CREATE + TABLE_NAME + " (" + FIELD_THREADID
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADBRANDID
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADCOLORFAMILYID
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADNAME
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADCOLOR
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_RED
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_GREEN
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_BLUE
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADISVARIEGATED
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADSWATCH
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADISDELETED
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + FIELD_CHANGECODE + ") "
                        + upgradeDAO_Handler.SQLSCRIPT_VALUES + "(" + systemDataRow[FIELD_THREADID].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + systemDataRow[FIELD_THREADBRANDID].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + upgradeDAO_Handler.ConvertStringToNumber(systemDataRow[FIELD_THREADCOLORFAMILYID].ToString())
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + "'" + commonFormatFunctions.FormatStringForSave(systemDataRow[FIELD_THREADNAME].ToString()) + "'"
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " '" + upgradeDAO_Handler.ChangeSpecialCharactersForSaving(systemDataRow[FIELD_THREADCOLOR].ToString()) + "'"
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + systemDataRow[FIELD_RED].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + systemDataRow[FIELD_GREEN].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + systemDataRow[FIELD_BLUE].ToString()
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + isVariegated
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + "'" + systemDataRow[FIELD_THREADSWATCH].ToString().Replace("'", "''") + "'"
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + isDeleted
                            + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + "'" + currentChangeCodeText + "') " + upgradeDAO_Handler.SQLSCRIPT_END;
                }

                // userDataTable is returned unchanged, and the SQL has already run against the
                // database. A failed write is reported through Save.
                bool success = SaveData(sqlScript);
                if (!success) { saveFailed = true; }
            }

            upgradeDAO_Handler = null;
            commonFormatFunctions = null;

            return userDataTable;
        }

        /// <summary>
        /// Entry point for Modified rows, tagging the write with the CHANGE change code.
        /// </summary>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow)
		{
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
            userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
			return userDataTable;
		}

        /// <summary>
        /// Updates the stored row when Exists finds the id, otherwise hands off to Create with the
        /// same change code. The SET list rewrites every column it names, THREADID included, from
        /// the system row.
        /// </summary>
        private DataTable Update(DataTable userDataTable, DataRow systemDataRow, string currentChangeCodeText)
        {
            int id = Convert.ToInt32(systemDataRow[FIELD_THREADID].ToString());

            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions commonFormatFunctions = new QuanoLix.easySuite.Controllers.CommonFunctions.CommonFormatFunctions();

            bool exists = Exists(id);
            if (!exists)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                string isVariegated = "false";
                bool systemIsVariegated = upgradeDAO_Handler.ConvertStringToBoolean(systemDataRow[FIELD_THREADISVARIEGATED].ToString());
                if (systemIsVariegated) isVariegated = "true";

                string isDeleted = "false";
                bool systemIsDeleted = upgradeDAO_Handler.ConvertStringToBoolean(systemDataRow[FIELD_THREADISDELETED].ToString());
                if (systemIsDeleted)
                {
                    isDeleted = "true";
                    currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.CHANGE).ToString().ToUpper();
                }

                string sqlScript = "";

                // System mode leaves ISDELETED and CHANGECODE as stored; user mode sets them too.
                if (saveSystemThreads)
                {
                    // Here the name and colour only have single quotes doubled, where Create runs
                    // them through FormatStringForSave and ChangeSpecialCharactersForSaving, and
                    // COLORFAMILYID goes in as raw text rather than through ConvertStringToNumber.
                    sqlScript = upgradeDAO_Handler.SQLSCRIPT_UPDATE + TABLE_NAME + " " + upgradeDAO_Handler.SQLSCRIPT_SET 
                        + FIELD_THREADID + " = " + systemDataRow[FIELD_THREADID].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADBRANDID + " = " + systemDataRow[FIELD_THREADBRANDID].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADCOLORFAMILYID + " = " + systemDataRow[FIELD_THREADCOLORFAMILYID].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADNAME + " = '" + systemDataRow[FIELD_THREADNAME].ToString().Replace("'", "''") + "'"
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADCOLOR + " = '" + systemDataRow[FIELD_THREADCOLOR].ToString().Replace("'", "''") + "'"
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_RED + " = " + systemDataRow[FIELD_RED].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_GREEN + " = " + systemDataRow[FIELD_GREEN].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_BLUE + " = " + systemDataRow[FIELD_BLUE].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADISVARIEGATED + " = " + isVariegated
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADSWATCH + " = '" + systemDataRow[FIELD_THREADSWATCH].ToString().Replace("'", "''") + "' "
                        + upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADID + " = " + id + upgradeDAO_Handler.SQLSCRIPT_END;
                }
                else
                {
                    sqlScript = upgradeDAO_Handler.SQLSCRIPT_UPDATE + TABLE_NAME + " " + upgradeDAO_Handler.SQLSCRIPT_SET
                        + FIELD_THREADID + " = " + systemDataRow[FIELD_THREADID].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADBRANDID + " = " + systemDataRow[FIELD_THREADBRANDID].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADCOLORFAMILYID + " = " + systemDataRow[FIELD_THREADCOLORFAMILYID].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADNAME + " = '" + systemDataRow[FIELD_THREADNAME].ToString().Replace("'", "''") + "'"
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADCOLOR + " = '" + systemDataRow[FIELD_THREADCOLOR].ToString().Replace("'", "''") + "'"
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_RED + " = " + systemDataRow[FIELD_RED].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_GREEN + " = " + systemDataRow[FIELD_GREEN].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_BLUE + " = " + systemDataRow[FIELD_BLUE].ToString()
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADISVARIEGATED + " = " + isVariegated
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADSWATCH + " = '" + systemDataRow[FIELD_THREADSWATCH].ToString().Replace("'", "''") + "'"
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_THREADISDELETED + " = " + isDeleted
                        + upgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER + " " + FIELD_CHANGECODE + " = '" + currentChangeCodeText + "' "
                        + upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADID + " = " + id + upgradeDAO_Handler.SQLSCRIPT_END;
                }

                bool success = SaveData(sqlScript);
                if (!success) { saveFailed = true; }
            }

            upgradeDAO_Handler = null;
            commonFormatFunctions = null;

            return userDataTable;
        }

        /// <summary>
        /// Turns a Deleted system row into a flagged write instead of an SQL DELETE: the row is
        /// restored, ISDELETED is set to true, the row is stored through Create or Update, and then
        /// it is marked deleted again.
        /// </summary>
        private DataTable Delete(DataTable userDataTable, DataRow systemDataRow)
        {
            string currentChangeCodeText = Enum.GetName(typeof(easySuiteUpgradeDAO_Handler.ChangeCode), easySuiteUpgradeDAO_Handler.ChangeCode.DELETE).ToString().ToUpper();
            // Reading fields of a Deleted row throws DeletedRowInaccessibleException, so the
            // deletion is undone first; this also drops edits made before the delete, so the
            // original values are what get written.
            systemDataRow.RejectChanges();
            int id = Convert.ToInt32(systemDataRow[FIELD_THREADID].ToString());

            // Only user mode writes this flag to the database; in system mode Create and Update
            // leave ISDELETED out.
            systemDataRow[FIELD_THREADISDELETED] = true;

            bool exists = Exists(id);
            if (!exists)
            {
                userDataTable = Create(userDataTable, systemDataRow, currentChangeCodeText);
            }
            else
            {
                userDataTable = Update(userDataTable, systemDataRow, currentChangeCodeText);
            }
            // Marks the row deleted again; since it has an original version it stays in the table
            // in Deleted state rather than being removed.
            systemDataRow.Delete();

            return userDataTable;
        }

        /// <summary>
        /// Reads the rows with THREADID equal to id through GetUserDataTable whatever
        /// saveSystemThreads says, and returns null when no table or no THREADID column comes back.
        /// </summary>
        public DataRow[] Find( int id )
		{
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();

            string selectScript = getMainSelectScript();
            selectScript += upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADID + " = " + id;
            DataTable userDataTable = upgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);

            DataRow[] userRows = null;
            if (userDataTable != null)
            {
                if (userDataTable.Columns.Contains(FIELD_THREADID))
                {
                    userRows = userDataTable.Select(FIELD_THREADID + " = " + id);
                }
            }

            upgradeDAO_Handler = null;
            userDataTable = null;

			return userRows;
		}

		/// <summary>
		/// True when at least one row of the database written to has this id. This decides
		/// between insert and update.
		/// </summary>
		public bool Exists( int id )
		{
			bool exists = false;

            DataRow[] rows = null;
            // The system branch selects only THREADID from the system table; the user branch
            // reuses Find.
            if (saveSystemThreads)
            {
                easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
                // Select() with no filter returns every fetched row, so any row at all counts as
                // the id existing.
                rows = upgradeDAO_Handler.GetSystemDataTable(upgradeDAO_Handler.SQLSCRIPT_SELECT + FIELD_THREADID + upgradeDAO_Handler.SQLSCRIPT_FROM + TABLE_NAME + upgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_THREADID + " = " + id, TABLE_NAME).Select();
            }
            else
            {
                rows = Find(id);
            }

            if (rows.Length > 0) exists = true;

			return exists;
		}

        /// <summary>
        /// Builds the colour part of a similarity WHERE clause. Each channel may differ by 255
        /// minus 255 × matchingPercentage, and the swatch is either one "R,G,B" triple or several
        /// triples joined by "/".
        /// </summary>
        private string getColorWhereClause( string swatch, decimal matchingPercentage )
        {
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            
            string clause = "";
            // Convert.ToInt32 rounds to the nearest int with halves going to even: 0.9 gives
            // 229.5, rounded to 230, so the range is 25; 1 gives a range of 0 and 0 gives 255.
            int colorRange = 255 - Convert.ToInt32( ( 255 * matchingPercentage ) );

            string multipartColorDelimiter = "/";
            char[] multipartColorDelimiters = multipartColorDelimiter.ToCharArray();
            string colorValueDelimiter = ",";
            char[] colorValueDelimiters = colorValueDelimiter.ToCharArray();

            int red = 0;
            int green = 0;
            int blue = 0;

            // Single triple: a missing or non-numeric channel stays 0, so "200,100" is read as
            // 200,100,0.
            if( swatch.IndexOf( multipartColorDelimiter ) == -1 )
            {
                string[] colorValues = swatch.Split( colorValueDelimiters );
                if( colorValues.Length > 0 )
                {
                    if( upgradeDAO_Handler.IsNumber( colorValues[ 0 ] ) )
                    {
                        red = Convert.ToInt32( colorValues[ 0 ] );
                    }
                }
                if( colorValues.Length > 1 )
                {
                    if( upgradeDAO_Handler.IsNumber( colorValues[ 1 ] ) )
                    {
                        green = Convert.ToInt32( colorValues[ 1 ] );
                    }
                }
                if( colorValues.Length > 2 )
                {
                    if( upgradeDAO_Handler.IsNumber( colorValues[ 2 ] ) )
                    {
                        blue = Convert.ToInt32( colorValues[ 2 ] );
                    }
                }

                // The three channel ranges are joined with OR, so a thread passes this part when any
                // one of its channels is within range; the match score added below filters further.
                clause += getColorWhereClause( FIELD_RED, red, colorRange );
                clause += upgradeDAO_Handler.SQLSCRIPT_OR + getColorWhereClause( FIELD_GREEN, green, colorRange );
                clause += upgradeDAO_Handler.SQLSCRIPT_OR + getColorWhereClause( FIELD_BLUE, blue, colorRange );
            }
            else
            { 
                // it's a multipart color
                string[] multipartColors = swatch.Split( multipartColorDelimiters );
                // Every part of a multipart swatch must hold three numeric values: fewer throws
                // IndexOutOfRangeException and non-numeric text throws FormatException, as there
                // is no IsNumber check in this branch.
                for( int x = 0; x < multipartColors.Length; x++ )
                {
                    string[] colorValues = multipartColors[ x ].Split( colorValueDelimiters );
                    red = Convert.ToInt32( colorValues[ 0 ] );
                    green = Convert.ToInt32( colorValues[ 1 ] );
                    blue = Convert.ToInt32( colorValues[ 2 ] );

                    // Each triple's three ranges are grouped in parentheses and the groups joined
                    // by OR, so a row close to any one part passes, e.g. "200,0,0/0,0,200" yields
                    // two groups.
                    clause += upgradeDAO_Handler.SQLSCRIPT_LEFT_PARENTHESIS;
                    clause += getColorWhereClause( FIELD_RED, red, colorRange );
                    clause += upgradeDAO_Handler.SQLSCRIPT_OR + getColorWhereClause( FIELD_GREEN, green, colorRange );
                    clause += upgradeDAO_Handler.SQLSCRIPT_OR + getColorWhereClause( FIELD_BLUE, blue, colorRange );
                    clause += upgradeDAO_Handler.SQLSCRIPT_RIGHT_PARENTHESIS + upgradeDAO_Handler.SQLSCRIPT_OR;
                }
                // Cuts off the OR left after the last group.
                clause = clause.Substring( 0, clause.Length - upgradeDAO_Handler.SQLSCRIPT_OR.Length );
            }
            // The outer parentheses keep all these ORs together when callers join the clause with
            // AND. After the match score is appended, the percentage text has any comma turned
            // into a point, so a culture that writes 0,9 still puts 0.9 into the SQL.
            clause = upgradeDAO_Handler.SQLSCRIPT_LEFT_PARENTHESIS + clause + upgradeDAO_Handler.SQLSCRIPT_RIGHT_PARENTHESIS;
            // As for the system rows, a user row must also reach the match percentage.
            clause += upgradeDAO_Handler.SQLSCRIPT_AND + new Threads().getExpression(swatch) + upgradeDAO_Handler.SQLSCRIPT_GREATERTHANOREQUALTO + matchingPercentage.ToString().Replace(",", ".");

            upgradeDAO_Handler = null;

            return clause;
        }

        /// <summary>
        /// Returns a range test for one channel, clamped to 0..255: colour 200 with range 25 gives
        /// 175 to 225, colour 240 gives 215 to 255, and colour 10 gives 0 to 35.
        /// </summary>
        private string getColorWhereClause( string fieldName, int color, int range )
        {
            easySuiteUpgradeDAO_Handler upgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
            
            string clause = "";
            int lowRange = color - range;
            if( lowRange < 0 )
            {
                lowRange = 0;
            }
            int highRange = color + range;
            if( highRange > 255 )
            {
                highRange = 255;
            }
            // Produces text like (RED >= 175 AND RED <= 225), with the parentheses and the AND
            // taken from the handler's constants.
            clause = upgradeDAO_Handler.SQLSCRIPT_LEFT_PARENTHESIS + fieldName + " >= " + lowRange + upgradeDAO_Handler.SQLSCRIPT_AND + fieldName + " <= " + highRange + upgradeDAO_Handler.SQLSCRIPT_RIGHT_PARENTHESIS;

            upgradeDAO_Handler = null;

            return clause;
        }
    }
}
