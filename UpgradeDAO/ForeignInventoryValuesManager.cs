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
    /// A ForeignInventoryValuesManager class for managing foreign Inventory values
    /// </summary>
    /// <exclude/>
    public class ForeignInventoryValuesManager
    {
        #region Delclarations
        /// <summary>
        /// 04/30/2011. Symbol constant for ISININVENTORY field name
        /// </summary>
        public readonly string FIELD_ISININVENTORY = "ISININVENTORY";
        /// <summary>
        /// 04/30/2011. Symbol constant for INVENTORYAMOUNT field name
        /// </summary>
        public readonly string FIELD_INVENTORYAMOUNT = "INVENTORYTHREADAMOUNT";
        /// <summary>
        /// 04/30/2011. Symbol constant for INVENTORYLOCATION field name
        /// </summary>
        public readonly string FIELD_INVENTORYLOCATION = "INVENTORYTHREADLOCATION";
        /// <summary>
        /// 04/30/2011. Symbol constant for INVENTORYNOTES field name
        /// </summary>
        public readonly string FIELD_INVENTORYNOTES = "INVENTORYTHREADNOTES";

        string delimiter = ",";
        #endregion

        #region Constructors
        /// <summary>
        /// 04/10/2011. Constructor.
        /// </summary>
        public ForeignInventoryValuesManager()
        {
        }
        #endregion

        #region Inventory Functions
        /// <summary>
        /// 04/10/2011. Sets the inventory foreign values for the specified DataTable.
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <param name="isMatch">Sets whether or not this is a match pair.</param>
        /// <returns>DataTable.</returns>
        public DataTable SetInventoryForeignValues(DataTable dataTable, string threadIDFieldName, bool isMatch)
        {
            // Loads the inventory thread rows and binds them to dataTable through a relation. The
            // isMatch flag is taken but never read on this path.
            InventoryThreads inventoryThreads = new InventoryThreads();
            DataTable inventoryThreadsDataTable = inventoryThreads.LoadWithoutDuplicates();
            setExpressions(dataTable, inventoryThreadsDataTable, threadIDFieldName);

            // Dropping the local references has no effect on the table copy that setExpressions
            // added to dataTable's DataSet. That copy stays there and keeps feeding the computed
            // columns.
            inventoryThreads = null;
            inventoryThreadsDataTable = null;

            return dataTable;
        }
        /// <summary>
        /// 04/10/2011. Sets the inventory foreign values for the specified not loaded DataTable.
        /// </summary>
        /// <param name="inventoryThreadsDataTable">An DataTable of InventoryThreads to use.</param>
        /// <param name="dataTable">A DataTable.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <param name="isMatch">Sets whether or not this is a match pair.</param>
        /// <returns>DataTable.</returns>
        public DataTable SetInventoryForeignValues(DataTable inventoryThreadsDataTable, DataTable dataTable, string threadIDFieldName, bool isMatch)
        {
            InventoryThreads inventoryThreads = new InventoryThreads();
            DataTable temptInventoryThreadsDataTable;
            // A null table means the inventory threads are loaded fresh. A caller that already
            // holds the rows can pass them in to skip the second load.
            if (inventoryThreadsDataTable == null)
            {
                temptInventoryThreadsDataTable = inventoryThreads.LoadWithoutDuplicates();
            }
            else
            {
                temptInventoryThreadsDataTable = inventoryThreadsDataTable;
            }
            setExpressions(dataTable, temptInventoryThreadsDataTable, threadIDFieldName);

            inventoryThreads = null;
            temptInventoryThreadsDataTable = null;

            return dataTable;
        }
        /// <summary>
        /// 04/10/2011. Sets the inventory foreign values for the specified DataView.
        /// </summary>
        /// <param name="dataView">A DataView.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <param name="isMatch">Sets whether or not this is a match pair.</param>
        /// <returns>DataView.</returns>
        public DataView SetInventoryForeignValues(DataView dataView, string threadIDFieldName, bool isMatch)
        {
            // dataView.Table still points at the same table after the call, because setExpressions
            // changes the table in place and returns it. Reassigning Table therefore changes
            // nothing unless another overload returns a different instance.
            DataView inDataView = dataView;
            DataTable dataTable = dataView.Table;

            dataTable = SetInventoryForeignValues(dataTable, threadIDFieldName, isMatch);

            dataView.Table = dataTable;

            return dataView;
        }
        /// <summary>
        /// 04/10/2011. Sets the inventory foreign values for the specified DataTable.
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <param name="inventoryChartIDs">Comma delimited string of the inventory chart IDs to look in. If this is blank, all inventory chart IDs in the database will be enumerated.</param>
        /// <param name="isMatch">Sets whether or not this is a match pair.</param>
        /// <returns>DataTable.</returns>
        public DataTable SetInventoryForeignValues(DataTable dataTable, string threadIDFieldName, string inventoryChartIDs, bool isMatch)
        {
            // inventoryChartIDs is accepted but not passed to the load. The result is built from
            // every inventory, the same as the three-argument overload.
            InventoryThreads inventoryThreads = new InventoryThreads();
            DataTable inventoryThreadsDataTable = inventoryThreads.LoadWithoutDuplicates();
            dataTable = setExpressions(dataTable, inventoryThreadsDataTable, threadIDFieldName);

            inventoryThreads = null;
            inventoryThreadsDataTable = null;

            return dataTable;
        }
        /// <summary>
        /// 04/10/2011. Sets the inventory foreign values for the specified DataView.
        /// </summary>
        /// <param name="dataView">A DataView.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <param name="inventoryChartIDs">Comma delimited string of the inventory chart IDs to look in. If this is blank, all inventory chart IDs in the database will be enumerated.</param>
        /// <param name="isMatch">Sets whether or not this is a match pair.</param>
        /// <returns>DataView.</returns>
        public DataView SetInventoryForeignValues(DataView dataView, string threadIDFieldName, string inventoryChartIDs, bool isMatch)
        {
            DataView inDataView = dataView;
            DataTable dataTable = dataView.Table;

            dataTable = SetInventoryForeignValues(dataTable, threadIDFieldName, inventoryChartIDs, isMatch);

            dataView.Table = dataTable;

            return dataView;
        }
        /// <summary>
        /// 04/10/2011. Sets the inventory foreign values for the specified DataTable.
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <param name="isInInventory">Sets whether or not to only show Threads in inventory.</param>
        /// <param name="inventoryChartIDs">Comma delimited string of the inventory chart IDs to look in. If this is blank, all inventory chart IDs in the database will be enumerated.</param>
        /// <param name="isMatch">Sets whether or not this is a match pair.</param>
        /// <returns>DataTable.</returns>
        public DataTable SetInventoryForeignValues(DataTable dataTable, string threadIDFieldName, bool isInInventory, string inventoryChartIDs, bool isMatch)
        {
            InventoryThreads inventoryThreads = new InventoryThreads();
            // Only this overload hands the chart ID list to the load, so the computed columns see
            // only threads held in those inventories.
            DataTable inventoryThreadsDataTable = inventoryThreads.LoadWithoutDuplicates(inventoryChartIDs);
            dataTable = setExpressions(dataTable, inventoryThreadsDataTable, threadIDFieldName);
            if (isInInventory)
            {
                // GetOnlyInventoryRows returns a new table in a copied DataSet, not the table
                // passed in. It returns null when dataTable has no DataSet, which is why the null
                // check below is needed.
                dataTable = GetOnlyInventoryRows(dataTable, inventoryChartIDs);
            }
            if (dataTable != null)
            {
                // AcceptChanges marks the filled or filtered rows as Unchanged, so later change
                // tracking starts from this state.
                dataTable.AcceptChanges();
            }

            inventoryThreads = null;
            inventoryThreadsDataTable = null;

            return dataTable;
        }
        /// <summary>
        /// 04/10/2011. Sets the inventory expressions
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <param name="inventoryThreadsDataTable">An DataTable of InventoryThreads to use.</param>
        /// <param name="threadIDFieldName">The name of the ID field to set the foreign key from.</param>
        /// <returns>DataTable.</returns>
        private DataTable setExpressions(DataTable dataTable, DataTable inventoryThreadsDataTable, string threadIDFieldName)
        {
            // Relations and expressions referring to Child need the table to sit in a DataSet. A
            // table with no DataSet, or a null table, is returned unchanged.
            if (dataTable != null)
            {
                if (dataTable.DataSet != null)
                {
                    InventoryThreads inventoryThreads = new InventoryThreads();
                    Threads threads = new Threads();

                    if (inventoryThreadsDataTable != null)
                    {
                        // Expressions and relations are stripped before copying. A copied
                        // expression could refer to relations that do not exist in the target
                        // DataSet, and leftover relations would clash.
                        inventoryThreadsDataTable = prepareDataTable(inventoryThreadsDataTable);
                        // The copy is added last, so Tables[Count - 1] fetches it. The table keeps
                        // its own name, so adding it twice to the same DataSet (calling this
                        // method twice on one table) throws a DuplicateNameException.
                        dataTable.DataSet.Tables.Add(inventoryThreadsDataTable.Copy());
                        DataTable inventoryThreadsTable = dataTable.DataSet.Tables[dataTable.DataSet.Tables.Count - 1];
                        // The relation name comes from the ID field name. A second call on the
                        // same DataSet with the same field creates a duplicate name, and
                        // Relations.Add throws.
                        string relationName = threadIDFieldName + "_" + inventoryThreads.FIELD_INVENTORYTHREADTHREADID + "_DataRelation";
                        // The parent is the thread ID column in dataTable and the child is the
                        // inventory rows, so one thread can have several inventory rows.
                        // createConstraints is false, so IDs without a match and duplicate IDs do
                        // not raise constraint errors.
                        DataRelation relation = new DataRelation(relationName, dataTable.Columns[threadIDFieldName], inventoryThreadsTable.Columns[inventoryThreads.FIELD_INVENTORYTHREADTHREADID], false);
                        dataTable.DataSet.Relations.Add(relation);
                        try
                        {
                            // The plain "Child." form works only when the parent table has exactly
                            // one child relation. If there are several, assigning the expression
                            // throws EvaluateException and the code retries below with the
                            // relation named.
                            if (dataTable.Columns.Contains(threads.FIELD_ISININVENTORY))
                            {
                                // ISININVENTORY evaluates to 1 when at least one inventory row
                                // exists for the thread and 0 otherwise. The ISNULL fallback of 0
                                // turns a missing child into 0.
                                dataTable.Columns[threads.FIELD_ISININVENTORY].Expression = "IIF(ISNULL(Child." + inventoryThreads.FIELD_INVENTORYTHREADTHREADID + ", 0) = 0, 0, 1)";
                            }
                            if (dataTable.Columns.Contains(threads.FIELD_INVENTORYAMOUNT))
                            {
                                dataTable.Columns[threads.FIELD_INVENTORYAMOUNT].Expression = "Child." + inventoryThreads.FIELD_INVENTORYTHREADAMOUNT + "";
                            }
                            if (dataTable.Columns.Contains(threads.FIELD_INVENTORYLOCATION))
                            {
                                dataTable.Columns[threads.FIELD_INVENTORYLOCATION].Expression = "Child." + inventoryThreads.FIELD_INVENTORYTHREADLOCATION + "";
                            }
                            if (dataTable.Columns.Contains(threads.FIELD_INVENTORYNOTES))
                            {
                                dataTable.Columns[threads.FIELD_INVENTORYNOTES].Expression = "Child." + inventoryThreads.FIELD_INVENTORYTHREADNOTES + "";
                            }
                        }
                        catch (DataException)
                        {
                            try
                            {
                                #region Min
                                if (dataTable.Columns[threads.FIELD_ISININVENTORY] != null)
                                {
                                    dataTable.Columns[threads.FIELD_ISININVENTORY].Expression = "IIF(ISNULL(Min(Child(" + relationName + ")." + inventoryThreads.FIELD_INVENTORYTHREADTHREADID + "), 0) = 0, 0, 1)";
                                }
                                if (dataTable.Columns[threads.FIELD_INVENTORYAMOUNT] != null)
                                {
                                    // Min picks the smallest value over all of a thread's
                                    // inventory rows. For text columns (location, notes) that is
                                    // the lowest value in string order, not the value from any
                                    // particular inventory.
                                    dataTable.Columns[threads.FIELD_INVENTORYAMOUNT].Expression = "Min(Child(" + relationName + ")." + inventoryThreads.FIELD_INVENTORYTHREADAMOUNT + ")";
                                }
                                if (dataTable.Columns[threads.FIELD_INVENTORYLOCATION] != null)
                                {
                                    dataTable.Columns[threads.FIELD_INVENTORYLOCATION].Expression = "Min(Child(" + relationName + ")." + inventoryThreads.FIELD_INVENTORYTHREADLOCATION + ")";
                                }
                                if (dataTable.Columns[threads.FIELD_INVENTORYNOTES] != null)
                                {
                                    dataTable.Columns[threads.FIELD_INVENTORYNOTES].Expression = "Min(Child(" + relationName + ")." + inventoryThreads.FIELD_INVENTORYTHREADNOTES + ")";
                                }
                                #endregion
                            }
                            catch (Exception ex)
                            {
                                string msg = ex.Message;
                                string stackTrace = ex.StackTrace;
                            }
                        }
                    }

                    // Sets only local references to null. The added table and relation stay in
                    // dataTable.DataSet.
                    inventoryThreads = null;
                    inventoryThreadsDataTable = null;
                }
            }
            // Returns the same instance that was passed in, now with computed columns tied to the
            // inventory copy.
            return dataTable;
        }

        /// <summary>
        /// 04/10/2011. Gets only inventory Threads rows from the specified data table.
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <returns>DataTable.</returns>
        public DataTable GetOnlyInventoryRows(DataTable dataTable)
        {
            if (dataTable != null)
            {
                Threads threads = new Threads();
                InventoryThreads inventoryThreads = new InventoryThreads();

                // If there is no ISININVENTORY column, nothing is removed, but AcceptChanges below
                // still runs.
                if (dataTable.Columns.Contains(threads.FIELD_ISININVENTORY))
                {
                    // Convert to Boolean turns the 0/1 expression value into false/true. Rows
                    // whose value is DBNull do not satisfy "= false" and are kept.
                    DataRow[] foundDataRows = dataTable.Select("Convert(" + threads.FIELD_ISININVENTORY + ", 'System.Boolean') = false");
                    if (foundDataRows != null)
                    {
                        foreach (DataRow dataRow in foundDataRows)
                        {
                            // Delete only marks rows Deleted. They leave the table at
                            // AcceptChanges below, so deleting inside the loop over the Select
                            // result does not disturb iteration.
                            dataRow.Delete();
                        }
                    }
                }

                // Commits the deletions, and any other pending edits in the table are accepted
                // along with them.
                dataTable.AcceptChanges();

                threads = null;
            }

            return dataTable;
        }
        /// <summary>
        /// 04/10/2011. Gets only inventory Threads rows from the specified data table.
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <param name="inventoryChartIDs">Comma delimited string of the inventory chart IDs to look in. If this is blank, all inventory chart IDs in the database will be enumerated.</param>
        /// <returns>DataTable.</returns>
        public DataTable GetOnlyInventoryRows(DataTable dataTable, string inventoryChartIDs)
        {
            bool found = false;
            DataTable returnDataTable = null;

            // dataTable is dereferenced without a null check, so a null table throws. A table with
            // no DataSet returns null.
            if (dataTable.DataSet != null)
            {
                Threads threads = new Threads();
                InventoryThreads inventoryThreads = new InventoryThreads();

                // Copying the whole DataSet gives an empty table with the same schema, relations
                // and expressions. The rows kept are added there, so the caller's table is left
                // unchanged.
                DataSet localDataSet = dataTable.DataSet.Copy();
                localDataSet.Tables[dataTable.TableName].Clear();
                returnDataTable = localDataSet.Tables[dataTable.TableName];

                if (inventoryChartIDs.Length > 0)
                {
                    // Drops the last character, which assumes the list ends in a delimiter. For
                    // example, "3,7," becomes "3,7". If the string does not end in a comma, the
                    // last digit of the last ID is lost.
                    inventoryChartIDs = inventoryChartIDs.Substring(0, inventoryChartIDs.Length - 1);
                }

                // Only threads already marked in inventory by the expression are considered. The
                // inventory ID check below narrows them further.
                DataRow[] foundDataRows = dataTable.Select("Convert(" + threads.FIELD_ISININVENTORY + ", 'System.Boolean') = true");
                string delimiter = ",";
                char[] delimiters = delimiter.ToCharArray();
                string[] inventoryChartIDList = inventoryChartIDs.Split(delimiters);
                foreach (DataRow dataRow in foundDataRows)
                {
                    found = false;
                    // With no chart IDs, every in-stock row is kept.
                    if (inventoryChartIDs.Length == 0)
                    {
                        found = true;
                    }
                    else
                    {
                        // Looks up the inventory rows in the DataSet table named by TABLE_NAME,
                        // which is expected to be the copy setExpressions added. Convert.ToInt32
                        // throws if the thread ID is DBNull.
                        DataRow[] inventoryDataRows = inventoryThreads.FindByThread(dataTable.DataSet.Tables[inventoryThreads.TABLE_NAME], Convert.ToInt32(dataRow[threads.FIELD_THREADID]), false);
                        if (inventoryDataRows != null)
                        {
                            foreach (DataRow inventoryDataRow in inventoryDataRows)
                            {
                                foreach (string inventoryChartID in inventoryChartIDList)
                                {
                                    // Each list entry must parse as an integer, so an empty entry
                                    // (for example from ",," in the list) makes Convert.ToInt32
                                    // throw a FormatException. The break leaves only the inner
                                    // loop; the outer loop over inventory rows goes on even after
                                    // a match.
                                    if (Convert.ToInt32(inventoryDataRow[inventoryThreads.FIELD_INVENTORYTHREADINVENTORYID]) == Convert.ToInt32(inventoryChartID))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (found)
                    {
                        // Values are copied by column position. This depends on the copied table
                        // having the same column order as the source, which holds because it was
                        // produced by DataSet.Copy.
                        DataRow returnDataRow = returnDataTable.NewRow();
                        for (int colCount = 0; colCount < dataRow.Table.Columns.Count; colCount++)
                        {
                            returnDataRow[colCount] = dataRow[colCount];
                        }
                        // Adding a row to a table with expression columns makes those columns
                        // recompute from the copied relations. They do not keep the copied values.
                        returnDataTable.Rows.Add(returnDataRow);
                    }
                }

                threads = null;
                inventoryThreads = null;
            }

            return returnDataTable;
        }

        /// <summary>
        /// 04/10/2011. Sets the inventory foreign values for the specified DataRow.
        /// </summary>
        /// <param name="dataRow">A DataRow.</param>
        /// <param name="threadid">The thread ID to use to retrieve inventory information</param>
        /// <returns>DataRow.</returns>
        public DataRow SetInventoryDataRow(DataRow dataRow, int threadid)
        {
            if (dataRow != null)
            {
                InventoryThreads inventoryThreads = new InventoryThreads();

                easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
                DataRow[] inventoryThreadDataRows = inventoryThreads.FindByThread(threadid, false);
                // Throws if FindByThread returns null, because only a zero-length array is
                // handled.
                if (inventoryThreadDataRows.Length == 0)
                {
                    handler.SetField(dataRow.Table, dataRow, FIELD_ISININVENTORY, false);
                }
                else
                {
                    handler.SetField(dataRow.Table, dataRow, FIELD_ISININVENTORY, true);
                    // Amount, location and notes are only joined when the amount column exists.
                    // Location and notes are then read without checking that their columns exist.
                    if (dataRow.Table.Columns.Contains(FIELD_INVENTORYAMOUNT))
                    {
                        foreach (DataRow inventoryDataRow in inventoryThreadDataRows)
                        {
                            // Values from several inventory rows are joined with ", ". For
                            // example, amounts 2 and 5 give "2, 5". Values already in dataRow are
                            // kept and added to, so calling this twice repeats them.
                            if (dataRow[FIELD_INVENTORYAMOUNT].ToString() == "")
                            {
                                handler.SetField(dataRow.Table, dataRow, FIELD_INVENTORYAMOUNT, inventoryDataRow[FIELD_INVENTORYAMOUNT].ToString());
                            }
                            else
                            {
                                handler.SetField(dataRow.Table, dataRow, FIELD_INVENTORYAMOUNT, dataRow[FIELD_INVENTORYAMOUNT].ToString() + delimiter + " " + inventoryDataRow[FIELD_INVENTORYAMOUNT].ToString());
                            }
                            if (dataRow[FIELD_INVENTORYLOCATION].ToString() == "")
                            {
                                handler.SetField(dataRow.Table, dataRow, FIELD_INVENTORYLOCATION, inventoryDataRow[FIELD_INVENTORYLOCATION].ToString());
                            }
                            else
                            {
                                handler.SetField(dataRow.Table, dataRow, FIELD_INVENTORYLOCATION, dataRow[FIELD_INVENTORYLOCATION].ToString() + delimiter + " " + inventoryDataRow[FIELD_INVENTORYLOCATION].ToString());
                            }
                            if (dataRow[FIELD_INVENTORYNOTES].ToString() == "")
                            {
                                handler.SetField(dataRow.Table, dataRow, FIELD_INVENTORYNOTES, inventoryDataRow[FIELD_INVENTORYNOTES].ToString());
                            }
                            else
                            {
                                handler.SetField(dataRow.Table, dataRow, FIELD_INVENTORYNOTES, dataRow[FIELD_INVENTORYNOTES].ToString() + delimiter + " " + inventoryDataRow[FIELD_INVENTORYNOTES].ToString());
                            }
                        }
                    }
                }

                inventoryThreads = null;
                inventoryThreadDataRows = null;
            }

            return dataRow;
        }
        /// <summary>
        /// 04/10/2011. Sets the inventory foreign values for the DataRow from the source data row.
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
        /// <summary>
        /// 04/27/2011. Clears the Expression properties and Relationships
        /// </summary>
        /// <param name="dataTable">A DataTable.</param>
        /// <returns>DataTable.</returns>
        private DataTable prepareDataTable(DataTable dataTable)
        {
            // Clears every computed column so the table can be copied into another DataSet without
            // expressions that point at relations missing there.
            foreach (DataColumn column in dataTable.Columns)
            {
                if (column.Expression != "")
                {
                    column.Expression = "";
                }
            }
            // Clearing the relations collections changes the table passed in, not a copy. Callers
            // lose any relations the table had in its own DataSet.
            dataTable.ChildRelations.Clear();
            dataTable.ParentRelations.Clear();

            return dataTable;
        }
        #endregion
    }
}
