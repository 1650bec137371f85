/*
 * Reads, filters and edits thread colour records by building SQL text over the THREAD table joined
 * to BRAND, MANUFACTURER and CATEGORYITEM, running it through easySuiteUpgradeDAO_Handler and
 * handing each result to UserThreads, whose returned table becomes the result. Every loader stores
 * its result in currentDataTable. Find, Add, Change, Remove and Save then work on that shared
 * table, loading it first when it is null. Colour-matching loaders combine a per-channel range
 * prefilter from getColorWhereClause with a similarity score from getExpression, which sets the
 * threshold, the PERCENTAGEMATCH column and the sort order. The Swatch field must be set before
 * getMainSelectScript runs, because the select list embeds its score.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
	/// <summary>
	/// Instances keep state between calls: currentDataTable and Swatch carry over, so after a
	/// second load on the same instance, Find, Add, Change, Remove and Save act on that most recent
	/// table.
	/// </summary>
	public class Threads
	{
        /// <summary>
        /// Table left by the last loader or by any overload that takes a DataTable argument.
        /// SetForeignKeys, Find, Add, Change, Remove and Save all read or write this field rather
        /// than taking a table parameter.
        /// </summary>
        public DataTable currentDataTable;
        /// <summary>
        /// These names are spliced directly into SQL text and DataTable filters, and the aliases
        /// become column names of the returned tables, so they must match the database schema
        /// exactly.
        /// </summary>
        public readonly string TABLE_NAME = "THREAD";
        public readonly string PLURAL_TABLE_NAME = "THREADS";
        public readonly string BRAND_TABLE_NAME = "BRAND";
        public readonly string MANUFACTURER_TABLE_NAME = "MANUFACTURER";
        public readonly string COLORFAMILY_TABLE_NAME = "CATEGORYITEM";
        public readonly string FIELD_THREADID = "THREADID";
        public readonly string FIELD_THREADBRANDMANUFACTURERID = "BRANDMANUFACTURERID";
        public readonly string FIELD_MANUFACTURERNAME = "MANUFACTURERNAME";
        public readonly string FIELD_THREADBRANDID = "THREADBRANDID";
        public readonly string FIELD_BRANDNAME = "BRANDDISPLAYNAME";
        public readonly string FIELD_THREADCOLORFAMILYID = "COLORFAMILYID";
        public readonly string FIELD_COLORFAMILYNAME = "COLORFAMILYDISPLAYNAME";
        public readonly string FIELD_THREADNAME = "THREADNAME";
        public readonly string FIELD_THREADCOLOR = "THREADCOLOR";
        public readonly string FIELD_RED = "RED";
        public readonly string FIELD_GREEN = "GREEN";
        public readonly string FIELD_BLUE = "BLUE";
        public readonly string FIELD_THREADISVARIEGATED = "ISVARIEGATED";
        public readonly string FIELD_THREADSWATCH = "THREADSWATCH";
        public readonly string FIELD_THREADISDELETED = "ISDELETED";
        public readonly string FIELD_ISININVENTORY = "ISININVENTORY";
        public readonly string FIELD_INVENTORYAMOUNT = "INVENTORYAMOUNT";
        public readonly string FIELD_INVENTORYLOCATION = "INVENTORYLOCATION";
        public readonly string FIELD_INVENTORYNOTES = "INVENTORYNOTES";
        public readonly string FIELD_INVENTORYTHREADINVENTORYID = "INVENTORYTHREADINVENTORYID";
        public readonly string FIELD_THREADPERCENTAGEMATCH = "PERCENTAGEMATCH";
        public readonly string FIELD_MANUFACTURERID = "MANUFACTURERID";
        public readonly string FIELD_BRANDID = "BRANDID";
        public readonly string FIELD_CATEGORYITEMID = "CATEGORYITEMID";
        public readonly string FIELD_CATEGORYITEMNAME = "CATEGORYITEMNAME";
        /// <summary>
        /// Only used when Save constructs UserThreads.
        /// </summary>
        public bool saveSystemThreads = false;

        /// <summary>
        /// Swatch last given to a matching loader. getMainSelectScript reads it to build the
        /// PERCENTAGEMATCH column, so even a plain Load() scores rows against the last swatch set,
        /// or against 0,0,0 if none was set.
        /// </summary>
        private string Swatch = "0,0,0";

        public Threads()
        {
        }

        /// <summary>
        /// Loads every thread with no WHERE clause, passes the result through UserThreads.Load,
        /// names the returned table THREAD, stores it and fills foreign values.
        /// </summary>
        public DataTable Load()
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();

            DataTable systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable);

            // TableName is set on the table UserThreads.Load returned, which is not necessarily
            // the table the query produced.
            systemDataTable.TableName = TABLE_NAME;
            currentDataTable = systemDataTable;

            // SetForeignKeys reads currentDataTable, so it has to run after the assignment above.
            SetForeignKeys();

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Shortcut for Load(id, true).
        /// </summary>
        public DataTable Load(int id)
        {
            DataTable systemDataTable = Load(id, true);
            return systemDataTable;
        }

        public DataTable Load(int id, bool addForeignValues)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();
            // The WHERE text goes straight after the FROM/JOIN text that getMainSelectScript ends
            // with. The id is an int, so only a number enters the script.
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + " = " + id;

            DataTable systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable, id);

            systemDataTable.TableName = TABLE_NAME;
            currentDataTable = systemDataTable;

            // With addForeignValues false, the brand, colour family and inventory columns keep the
            // values the query produced. For inventory these are the placeholders from the select
            // list.
            if (addForeignValues)
            {
                SetForeignKeys();
            }

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Selects threads whose THREADNAME equals name after
        /// CommonFormatFunctions.FormatStringForSave has formatted it. The formatted value is
        /// placed inside single quotes in the SQL.
        /// </summary>
        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

            string sqlScript = getMainSelectScript();
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'";

            DataTable systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable, name);

            systemDataTable.TableName = TABLE_NAME;
            currentDataTable = systemDataTable;

            SetForeignKeys();

            threads = null;
            systemDAOController = null;
            commonFormatFunctions = null;

            return systemDataTable;
        }

        /// <summary>
        /// Restricts threads to the brands returned by Brands.Load(isIncluded). When that list is
        /// empty, no WHERE clause is added, so every thread is returned rather than none.
        /// </summary>
        public DataTable Load(bool isIncluded)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            string brandIDList = getIncludedBrandIDList(isIncluded);

            string sqlScript = getMainSelectScript();
            if (brandIDList != "")
            {
                sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADBRANDID + " IN (" + brandIDList + ")";
            }

            DataTable systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

            UserThreads threads = new UserThreads();
            // The brand list goes to UserThreads.Load as well, even when it is empty.
            systemDataTable = threads.Load(systemDataTable, isIncluded, brandIDList);

            systemDataTable.TableName = TABLE_NAME;
            currentDataTable = systemDataTable;

            SetForeignKeys();

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Shortcut for the next overload with addForeignValues true.
        /// </summary>
        public DataTable Load(int threadID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID)
        {
            DataTable systemDataTable = Load(threadID, swatch, matchingPercentage, colorFamilyID, includeVariegated, notThreadID, true);
            return systemDataTable;
        }

        /// <summary>
        /// Finds threads similar to swatch among the included brands. These filters are all ANDed:
        /// not notThreadID; brand in the included list; at least one channel inside the range
        /// window; score at least matchingPercentage. Colour family, non-variegated and one exact
        /// threadID are added as optional filters. Results are sorted best match first.
        /// </summary>
        public DataTable Load(int threadID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID, bool addForeignValues)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            // Accepts a fraction or a percentage: 85 becomes 0.85, while 0.85 and 1 pass through
            // unchanged. A value such as 150 becomes 1.5, which is above the highest possible
            // score of 1.
            if (matchingPercentage > 1)
            {
                matchingPercentage = matchingPercentage / 100;
            }

            string allowedBrands = getIncludedBrandIDList(true);
            // With no brand included, "0" keeps the IN () lists valid and matches no thread.
            if (allowedBrands == "") { allowedBrands = "0"; }


            string colorWhereClause = getColorWhereClause(swatch, matchingPercentage);
            // Assigning Swatch after getMainSelectScript would score the PERCENTAGEMATCH column
            // against the previous swatch, while WHERE and ORDER BY used the new one.
            Swatch = swatch;
            string matchingExpression = getExpression(swatch);

            string sqlScript = getMainSelectScript();
            // notThreadID always leaves out one id. Passing 0 excludes only a thread whose id is
            // 0.
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + systemDAOController.SQLSCRIPT_ISNOTEQUALTO + notThreadID;

            sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADBRANDID + " IN (" + allowedBrands + ")";

            sqlScript += systemDAOController.SQLSCRIPT_AND + colorWhereClause;
            sqlScript += systemDAOController.SQLSCRIPT_AND + matchingExpression;
            // decimal.ToString follows the current culture, so under a comma-decimal culture 0,85
            // is rewritten to 0.85 before it enters the SQL.
            sqlScript += systemDAOController.SQLSCRIPT_GREATERTHANOREQUALTO + matchingPercentage.ToString().Replace(",", ".");

            if (colorFamilyID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + systemDAOController.SQLSCRIPT_EQUALS + colorFamilyID;
            }

            if (!includeVariegated)
            {
                // The literal false is compared with ISVARIEGATED, the same literal the select
                // list uses for its boolean placeholder columns.
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + systemDAOController.SQLSCRIPT_EQUALS + "false";
            }

            if (threadID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADID + systemDAOController.SQLSCRIPT_EQUALS + threadID;
            }

            // Ordering repeats the whole score expression instead of the PERCENTAGEMATCH alias.
            // The highest score comes first.
            sqlScript += " ORDER BY " + matchingExpression + " DESC";

            // getDataTable has already filled foreign values on the raw result, so
            // addForeignValues false here only skips the second pass over the UserThreads result.
            DataTable systemDataTable = getDataTable(sqlScript);

            UserThreads threads = new UserThreads();
            // allowedBrands is passed as actually used, including the 0 substitute for an empty
            // list.
            systemDataTable = threads.Load(systemDataTable, threadID, allowedBrands, swatch, matchingPercentage, colorFamilyID, includeVariegated);

            currentDataTable = systemDataTable;

            if (addForeignValues)
            {
                SetForeignKeys();
            }

            threads = null;
            systemDAOController = null;


            return systemDataTable;
        }

        public DataTable Load(int threadID, int brandID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID)
        {
            DataTable systemDataTable = Load(threadID, brandID, swatch, matchingPercentage, colorFamilyID, includeVariegated, notThreadID, true);
            return systemDataTable;
        }

        /// <summary>
        /// Works like the included-brands matcher, except brands are not limited to included ones.
        /// A brandID of 0 allows every brand, and any other value requires THREADBRANDID = brandID.
        /// </summary>
        public DataTable Load(int threadID, int brandID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID, bool addForeignValues)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            if (matchingPercentage > 1)
            {
                matchingPercentage = matchingPercentage / 100;
            }

            string colorWhereClause = getColorWhereClause(swatch, matchingPercentage);
            Swatch = swatch;
            string matchingExpression = getExpression(swatch);

            string sqlScript = getMainSelectScript();
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + systemDAOController.SQLSCRIPT_ISNOTEQUALTO + notThreadID;

            sqlScript += systemDAOController.SQLSCRIPT_AND + colorWhereClause;
            sqlScript += systemDAOController.SQLSCRIPT_AND + matchingExpression;
            sqlScript += systemDAOController.SQLSCRIPT_GREATERTHANOREQUALTO + matchingPercentage.ToString().Replace(",", ".");

            //should we be creating colorsets for matching threads.  The brand must match, for the thread to be a good match.
            if (brandID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADBRANDID + systemDAOController.SQLSCRIPT_EQUALS + brandID;
            }

            if (colorFamilyID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + systemDAOController.SQLSCRIPT_EQUALS + colorFamilyID;
            }

            if (!includeVariegated)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + systemDAOController.SQLSCRIPT_EQUALS + "false";
            }

            if (threadID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADID + systemDAOController.SQLSCRIPT_EQUALS + threadID;
            }

            sqlScript += " ORDER BY " + matchingExpression + " DESC";

            DataTable systemDataTable = getDataTable(sqlScript);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable, threadID, brandID, swatch, matchingPercentage, colorFamilyID, includeVariegated);

            currentDataTable = systemDataTable;

            if (addForeignValues)
            {
                SetForeignKeys();
            }

            threads = null;
            systemDAOController = null;


            return systemDataTable;
        }

        public DataTable Load(int threadID, int brandID, int brandTypeID, int brandWeightID, int brandSpoolID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID)
        {
            DataTable systemDataTable = Load(threadID, brandID, brandTypeID, brandWeightID, brandSpoolID, swatch, matchingPercentage, colorFamilyID, includeVariegated, notThreadID, true);
            return systemDataTable;
        }

        /// <summary>
        /// The brand restriction comes from getBrandWhereClause. A nonzero brandID selects that
        /// brand; otherwise the included brands matching brandTypeID, brandWeightID and
        /// brandSpoolID are used. Those three ids reach only Brands.Load and are not passed to
        /// UserThreads.Load.
        /// </summary>
        public DataTable Load(int threadID, int brandID, int brandTypeID, int brandWeightID, int brandSpoolID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID, bool addForeignValues)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            if (matchingPercentage > 1)
            {
                matchingPercentage = matchingPercentage / 100;
            }

            string brandWhereClause = getBrandWhereClause(brandID, brandTypeID, brandWeightID, brandSpoolID);
            string colorWhereClause = getColorWhereClause(swatch, matchingPercentage);
            Swatch = swatch;
            string matchingExpression = getExpression(swatch);

            string sqlScript = getMainSelectScript();
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + systemDAOController.SQLSCRIPT_ISNOTEQUALTO + notThreadID;

            sqlScript += systemDAOController.SQLSCRIPT_AND + brandWhereClause;

            sqlScript += systemDAOController.SQLSCRIPT_AND + colorWhereClause;
            sqlScript += systemDAOController.SQLSCRIPT_AND + matchingExpression;
            sqlScript += systemDAOController.SQLSCRIPT_GREATERTHANOREQUALTO + matchingPercentage.ToString().Replace(",", ".");

            if (colorFamilyID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + systemDAOController.SQLSCRIPT_EQUALS + colorFamilyID;
            }

            if (!includeVariegated)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + systemDAOController.SQLSCRIPT_EQUALS + "false";
            }

            if (threadID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADID + systemDAOController.SQLSCRIPT_EQUALS + threadID;
            }

            sqlScript += " ORDER BY " + matchingExpression + " DESC";

            DataTable systemDataTable = getDataTable(sqlScript);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable, threadID, brandID, swatch, matchingPercentage, colorFamilyID, includeVariegated);

            currentDataTable = systemDataTable;

            if (addForeignValues)
            {
                SetForeignKeys();
            }

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Included-brands matcher with an inventory filter. When isInInventory is true, the result
        /// gets a foreign-value pass and is then cut down by getOnlyInventoryRows. That step keeps
        /// rows marked as in inventory, optionally limited to the ids in inventoryChartIDs. When
        /// isInInventory is false, only the pass inside getDataTable runs.
        /// </summary>
        public DataTable Load(int threadID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID, bool isInInventory, string inventoryChartIDs)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            if (matchingPercentage > 1)
            {
                matchingPercentage = matchingPercentage / 100;
            }
            string allowedBrands = getIncludedBrandIDList(true);
            // With no brand included, "0" keeps the IN () lists valid and matches no thread.
            if (allowedBrands == "") { allowedBrands = "0"; }

            string colorWhereClause = getColorWhereClause(swatch, matchingPercentage);
            Swatch = swatch;
            string matchingExpression = getExpression(swatch);

            string sqlScript = getMainSelectScript();
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + systemDAOController.SQLSCRIPT_ISNOTEQUALTO + notThreadID;

            sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADBRANDID + " IN (" + allowedBrands + ")";

            sqlScript += systemDAOController.SQLSCRIPT_AND + colorWhereClause;
            sqlScript += systemDAOController.SQLSCRIPT_AND + matchingExpression;
            sqlScript += systemDAOController.SQLSCRIPT_GREATERTHANOREQUALTO + matchingPercentage.ToString().Replace(",", ".");

            if (colorFamilyID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + systemDAOController.SQLSCRIPT_EQUALS + colorFamilyID;
            }

            if (!includeVariegated)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + systemDAOController.SQLSCRIPT_EQUALS + "false";
            }

            if (threadID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADID + systemDAOController.SQLSCRIPT_EQUALS + threadID;
            }

            sqlScript += " ORDER BY " + matchingExpression + " DESC";

            DataTable systemDataTable = getDataTable(sqlScript);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable, threadID, allowedBrands, swatch, matchingPercentage, colorFamilyID, includeVariegated);

            currentDataTable = systemDataTable;

            // The foreign-value pass must come before getOnlyInventoryRows, whose filter reads
            // ISININVENTORY and INVENTORYTHREADINVENTORYID. The select list sets those to false
            // and 0 on every row, and SetForeignKeys hands them to SetForeignKeys_Inventory.
            if (isInInventory)
            {
                SetForeignKeys();
            }

            if (isInInventory)
            {
                // The table returned here is a new one whose columns are all string-typed.
                // Find(int) therefore converts THREADID inside its filter.
                systemDataTable = getOnlyInventoryRows(currentDataTable, inventoryChartIDs);
            }

            // Reassigned so that later Find, Change or Save calls see the filtered copy rather
            // than the full match list.
            currentDataTable = systemDataTable;

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Adds a row cap to the previous overload. With limitMatches true, TOP numberOfRows
        /// applies after ORDER BY, so the rows kept are the highest scores.
        /// </summary>
        public DataTable Load(int threadID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID, bool isInInventory, string inventoryChartIDs, int numberOfRows, bool limitMatches)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            if (matchingPercentage > 1)
            {
                matchingPercentage = matchingPercentage / 100;
            }
            string allowedBrands = getIncludedBrandIDList(true);
            // With no brand included, "0" keeps the IN () lists valid and matches no thread.
            if (allowedBrands == "") { allowedBrands = "0"; }

            string colorWhereClause = getColorWhereClause(swatch, matchingPercentage);
            Swatch = swatch;
            string matchingExpression = getExpression(swatch);

            string sqlScript = getMainSelectScript();
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + systemDAOController.SQLSCRIPT_ISNOTEQUALTO + notThreadID;

            sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADBRANDID + " IN (" + allowedBrands + ")";

            sqlScript += systemDAOController.SQLSCRIPT_AND + colorWhereClause;
            sqlScript += systemDAOController.SQLSCRIPT_AND + matchingExpression;
            sqlScript += systemDAOController.SQLSCRIPT_GREATERTHANOREQUALTO + matchingPercentage.ToString().Replace(",", ".");

            //limit matches
            if (limitMatches)
            {
                // Conditions appended after this point still land in the WHERE clause, because TOP
                // only changes the start of the select list.
                sqlScript = sqlScript.Replace("SELECT ", "SELECT TOP " + numberOfRows + " ");
            }

            if (colorFamilyID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + systemDAOController.SQLSCRIPT_EQUALS + colorFamilyID;
            }

            if (!includeVariegated)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + systemDAOController.SQLSCRIPT_EQUALS + "false";
            }

            if (threadID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADID + systemDAOController.SQLSCRIPT_EQUALS + threadID;
            }

            sqlScript += " ORDER BY " + matchingExpression + " DESC";

            DataTable systemDataTable = getDataTable(sqlScript);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable, threadID, allowedBrands, swatch, matchingPercentage, colorFamilyID, includeVariegated);

            currentDataTable = systemDataTable;

            if (isInInventory)
            {
                SetForeignKeys();
            }

            if (isInInventory)
            {
                systemDataTable = getOnlyInventoryRows(currentDataTable, inventoryChartIDs);
            }

            currentDataTable = systemDataTable;

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Single-brand matcher with an inventory filter. THREADBRANDID must equal brandID even
        /// when brandID is 0, whereas the brandID overloads without inventory treat 0 as any brand.
        /// </summary>
        public DataTable Load(int threadID, int brandID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID, bool isInInventory, string inventoryChartIDs)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            if (matchingPercentage > 1)
            {
                matchingPercentage = matchingPercentage / 100;
            }
            string colorWhereClause = getColorWhereClause(swatch, matchingPercentage);
            Swatch = swatch;
            string matchingExpression = getExpression(swatch);

            string sqlScript = getMainSelectScript();
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + systemDAOController.SQLSCRIPT_ISNOTEQUALTO + notThreadID;
            sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADBRANDID + systemDAOController.SQLSCRIPT_EQUALS + brandID;

            sqlScript += systemDAOController.SQLSCRIPT_AND + colorWhereClause;
            sqlScript += systemDAOController.SQLSCRIPT_AND + matchingExpression;
            sqlScript += systemDAOController.SQLSCRIPT_GREATERTHANOREQUALTO + matchingPercentage.ToString().Replace(",", ".");

            if (colorFamilyID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + systemDAOController.SQLSCRIPT_EQUALS + colorFamilyID;
            }

            if (!includeVariegated)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + systemDAOController.SQLSCRIPT_EQUALS + "false";
            }

            if (threadID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADID + systemDAOController.SQLSCRIPT_EQUALS + threadID;
            }

            sqlScript += " ORDER BY " + matchingExpression + " DESC";

            DataTable systemDataTable = getDataTable(sqlScript);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable, threadID, brandID, swatch, matchingPercentage, colorFamilyID, includeVariegated);

            currentDataTable = systemDataTable;

            if (isInInventory)
            {
                SetForeignKeys();
            }

            if (isInInventory)
            {
                systemDataTable = getOnlyInventoryRows(currentDataTable, inventoryChartIDs);
            }

            currentDataTable = systemDataTable;

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Same as the overload above, plus the TOP cap that limitMatches and numberOfRows control.
        /// </summary>
        public DataTable Load(int threadID, int brandID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID, bool isInInventory, string inventoryChartIDs, int numberOfRows, bool limitMatches)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            if (matchingPercentage > 1)
            {
                matchingPercentage = matchingPercentage / 100;
            }
            string colorWhereClause = getColorWhereClause(swatch, matchingPercentage);
            Swatch = swatch;
            string matchingExpression = getExpression(swatch);

            string sqlScript = getMainSelectScript();
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + systemDAOController.SQLSCRIPT_ISNOTEQUALTO + notThreadID;
            sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADBRANDID + systemDAOController.SQLSCRIPT_EQUALS + brandID;

            sqlScript += systemDAOController.SQLSCRIPT_AND + colorWhereClause;
            sqlScript += systemDAOController.SQLSCRIPT_AND + matchingExpression;
            sqlScript += systemDAOController.SQLSCRIPT_GREATERTHANOREQUALTO + matchingPercentage.ToString().Replace(",", ".");

            //limit matches
            if (limitMatches)
            {
                sqlScript = sqlScript.Replace("SELECT ", "SELECT TOP " + numberOfRows + " ");
            }

            if (colorFamilyID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + systemDAOController.SQLSCRIPT_EQUALS + colorFamilyID;
            }

            if (!includeVariegated)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + systemDAOController.SQLSCRIPT_EQUALS + "false";
            }

            if (threadID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADID + systemDAOController.SQLSCRIPT_EQUALS + threadID;
            }

            sqlScript += " ORDER BY " + matchingExpression + " DESC";

            DataTable systemDataTable = getDataTable(sqlScript);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable, threadID, brandID, swatch, matchingPercentage, colorFamilyID, includeVariegated);

            currentDataTable = systemDataTable;

            if (isInInventory)
            {
                SetForeignKeys();
            }

            if (isInInventory)
            {
                systemDataTable = getOnlyInventoryRows(currentDataTable, inventoryChartIDs);
            }

            currentDataTable = systemDataTable;

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Most general matcher. Unlike the other matchers, any positive matchingPercentage is
        /// divided by 100, so 85 becomes 0.85 but 0.85 becomes 0.0085; this overload expects
        /// whole-number percentages. setInventoryForeignValues controls the extra foreign-value
        /// pass independently of isInInventory.
        /// </summary>
        public DataTable Load(int threadID, int brandID, int brandTypeID, int brandWeightID, int brandSpoolID, string swatch, decimal matchingPercentage, int colorFamilyID, bool includeVariegated, int notThreadID, bool isInInventory, string inventoryChartIDs, int numberOfRows, bool limitMatches, bool setInventoryForeignValues)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            if (matchingPercentage > 0)
            {
                matchingPercentage = matchingPercentage / 100;
            }
            string brandWhereClause = getBrandWhereClause(brandID, brandTypeID, brandWeightID, brandSpoolID);
            string colorWhereClause = getColorWhereClause(swatch, matchingPercentage);
            Swatch = swatch;

            string sqlScript = getMainSelectScript();

            // Puts an empty MATCHINGTHREADID column at the front of the select list. Among the
            // loaders here, only this overload adds that column.
            sqlScript = sqlScript.Replace(systemDAOController.SQLSCRIPT_SELECT, systemDAOController.SQLSCRIPT_SELECT + " '' AS MATCHINGTHREADID, ");

            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + systemDAOController.SQLSCRIPT_ISNOTEQUALTO + notThreadID;

            // The guard keeps a dangling AND out of the script if the brand clause is empty.
            if (brandWhereClause != "")
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + brandWhereClause;
            }

            sqlScript += systemDAOController.SQLSCRIPT_AND + colorWhereClause;
            // getExpression receives the same swatch already stored in Swatch. The WHERE threshold
            // and the ORDER BY therefore match the PERCENTAGEMATCH column.
            string matchingExpression = getExpression(swatch);
            sqlScript += systemDAOController.SQLSCRIPT_AND + matchingExpression;
            sqlScript += systemDAOController.SQLSCRIPT_GREATERTHANOREQUALTO + matchingPercentage.ToString().Replace(",", ".");

            //limit matches
            if (limitMatches)
            {
                sqlScript = sqlScript.Replace("SELECT ", "SELECT TOP " + numberOfRows + " ");
            }

            if (colorFamilyID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADCOLORFAMILYID + systemDAOController.SQLSCRIPT_EQUALS + colorFamilyID;
            }

            if (!includeVariegated)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADISVARIEGATED + systemDAOController.SQLSCRIPT_EQUALS + "false";
            }

            if (threadID != 0)
            {
                sqlScript += systemDAOController.SQLSCRIPT_AND + FIELD_THREADID + systemDAOController.SQLSCRIPT_EQUALS + threadID;
            }

            sqlScript += " ORDER BY " + matchingExpression + " DESC";

            DataTable systemDataTable = getDataTable(sqlScript);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable, threadID, brandID, swatch, matchingPercentage, colorFamilyID, includeVariegated);

            currentDataTable = systemDataTable;

            // With isInInventory true but setInventoryForeignValues false, getOnlyInventoryRows
            // filters on whatever inventory values the UserThreads result already carries.
            if (setInventoryForeignValues)
            {
                SetForeignKeys();
            }

            if (isInInventory)
            {
                systemDataTable = getOnlyInventoryRows(currentDataTable, inventoryChartIDs);
            }

            currentDataTable = systemDataTable;

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Loads every thread of one brand with full foreign values. Add uses it to seed
        /// currentDataTable when nothing is loaded.
        /// </summary>
        public DataTable LoadByBrand(int brandid)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADBRANDID + " = " + brandid;

            DataTable systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.LoadByBrand(systemDataTable, brandid);

            systemDataTable.TableName = TABLE_NAME;
            currentDataTable = systemDataTable;

            SetForeignKeys();

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Either flag triggers the same full SetForeignKeys pass; the flags are not told apart.
        /// TableName is not reset here.
        /// </summary>
        public DataTable LoadByBrand(int brandid, bool setThreadForeignValues, bool setInventoryForeignValues)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();
            sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADBRANDID + " = " + brandid;

            DataTable systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.LoadByBrand(systemDataTable, brandid);

            currentDataTable = systemDataTable;

            if (setThreadForeignValues || setInventoryForeignValues)
            {
                SetForeignKeys();
            }

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        public DataTable LoadByBrands(string brandIDList)
        {
            DataTable systemDataTable = LoadByBrands(brandIDList, true);
            return systemDataTable;
        }

        /// <summary>
        /// When brandIDList is empty, returns null without querying and leaves currentDataTable
        /// unchanged, so callers must check for null.
        /// </summary>
        public DataTable LoadByBrands(string brandIDList, bool addForeignValues)
        {
            DataTable systemDataTable = null;
            if (brandIDList != "")
            {
                easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

                string sqlScript = getMainSelectScript();
                // sanitizeIDList filters the list used in the SQL, for example 3,7;x becomes 3,7.
                // The unfiltered string is what UserThreads.LoadByBrands receives.
                sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADBRANDID + " IN (" + sanitizeIDList(brandIDList) + ")";

                systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

                UserThreads threads = new UserThreads();
                systemDataTable = threads.LoadByBrands(systemDataTable, brandIDList);

                systemDataTable.TableName = TABLE_NAME;
                currentDataTable = systemDataTable;

                if (addForeignValues)
                {
                    SetForeignKeys();
                }

                threads = null;
                systemDAOController = null;
            }
            return systemDataTable;
        }

        /// <summary>
        /// The LoadByList overloads all end in the four-argument version. numberOfRows defaults to
        /// 0, meaning no row cap, and addForeignValues defaults to true.
        /// </summary>
        public DataTable LoadByList(string threadIDList)
        {
            DataTable systemDataTable = LoadByList(threadIDList, true);
            return systemDataTable;
        }

        public DataTable LoadByList(string threadIDList, bool addForeignValues)
        {
            DataTable systemDataTable = LoadByList(threadIDList, 0, addForeignValues);
            return systemDataTable;
        }

        public DataTable LoadByList(string threadIDList, int numberOfRows)
        {
            DataTable systemDataTable = LoadByList(threadIDList, numberOfRows, true);
            return systemDataTable;
        }

        /// <summary>
        /// Returns null for an empty list without touching currentDataTable.
        /// </summary>
        public DataTable LoadByList(string threadIDList, int numberOfRows, bool addForeignValues)
        {
            DataTable systemDataTable = null;
            if (threadIDList != "")
            {
                easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

                string sqlScript = getMainSelectScript();
                sqlScript += systemDAOController.SQLSCRIPT_WHERE + FIELD_THREADID + " IN (" + sanitizeIDList(threadIDList) + ")";

                // With numberOfRows above 0, TOP caps the query. No ORDER BY is added, so the
                // database decides which rows are kept.
                if (numberOfRows > 0)
                {
                    sqlScript = sqlScript.Replace("SELECT ", "SELECT TOP " + numberOfRows + " ");
                }

                systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

                UserThreads threads = new UserThreads();
                systemDataTable = threads.LoadByList(systemDataTable, threadIDList, numberOfRows);

                systemDataTable.TableName = TABLE_NAME;
                currentDataTable = systemDataTable;

                if (addForeignValues)
                {
                    SetForeignKeys();
                }

                threads = null;
                systemDAOController = null;
            }
            return systemDataTable;
        }

        /// <summary>
        /// Same query and UserThreads step as Load(), but without SetForeignKeys, so the brand,
        /// colour family and inventory columns keep the query's values.
        /// </summary>
        public DataTable LoadWithoutForeignValues()
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            string sqlScript = getMainSelectScript();

            DataTable systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

            UserThreads threads = new UserThreads();
            systemDataTable = threads.Load(systemDataTable);

            systemDataTable.TableName = TABLE_NAME;
            currentDataTable = systemDataTable;

            threads = null;
            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Stores the raw query result as currentDataTable before filling foreign values, because
        /// SetForeignKeys acts only on that field. The matching loaders later replace
        /// currentDataTable with the UserThreads result.
        /// </summary>
        private DataTable getDataTable(string sqlScript)
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();
            DataTable systemDataTable = systemDAOController.GetSystemDataTable(sqlScript, TABLE_NAME);

            systemDataTable.TableName = TABLE_NAME;
            currentDataTable = systemDataTable;

            SetForeignKeys();

            systemDAOController = null;

            return systemDataTable;
        }

        /// <summary>
        /// Builds SELECT ... FROM with the three joins but no WHERE. Callers append WHERE, AND and
        /// ORDER BY text to its end, so the script must end right after the last join.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            string fieldsToReturn = FIELD_THREADID;
            // Columns from joined tables are table-qualified and then aliased back to plain names.
            // Results therefore expose BRANDMANUFACTURERID, MANUFACTURERNAME, BRANDDISPLAYNAME and
            // COLORFAMILYDISPLAYNAME as simple column names.
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + BRAND_TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_THREADBRANDMANUFACTURERID + systemDAOController.SQLSCRIPT_AS + FIELD_THREADBRANDMANUFACTURERID;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + MANUFACTURER_TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_MANUFACTURERNAME + systemDAOController.SQLSCRIPT_AS + FIELD_MANUFACTURERNAME;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADBRANDID;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + BRAND_TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_BRANDNAME + systemDAOController.SQLSCRIPT_AS + FIELD_BRANDNAME;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADCOLORFAMILYID;
            // The colour family name is the CATEGORYITEMNAME of the joined category item, aliased
            // to COLORFAMILYDISPLAYNAME.
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + COLORFAMILY_TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_CATEGORYITEMNAME + systemDAOController.SQLSCRIPT_AS + FIELD_COLORFAMILYNAME;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADNAME;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADCOLOR;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + FIELD_RED;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + FIELD_GREEN;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + FIELD_BLUE;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADISVARIEGATED;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + FIELD_THREADSWATCH;
            // The query fills the inventory columns with placeholders: false, 0 and empty strings
            // on every row. They get real values only when SetForeignKeys passes them to
            // SetForeignKeys_Inventory.
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + "false" + systemDAOController.SQLSCRIPT_AS + FIELD_ISININVENTORY;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + 0 + systemDAOController.SQLSCRIPT_AS + FIELD_INVENTORYTHREADINVENTORYID;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + "''" + systemDAOController.SQLSCRIPT_AS + FIELD_INVENTORYAMOUNT;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + "''" + systemDAOController.SQLSCRIPT_AS + FIELD_INVENTORYLOCATION;
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + "''" + systemDAOController.SQLSCRIPT_AS + FIELD_INVENTORYNOTES;
            // The query always returns ISDELETED as false. Remove sets it to true only in the
            // in-memory table.
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + "false" + systemDAOController.SQLSCRIPT_AS + FIELD_THREADISDELETED;
            // The score column uses the Swatch field, not a parameter. It therefore reflects the
            // last swatch any matching loader set, or 0,0,0 by default.
            fieldsToReturn += systemDAOController.SQLSCRIPT_FIELDDELIMITER + getExpression(Swatch) + systemDAOController.SQLSCRIPT_AS + FIELD_THREADPERCENTAGEMATCH + " ";
            string sqlScript = systemDAOController.SQLSCRIPT_SELECT + fieldsToReturn;

            // Each join gets its own parenthesis level. The three opening parentheses here are
            // closed one at a time by the "))" after each ON condition, whose first ")" closes the
            // condition itself.
            sqlScript += systemDAOController.SQLSCRIPT_FROM + "(((" + TABLE_NAME + " ";
            sqlScript += systemDAOController.SQLSCRIPT_INNERJOIN + BRAND_TABLE_NAME + systemDAOController.SQLSCRIPT_ON + "(" + TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_THREADBRANDID;
            sqlScript += systemDAOController.SQLSCRIPT_EQUALS + BRAND_TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_BRANDID + ")) ";
            sqlScript += systemDAOController.SQLSCRIPT_INNERJOIN + MANUFACTURER_TABLE_NAME + systemDAOController.SQLSCRIPT_ON + "(" + BRAND_TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_THREADBRANDMANUFACTURERID;
            sqlScript += systemDAOController.SQLSCRIPT_EQUALS + MANUFACTURER_TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_MANUFACTURERID + ")) ";
            sqlScript += systemDAOController.SQLSCRIPT_INNERJOIN + COLORFAMILY_TABLE_NAME + systemDAOController.SQLSCRIPT_ON + "(" + TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_THREADCOLORFAMILYID;
            sqlScript += systemDAOController.SQLSCRIPT_EQUALS + COLORFAMILY_TABLE_NAME + systemDAOController.SQLSCRIPT_TABLEDELIMITER + FIELD_CATEGORYITEMID + ")) ";


            systemDAOController = null;

            return sqlScript;
        }

        /// <summary>
        /// Fills the brand name, colour family name and inventory columns of currentDataTable
        /// through easySuiteUpgradeDAO_Handler. currentDataTable must already be set, so a loader
        /// or a DataTable overload has to run first.
        /// </summary>
        public void SetForeignKeys()
        {
            easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

            systemDAOController.SetForeignKeys_Brand(currentDataTable, FIELD_THREADBRANDID, FIELD_BRANDNAME);
            systemDAOController.SetForeignKeys_ColorFamily(currentDataTable, FIELD_THREADCOLORFAMILYID, FIELD_COLORFAMILYNAME);
            systemDAOController.SetForeignKeys_Inventory(currentDataTable, FIELD_THREADID, FIELD_ISININVENTORY, FIELD_INVENTORYAMOUNT, FIELD_INVENTORYLOCATION, FIELD_INVENTORYNOTES, FIELD_INVENTORYTHREADINVENTORYID);

            systemDAOController = null;
        }

        /// <summary>
        /// Hands currentDataTable to a UserThreads built with saveSystemThreads and returns
        /// whatever its Save reports.
        /// </summary>
        public bool Save()
        {
            bool insert = false;

            UserThreads threads = new UserThreads(saveSystemThreads);
            insert = threads.Save(currentDataTable);

            return insert;
        }

        /// <summary>
        /// The given table replaces currentDataTable before saving and stays there afterwards.
        /// </summary>
        public bool Save(DataTable dataTable)
        {
            bool insert = false;

            currentDataTable = dataTable;
            insert = Save();

            return insert;
        }

        /// <summary>
        /// Each overload that takes a DataTable replaces currentDataTable first, and the
        /// replacement persists after the call.
        /// </summary>
        public DataRow Find(DataTable dataTable, int id)
        {
            currentDataTable = dataTable;

            DataRow foundRow = Find(id);

            return foundRow;
        }

        public DataRow Find(int id)
        {
            DataRow foundRow = Find(id, true);

            return foundRow;
        }

        public DataRow Find(DataTable dataTable, int id, bool addForeignValues)
        {
            currentDataTable = dataTable;

            DataRow foundRow = Find(id, addForeignValues);

            return foundRow;
        }

        /// <summary>
        /// When nothing is loaded yet, loads only the requested thread. Returns the first row with
        /// that id, or null if there is none or the table lacks THREADID.
        /// </summary>
        public DataRow Find(int id, bool addForeignValues)
        {
            DataRow foundRow = null;

            if (currentDataTable == null)
            {
                currentDataTable = Load(id, addForeignValues);
            }

            if (currentDataTable.Columns.Contains(FIELD_THREADID))
            {
                // Converting inside the filter lets the comparison work when THREADID is
                // string-typed, as in tables built by getOnlyInventoryRows.
                DataRow[] foundRows = currentDataTable.Select("Convert(" + FIELD_THREADID + ", 'System.Int32') = " + id);
                if (foundRows.Length != 0)
                {
                    foundRow = foundRows[0];
                }
            }

            return foundRow;
        }

        public DataRow Find(DataTable dataTable, string name)
        {
            currentDataTable = dataTable;

            DataRow foundRow = Find(name);

            return foundRow;
        }

        /// <summary>
        /// When nothing is loaded, loads every thread. The name is formatted with
        /// FormatStringForSave and quoted in the filter, the same way Load(string) builds its SQL.
        /// The first matching row in table order wins.
        /// </summary>
        public DataRow Find(string name)
        {
            DataRow foundRow = null;
            CommonFormatFunctions cff = new CommonFormatFunctions();

            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            if (currentDataTable.Columns.Contains(FIELD_THREADNAME))
            {
                DataRow[] foundRows = currentDataTable.Select(FIELD_THREADNAME + " = '" + cff.FormatStringForSave(name) + "'");
                if (foundRows.Length != 0)
                {
                    foundRow = foundRows[0];
                }
                cff = null;
            }

            return foundRow;
        }

        public DataRow[] Find(DataTable dataTable, bool isVariegated)
        {
            currentDataTable = dataTable;

            DataRow[] foundRows = Find(isVariegated);

            return foundRows;
        }

        /// <summary>
        /// Returns every row with the given variegated flag, or null rather than an empty array if
        /// the column is missing. isVariegated.ToString() yields True or False, which the DataTable
        /// filter language reads as boolean literals.
        /// </summary>
        public DataRow[] Find(bool isVariegated)
        {
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            DataRow[] foundRows = null;

            if (currentDataTable.Columns.Contains(FIELD_THREADISVARIEGATED))
            {
                string filter = "Convert(" + FIELD_THREADISVARIEGATED + ", 'System.Boolean') = " + isVariegated.ToString();
                foundRows = currentDataTable.Select(filter);
            }

            return foundRows;
        }

        /// <summary>
        /// threadIDList goes into the DataTable filter without passing through sanitizeIDList, so
        /// it must already be a valid comma-separated list. Returns null if no table could be
        /// loaded or the table has no THREADID column.
        /// </summary>
        public DataRow[] FindByList(string threadIDList)
        {
            if (currentDataTable == null)
            {
                currentDataTable = Load();
            }

            string filter = FIELD_THREADID + " IN (" + threadIDList + ")";
            DataRow[] foundRows = null;


            if (currentDataTable != null)
            {
                if (currentDataTable.Columns.Contains(FIELD_THREADID))
                {
                    foundRows = currentDataTable.Select(filter);
                }
            }

            return foundRows;
        }

        public bool Add(DataTable dataTable, int brandid, int colorfamilyid, string threadname, string threadcolor, int red, int green, int blue, bool isvariegated, string threadswatch)
        {
            bool added = false;

            currentDataTable = dataTable;
            added = Add(brandid, colorfamilyid, threadname, threadcolor, red, green, blue, isvariegated, threadswatch);

            return added;
        }

        /// <summary>
        /// Appends a new thread row to currentDataTable, first loading that brand's threads if no
        /// table is loaded. Each column is set only if present, so tables with fewer columns still
        /// accept the row, and unset columns keep their defaults.
        /// </summary>
        public bool Add(int brandid, int colorfamilyid, string threadname, string threadcolor, int red, int green, int blue, bool isvariegated, string threadswatch)
        {
            bool added = false;

            if (currentDataTable == null)
            {
                // This load also runs SetForeignKeys, and the loaded table stays as
                // currentDataTable for later calls.
                currentDataTable = LoadByBrand(brandid);
            }

            DataRow dataRow = currentDataTable.NewRow();

            if (currentDataTable.Columns.Contains(FIELD_THREADID))
            {
                // GetNextID scans only currentDataTable, so the new id is above every id loaded
                // there, not necessarily every id in the database.
                dataRow[FIELD_THREADID] = GetNextID(currentDataTable);
            }
            if (currentDataTable.Columns.Contains(FIELD_THREADBRANDID))
            {
                dataRow[FIELD_THREADBRANDID] = brandid;
            }
            if (currentDataTable.Columns.Contains(FIELD_THREADCOLORFAMILYID))
            {
                dataRow[FIELD_THREADCOLORFAMILYID] = colorfamilyid;
            }
            if (currentDataTable.Columns.Contains(FIELD_THREADNAME))
            {
                dataRow[FIELD_THREADNAME] = threadname;
            }
            if (currentDataTable.Columns.Contains(FIELD_THREADCOLOR))
            {
                dataRow[FIELD_THREADCOLOR] = threadcolor;
            }
            if (currentDataTable.Columns.Contains(FIELD_RED))
            {
                dataRow[FIELD_RED] = red;
            }
            if (currentDataTable.Columns.Contains(FIELD_GREEN))
            {
                dataRow[FIELD_GREEN] = green;
            }
            if (currentDataTable.Columns.Contains(FIELD_BLUE))
            {
                dataRow[FIELD_BLUE] = blue;
            }
            if (currentDataTable.Columns.Contains(FIELD_THREADISVARIEGATED))
            {
                dataRow[FIELD_THREADISVARIEGATED] = isvariegated;
            }
            if (currentDataTable.Columns.Contains(FIELD_THREADSWATCH))
            {
                dataRow[FIELD_THREADSWATCH] = threadswatch;
            }
            if (currentDataTable.Columns.Contains(FIELD_THREADISDELETED))
            {
                dataRow[FIELD_THREADISDELETED] = false;
            }

            // Any exception from Rows.Add, such as a constraint violation, becomes a false return,
            // and the row is then not in the table.
            try
            {
                currentDataTable.Rows.Add(dataRow);
                added = true;
            }
            catch (Exception)
            {
                added = false;
            }

            return added;
        }

        public bool Change(DataTable dataTable, int id, int brandid, int colorfamilyid, string threadname, string threadcolor, int red, int green, int blue, bool isvariegated, string threadswatch)
        {
            bool changed = false;

            currentDataTable = dataTable;
            changed = Change(id, brandid, colorfamilyid, threadname, threadcolor, red, green, blue, isvariegated, threadswatch);

            return changed;
        }

        /// <summary>
        /// Updates a thread found by id, writing fields through SetField in a fixed order. It stops
        /// at the first SetField that returns false, so the fields after it keep their old values.
        /// Returns false when the id is not found.
        /// </summary>
        public bool Change(int id, int brandid, int colorfamilyid, string threadname, string threadcolor, int red, int green, int blue, bool isvariegated, string threadswatch)
        {
            bool changed = false;

            // If no table is loaded, Find(id) loads just this thread, so Change works without a
            // prior Load.
            DataRow dataRow = Find(id);

            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

                changed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_THREADBRANDID, brandid);
                if (changed)
                {
                    changed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_THREADCOLORFAMILYID, colorfamilyid);
                }
                if (changed)
                {
                    changed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_THREADNAME, threadname);
                }
                if (changed)
                {
                    changed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_THREADCOLOR, threadcolor);
                }
                if (changed)
                {
                    changed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_RED, red);
                }
                if (changed)
                {
                    changed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_GREEN, green);
                }
                if (changed)
                {
                    changed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_BLUE, blue);
                }
                if (changed)
                {
                    changed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_THREADISVARIEGATED, isvariegated);
                }
                if (changed)
                {
                    changed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_THREADSWATCH, threadswatch);
                }

                // An Unchanged row is marked Modified so that its RowState reports an edit.
                // SetModified accepts only Unchanged rows, hence the inner check; Added rows are
                // left as they are.
                if (dataRow.RowState != System.Data.DataRowState.Modified)
                {
                    if (dataRow.RowState == System.Data.DataRowState.Unchanged)
                    {
                        dataRow.SetModified();
                    }
                }

                systemDAOController = null;
            }

            return changed;
        }

        public bool Remove(DataTable dataTable, int id)
        {
            bool removed = false;

            currentDataTable = dataTable;
            removed = Remove(id);

            return removed;
        }

        /// <summary>
        /// Soft delete: the row stays in the table with ISDELETED set to true, so Find still
        /// returns it afterwards.
        /// </summary>
        public bool Remove(int id)
        {
            bool removed = false;

            DataRow dataRow = Find(id);

            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

                removed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_THREADISDELETED, true);

                systemDAOController = null;
            }

            return removed;
        }

        public bool Remove(DataTable dataTable, string name)
        {
            bool removed = false;

            currentDataTable = dataTable;
            removed = Remove(name);

            return removed;
        }

        /// <summary>
        /// Same soft delete, located by name. Only the first row with that name is marked.
        /// </summary>
        public bool Remove(string name)
        {
            bool removed = false;

            DataRow dataRow = Find(name);

            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler systemDAOController = new easySuiteUpgradeDAO_Handler();

                removed = systemDAOController.SetField(currentDataTable, dataRow, FIELD_THREADISDELETED, true);

                systemDAOController = null;
            }

            return removed;
        }

        /// <summary>
        /// Takes the largest THREADID among non-deleted rows, lifts it into the range from 500,000
        /// upward and adds one. An empty table gives 500001, a highest id of 1200 gives 501201, and
        /// 500010 gives 500011. The parameter shadows the field, so only the passed table is
        /// scanned.
        /// </summary>
        public int GetNextID(DataTable currentDataTable)
        {
            int thisValue = 0;

            foreach (DataRow dataRow in currentDataTable.Rows)
            {
                // Rows in Deleted state are skipped because reading their current values throws.
                if (dataRow.RowState != DataRowState.Deleted)
                {
                    thisValue = Math.Max(thisValue, Convert.ToInt32(dataRow[FIELD_THREADID].ToString()));
                }
            }

            if (thisValue < 500000)
            {
                //order to place values in the range for user added items, and 
                //not conflict with external values, the minimum value must be 500,000
                thisValue = thisValue + 500000;
            }

            int nextID = thisValue + 1;
            return nextID;
        }

        /// <summary>
        /// Joins the BRANDID of each row from Brands.Load(isIncluded) into a comma list such as
        /// 3,7,12, trimming the last delimiter. Returns an empty string when there are no rows.
        /// </summary>
        private string getIncludedBrandIDList(bool isIncluded)
        {
            string brandIDList = "";
            string delimiter = ",";
            Brands brands = new Brands();
            DataTable dataTable = brands.Load(isIncluded);

            foreach (DataRow row in dataTable.Rows)
            {
                brandIDList += row[brands.FIELD_BRANDID].ToString() + delimiter;
            }

            if (brandIDList != "")
            {
                brandIDList = brandIDList.Substring(0, brandIDList.Length - delimiter.Length);
            }

            dataTable = null;
            brands = null;

            return brandIDList;
        }

        /// <summary>
        /// Returns THREADBRANDID = brandID for a nonzero brandID. Otherwise it lists included
        /// brands from Brands.Load for the type, weight and spool ids and returns BRANDID IN (...),
        /// tested against the joined BRAND table. An empty list becomes IN (0).
        /// </summary>
        private string getBrandWhereClause(int brandID, int brandTypeID, int brandWeightID, int brandSpoolID)
        {
            string returnValue = "";
            string cs = "";
            string delimiter = ",";
            easySuiteUpgradeDAO_Handler dao = new easySuiteUpgradeDAO_Handler();

            if (brandID != 0)
            {
                returnValue = FIELD_THREADBRANDID + dao.SQLSCRIPT_EQUALS + brandID;
            }
            else
            {
                Brands brands = new Brands();
                DataTable dt = brands.Load(brandTypeID, brandWeightID, brandSpoolID, true);
                foreach (DataRow row in dt.Rows)
                {
                    // Rows whose included flag does not read as True are skipped;
                    // Convert.ToBoolean accepts the text True or False.
                    if (Convert.ToBoolean(row[brands.FIELD_BRANDISINCLUDED].ToString()) == true)
                    {
                        cs += row[brands.FIELD_BRANDID].ToString() + delimiter;
                    }
                }
                if (cs != "")
                {
                    cs = cs.Substring(0, cs.Length - delimiter.Length);
                }
                if (cs == "")
                {
                    cs = "0";
                }
                returnValue = FIELD_BRANDID + dao.SQLSCRIPT_IN + dao.SQLSCRIPT_LEFT_PARENTHESIS + cs + dao.SQLSCRIPT_RIGHT_PARENTHESIS;

                dt = null;
                brands = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Builds a range prefilter on the red, green and blue columns. The channel conditions are
        /// ORed, so a thread passes when at least one channel is in range. For a single colour,
        /// each channel gets the same half-width: 255 minus 255 times matchingPercentage, rounded.
        /// For several colours separated by /, each channel's window spans the lowest to highest
        /// value given, and matchingPercentage is not used.
        /// </summary>
        private string getColorWhereClause(string swatch, decimal matchingPercentage)
        {
            easySuiteUpgradeDAO_Handler dao = new easySuiteUpgradeDAO_Handler();

            string returnValue = "";

            // At 0.8, 204 gives a half-width of 51, so red 100 allows 49 to 151. Convert.ToInt32
            // on a decimal rounds half to even, so 0.9 gives 229.5, rounded to 230, and a
            // half-width of 25.
            decimal range = 255 * matchingPercentage;
            int colorvalue = 255 - Convert.ToInt32(range);

            string multipartColorDelimiter = "/";
            char[] multipartColorDelimiters = multipartColorDelimiter.ToCharArray();
            string colorValueDelimiter = ",";
            char[] colorValueDelimiters = colorValueDelimiter.ToCharArray();

            string multipartColor = "";
            int red = 0;
            int green = 0;
            int blue = 0;

            if (swatch.IndexOf(multipartColorDelimiter) == -1)
            {
                // Missing or non-numeric parts leave that channel at 0, so a swatch of just 100
                // searches red near 100 and green and blue near 0.
                string[] colorValues = swatch.Split(colorValueDelimiters);
                if (colorValues.Length > 0)
                {
                    if (!string.IsNullOrEmpty(colorValues[0]))
                    {
                        if (dao.IsNumber(colorValues[0]) == true)
                        {
                            red = Convert.ToInt32(colorValues[0]);
                        }
                    }
                }
                if (colorValues.Length > 1)
                {
                    if (!string.IsNullOrEmpty(colorValues[1]))
                    {
                        if (dao.IsNumber(colorValues[1]) == true)
                        {
                            green = Convert.ToInt32(colorValues[1]);
                        }
                    }
                }
                if (colorValues.Length > 2)
                {
                    if (!string.IsNullOrEmpty(colorValues[2]))
                    {
                        if (dao.IsNumber(colorValues[2]) == true)
                        {
                            blue = Convert.ToInt32(colorValues[2]);
                        }
                    }
                }

                returnValue += getColorWhereClause(FIELD_RED, red, colorvalue);

                returnValue += dao.SQLSCRIPT_OR + getColorWhereClause(FIELD_GREEN, green, colorvalue);

                returnValue += dao.SQLSCRIPT_OR + getColorWhereClause(FIELD_BLUE, blue, colorvalue);
            }
            else
            {
                // Each window is built as a centre and a half-width using integer division.
                // 100,50,0/200,90,40 gives red 100 to 200, green 50 to 90 and blue 0 to 40. An odd
                // spread loses one unit at the low end: 100 to 201 becomes 101 to 201.
                string[] multipartColors = swatch.Split(multipartColorDelimiters);

                int redMin = 255;
                int redMax = 0;

                int greenMin = 255;
                int greenMax = 0;

                int blueMin = 255;
                int blueMax = 0;

                for (int q = 0; q <= multipartColors.Length - 1; q++)
                {
                    multipartColor = multipartColors[q];

                    string[] colorValues = multipartColor.Split(colorValueDelimiters);

                    // Each part needs three comma-separated values. An empty value leaves that
                    // channel's minimum and maximum as they were.
                    if (colorValues[0] != "")
                    {
                        redMin = Math.Min(redMin, Convert.ToInt32(colorValues[0]));
                        redMax = Math.Max(redMax, Convert.ToInt32(colorValues[0]));
                    }
                    if (colorValues[1] != "")
                    {
                        greenMin = Math.Min(greenMin, Convert.ToInt32(colorValues[1]));
                        greenMax = Math.Max(greenMax, Convert.ToInt32(colorValues[1]));
                    }
                    if (colorValues[2] != "")
                    {
                        blueMin = Math.Min(blueMin, Convert.ToInt32(colorValues[2]));
                        blueMax = Math.Max(blueMax, Convert.ToInt32(colorValues[2]));
                    }
                }

                returnValue += dao.SQLSCRIPT_LEFT_PARENTHESIS;

                colorvalue = (redMax - redMin) / 2;
                red = redMax - colorvalue;
                returnValue += getColorWhereClause(FIELD_RED, red, colorvalue);

                colorvalue = (greenMax - greenMin) / 2;
                green = greenMax - colorvalue;
                returnValue += dao.SQLSCRIPT_OR + getColorWhereClause(FIELD_GREEN, green, colorvalue);

                colorvalue = (blueMax - blueMin) / 2;
                blue = blueMax - colorvalue;
                returnValue += dao.SQLSCRIPT_OR + getColorWhereClause(FIELD_BLUE, blue, colorvalue);

                // Appending OR and then cutting that many characters leaves the text ending with
                // the closing parenthesis. The outer parentheses added below wrap it once more.
                returnValue += dao.SQLSCRIPT_RIGHT_PARENTHESIS + dao.SQLSCRIPT_OR;

                returnValue = returnValue.Substring(0, (returnValue.Length - dao.SQLSCRIPT_OR.Length));
            }

            returnValue = dao.SQLSCRIPT_LEFT_PARENTHESIS + returnValue + dao.SQLSCRIPT_RIGHT_PARENTHESIS;

            dao = null;
            return returnValue;
        }

        /// <summary>
        /// Clamps colour minus range and colour plus range to 0..255 and returns (field &gt;= min
        /// AND field &lt;= max). With colour 240 and range 51, the window is 189 to 255.
        /// </summary>
        private string getColorWhereClause(string fieldName, int color, int range)
        {
            easySuiteUpgradeDAO_Handler dao = new easySuiteUpgradeDAO_Handler();
            string returnValue = "";

            int colorMin = color - range;
            if (colorMin < 0)
            {
                colorMin = 0;
            }

            int colorMax = color + range;
            if (colorMax > 255)
            {
                colorMax = 255;
            }

            returnValue = dao.SQLSCRIPT_LEFT_PARENTHESIS + fieldName + " >= " + colorMin + dao.SQLSCRIPT_AND + fieldName + " <= " + colorMax + dao.SQLSCRIPT_RIGHT_PARENTHESIS;

            dao = null;
            return returnValue;
        }

        /// <summary>
        /// Builds an SQL expression scoring each thread from 0 to 1 against the swatch: each
        /// channel scores 1 minus the absolute difference divided by 255, and the three are
        /// averaged. For example, swatch 100,150,200 against a thread at 110,150,180 gives about
        /// 0.961, 1 and 0.922, averaging about 0.961. A null result becomes 0, and the value is
        /// cast to double.
        /// </summary>
        internal string getExpression(string swatch)
        {
            // An empty swatch is scored against 0,0,0.
            if (swatch == "")
            {
                swatch = "0,0,0";
            }

            string multipartColorDelimiter = "/";
            char[] multipartColorDelimiters = multipartColorDelimiter.ToCharArray();
            string colorValueDelimiter = ",";
            char[] colorValueDelimiters = colorValueDelimiter.ToCharArray();

            string red = "";
            string green = "";
            string blue = "";
            string samples = "";


            if (swatch.IndexOf(multipartColorDelimiter) == -1)
            {
                string[] colorValues = swatch.Split(colorValueDelimiters);
                if (colorValues.Length > 0)
                {
                    // sanitizeColorPart turns each part into a plain integer, or 0, before it
                    // enters the SQL text.
                    red = "(1-(ABS(RED - " + sanitizeColorPart(colorValues[0]) + ")/255))";
                }
                if (colorValues.Length > 1)
                {
                    green = "(1-(ABS(GREEN - " + sanitizeColorPart(colorValues[1]) + ")/255))";
                }
                if (colorValues.Length > 2)
                {
                    blue = "(1-(ABS(BLUE - " + sanitizeColorPart(colorValues[2]) + ")/255))";
                }

                samples = "((" + red + " + " + green + " + " + blue + ")/3)";
                samples = "(IIF(ISNULL(" + samples + "), 0, " + samples + "))";
                samples = "(CDbl(" + samples + "))";
            }
            else
            {
                // With several colours separated by /, the thread's score is the best of the part
                // scores.
                string[] multipartColors = swatch.Split(multipartColorDelimiters);

                for (int q = 0; q <= multipartColors.Length - 1; q++)
                {
                    string multipartColor = multipartColors[q];
                    string[] colorValues = multipartColor.Split(colorValueDelimiters);

                    red = "(1-(ABS(RED - " + sanitizeColorPart(colorValues[0]) + ")/255))";
                    green = "(1-(ABS(GREEN - " + sanitizeColorPart(colorValues[1]) + ")/255))";
                    blue = "(1-(ABS(BLUE - " + sanitizeColorPart(colorValues[2]) + ")/255))";

                    string partScore = "((" + red + " + " + green + " + " + blue + ")/3)";
                    partScore = "(IIF(ISNULL(" + partScore + "), 0, " + partScore + "))";
                    partScore = "(CDbl(" + partScore + "))";

                    if (q == 0)
                    {
                        samples = partScore;
                    }
                    else
                    {
                        // Keeps the larger of the running score and this part's score, so a thread
                        // close to any one part scores high.
                        samples = "(IIF(" + samples + " > " + partScore + ", " + samples + ", " + partScore + "))";
                    }
                }
            }

            return samples;
        }

        /// <summary>
        /// For a swatch containing /, builds one scored column per part, aliased SWATCHPART0,
        /// SWATCHPART1 and so on, each followed by a comma and a space for use in a select list.
        /// Other swatches give an empty string. Each channel's IIF computes the same 1 minus
        /// absolute difference over 255 as getExpression.
        /// </summary>
        private string getMultipleVariegatedExpression(string swatch)
        {
            string samples = "";
            string multipartColorDelimiter = "/";
            char[] multipartColorDelimiters = multipartColorDelimiter.ToCharArray();
            string colorValueDelimiter = ",";
            char[] colorValueDelimiters = colorValueDelimiter.ToCharArray();

            if (swatch.IndexOf(multipartColorDelimiter) != -1)
            {
                if (swatch == "")
                {
                    swatch = "0,0,0";
                }

                string red = "";
                string green = "";
                string blue = "";

                string[] multipartColors = swatch.Split(multipartColorDelimiters);

                for (int q = 0; q <= multipartColors.Length - 1; q++)
                {
                    string[] colorValues = multipartColors[q].Split(colorValueDelimiters);

                    red = "(IIF(" + colorValues[0] + " > RED, 1-((" + colorValues[0] + "-RED)/255), 1-((RED-" + colorValues[0] + ")/255)))";
                    green = "(IIF(" + colorValues[1] + " > GREEN, 1-((" + colorValues[1] + "-GREEN)/255), 1-((GREEN-" + colorValues[1] + ")/255)))";
                    blue = "(IIF(" + colorValues[2] + " > BLUE, 1-((" + colorValues[2] + "-BLUE)/255), 1-((BLUE-" + colorValues[2] + ")/255)))";

                    string partScore = "((" + red + " + " + green + " + " + blue + ")/3)";
                    partScore = "(IIF(ISNULL(" + partScore + "), 0, " + partScore + "))";
                    partScore = "(CDbl(" + partScore + "))";
                    partScore = partScore + " AS SWATCHPART" + q + ", ";

                    samples += partScore;
                }
            }


            return samples;
        }

        /// <summary>
        /// Running pairwise average rather than the arithmetic mean: 100, 200, 40 gives 150 and
        /// then 95, not 113. While the running value is 0, the next colour replaces it, so 0, 100
        /// gives 100.
        /// </summary>
        private int getAverage(int[] colors)
        {
            int average = 0;

            foreach (int color in colors)
            {
                if (average == 0)
                {
                    average = color;
                }
                else
                {
                    average = (average + color) / 2;
                }
            }

            return average;
        }

        /// <summary>
        /// Copies rows with ISININVENTORY = 1 into a fresh table with the same column names. When a
        /// list is given, rows are also limited to INVENTORYTHREADINVENTORYID values in it. The
        /// list is expected to end with a delimiter, which is cut off: 3,7, becomes 3,7.
        /// </summary>
        private DataTable getOnlyInventoryRows(DataTable systemDataTable, string inventoryListIDs)
        {
            DataTable returnValue = cloneTable(systemDataTable);

            string filter = FIELD_ISININVENTORY + " = 1";
            if (inventoryListIDs != "")
            {
                inventoryListIDs = inventoryListIDs.Substring(0, (inventoryListIDs.Length - 1));
                filter += " and " + FIELD_INVENTORYTHREADINVENTORYID + " IN (" + inventoryListIDs + ")";
            }

            if (systemDataTable != null)
            {
                // Without the inventory id column, the result is the empty clone.
                if (systemDataTable.Columns.Contains(FIELD_INVENTORYTHREADINVENTORYID))
                {
                    DataRow[] foundRows = systemDataTable.Select(filter);
                    if (foundRows != null)
                    {
                        foreach (DataRow sourceRow in foundRows)
                        {
                            DataRow destinationRow = returnValue.NewRow();

                            // Copying by position relies on the clone keeping the source's column
                            // order, which cloneTable does.
                            for (int counter = 0; counter < systemDataTable.Columns.Count; counter++)
                            {
                                destinationRow[counter] = sourceRow[counter];
                            }

                            returnValue.Rows.Add(destinationRow);
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Copies each column's name, caption, mapping and read-only flag, but not DataType. A new
        /// DataColumn defaults to string, so every column of the clone holds its copied values as
        /// text.
        /// </summary>
        private DataTable cloneTable(DataTable systemDataTable)
        {
            DataTable returnValue = new DataTable();
            returnValue.TableName = systemDataTable.TableName;

            foreach (DataColumn sourceColumn in systemDataTable.Columns)
            {
                DataColumn destinationColumn = new DataColumn();

                destinationColumn.ColumnMapping = sourceColumn.ColumnMapping;
                destinationColumn.Caption = sourceColumn.Caption;
                destinationColumn.ColumnName = sourceColumn.ColumnName;
                destinationColumn.ReadOnly = sourceColumn.ReadOnly;

                returnValue.Columns.Add(destinationColumn);
            }

            return returnValue;
        }

        /// <summary>
        /// Keeps only digits, commas and spaces, so 3, 7;x becomes 3, 7. A null list gives an empty
        /// string.
        /// </summary>
        private string sanitizeIDList(string idList)
        {
            StringBuilder returnValue = new StringBuilder();

            if (idList != null)
            {
                foreach (char character in idList)
                {
                    if ((character >= '0' && character <= '9') || character == ',' || character == ' ')
                    {
                        returnValue.Append(character);
                    }
                }
            }

            return returnValue.ToString();
        }

        /// <summary>
        /// Returns the parsed integer as text, or 0 for anything int.TryParse rejects. Surrounding
        /// spaces are accepted, so " 12" gives 12, while 12.5 or an empty part gives 0.
        /// </summary>
        private string sanitizeColorPart(string colorPart)
        {
            int value;
            if (int.TryParse(colorPart, out value))
            {
                return value.ToString();
            }

            return "0";
        }
    }
}
