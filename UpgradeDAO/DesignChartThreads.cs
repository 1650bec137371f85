/*
 * Builds and edits a DataTable of one design chart's thread rows, each pairing a brand and thread
 * with a match brand and match thread. Loading runs a select joined to the chart table for
 * currentChartID, and when the chart file yields XML it throws those rows away and rebuilds them
 * from the file's THREAD nodes, after which SetForeignKeys fills the display columns. Find, Add,
 * Change and Remove all work on the shared currentDataTable in memory, and Remove only flags rows
 * as deleted. Save writes the unflagged rows back into the chart file's XML and then passes the
 * table to UserDesignChartThreads for the database. Most overloads only set currentChartID,
 * currentChartIndex, currentFilePath or currentDataTable and delegate, so those fields must hold
 * the intended chart and file before a parameterless call.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Xml;
//---------------------------------------------------------------------------------------
using QuanoLix.easySuite.IOFunctions;
//---------------------------------------------------------------------------------------
namespace QuanoLix.easySuite.UpgradeDAO
{
	public class DesignChartThreads
	{
		/// <summary>
		/// The table every Find, Add, Change, Remove and Save call works on. Overloads that take a
		/// DataTable replace it, and Find, FindByDesignChart and Add load it themselves when it is
		/// null.
		/// </summary>
		public System.Data.DataTable currentDataTable;

		#region Fields
			/// <summary>
			/// TABLE_NAME is used both in the SQL and as the TableName given to every loaded table.
			/// DESIGNCHART_TABLE_NAME is the table joined in getMainSelectScript.
			/// </summary>
			public readonly string TABLE_NAME = "DESIGNCHARTTHREAD";
			public readonly string PLURAL_TABLE_NAME = "DESIGNCHARTTHREADS";
			public readonly string DESIGNCHART_TABLE_NAME = "DESIGNCHART";
			public readonly string BRAND_TABLE_NAME = "BRAND";
			public readonly string THREAD_TABLE_NAME = "THREAD";

			/// <summary>
			/// NODE_NAME forms the "//THREAD" XPath, which matches THREAD elements at any depth in
			/// the chart file. PLURAL_NODE_NAME wraps the thread list only when Save finds no
			/// THREAD node to replace.
			/// </summary>
			public readonly string NODE_NAME = "THREAD";
			public readonly string PLURAL_NODE_NAME = "THREADS";

			/// <summary>
			/// Only the FIELD_DESIGNCHARTTHREAD... names and the chart name are read from the
			/// database; the rest are aliases that the select fills with placeholders and
			/// SetForeignKeys later fills. The brand, thread, match brand and match thread names
			/// are also the XML attribute names read in getChartDataTable and written in getXML.
			/// </summary>
			public readonly string FIELD_DESIGNCHARTTHREADID = "DESIGNCHARTTHREADID";
			public readonly string FIELD_DESIGNCHARTTHREADDESIGNCHARTID = "DESIGNCHARTTHREADDESIGNCHARTID";
			public readonly string FIELD_DESIGNCHARTNAME = "CHARTNAME";
			public readonly string FIELD_DESIGNCHARTTHREADBRANDID = "THREADTYPEID";
			public readonly string FIELD_BRANDNAME = "BRANDDISPLAYNAME";
			public readonly string FIELD_DESIGNCHARTTHREADTHREADID = "THREADID";
			public readonly string FIELD_THREADSWATCH = "THREADSWATCH";
			public readonly string FIELD_THREADCOLOR = "THREADCOLOR";
			public readonly string FIELD_THREADNAME = "THREADNAME";
			public readonly string FIELD_THREADCOLORFAMILYID = "COLORFAMILYID";
			public readonly string FIELD_THREADCOLORFAMILYNAME = "COLORFAMILYDISPLAYNAME";
			public readonly string FIELD_DESIGNCHARTTHREADMATCHBRANDID = "MATCHTHREADTYPEID";
			public readonly string FIELD_MATCHBRANDNAME = "MATCHBRANDDISPLAYNAME";
			public readonly string FIELD_DESIGNCHARTTHREADMATCHTHREADID = "MATCHTHREADID";
			public readonly string FIELD_MATCHTHREADSWATCH = "MATCHTHREADSWATCH";
			public readonly string FIELD_MATCHTHREADCOLOR = "MATCHTHREADCOLOR";
			public readonly string FIELD_MATCHTHREADNAME = "MATCHTHREADNAME";
			public readonly string FIELD_MATCHTHREADCOLORFAMILYID = "MATCHCOLORFAMILYID";
			public readonly string FIELD_MATCHTHREADCOLORFAMILYNAME = "MATCHCOLORFAMILYDISPLAYNAME";
			public readonly string FIELD_DESIGNCHARTTHREADISDELETED = "DESIGNCHARTTHREADISDELETED";
			public readonly string FIELD_MATCHTHREADISININVENTORY = "ISININVENTORY";
			public readonly string FIELD_INVENTORYAMOUNT = "INVENTORYAMOUNT";
			public readonly string FIELD_INVENTORYLOCATION = "INVENTORYLOCATION";
			public readonly string FIELD_INVENTORYNOTES = "INVENTORYNOTES";

			/// <summary>
			/// Column names of the joined chart table. FIELD_DESIGNCHARTID is the right side of the
			/// join condition.
			/// </summary>
			public readonly string FIELD_DESIGNCHARTID = "CHARTID";
			public readonly string FIELD_BRANDID = "BRANDID";
			public readonly string FIELD_THREADID = "THREADID";
		#endregion
		#region Initialization
			/// <summary>
			/// currentChartID filters every chart-level select and is stamped onto every row built
			/// from XML. Its default of 0 stays in force unless a chartid overload or the caller
			/// sets it. currentFilePath names the chart file read by Load and rewritten by Save.
			/// </summary>
			public int currentChartIndex = 0;
			public int currentChartID = 0;
			public string currentFilePath = "";

			public DesignChartThreads()
			{
			}
		#endregion
			#region Load
				public System.Data.DataTable Load(int chartIndex, string filePath)
				{
					DataTable dataTable = null;
					dataTable = Load(chartIndex, filePath, true);
					return dataTable;
				}
				/// <summary>
				/// currentChartID is not touched here, so the chart ID from an earlier call or the
				/// default 0 is used.
				/// </summary>
				public System.Data.DataTable Load(int chartIndex, string filePath, bool alertOfCorruptedFiled)
				{
					DataTable dataTable = null;

					currentChartIndex = chartIndex;
					currentFilePath = filePath;

					dataTable = Load(alertOfCorruptedFiled);
					return dataTable;
				}
				/// <summary>
				/// Sets all three state fields before the shared load, which is the overload to use
				/// when switching charts.
				/// </summary>
				public System.Data.DataTable Load(int chartid, int chartIndex, string filePath, bool alertOfCorruptedFiled)
				{
					DataTable dataTable = null;
					currentChartID = chartid;
					currentChartIndex = chartIndex;
					currentFilePath = filePath;

					dataTable = Load(alertOfCorruptedFiled);
					return dataTable;
				}
				/// <summary>
				/// currentChartID keeps its earlier value; only index and path are replaced before
				/// delegating.
				/// </summary>
				public System.Data.DataTable Load(System.Data.DataTable inventoryThreadsDataTable, int chartIndex, string filePath, bool alertOfCorruptedFiled)
				{
					DataTable dataTable = null;

					currentChartIndex = chartIndex;
					currentFilePath = filePath;

					dataTable = Load(inventoryThreadsDataTable, alertOfCorruptedFiled);
					return dataTable;
				}
				public System.Data.DataTable Load(System.Data.DataTable inventoryThreadsDataTable, int chartid, int chartIndex, string filePath, bool alertOfCorruptedFiled)
				{
					DataTable dataTable = null;
					currentChartID = chartid;
					currentChartIndex = chartIndex;
					currentFilePath = filePath;

					dataTable = Load(inventoryThreadsDataTable, alertOfCorruptedFiled);
					return dataTable;
				}
				public System.Data.DataTable Load()
				{
					DataTable dataTable = null;
					dataTable = Load(true);
					return dataTable;
				}
				/// <summary>
				/// Shared load path. getChartDataTable returns null when the chart XML cannot be
				/// parsed even after repair, and that null is stored in currentDataTable and
				/// returned as is.
				/// </summary>
				public System.Data.DataTable Load(bool alertOfCorruptedFile)
				{
					DataTable dataTable = null;

					dataTable = getChartDataTable(alertOfCorruptedFile);

					if(dataTable != null)
					{
						dataTable.TableName = TABLE_NAME;
					}

					currentDataTable = dataTable;

					SetForeignKeys();

					return dataTable;
				}
				/// <summary>
				/// Follows the same steps as Load(bool): file-or-database rows, table renamed,
				/// stored, then foreign values filled.
				/// </summary>
				public System.Data.DataTable Load(System.Data.DataTable inventoryThreadsDataTable, bool alertOfCorruptedFile)
				{
					DataTable dataTable = null;
					dataTable = getChartDataTable(alertOfCorruptedFile);

					if (dataTable != null)
					{
						dataTable.TableName = TABLE_NAME;
					}

					currentDataTable = dataTable;

					SetForeignKeys();

					return dataTable;
				}
				/// <summary>
				/// Reads from the database only, with no chart file merge. For id 5 the script ends
				/// with the handler's WHERE text followed by "DESIGNCHARTTHREADID = 5".
				/// </summary>
				public System.Data.DataTable Load(int id)
				{
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();
					string selectScript = "";

					selectScript = getMainSelectScript();
					selectScript = selectScript + dataFunction.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTTHREADID + " = " + id;

					System.Data.DataTable dataTable = dataFunction.GetUserDataTable(selectScript, TABLE_NAME);
					dataTable.TableName = TABLE_NAME;

					currentDataTable = dataTable;

					SetForeignKeys();

					dataFunction = null;

					return dataTable;
				}
				/// <summary>
				/// Database-only load of every thread row of one chart. FindByDesignChart calls it
				/// when no table is loaded yet.
				/// </summary>
				public System.Data.DataTable LoadByDesignChart(int threadchartid)
				{
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();
					string selectScript = "";

					selectScript = getMainSelectScript();
					selectScript = selectScript + dataFunction.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTTHREADDESIGNCHARTID + " = " + threadchartid;

					System.Data.DataTable dataTable = dataFunction.GetUserDataTable(selectScript, TABLE_NAME);
					dataTable.TableName = TABLE_NAME;

					currentDataTable = dataTable;

					SetForeignKeys();

					dataFunction = null;

					return dataTable;
				}
				/// <summary>
				/// Only the row IDs, brand and thread IDs and the chart name come from the tables.
				/// Every other column is a constant placeholder ('' for text, 0 for color family
				/// IDs, false for the flags) so that the resulting DataTable already has the
				/// columns that SetForeignKeys, Change and getXML read or write. The inner join
				/// keeps only rows whose chart ID exists in the chart table.
				/// </summary>
				private string getMainSelectScript()
				{
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();
					string mainSelectScript = "";

					mainSelectScript = mainSelectScript + 
						dataFunction.SQLSCRIPT_SELECT +
						FIELD_DESIGNCHARTTHREADID + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						FIELD_DESIGNCHARTTHREADDESIGNCHARTID + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						DESIGNCHART_TABLE_NAME + dataFunction.SQLSCRIPT_TABLEDELIMITER + FIELD_DESIGNCHARTNAME + dataFunction.SQLSCRIPT_AS + FIELD_DESIGNCHARTNAME + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						FIELD_DESIGNCHARTTHREADBRANDID + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_BRANDNAME + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						FIELD_DESIGNCHARTTHREADTHREADID + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_THREADSWATCH + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_THREADCOLOR + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_THREADNAME + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"0" + dataFunction.SQLSCRIPT_AS + FIELD_THREADCOLORFAMILYID + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_THREADCOLORFAMILYNAME + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						FIELD_DESIGNCHARTTHREADMATCHBRANDID + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_MATCHBRANDNAME + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						FIELD_DESIGNCHARTTHREADMATCHTHREADID + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_MATCHTHREADSWATCH + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_MATCHTHREADCOLOR + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_MATCHTHREADNAME + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"0" + dataFunction.SQLSCRIPT_AS + FIELD_MATCHTHREADCOLORFAMILYID + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_MATCHTHREADCOLORFAMILYNAME + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"false" + dataFunction.SQLSCRIPT_AS + FIELD_MATCHTHREADISININVENTORY + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_INVENTORYAMOUNT + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_INVENTORYLOCATION + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"''" + dataFunction.SQLSCRIPT_AS + FIELD_INVENTORYNOTES + dataFunction.SQLSCRIPT_FIELDDELIMITER +
						"false" + dataFunction.SQLSCRIPT_AS + FIELD_DESIGNCHARTTHREADISDELETED + " " +
						dataFunction.SQLSCRIPT_FROM +
						"(" + TABLE_NAME + " " + dataFunction.SQLSCRIPT_INNERJOIN +
							DESIGNCHART_TABLE_NAME + dataFunction.SQLSCRIPT_ON + "(" +
								TABLE_NAME + dataFunction.SQLSCRIPT_TABLEDELIMITER + FIELD_DESIGNCHARTTHREADDESIGNCHARTID + dataFunction.SQLSCRIPT_EQUALS +
								DESIGNCHART_TABLE_NAME + dataFunction.SQLSCRIPT_TABLEDELIMITER + FIELD_DESIGNCHARTID +
							")) ";

					dataFunction = null;

					return mainSelectScript;
				}
				/// <summary>
				/// Fills the display columns of currentDataTable from brand, thread, inventory and
				/// color family lookups. The thread calls receive the color family ID columns among
				/// their targets, and the color family name calls that take those same columns as
				/// input run after them. Inventory values are looked up by the match thread ID
				/// only.
				/// </summary>
				public void SetForeignKeys()
				{
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();

					dataFunction.SetForeignKeys_Brand(currentDataTable, FIELD_DESIGNCHARTTHREADBRANDID, FIELD_BRANDNAME);
					dataFunction.SetForeignKeys_Brand(currentDataTable, FIELD_DESIGNCHARTTHREADMATCHBRANDID, FIELD_MATCHBRANDNAME);

					dataFunction.SetForeignKeys_Thread(currentDataTable, FIELD_DESIGNCHARTTHREADTHREADID, FIELD_THREADSWATCH, FIELD_THREADCOLOR, FIELD_THREADNAME, FIELD_THREADCOLORFAMILYID);
					dataFunction.SetForeignKeys_Thread(currentDataTable, FIELD_DESIGNCHARTTHREADMATCHTHREADID, FIELD_MATCHTHREADSWATCH, FIELD_MATCHTHREADCOLOR, FIELD_MATCHTHREADNAME, FIELD_MATCHTHREADCOLORFAMILYID);

					dataFunction.SetForeignKeys_Inventory(currentDataTable, FIELD_DESIGNCHARTTHREADMATCHTHREADID, FIELD_MATCHTHREADISININVENTORY, FIELD_INVENTORYAMOUNT, FIELD_INVENTORYLOCATION, FIELD_INVENTORYNOTES);
					dataFunction.SetForeignKeys_ColorFamily(currentDataTable, FIELD_THREADCOLORFAMILYID, FIELD_THREADCOLORFAMILYNAME);
					dataFunction.SetForeignKeys_ColorFamily(currentDataTable, FIELD_MATCHTHREADCOLORFAMILYID, FIELD_MATCHTHREADCOLORFAMILYNAME);
 
					dataFunction = null;
				}
				/// <summary>
				/// Same as the flagged overload with the corruption alert on.
				/// </summary>
				private System.Data.DataTable getChartDataTable()
				{
					System.Data.DataTable dataTable = null;
					dataTable = getChartDataTable(true);
					return dataTable;
				}
				/// <summary>
				/// The database query runs first so the table has the select's columns even when
				/// the file supplies the rows. A non-empty file XML then replaces all database
				/// rows; an empty one leaves the database rows in place. For chart ID 3 and a file
				/// with two THREAD nodes, the result is two rows with IDs 1 and 2 and chart ID 3,
				/// whatever the database held.
				/// </summary>
				private System.Data.DataTable getChartDataTable(bool alertOfCorruptedFile)
				{
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();

					string selectScript = getMainSelectScript();
					selectScript = selectScript + dataFunction.SQLSCRIPT_WHERE + FIELD_DESIGNCHARTTHREADDESIGNCHARTID + " = " + currentChartID;

					System.Data.DataTable dataTable = dataFunction.GetUserDataTable(selectScript, TABLE_NAME);

					string chartXML = dataFunction.GetChartXML(currentFilePath, alertOfCorruptedFile);

					if (chartXML != "")
					{
						dataTable = getChartDataTable(dataTable, chartXML);
					}
						
					if(dataTable != null)
					{
						dataTable.TableName = TABLE_NAME;
					}

					dataFunction = null;

					return dataTable;
				}
				/// <summary>
				/// Expects dataTable to be non-null and to have the columns built by
				/// getMainSelectScript, since every new row writes to them by name.
				/// </summary>
				private System.Data.DataTable getChartDataTable(System.Data.DataTable dataTable, string chartXML)
				{
					if (chartXML != "")
					{
						// Without this, we get multiples of the same items showing up
						dataTable.Rows.Clear();

						System.Xml.XmlDocument chartXmlDocument = new System.Xml.XmlDocument();

						// On a parse failure the text goes through repairXML and is parsed once
						// more; if that also fails, null is returned and callers receive a null
						// table.
						try
						{
							chartXmlDocument.LoadXml(chartXML);
						}
						catch (Exception) // Illegal set operation in LSE with the design chart name having a ' in it.
						{
							chartXML = repairXML(chartXML);

							try
							{
								chartXmlDocument.LoadXml(chartXML);
							}
							catch (Exception)
							{
								return null;
								// Well, we tried.
							}
						}

						System.Xml.XmlNodeList chartNodes = chartXmlDocument.SelectNodes("//" + NODE_NAME);
						// Row IDs are numbered from 1 in document order on every load, not read
						// from the file, so the third THREAD node always gets ID 3 and IDs are not
						// kept across loads.
						int currentDesignChartThreadID = 1;

						for (int i = 0; i < chartNodes.Count; ++i)
						{
							System.Xml.XmlNode chartNode = chartNodes[i];
							System.Data.DataRow newRow;

							newRow = dataTable.NewRow();
							newRow[FIELD_DESIGNCHARTTHREADID] = currentDesignChartThreadID;
							newRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID] = currentChartID;

							// An empty attribute is rewritten to "0" in the in-memory XmlDocument
							// before conversion, so Convert.ToInt32 receives a number and the row
							// stores 0. The same step repeats for each of the four ID attributes.
							if (chartNode.Attributes[FIELD_DESIGNCHARTTHREADBRANDID].Value == "")
							{
								chartNode.Attributes[FIELD_DESIGNCHARTTHREADBRANDID].Value = "0";
							}
							
							newRow[FIELD_DESIGNCHARTTHREADBRANDID] = Convert.ToInt32(chartNode.Attributes[FIELD_DESIGNCHARTTHREADBRANDID].Value);

							if (chartNode.Attributes[FIELD_DESIGNCHARTTHREADTHREADID].Value == "")
							{
								chartNode.Attributes[FIELD_DESIGNCHARTTHREADTHREADID].Value = "0";
							}

							newRow[FIELD_DESIGNCHARTTHREADTHREADID] = Convert.ToInt32(chartNode.Attributes[FIELD_DESIGNCHARTTHREADTHREADID].Value);

							if (chartNode.Attributes[FIELD_DESIGNCHARTTHREADMATCHBRANDID].Value == "")
							{
								chartNode.Attributes[FIELD_DESIGNCHARTTHREADMATCHBRANDID].Value = "0";
							}

							newRow[FIELD_DESIGNCHARTTHREADMATCHBRANDID] = Convert.ToInt32(chartNode.Attributes[FIELD_DESIGNCHARTTHREADMATCHBRANDID].Value);

							if (chartNode.Attributes[FIELD_DESIGNCHARTTHREADMATCHTHREADID].Value == "")
							{
								chartNode.Attributes[FIELD_DESIGNCHARTTHREADMATCHTHREADID].Value = "0";
							}

							newRow[FIELD_DESIGNCHARTTHREADMATCHTHREADID] = Convert.ToInt32(chartNode.Attributes[FIELD_DESIGNCHARTTHREADMATCHTHREADID].Value);
							// Both flags start false. The inventory columns are filled by the
							// SetForeignKeys call that Load makes after this method returns.
							newRow[FIELD_MATCHTHREADISININVENTORY] = false;
							newRow[FIELD_DESIGNCHARTTHREADISDELETED] = false;
							currentDesignChartThreadID++;

							dataTable.Rows.Add(newRow);
						}

						chartXmlDocument = null;
						chartNodes = null;
					}

					return dataTable;
				}
				private System.Data.DataRow getBrand(int brandid)
				{
					System.Data.DataRow thisBrand = null;

					return thisBrand;
				}
				private System.Data.DataRow getThread(int threadid)
				{
					System.Data.DataRow thisThread = null;

					return thisThread;
				}
			#endregion
			#region Save
				/// <summary>
				/// Writes both the chart file and the database.
				/// </summary>
				public bool Save()
				{
					bool wasSaved = false;
					wasSaved = Save(true);
					return wasSaved;
				}
				/// <summary>
				/// Reads the current chart file, parses it with the same repair-and-retry as
				/// loading, puts the XML from getXML in place of the existing thread list,
				/// optionally writes the file, and then saves currentDataTable to the database.
				/// With saveFile false the disk write is skipped but the database save still runs.
				/// </summary>
				public bool Save(bool saveFile)
				{
					bool wasSaved = false;
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();

					string chartXML = dataFunction.GetChartXML(currentFilePath);

					// An empty file text, or one that cannot be read even after repair, means
					// nothing is saved and false is returned, and the database is not written either.
					if (chartXML != "")
					{
						System.Xml.XmlDocument chartXmlDocument = new System.Xml.XmlDocument();

						try
						{
							chartXmlDocument.LoadXml(chartXML);
						}
						catch (Exception) // Illegal set operation in LSE with the design chart name having a ' in it.
						{
							chartXML = repairXML(chartXML);
							try
							{
								chartXmlDocument.LoadXml(chartXML);
							}
							catch (Exception)
							{
								return false;
							}
						}

						System.Xml.XmlNodeList chartNodes = chartXmlDocument.SelectNodes("//" + NODE_NAME);
						string newChartNodesXML = getXML();
						string newChartXML = "";

						// Setting InnerXml on the first THREAD node's parent replaces all of that
						// parent's children. For example, <THREADS><THREAD .../><THREAD
						// .../></THREADS> ends up holding only the newly built THREAD elements.
						if (chartNodes.Count > 0)
						{
							chartNodes[0].ParentNode.InnerXml = newChartNodesXML;
							newChartXML = chartXmlDocument.OuterXml;
						}
						else
						{
							// With no THREAD node, a new THREADS block is inserted by text
							// replacement just before the closing CHARTS tag. If the text has no
							// "</CHARTS>", Replace changes nothing and no thread list is added.
							newChartXML = chartXML.Replace("</CHARTS>", "<" + PLURAL_NODE_NAME + ">" + newChartNodesXML + "</" + PLURAL_NODE_NAME + "></CHARTS>");
						}

						if (saveFile)
						{
							wasSaved = dataFunction.SaveFile(currentFilePath, newChartXML);
						}
						else
						{
							wasSaved = true;
						}

						// The database save runs only after the file step succeeded, and its
						// result alone then decides the return value.
						if (wasSaved)
						{
							UserDesignChartThreads userDesignChartThread = new UserDesignChartThreads();
							wasSaved = userDesignChartThread.Save(currentDataTable);
							userDesignChartThread = null;
						}

						dataFunction = null;
						chartXmlDocument = null;
						chartNodes = null;
					}

					return wasSaved;
				}
				/// <summary>
				/// Builds one self-closing THREAD element per row that is neither in Deleted state
				/// nor flagged deleted. A table without the deleted-flag column yields an empty
				/// string, as does an empty table. A row with brand 2, thread 15 and both match IDs
				/// 0 yields &lt;THREAD THREADTYPEID='2' THREADID='15' MATCHTHREADTYPEID='0'
				/// MATCHTHREADID='0'  /&gt;, with two spaces before the closing mark because every
				/// attribute ends with a space.
				/// </summary>
				private string getXML()
				{
					string returnXML = "";
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();

					foreach (System.Data.DataRow designChartThreadsRow in currentDataTable.Rows)
					{
						if (designChartThreadsRow.RowState != DataRowState.Deleted)
						{
							if (designChartThreadsRow.Table.Columns.Contains(FIELD_DESIGNCHARTTHREADISDELETED))
							{
								// Rows whose flag converts to true are left out, which is how
								// Remove takes effect in the saved file.
								if (!dataFunction.ConvertStringToBoolean(designChartThreadsRow[FIELD_DESIGNCHARTTHREADISDELETED].ToString()))
								{
									returnXML = returnXML + "<" + NODE_NAME + " ";

									if (designChartThreadsRow.Table.Columns.Contains(FIELD_DESIGNCHARTTHREADBRANDID))
									{
										returnXML = returnXML + FIELD_DESIGNCHARTTHREADBRANDID + "='" + designChartThreadsRow[FIELD_DESIGNCHARTTHREADBRANDID].ToString() + "' ";
									}

									if (designChartThreadsRow.Table.Columns.Contains(FIELD_DESIGNCHARTTHREADTHREADID))
									{
										returnXML = returnXML + FIELD_DESIGNCHARTTHREADTHREADID + "='" + designChartThreadsRow[FIELD_DESIGNCHARTTHREADTHREADID].ToString() + "' ";
									}

									if (designChartThreadsRow.Table.Columns.Contains(FIELD_DESIGNCHARTTHREADMATCHBRANDID))
									{
										returnXML = returnXML + FIELD_DESIGNCHARTTHREADMATCHBRANDID + "='" + designChartThreadsRow[FIELD_DESIGNCHARTTHREADMATCHBRANDID].ToString() + "' ";
									}

									if (designChartThreadsRow.Table.Columns.Contains(FIELD_DESIGNCHARTTHREADMATCHTHREADID))
									{
										returnXML = returnXML + FIELD_DESIGNCHARTTHREADMATCHTHREADID + "='" + designChartThreadsRow[FIELD_DESIGNCHARTTHREADMATCHTHREADID].ToString() + "' ";
									}

                                    returnXML = returnXML + " />";
								}
							}
						}
					}

					dataFunction = null;
					return returnXML;
				}
				/// <summary>
				/// Replaces the working table and saves both file and database.
				/// </summary>
				public bool Save(System.Data.DataTable dataTable)
				{
					bool wasSaved = false;

					currentDataTable = dataTable;
					wasSaved = Save();

					return wasSaved;
				}
				/// <summary>
				/// Replaces the working table, then saves with the given choice about writing the
				/// file.
				/// </summary>
				public bool Save(System.Data.DataTable dataTable, bool saveFile)
				{
					bool wasSaved = false;

					currentDataTable = dataTable;
					wasSaved = Save(saveFile);

					return wasSaved;
				}
			#endregion
			#region Find
				/// <summary>
				/// Makes the given table the working table before searching it.
				/// </summary>
				public System.Data.DataRow[] Find(System.Data.DataTable dataTable, int id)
				{
					currentDataTable = dataTable;

					System.Data.DataRow[] foundRows = Find(id);

					return foundRows;
				}
				/// <summary>
				/// When nothing is loaded, loads the single row from the database by ID first. The
				/// Convert in the filter makes the ID compare as an integer whatever the column's
				/// type. Returns null when the ID column is missing, otherwise a possibly empty
				/// array; rows flagged deleted are still included.
				/// </summary>
				public System.Data.DataRow[] Find(int id)
				{
					if (currentDataTable == null)
					{
						currentDataTable = Load(id);
					}

					System.Data.DataRow[] foundRows = null;

					if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADID))
					{
						foundRows = currentDataTable.Select("Convert(" + FIELD_DESIGNCHARTTHREADID + ", 'System.Int32') = " + id);
					}

					return foundRows;
				}
				/// <summary>
				/// Makes the given table the working table before searching it by chart.
				/// </summary>
				public System.Data.DataRow[] FindByDesignChart(System.Data.DataTable dataTable, int threadchartid)
				{
					currentDataTable = dataTable;

					System.Data.DataRow[] foundRows = FindByDesignChart(threadchartid);

					return foundRows;
				}
				/// <summary>
				/// Same pattern as Find, keyed by chart ID; with no table loaded it loads that
				/// chart's rows from the database.
				/// </summary>
				public System.Data.DataRow[] FindByDesignChart(int threadchartid)
				{
					System.Data.DataRow[] foundRows = null;

					if (currentDataTable == null)
					{
						currentDataTable = LoadByDesignChart(threadchartid);
					}

					if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADDESIGNCHARTID))
					{
						foundRows = currentDataTable.Select("Convert(" + FIELD_DESIGNCHARTTHREADDESIGNCHARTID + ", 'System.Int32') = " + threadchartid);
					}

					return foundRows;
				}
			#endregion
			#region Add
				/// <summary>
				/// Makes the given table the working table before adding the row to it.
				/// </summary>
				public bool Add(System.Data.DataTable dataTable, int designChartid, int brandid, int threadid, int matchbrandid, int matchthreadid)
				{
					bool wasAdded = false;

					currentDataTable = dataTable;
					wasAdded = Add(designChartid, brandid, threadid, matchbrandid, matchthreadid);

					return wasAdded;
				}
				/// <summary>
				/// With no table loaded, Load() runs with the current chart, path and alert on. The
				/// new row is only added in memory and reaches the file and database on the next
				/// Save. Each column is set only when the table has it, and any exception from
				/// Rows.Add, such as a constraint violation, gives false.
				/// </summary>
				public bool Add(int designChartid, int brandid, int threadid, int matchbrandid, int matchthreadid)
				{
					bool wasAdded = false;

					if (currentDataTable == null)
					{
						currentDataTable = Load();
					}

					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();
					System.Data.DataRow newDesignChartThreadRow = currentDataTable.NewRow();

					if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADID))
					{
						// The next ID is one above the highest numeric ID still in the table, so
						// rows that are only flagged deleted still count toward it.
						newDesignChartThreadRow[FIELD_DESIGNCHARTTHREADID] = GetNextID(currentDataTable);
					}

					if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADDESIGNCHARTID))
					{
						newDesignChartThreadRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID] = designChartid;
					}

					if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADBRANDID))
					{
						newDesignChartThreadRow[FIELD_DESIGNCHARTTHREADBRANDID] = brandid;
					}

					if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADTHREADID))
					{
						newDesignChartThreadRow[FIELD_DESIGNCHARTTHREADTHREADID] = threadid;
					}

					if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADMATCHBRANDID))
					{
						newDesignChartThreadRow[FIELD_DESIGNCHARTTHREADMATCHBRANDID] = matchbrandid;
					}

					if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADMATCHTHREADID))
					{
						newDesignChartThreadRow[FIELD_DESIGNCHARTTHREADMATCHTHREADID] = matchthreadid;
					}

					if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTTHREADISDELETED))
					{
						newDesignChartThreadRow[FIELD_DESIGNCHARTTHREADISDELETED] = false;
					}

					try
					{
						currentDataTable.Rows.Add(newDesignChartThreadRow);
						wasAdded = true;
					}
					catch (Exception)
					{
						wasAdded = false;
					}

					dataFunction = null;
					return wasAdded;
				}
			#endregion
			#region Change
				/// <summary>
				/// Makes the given table the working table before the change is applied.
				/// </summary>
				public bool Change(System.Data.DataTable dataTable, int id, int designChartid, int brandid, int threadid, int matchbrandid, int matchthreadid)
				{
					bool wasChanged = false;

					currentDataTable = dataTable;
					wasChanged = Change(id, designChartid, brandid, threadid, matchbrandid, matchthreadid);

					return wasChanged;
				}
				/// <summary>
				/// Updates only rows that have the given ID and also belong to designChartid,
				/// writing each field only when it differs. The steps are chained: once a SetField
				/// returns false, the later fields are skipped. For a row with brand 2 and thread
				/// 15, Change(…, 2, 20, …) leaves the brand, sets thread 20, refreshes the thread
				/// display values and returns true. It returns false when no row matches, and with
				/// several matches the last one decides the result.
				/// </summary>
				public bool Change(int id, int designChartid, int brandid, int threadid, int matchbrandid, int matchthreadid)
				{
					bool wasChanged = false;
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();
					Threads threads = new Threads();

					System.Data.DataRow[] foundRows = Find(id);

					if (foundRows != null)
					{
						for (int i = 0; i < foundRows.Length; i++)
						{
							System.Data.DataRow foundRow = foundRows[i];

							if (Convert.ToInt32(foundRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID].ToString()) == designChartid)
							{
								if (Convert.ToInt32(foundRow[FIELD_DESIGNCHARTTHREADBRANDID]) != brandid)
								{
									wasChanged = dataFunction.SetField(currentDataTable, foundRow, FIELD_DESIGNCHARTTHREADBRANDID, brandid);
								}
								else
								{
									wasChanged = true;
								}

								if (wasChanged)
								{
									if (Convert.ToInt32(foundRow[FIELD_DESIGNCHARTTHREADTHREADID]) != threadid)
									{
										wasChanged = dataFunction.SetField(currentDataTable, foundRow, FIELD_DESIGNCHARTTHREADTHREADID, threadid);

										if (wasChanged)
										{
											// A thread ID change also refreshes that thread's
											// display values, with false for the main thread and
											// true for the match thread. A brand ID change sets
											// only the ID column.
											foundRow = dataFunction.SetThreadForeignValues(foundRow, threadid, false);
										}
									}
								}

								if (wasChanged)
								{
									if (Convert.ToInt32(foundRow[FIELD_DESIGNCHARTTHREADMATCHBRANDID]) != matchbrandid)
									{
										wasChanged = dataFunction.SetField(currentDataTable, foundRow, FIELD_DESIGNCHARTTHREADMATCHBRANDID, matchbrandid);
									}

									if (wasChanged)
									{
										if (Convert.ToInt32(foundRow[FIELD_DESIGNCHARTTHREADMATCHTHREADID]) != matchthreadid)
										{
											wasChanged = dataFunction.SetField(currentDataTable, foundRow, FIELD_DESIGNCHARTTHREADMATCHTHREADID, matchthreadid);

											if (wasChanged)
											{
												foundRow = dataFunction.SetThreadForeignValues(foundRow, matchthreadid, true);
											}
										}
									}
								}
							}
						}
					}

					dataFunction = null;

					return wasChanged;
				}
			#endregion
			#region Remove
				public bool Remove(System.Data.DataTable dataTable, int id)
				{
					bool wasRemoved = false;

					currentDataTable = dataTable;
					wasRemoved = Remove(id);

					return wasRemoved;
				}
				/// <summary>
				/// Soft delete: sets the deleted flag on every row with this ID, so the rows stay
				/// in the table and getXML later leaves them out. Returns false when nothing is
				/// found; otherwise the last SetField result is returned.
				/// </summary>
				public bool Remove(int id)
				{
					bool wasRemoved = false;
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();

					System.Data.DataRow[] foundRows = Find(id);

					if (foundRows != null)
					{
						foreach (System.Data.DataRow foundRow in foundRows)
						{
							wasRemoved = dataFunction.SetField(currentDataTable, foundRow, FIELD_DESIGNCHARTTHREADISDELETED, true);
						}
					}

					dataFunction = null;

					return wasRemoved;
				}
				public bool Remove(System.Data.DataTable dataTable, int id, int designChartid)
				{
					bool wasRemoved = false;

					currentDataTable = dataTable;
					wasRemoved = Remove(id);

					return wasRemoved;
				}
				/// <summary>
				/// Like Remove(id), but flags only those rows with the ID that belong to
				/// designChartid.
				/// </summary>
				public bool Remove(int id, int designChartid)
				{
					bool wasRemoved = false;
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();

					System.Data.DataRow[] foundRows = Find(id);

					if (foundRows != null)
					{
						foreach (System.Data.DataRow foundRow in foundRows)
						{
							if (Convert.ToInt32(foundRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID].ToString()) == designChartid)
							{
								wasRemoved = dataFunction.SetField(currentDataTable, foundRow, FIELD_DESIGNCHARTTHREADISDELETED, true);
							}
						}
					}

					dataFunction = null;

					return wasRemoved;
				}
				/// <summary>
				/// Makes the given table the working table, then flags that chart's rows.
				/// </summary>
				public bool RemoveByDesignChart(System.Data.DataTable dataTable, int designChartid)
				{
					bool wasRemoved = false;

					currentDataTable = dataTable;
					wasRemoved = RemoveByDesignChart(designChartid);

					return wasRemoved;
				}
				/// <summary>
				/// Flags every row of the chart as deleted, loading the chart's rows from the
				/// database first when no table is loaded.
				/// </summary>
				public bool RemoveByDesignChart(int designChartid)
				{
					bool wasRemoved = false;
					easySuiteUpgradeDAO_Handler dataFunction = new easySuiteUpgradeDAO_Handler();

					System.Data.DataRow[] foundRows = FindByDesignChart(designChartid);

					if (foundRows != null)
					{
						foreach (System.Data.DataRow foundRow in foundRows)
						{
							if (Convert.ToInt32(foundRow[FIELD_DESIGNCHARTTHREADDESIGNCHARTID].ToString()) == designChartid)
							{
								wasRemoved = dataFunction.SetField(currentDataTable, foundRow, FIELD_DESIGNCHARTTHREADISDELETED, true);
							}
						}
					}

					dataFunction = null;

					return wasRemoved;
				}
			#endregion
			#region Methods
				/// <summary>
				/// The parameter hides the field of the same name, so only the passed table is
				/// scanned. Rows in Deleted state and non-numeric IDs are skipped: IDs 1, 4 and "x"
				/// give 5, and an empty table gives 1.
				/// </summary>
				public int GetNextID(System.Data.DataTable currentDataTable)
				{
					int currentHighestID = 0;

					foreach (System.Data.DataRow row in currentDataTable.Rows)
					{
						if (row.RowState != System.Data.DataRowState.Deleted)
						{
							if (isNumber(row[FIELD_DESIGNCHARTTHREADID].ToString()))
							{
								currentHighestID = Math.Max(currentHighestID, Convert.ToInt32(row[FIELD_DESIGNCHARTTHREADID].ToString()));
							}
						}
					}

					int newID = currentHighestID + 1;

					return newID;
				}
				/// <summary>
				/// Rewrites the value of each chart header attribute in turn. Each pair of
				/// DesignCharts field names marks the start and end of one value, so this relies on
				/// those attributes appearing in the file in this order, each directly followed by
				/// the next.
				/// </summary>
				private string repairXML(string chartXML)
				{
					string returnXML = chartXML;
					DesignCharts designCharts = new DesignCharts();

					returnXML = replaceSpecialCharacters(returnXML, designCharts.FIELD_DESIGNCHARTNAME, designCharts.FIELD_DESIGNCHARTPATTERNNAME);
					returnXML = replaceSpecialCharacters(returnXML, designCharts.FIELD_DESIGNCHARTPATTERNNAME, designCharts.FIELD_DESIGNCHARTDESIGNEDBY);
					returnXML = replaceSpecialCharacters(returnXML, designCharts.FIELD_DESIGNCHARTDESIGNEDBY, designCharts.FIELD_DESIGNCHARTCOMPANY);
					returnXML = replaceSpecialCharacters(returnXML, designCharts.FIELD_DESIGNCHARTCOMPANY, designCharts.FIELD_DESIGNCHARTCOPYRIGHT);
					returnXML = replaceSpecialCharacters(returnXML, designCharts.FIELD_DESIGNCHARTCOPYRIGHT, designCharts.FIELD_DESIGNCHARTNOTES);
					returnXML = replaceSpecialCharacters(returnXML, designCharts.FIELD_DESIGNCHARTNOTES, designCharts.FIELD_DESIGNCHARTIMAGEFILENAME);
					returnXML = replaceSpecialCharacters(returnXML, designCharts.FIELD_DESIGNCHARTIMAGEFILENAME, designCharts.FIELD_DESIGNCHARTEMBEDDEDIMAGE);

					designCharts = null;

					return returnXML;
				}
				/// <summary>
				/// The value is taken to start just after name=' and to end just before the "' "
				/// that comes before the second name. If the first name is at position 10 and is 4
				/// characters long, the value starts at 16. Quote characters in it become "apos;",
				/// "&amp;amp;" becomes "amp;", and "&amp;" becomes "amp;".
				/// </summary>
				private string replaceSpecialCharacters(string chartXML, string firstFieldName, string secondFieldName)
				{
					string returnXML = chartXML;
					DesignCharts designCharts = new DesignCharts();

					string equalsSymbol = @"=";
					string space = @" ";
					string quote = @"'";
					string apos = @"apos;";
					string correctAmp = @"&amp;";
					string badAmp = @"amp;";
					string rawAmp = @"&";
					string badAmp2 = "amp;";

					int baseStartIndex = returnXML.IndexOf(firstFieldName) + firstFieldName.Length + equalsSymbol.Length + quote.Length;
					int baseEndIndex = returnXML.IndexOf(secondFieldName) - space.Length - quote.Length;

					// Skips the rewrite when either name is not found in an order that leaves a
					// non-negative span inside the text.
					if(baseStartIndex < returnXML.Length && baseEndIndex >= baseStartIndex)
					{ 
						string foundText = returnXML.Substring(baseStartIndex, baseEndIndex - baseStartIndex);

						if (foundText.IndexOf(quote) != -1)
						{
							returnXML = returnXML.Replace(firstFieldName + equalsSymbol + quote + foundText + quote, firstFieldName + equalsSymbol + quote + foundText.Replace(quote, apos) + quote);
						}

						if (foundText.IndexOf(correctAmp) != -1)
						{
							returnXML = returnXML.Replace(firstFieldName + equalsSymbol + quote + foundText + quote, firstFieldName + equalsSymbol + quote + foundText.Replace(correctAmp, badAmp) + quote);
						}

						if (foundText.IndexOf(rawAmp) != -1)
						{
							returnXML = returnXML.Replace(firstFieldName + equalsSymbol + quote + foundText + quote, firstFieldName + equalsSymbol + quote + foundText.Replace(rawAmp, badAmp2) + quote);
						}
					}

					return returnXML;
				}
				/// <summary>
				/// True when Convert.ToInt32 accepts the text. Empty text, letters, or a value
				/// outside the Int32 range such as "3000000000" throw inside the try and give
				/// false.
				/// </summary>
				public bool isNumber(string numberText)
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
	}
}
