#region using
using System;
using System.Data;

using QuanoLix.easySuite.IOFunctions;
using QuanoLix.easySuite.CommonFunctions;
using QuanoLix.easySuite.DALController;
#endregion

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// A ForeignThreadValuesManager class for managing foreign values
    /// </summary>
    /// <exclude/>
    public class ForeignThreadValuesManager
    {
        #region Declarations
        /// <summary>
        /// 04/01/2011. Symbol constant for CHANGECODE field name
        /// </summary>
        public readonly string FIELD_CHANGECODE = "CHANGECODE";
        /// <summary>
        /// 04/01/2011. Symbol constant for BRANDID field name
        /// </summary>
        public string FIELD_BRANDID = "BRANDID";
        /// <summary>
        /// 04/01/2011. Symbol constant for BRANDNAME field name
        /// </summary>
        public readonly string FIELD_BRANDNAME = "BRANDDISPLAYNAME";
        /// <summary>
        /// 04/01/2011. Symbol constant for THREADSWATCH field name
        /// </summary>
        public readonly string FIELD_THREADSWATCH = "THREADSWATCH";
        /// <summary>
        /// 04/01/2011. Symbol constant for THREADCOLOR field name
        /// </summary>
        public readonly string FIELD_THREADCOLOR = "THREADCOLOR";
        /// <summary>
        /// 04/01/2011. Symbol constant for THREADNAME field name
        /// </summary>
        public readonly string FIELD_THREADNAME = "THREADNAME";
        /// <summary>
        /// 04/06/2011. Symbol constant for COLORFAMILYID field name
        /// </summary>
        public readonly string FIELD_THREADCOLORFAMILYID = "COLORFAMILYID";
        /// <summary>
        /// 04/06/2011. Symbol constant for COLORFAMILYDISPLAYNAME field name
        /// </summary>
        public readonly string FIELD_THREADCOLORFAMILYNAME = "COLORFAMILYDISPLAYNAME";
        /// <summary>
        /// 04/06/2011. Symbol constant for ISININVENTORY field name
        /// </summary>
        public readonly string FIELD_ISININVENTORY = "ISININVENTORY";
        /// <summary>
        /// 04/06/2011. Symbol constant for INVENTORYAMOUNT field name
        /// </summary>
        public readonly string FIELD_INVENTORYAMOUNT = "INVENTORYAMOUNT";
        /// <summary>
        /// 04/06/2011. Symbol constant for INVENTORYLOCATION field name
        /// </summary>
        public readonly string FIELD_INVENTORYLOCATION = "INVENTORYLOCATION";
        /// <summary>
        /// 04/06/2011. Symbol constant for INVENTORYNOTES field name
        /// </summary>
        public readonly string FIELD_INVENTORYNOTES = "INVENTORYNOTES";

        /// <summary>
        /// Used by getBrandIDList to wrap each ID, for example ",3,". Wrapping both sides lets
        /// IndexOf match whole IDs, so 3 is not found inside 13.
        /// </summary>
        string delimiter = ",";
        #endregion

        #region Constructors
        /// <summary>
        /// 04/01/2011. Constructor.
        /// </summary>
        public ForeignThreadValuesManager()
        {
        }
        #endregion

        #region Non-Inventory Functions
        /// <summary>
        /// 04/15/2011. Sets the thread foreign values for the specified DataTable.
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <param name="brandIDFieldName">The name of the Brand ID field to set the foreign key from.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <param name="isMatch">Sets whether or not this is a match pair.</param>
        /// <returns>DataTable.</returns>
        public DataTable SetThreadForeignValues(DataTable dataTable, string brandIDFieldName, string threadIDFieldName, bool isMatch)
        {
            // Empty match field names are safe only because isMatch stops them from being used
            // when it is false.
            dataTable = SetThreadForeignValues(dataTable, brandIDFieldName, "", threadIDFieldName, "", isMatch);

            return dataTable;
        }
        /// <summary>
        /// 04/15/2011. Sets the thread foreign values for the specified DataTable.
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <param name="brandIDFieldName">The name of the Brand ID field to set the foreign key from.</param>
        /// <param name="matchBrandIDFieldName">The name of the matching Brand ID field to set the foreign key from.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <param name="matchThreadIDFieldName">The name of the matching ID field to set the foreign key from.</param>
        /// <param name="isMatch">Sets whether or not this is a match.</param>
        /// <returns>DataTable.</returns>
        public DataTable SetThreadForeignValues(DataTable dataTable, string brandIDFieldName, string matchBrandIDFieldName, string threadIDFieldName, string matchThreadIDFieldName, bool isMatch)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    Threads threads = new Threads();

                    // The THREAD table is loaded only if the DataSet does not have it yet. The
                    // relation below is added every time, so a second call on the same DataSet
                    // throws on the duplicate relation name.
                    if (!dataTable.DataSet.Tables.Contains("THREAD"))
                    {
                        DataTable threadDataTable = threads.LoadWithoutForeignValues();
                        if (threadDataTable != null)
                        {
                            // If the load returns null, Tables["THREAD"] below is null and the
                            // relation constructor throws. This also assumes the loaded table is
                            // named "THREAD".
                            dataTable.DataSet.Tables.Add(threadDataTable.Copy());
                        }
                    }
                    DataTable threadTable = dataTable.DataSet.Tables["THREAD"];
                    string threadRelationName = threads.TABLE_NAME + "_" + threads.FIELD_THREADID + "_DataRelation";
                    // The parent is the thread table's ID and the child is the ID column in
                    // dataTable. With createConstraints false, IDs that have no thread row leave
                    // the Parent expressions DBNull instead of failing.
                    DataRelation threadRelation = new DataRelation(threadRelationName, threadTable.Columns[threads.FIELD_THREADID], dataTable.Columns[threadIDFieldName], false);
                    dataTable.DataSet.Relations.Add(threadRelation);

                    Brands brands = new Brands();
                    if (!dataTable.DataSet.Tables.Contains(brands.TABLE_NAME))
                    {
                        DataTable brandDataTable = brands.LoadWithoutForeignKeys();
                        if (brandDataTable != null)
                        {
                            dataTable.DataSet.Tables.Add(brandDataTable.Copy());
                        }
                    }
                    DataTable brandTable = dataTable.DataSet.Tables[brands.TABLE_NAME];
                    string brandRelationName = brands.TABLE_NAME + "_" + threads.FIELD_THREADBRANDID + "_DataRelation";
                    DataRelation brandRelation = new DataRelation(brandRelationName, brandTable.Columns[brands.FIELD_BRANDID], dataTable.Columns[brandIDFieldName], false);
                    dataTable.DataSet.Relations.Add(brandRelation);

                    CategoryItems categoryItems = new CategoryItems();
                    if (!dataTable.DataSet.Tables.Contains(categoryItems.TABLE_NAME))
                    {
                        DataTable categoryItemDataTable = categoryItems.Load();
                        if (categoryItemDataTable != null)
                        {
                            dataTable.DataSet.Tables.Add(categoryItemDataTable.Copy());
                        }
                    }
                    DataTable familyTable = dataTable.DataSet.Tables[categoryItems.TABLE_NAME];
                    string familyRelationName = categoryItems.TABLE_NAME + "_" + categoryItems.FIELD_CATEGORYITEMID + "_DataRelation";
                    // The colour-family relation reads the colour family column from dataTable
                    // itself, not from the thread row. That column receives an expression further
                    // down that points at the thread relation.
                    DataRelation familyRelation = new DataRelation(familyRelationName, familyTable.Columns[categoryItems.FIELD_CATEGORYITEMID], dataTable.Columns[threads.FIELD_THREADCOLORFAMILYID], false);
                    dataTable.DataSet.Relations.Add(familyRelation);

                    // These columns are set without a Contains check, so a missing column name
                    // returns null and the assignment throws a NullReferenceException.
                    dataTable.Columns[FIELD_BRANDNAME].Expression = "Parent(" + brandRelationName + ")." + brands.FIELD_BRANDDISPLAYNAME;
                    dataTable.Columns[FIELD_THREADSWATCH].Expression = "Parent(" + threadRelationName + ")." + threads.FIELD_THREADSWATCH;
                    dataTable.Columns[FIELD_THREADCOLOR].Expression = "Parent(" + threadRelationName + ")." + threads.FIELD_THREADCOLOR;
                    dataTable.Columns[FIELD_THREADNAME].Expression = "Parent(" + threadRelationName + ")." + threads.FIELD_THREADNAME;
                    // The colour family ID is computed from the thread parent, and the family
                    // relation above hangs off this same column. The family name therefore follows
                    // the thread's family through two relations.
                    dataTable.Columns[FIELD_THREADCOLORFAMILYID].Expression = "Parent(" + threadRelationName + ")." + threads.FIELD_THREADCOLORFAMILYID;
                    dataTable.Columns[FIELD_THREADCOLORFAMILYNAME].Expression = "Parent(" + familyRelationName + ")." + categoryItems.FIELD_CATEGORYITEMNAME;

                    if (isMatch)
                    {
                        // The "_MATCH" names keep the match relations apart from the primary ones
                        // when both are in the same DataSet.
                        string relationName = threads.TABLE_NAME + "_MATCH" + threads.FIELD_THREADID + "_DataRelation";
                        DataRelation relation = new DataRelation(relationName, threadTable.Columns[threads.FIELD_THREADID], dataTable.Columns[matchThreadIDFieldName], false);
                        dataTable.DataSet.Relations.Add(relation);

                        string matchBrandRelationName = brands.TABLE_NAME + "_MATCH" + threads.FIELD_THREADBRANDID + "_DataRelation";
                        DataRelation matchBrandRelation = new DataRelation(matchBrandRelationName, brandTable.Columns[brands.FIELD_BRANDID], dataTable.Columns[matchBrandIDFieldName], false);
                        dataTable.DataSet.Relations.Add(matchBrandRelation);

                        string matchFamilyRelationName = categoryItems.TABLE_NAME + "_MATCH" + categoryItems.FIELD_CATEGORYITEMID + "_DataRelation";
                        // The match family relation needs a "MATCH" colour family column in
                        // dataTable, found without a Contains check. If that column is missing the
                        // constructor throws, even though the expression checks below allow for
                        // missing columns.
                        DataRelation matchFamilyRelation = new DataRelation(matchFamilyRelationName, familyTable.Columns[categoryItems.FIELD_CATEGORYITEMID], dataTable.Columns["MATCH" + threads.FIELD_THREADCOLORFAMILYID], false);
                        dataTable.DataSet.Relations.Add(matchFamilyRelation);

                        if (dataTable.Columns.Contains("MATCH" + FIELD_BRANDNAME))
                        {
                            dataTable.Columns["MATCH" + FIELD_BRANDNAME].Expression = "Parent(" + matchBrandRelationName + ")." + brands.FIELD_BRANDDISPLAYNAME;
                        }
                        if (dataTable.Columns.Contains("MATCH" + FIELD_THREADSWATCH))
                        {
                            dataTable.Columns["MATCH" + FIELD_THREADSWATCH].Expression = "Parent(" + relationName + ")." + threads.FIELD_THREADSWATCH;
                        }
                        if (dataTable.Columns.Contains("MATCH" + FIELD_THREADCOLOR))
                        {
                            dataTable.Columns["MATCH" + FIELD_THREADCOLOR].Expression = "Parent(" + relationName + ")." + threads.FIELD_THREADCOLOR;
                        }
                        if (dataTable.Columns.Contains("MATCH" + FIELD_THREADNAME))
                        {
                            dataTable.Columns["MATCH" + FIELD_THREADNAME].Expression = "Parent(" + relationName + ")." + threads.FIELD_THREADNAME;
                        }
                        if (dataTable.Columns.Contains("MATCH" + FIELD_THREADCOLORFAMILYID))
                        {
                            dataTable.Columns["MATCH" + FIELD_THREADCOLORFAMILYID].Expression = "Parent(" + relationName + ")." + threads.FIELD_THREADCOLORFAMILYID;
                        }
                        if (dataTable.Columns.Contains("MATCH" + FIELD_THREADCOLORFAMILYNAME))
                        {
                            // This concatenates the DataRelation object, not its name, so the
                            // expression text comes from the relation's ToString.
                            dataTable.Columns["MATCH" + FIELD_THREADCOLORFAMILYNAME].Expression = "Parent(" + matchFamilyRelation + ")." + categoryItems.FIELD_CATEGORYITEMNAME;
                        }
                    }

                    threads = null;
                }
            }

            return dataTable;
        }
        /// <summary>
        /// 04/22/2011. Sets the thread foreign values for the specified DataTable.
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <param name="brandIDFieldName">The name of the Brand ID field to set the foreign key from.</param>
        /// <param name="matchBrandIDFieldName">The name of the matching Brand ID field to set the foreign key from.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <param name="matchThreadIDFieldName">The name of the matching ID field to set the foreign key from.</param>
        /// <param name="isMatch">Sets whether or not this is a match.</param>
        /// <param name="setIsInInventory">Sets whether or not to set the inventory as a boolean field. Normally when this is true we should use the other overloaded SetThreadForeignValues for Inventory.</param>
        /// <returns>DataTable.</returns>
        public DataTable SetThreadForeignValues(DataTable dataTable, string brandIDFieldName, string matchBrandIDFieldName, string threadIDFieldName, string matchThreadIDFieldName, bool isMatch, bool setIsInInventory)
        {
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    Threads threads = new Threads();
                    // The full load carries the brand, family and inventory fields, for the
                    // user's own threads too.
                    DataTable threadDataTable = threads.Load();

                    if (threadDataTable != null)
                    {
                        // The thread rows are added unconditionally, as a table without the load's
                        // computed columns, and fetched as the last table. A DataSet that already
                        // holds a table of that name throws on Add.
                        dataTable.DataSet.Tables.Add(threadDataTable.DefaultView.ToTable());
                        DataTable threadTable = dataTable.DataSet.Tables[dataTable.DataSet.Tables.Count - 1];
                        // The name uses the loaded table's name, not TABLE_NAME, so it follows
                        // whatever name the load returns.
                        string relationName = threadDataTable.TableName + "_" + threads.FIELD_THREADID + "_DataRelation";
                        DataRelation relation = new DataRelation(relationName, threadTable.Columns[threads.FIELD_THREADID], dataTable.Columns[threadIDFieldName], false);
                        dataTable.DataSet.Relations.Add(relation);

                        if (dataTable.Columns.Contains(FIELD_BRANDNAME))
                        {
                            // In this overload the brand and family names come straight from the
                            // thread table's joined columns, so no Brands or CategoryItems table
                            // is needed.
                            dataTable.Columns[FIELD_BRANDNAME].Expression = "Parent(" + relationName + ")." + threads.FIELD_BRANDNAME;
                        }
                        if (dataTable.Columns.Contains(FIELD_THREADSWATCH))
                        {
                            dataTable.Columns[FIELD_THREADSWATCH].Expression = "Parent(" + relationName + ")." + threads.FIELD_THREADSWATCH;
                        }
                        if (dataTable.Columns.Contains(FIELD_THREADCOLOR))
                        {
                            dataTable.Columns[FIELD_THREADCOLOR].Expression = "Parent(" + relationName + ")." + threads.FIELD_THREADCOLOR;
                        }
                        if (dataTable.Columns.Contains(FIELD_THREADNAME))
                        {
                            dataTable.Columns[FIELD_THREADNAME].Expression = "Parent(" + relationName + ")." + threads.FIELD_THREADNAME;
                        }
                        if (dataTable.Columns.Contains(FIELD_THREADCOLORFAMILYNAME))
                        {
                            dataTable.Columns[FIELD_THREADCOLORFAMILYNAME].Expression = "Parent(" + relationName + ")." + threads.FIELD_COLORFAMILYNAME;
                        }

                        if (isMatch)
                        {
                            string matchRelationName = threadDataTable.TableName + "_MATCH" + threads.FIELD_THREADID + "_DataRelation";
                            DataRelation matchRelation = new DataRelation(matchRelationName, threadTable.Columns[threads.FIELD_THREADID], dataTable.Columns[matchThreadIDFieldName], false);
                            dataTable.DataSet.Relations.Add(matchRelation);

                            // Unlike the primary columns, the MATCH columns are required here. A
                            // missing one leads to a NullReferenceException.
                            dataTable.Columns["MATCH" + FIELD_BRANDNAME].Expression = "Parent(" + matchRelationName + ")." + threads.FIELD_BRANDNAME;
                            dataTable.Columns["MATCH" + FIELD_THREADSWATCH].Expression = "Parent(" + matchRelationName + ")." + threads.FIELD_THREADSWATCH;
                            dataTable.Columns["MATCH" + FIELD_THREADCOLOR].Expression = "Parent(" + matchRelationName + ")." + threads.FIELD_THREADCOLOR;
                            dataTable.Columns["MATCH" + FIELD_THREADNAME].Expression = "Parent(" + matchRelationName + ")." + threads.FIELD_THREADNAME;
                            dataTable.Columns["MATCH" + FIELD_THREADCOLORFAMILYNAME].Expression = "Parent(" + matchRelationName + ")." + threads.FIELD_COLORFAMILYNAME;
                            if (setIsInInventory)
                            {
                                // The inventory flag follows the match thread, not the primary
                                // one, so a match pair shows whether its match is in stock.
                                dataTable.Columns[FIELD_ISININVENTORY].Expression = "Parent(" + matchRelationName + ")." + threads.FIELD_ISININVENTORY;
                            }
                        }
                    }

                    // Accepting changes after the expressions are set leaves the rows Unchanged,
                    // so later change tracking starts from this point.
                    dataTable.AcceptChanges();

                    threads = null;
                }
            }

            return dataTable;
        }
        /// <summary>
        /// 04/10/2011. Gets a comma delimited list of Brand ID's from a DataTable
        /// </summary>
        /// <param name="dataTable">A DataTable containing the Brand IDs</param>
        /// <param name="brandIDFieldName">The name of the Brand ID field to set the foreign key from.</param>
        /// <param name="matchBrandIDFieldName">The name of the matching Brand ID field to set the foreign key from.</param>
        /// <param name="isMatch">Sets whether or not this is a match.</param>
        /// <returns>String.</returns>
        private string getBrandIDList(DataTable dataTable, string brandIDFieldName, string matchBrandIDFieldName, bool isMatch)
        {
            string returnString = "";
            foreach (DataRow dataRow in dataTable.Rows)
            {
                string brandid = dataRow[brandIDFieldName].ToString();
                // Wrapping the ID in delimiters before the search stops one ID from matching
                // inside another, for example 1 inside ,12,.
                if (returnString.IndexOf(delimiter + brandid + delimiter) == -1)
                {
                    returnString = returnString + delimiter + brandid + delimiter;
                }

                if (isMatch)
                {
                    brandid = dataRow[matchBrandIDFieldName].ToString();
                    if (returnString.IndexOf(delimiter + brandid + delimiter) == -1)
                    {
                        returnString = returnString + delimiter + brandid + delimiter;
                    }
                }
            }

            // Each entry was added as ",id,", so neighbours produce ",,". For example, ",3,,5,"
            // becomes ",3,5,".
            returnString = returnString.Replace(delimiter + delimiter, delimiter);
            if (returnString != "")
            {
                // Removes the leading and trailing delimiter. For example, ",3,5," becomes "3,5".
                // An empty table stays "".
                returnString = returnString.Substring(delimiter.Length, returnString.Length - delimiter.Length - delimiter.Length);
            }

            return returnString;
        }
        #endregion

        #region Functions for DataRows
        /// <summary>
        /// 04/11/2011. Sets the thread foreign values from a DataRow.
        /// </summary>
        /// <param name="dataRow">A DataRow.</param>
        /// <param name="threadid">The thread id.</param>
        /// <param name="isMatch">Sets whether or not this is a match pair.</param>
        /// <returns>DataRow.</returns>
        public DataRow SetThreadDataRow(DataRow dataRow, int threadid, bool isMatch)
        {
            if (dataRow != null)
            {
                Threads threads = new Threads();
                // The thread row is looked up by ID with its foreign values. When none is found,
                // the pair's columns are blanked in the else branch.
                DataRow threadDataRow = threads.Find(threadid);
                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
                string columnPrefix = "";
                if (isMatch)
                {
                    columnPrefix = "MATCH";
                }
                if (threadDataRow != null)
                {
                    // A field is written only when its text differs, so rows whose values already
                    // match gain no pending change.
                    if (dataRow[columnPrefix + FIELD_BRANDNAME].ToString() != threadDataRow[FIELD_BRANDNAME].ToString())
                    {
                        handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_BRANDNAME, threadDataRow[FIELD_BRANDNAME].ToString());
                    }
                    if (dataRow[columnPrefix + FIELD_THREADSWATCH].ToString() != threadDataRow[FIELD_THREADSWATCH].ToString())
                    {
                        handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADSWATCH, threadDataRow[FIELD_THREADSWATCH].ToString());
                    }
                    if (dataRow[columnPrefix + FIELD_THREADCOLOR].ToString() != threadDataRow[FIELD_THREADCOLOR].ToString())
                    {
                        handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADCOLOR, threadDataRow[FIELD_THREADCOLOR].ToString());
                    }
                    if (dataRow[columnPrefix + FIELD_THREADNAME].ToString() != threadDataRow[FIELD_THREADNAME].ToString())
                    {
                        handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADNAME, threadDataRow[FIELD_THREADNAME].ToString());
                    }
                    if (dataRow[columnPrefix + FIELD_THREADCOLORFAMILYID].ToString() != threadDataRow[FIELD_THREADCOLORFAMILYID].ToString())
                    {
                        handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADCOLORFAMILYID, threadDataRow[FIELD_THREADCOLORFAMILYID].ToString());
                    }
                    if (dataRow[columnPrefix + FIELD_THREADCOLORFAMILYNAME].ToString() != threadDataRow[FIELD_THREADCOLORFAMILYNAME].ToString())
                    {
                        handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADCOLORFAMILYNAME, threadDataRow[FIELD_THREADCOLORFAMILYNAME].ToString());
                    }
                }
                else
                {
                    handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_BRANDNAME, "");
                    handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADSWATCH, "");
                    handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADCOLOR, "");
                    handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADNAME, "");
                    handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADCOLORFAMILYID, "");
                    handler.SetField(dataRow.Table, dataRow, columnPrefix + FIELD_THREADCOLORFAMILYNAME, "");
                }

                threads = null;
                threadDataRow = null;
                handler = null;
            }

            return dataRow;
        }

        /// <summary>
        /// 04/11/2011. Sets the thread foreign values for the DataRow from the source data row.
        /// </summary>
        /// <param name="sourceDataRow">Source DataRow.</param>
        /// <param name="dataRow">A DataRow.</param>
        /// <param name="isMatch">Sets whether or not this is a match pair.</param>
        /// <returns>DataRow.</returns>
        private DataRow setThreadDataRow(DataRow sourceDataRow, DataRow dataRow, bool isMatch)
        {
            string prefix = "";
            if (isMatch)
            {
                prefix = "MATCH";
            }
            // An empty brand name on the source falls back to a lookup by THREADBRANDID.
            // Convert.ToInt32 throws if that value is empty or not numeric.
            if (sourceDataRow[FIELD_BRANDNAME].ToString() == "")
            {
                Brands brands = new Brands();
                DataRow brandDataRow = brands.Find(Convert.ToInt32(sourceDataRow["THREADBRANDID"].ToString()));
                if (brandDataRow != null)
                {
                    dataRow[prefix + FIELD_BRANDNAME] = brandDataRow[FIELD_BRANDNAME].ToString();
                }
                brands = null;
            }
            else
            {
                dataRow[prefix + FIELD_BRANDNAME] = sourceDataRow[FIELD_BRANDNAME].ToString();
            }
            dataRow[prefix + FIELD_THREADSWATCH] = sourceDataRow[FIELD_THREADSWATCH].ToString();
            dataRow[prefix + FIELD_THREADCOLOR] = sourceDataRow[FIELD_THREADCOLOR].ToString();
            dataRow[prefix + FIELD_THREADNAME] = sourceDataRow[FIELD_THREADNAME].ToString();
            dataRow[prefix + FIELD_THREADCOLORFAMILYID] = sourceDataRow[FIELD_THREADCOLORFAMILYID].ToString();
            // This tests the brand name, not the family name, to decide whether to look up the
            // colour family. So the family is looked up only when the brand was missing, and
            // Convert.ToInt32 throws on an empty family ID.
            if (sourceDataRow[FIELD_BRANDNAME].ToString() == "")
            {
                CategoryItems familyItems = new CategoryItems();
                DataRow familyDataRow = familyItems.Find(Convert.ToInt32(sourceDataRow[FIELD_THREADCOLORFAMILYID].ToString()));
                if (familyDataRow != null)
                {
                    dataRow[prefix + FIELD_THREADCOLORFAMILYNAME] = familyDataRow[familyItems.FIELD_CATEGORYITEMNAME].ToString();
                }
                familyItems = null;
            }
            else
            {
                dataRow[prefix + FIELD_THREADCOLORFAMILYNAME] = sourceDataRow[FIELD_THREADCOLORFAMILYNAME].ToString();
            }

            return dataRow;
        }
        /// <summary>
        /// 04/11/2011. Sets the inventory foreign values for the DataRow from the source data row.
        /// </summary>
        /// <param name="sourceDataRow">Source DataRow.</param>
        /// <param name="dataRow">A DataRow.</param>
        /// <returns>DataRow.</returns>
        private DataRow setInventoryDataRow(DataRow sourceDataRow, DataRow dataRow)
        {
            // Copies the four inventory values by column name. Both rows must have all four
            // columns or the indexer throws.
            dataRow[FIELD_ISININVENTORY] = sourceDataRow[FIELD_ISININVENTORY];
            dataRow[FIELD_INVENTORYAMOUNT] = sourceDataRow[FIELD_INVENTORYAMOUNT];
            dataRow[FIELD_INVENTORYLOCATION] = sourceDataRow[FIELD_INVENTORYLOCATION];
            dataRow[FIELD_INVENTORYNOTES] = sourceDataRow[FIELD_INVENTORYNOTES];

            return dataRow;
        }
        #endregion
    }
}
