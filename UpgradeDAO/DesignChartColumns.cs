/*
 * Loads, edits and saves the column definitions of one chart, kept in the DataTable held in
 * currentDataTable. Loading reads rows for currentChartID from the user database, replaces them
 * with the COLUMN nodes of the chart file at currentFilePath when that file yields markup, and, if
 * no rows remain, reads the system COLUMN table for currentChartTypeID instead. Find, Add, Change
 * and Remove work on currentDataTable, and the Find overloads load a table themselves when none is
 * held. Save writes the table as a COLUMNS block into the chart file and then hands it to
 * UserDesignChartColumns for the user database. The chart id, chart type id and file path must be
 * set before loading or saving, since the queries and file calls read them.
 */
using System;
using System.Data;
using System.Xml;
using QuanoLix.easySuite.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
	public class DesignChartColumns
	{
		/// <summary>
		/// The system-level fallback query swaps this text for COLUMN, and every table returned is
		/// renamed back to TABLE_NAME.
		/// </summary>
		public readonly string TABLE_NAME = "DESIGNCHARTCOLUMN";
		public readonly string PLURAL_TABLE_NAME = "DESIGNCHARTCOLUMNS";
		/// <summary>
		/// Searched as //COLUMN, so COLUMN elements at any depth of the chart markup match;
		/// PLURAL_NODE_NAME wraps the block that getXML writes.
		/// </summary>
		public readonly string NODE_NAME = "COLUMN";
		public readonly string PLURAL_NODE_NAME = "COLUMNS";

		/// <summary>
		/// Each FIELD_ name serves as both the database column name and the XML attribute name, so
		/// file and table map onto each other only while these match.
		/// </summary>
		public readonly string FIELD_COLUMNID = "COLUMNID";
		public readonly string FIELD_COLUMNCHARTTYPEID = "COLUMNCHARTTYPEID";
		public readonly string FIELD_COLUMNCHARTINDEX = "COLUMNCHARTINDEX";
		public readonly string FIELD_COLUMNMAPPINGNAME = "COLUMNMAPPINGNAME";
		public readonly string FIELD_COLUMNNAME = "COLUMNNAME";
		public readonly string FIELD_COLUMNWIDTH = "COLUMNWIDTH";
		public readonly string FIELD_COLUMNALIGNMENT = "COLUMNALIGNMENT";
		public readonly string FIELD_COLUMNISDELETED = "COLUMNISDELETED";

		/// <summary>
		/// Shared working table: every Load and every overload that takes a DataTable replaces it,
		/// and Find, Add, Change, Remove, getXML and Save all act on it.
		/// </summary>
		public DataTable currentDataTable;
		public int currentChartTypeID;
		public int currentChartID;
		/// <summary>
		/// currentChartID selects rows in the user database and is written into rows read from
		/// the chart file or changed, while currentChartIndex is written into rows added.
		/// </summary>
		public int currentChartIndex = 0;
		/// <summary>
		/// Read by the chart-file lookups in getChartDataTable and Save, so it must be set before
		/// either runs.
		/// </summary>
		public string currentFilePath = "";

		/// <summary>
		/// Only currentChartTypeID is set here; currentChartID stays 0 until the three-argument
		/// Load sets it, so an earlier Load() queries chart 0.
		/// </summary>
		public DesignChartColumns() 
		{ 
			easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
			currentChartTypeID = 0;

			easySuiteUpgradeDAO_Handler = null;
		}

		// METHODS
		public DataTable Load(int chartIndex, string filePath)
		{
			// This overload leaves currentChartID unchanged, so the query and the rows read from
			// the file use the chart id set earlier; chartIndex only affects rows added later.
			currentChartIndex = chartIndex;
			currentFilePath = filePath;
			DataTable dataTable = Load();
			return dataTable; 
		}

		public DataTable Load(int chartid, int chartIndex, string filePath)
		{
			currentChartID = chartid;
			currentChartIndex = chartIndex;
			currentFilePath = filePath;
			DataTable dataTable = Load();
			return dataTable; 
		}

		public DataTable Load()
		{
			// Try mapped to the charttype and user level
			DataTable dataTable = getChartDataTable();
			// A null result, which comes from markup that stays unreadable, leaves
			// currentDataTable holding the previous table.
			if (dataTable != null)
			{
				dataTable.TableName = TABLE_NAME;
				currentDataTable = dataTable;
			}
			return dataTable; 
		}

		/// <summary>
		/// Reads only the user database, with no chart file and no system fallback, matching id
		/// against COLUMNCHARTINDEX.
		/// </summary>
		public DataTable Load(int id)
		{
			easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
			string selectScript = getMainSelectScript();
			selectScript += easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNCHARTINDEX + " = " + id.ToString();
			DataTable dataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);
			dataTable.TableName = TABLE_NAME;
			currentDataTable = dataTable;
			easySuiteUpgradeDAO_Handler = null;
			return dataTable; 
		}

		public DataTable Load(string name)
		{
			easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
			string selectScript = getMainSelectScript();
			// Null becomes an empty string and single quotes are doubled, so it's becomes 'it''s'
			// in the query.
			selectScript += easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNMAPPINGNAME + " = '" + (name ?? "").Replace("'", "''") + "'";
			DataTable dataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);
			dataTable.TableName = TABLE_NAME;
			currentDataTable = dataTable;
			easySuiteUpgradeDAO_Handler = null;
			return dataTable; 
		}

		/// <summary>
		/// Selects the seven stored fields plus a literal false named COLUMNISDELETED, so every
		/// loaded row reads as not deleted; the trailing space lets callers append a WHERE clause
		/// directly.
		/// </summary>
		private string getMainSelectScript()
		{
			easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
			string sqlScript = 
				easySuiteUpgradeDAO_Handler.SQLSCRIPT_SELECT +
				FIELD_COLUMNID + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
				FIELD_COLUMNCHARTTYPEID + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
				FIELD_COLUMNCHARTINDEX + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
				FIELD_COLUMNMAPPINGNAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
				FIELD_COLUMNNAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
				FIELD_COLUMNWIDTH + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
				FIELD_COLUMNALIGNMENT + easySuiteUpgradeDAO_Handler.SQLSCRIPT_FIELDDELIMITER +
				"false" + easySuiteUpgradeDAO_Handler.SQLSCRIPT_AS + FIELD_COLUMNISDELETED + 
				easySuiteUpgradeDAO_Handler.SQLSCRIPT_FROM + easySuiteUpgradeDAO_Handler.SQLSCRIPT_LEFT_BRACKET + TABLE_NAME + easySuiteUpgradeDAO_Handler.SQLSCRIPT_RIGHT_BRACKET
				+ " ";
			easySuiteUpgradeDAO_Handler = null;
			return sqlScript;
		}

		private DataTable getChartDataTable()
		{
			easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
			string selectScript = getMainSelectScript();
			selectScript += easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNCHARTINDEX + " = " + currentChartID.ToString();
			DataTable dataTable = easySuiteUpgradeDAO_Handler.GetUserDataTable(selectScript, TABLE_NAME);
			// An empty string means the file gave no markup, and the database rows are kept.
			string chartXML = easySuiteUpgradeDAO_Handler.GetChartXML(currentFilePath, false);
			if (chartXML != "")
			{
				// Columns from the chart file take the place of the user database rows, as chart
				// threads do. This returns null when the markup stays unreadable.
				dataTable = getChartDataTable(dataTable, chartXML);
			}
			if (dataTable != null)
			{
				// The fallback rewrites the script to read the system COLUMN table and to select
				// currentChartID in place of the stored chart index, e.g. chart 7, type 3 gives 7
				// AS COLUMNCHARTINDEX ... WHERE COLUMNCHARTTYPEID = 3. If that table is also
				// empty, an empty table is returned.
				if (dataTable.Rows.Count == 0)
				{
					selectScript = getMainSelectScript();
					selectScript = selectScript.Replace(TABLE_NAME, "COLUMN");
					selectScript = selectScript.Replace(FIELD_COLUMNCHARTINDEX, (currentChartID + easySuiteUpgradeDAO_Handler.SQLSCRIPT_AS + FIELD_COLUMNCHARTINDEX));
					selectScript += easySuiteUpgradeDAO_Handler.SQLSCRIPT_WHERE + FIELD_COLUMNCHARTTYPEID + " = " + currentChartTypeID;
					dataTable = easySuiteUpgradeDAO_Handler.GetSystemDataTable(selectScript, TABLE_NAME);
				}
				dataTable.TableName = TABLE_NAME;
			}
			easySuiteUpgradeDAO_Handler = null;
			return dataTable; 
		}
		
		/// <summary>
		/// Reuses the schema of the database table, filling it with one row per COLUMN node in
		/// document order; chart type and chart index come from the current fields, not from the
		/// file.
		/// </summary>
		private DataTable getChartDataTable(DataTable dataTable, string chartXML)
		{
			if (chartXML != "")
			{
				// Rows are cleared before parsing, so even when null is returned the table passed
				// in has lost its rows.
				dataTable.Rows.Clear();
				XmlDocument xmlDocument = new XmlDocument();
				try
				{
					xmlDocument.LoadXml(chartXML);
				}
				catch (Exception)
				{
					chartXML = repairXML(chartXML);
					try
					{
						xmlDocument.LoadXml(chartXML);
					}
					catch (Exception)
					{
						return null;
					}
				}
				XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//" + NODE_NAME);
				// Ids are renumbered from 1 in node order, e.g. three nodes give 1, 2 and 3; any
				// COLUMNID attribute in the file is not read.
				int columnid = 1;
				for(int i = 0; i < xmlNodeList.Count; i++)
				{
					XmlNode xmlNode = xmlNodeList[i];
					DataRow dataRow = dataTable.NewRow();
					dataRow[FIELD_COLUMNID] = columnid;
					dataRow[FIELD_COLUMNCHARTTYPEID] = currentChartTypeID;
					dataRow[FIELD_COLUMNCHARTINDEX] = currentChartID;
					// A COLUMN node lacking one of these attributes makes the indexer return null,
					// and the .Value access then throws.
					dataRow[FIELD_COLUMNMAPPINGNAME] = xmlNode.Attributes[FIELD_COLUMNMAPPINGNAME].Value;
					dataRow[FIELD_COLUMNNAME] = xmlNode.Attributes[FIELD_COLUMNNAME].Value;
					// A width that is not an integer string makes Convert.ToInt32 throw out of the
					// load.
					dataRow[FIELD_COLUMNWIDTH] = Convert.ToInt32(xmlNode.Attributes[FIELD_COLUMNWIDTH].Value);
					dataRow[FIELD_COLUMNALIGNMENT] = xmlNode.Attributes[FIELD_COLUMNALIGNMENT].Value;
					dataRow[FIELD_COLUMNISDELETED] = false;
					dataTable.Rows.Add(dataRow);
					columnid++;
				}
				xmlDocument = null;
				xmlNodeList = null;
			}
			return dataTable; 
		}
		
		/// <summary>
		/// The call chain Save() to Save(true) to Save(true, true) writes the file and the database
		/// and alerts on a corrupted file.
		/// </summary>
		public bool Save()
		{
			bool isSaved = false;
			isSaved = Save(true);
			return isSaved; 
		}
		public bool Save(bool saveFile)
		{
			bool isSaved = Save(saveFile, true);
			return isSaved; 
		}
		/// <summary>
		/// The file is written first, and the user database is saved only if that succeeds. With
		/// saveFile false the file step counts as done and only the database is written. When the
		/// chart file yields no markup, or markup that cannot be read even after repair, nothing is
		/// saved and the result is false.
		/// </summary>
		public bool Save(bool saveFile, bool alertOfCorruptedFile)
		{
			bool isSaved = false;
			easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
			string chartXML = easySuiteUpgradeDAO_Handler.GetChartXML(currentFilePath, alertOfCorruptedFile);
			if (chartXML != "")
			{
				XmlDocument xmlDocument = new XmlDocument();
				try
				{
					xmlDocument.LoadXml(chartXML);
				}
				catch (Exception)
				{
					chartXML = repairXML(chartXML);
					try
					{
						xmlDocument.LoadXml(chartXML);
					}
					catch (Exception)
					{
						return false;
					}
				}
				XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//" + NODE_NAME);	// all children
				string newChartColumns = getXML();
				// With no COLUMN nodes, the block is placed before the closing CHARTS tag by plain
				// text replace; if that exact text is absent, the markup stays unchanged but the
				// save still goes ahead.
				if(xmlNodeList.Count == 0)
				{
					xmlDocument.InnerXml = xmlDocument.InnerXml.Replace("</CHARTS>", newChartColumns + "</CHARTS>");
				}
				else
				{
					// Otherwise the parent of the first COLUMN node is replaced by the column block,
					// which drops any other children of that parent as well.
					xmlDocument.InnerXml = xmlDocument.InnerXml.Replace(xmlNodeList[0].ParentNode.OuterXml, newChartColumns);
				}
				// The serialized document after the replacement is what gets written to the file.
				string xml = xmlDocument.OuterXml;
				if (saveFile)
				{
					isSaved = easySuiteUpgradeDAO_Handler.SaveFile(currentFilePath, xml);
				}
				else
				{
					isSaved = true;
				}
				if (isSaved)
				{
					UserDesignChartColumns userDesignChartColumns = new UserDesignChartColumns();
					// The database save decides the final result, so a written file can still
					// yield false.
					isSaved = userDesignChartColumns.Save(currentDataTable);
					userDesignChartColumns = null;
				}
				xmlDocument = null;
				xmlNodeList = null;
			}
			easySuiteUpgradeDAO_Handler = null;
			return isSaved; 
		}
		/// <summary>
		/// These overloads replace currentDataTable with the given table before saving, so later
		/// Find or Add calls act on that table too.
		/// </summary>
		public bool Save(DataTable dataTable)
		{
			bool isSaved = false;
			currentDataTable = dataTable;
			isSaved = Save();
			return isSaved; 
		}
		public bool Save(DataTable dataTable, bool saveFile)
		{
			bool isSaved = false;
			currentDataTable = dataTable;
			isSaved = Save(saveFile);
			return isSaved; 
		}
		public bool Save(DataTable dataTable, bool saveFile, bool alertOfCorruptedFile)
		{
			bool isSaved = false;
			currentDataTable = dataTable;
			isSaved = Save(saveFile, alertOfCorruptedFile);
			return isSaved; 
		}

		/// <summary>
		/// Builds the COLUMNS block from currentDataTable. It skips rows flagged as deleted and
		/// rows whose id is 0. Values go into single-quoted attributes, the two names escaped, and
		/// the finished string is passed through UpdateChartXML.
		/// </summary>
		private string getXML()
		{
			string xmlString = "";
			easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
			xmlString += ("<" + PLURAL_NODE_NAME + "> ");
			foreach (DataRow dataRow in currentDataTable.Rows)
			{
				// The RowState test comes first because reading a field of a Deleted row throws;
				// rows flagged true in COLUMNISDELETED are left out as well.
				if (dataRow.RowState != DataRowState.Deleted && !easySuiteUpgradeDAO_Handler.ConvertStringToBoolean(dataRow[FIELD_COLUMNISDELETED].ToString()))
				{
					// A null id reads as empty text, and Convert.ToInt32 then throws.
					if (Convert.ToInt32(dataRow[FIELD_COLUMNID].ToString()) != 0)
					{
						xmlString += ("<" + NODE_NAME + " ");

						xmlString += (FIELD_COLUMNID + "='" + dataRow[FIELD_COLUMNID].ToString() + "' ");
						// SecurityElement.Escape turns &, <, >, quotes and apostrophes into
						// entities, e.g. A&B becomes A&amp;B; id, width and alignment are written
						// unescaped.
						xmlString += (FIELD_COLUMNMAPPINGNAME + "='" + System.Security.SecurityElement.Escape(dataRow[FIELD_COLUMNMAPPINGNAME].ToString()) + "' ");
						xmlString += (FIELD_COLUMNNAME + "='" + System.Security.SecurityElement.Escape(dataRow[FIELD_COLUMNNAME].ToString()) + "' ");
						xmlString += (FIELD_COLUMNWIDTH + "='" + dataRow[FIELD_COLUMNWIDTH].ToString() + "' ");
						xmlString += (FIELD_COLUMNALIGNMENT + "='" + dataRow[FIELD_COLUMNALIGNMENT].ToString() + "' ");
						xmlString += " />";
					}
				}
			}
			xmlString += ("</" + PLURAL_NODE_NAME + "> ");
			xmlString = easySuiteUpgradeDAO_Handler.UpdateChartXML(xmlString);
			easySuiteUpgradeDAO_Handler = null;
			return xmlString;
		}

		public DataRow Find(DataTable dataTable, int id)
		{
			currentDataTable = dataTable;
			DataRow dataRow = Find(id);
			return dataRow; 
		}

		/// <summary>
		/// Convert in the filter compares COLUMNID as Int32 whether it is stored as text or as a
		/// number; only the first match is returned, and null if none matches or the column is
		/// missing.
		/// </summary>
		public DataRow Find(int id)
		{
			DataRow dataRow = null;
			if (currentDataTable == null)
			{
				// With no table held, one is loaded by Load(id), which matches id against
				// COLUMNCHARTINDEX in the user database.
				currentDataTable = Load(id);
			}
			if (currentDataTable.Columns.Contains(FIELD_COLUMNID))
			{
				DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_COLUMNID + ", 'System.Int32') = " + id);
				if (dataRows.Length > 0)
				{
					dataRow = dataRows[0];
				}
			}
			return dataRow; 
		}

		public DataRow Find(DataTable dataTable, string name)
		{
			currentDataTable = dataTable;
			DataRow dataRow = Find(name);
			return dataRow; 
		}

		public DataRow Find(string name)
		{
			DataRow dataRow = null;
			if (currentDataTable == null)
			{
				currentDataTable = Load(name);
			}
			if (currentDataTable.Columns.Contains(FIELD_COLUMNMAPPINGNAME))
			{
				// Single quotes in the name are doubled so it stays one filter literal.
				DataRow[] dataRows = currentDataTable.Select(FIELD_COLUMNMAPPINGNAME + " = '" + (name ?? "").Replace("'", "''") + "'");
				if (dataRows.Length > 0)
				{
					dataRow = dataRows[0];
				}
			}
			return dataRow; 
		}
		
		public DataRow Find(DataTable dataTable, int chartindex, string name)
		{
			currentDataTable = dataTable;
			DataRow dataRow = Find(chartindex, name);
			return dataRow; 
		}
		public DataRow Find(int chartindex, string name)
		{
			DataRow dataRow = null;
			if (currentDataTable == null)
			{
				// The table is loaded by name only; the chart index is applied afterwards in the
				// in-memory filter.
				currentDataTable = Load(name);
			}
			if (currentDataTable.Columns.Contains(FIELD_COLUMNCHARTINDEX) && currentDataTable.Columns.Contains(FIELD_COLUMNMAPPINGNAME))
			{
				DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_COLUMNCHARTINDEX + ", 'System.Int32') = " + chartindex 
					+ " and " + FIELD_COLUMNMAPPINGNAME + " = '" + (name ?? "").Replace("'", "''") + "'");
				if (dataRows.Length > 0)
				{
					dataRow = dataRows[0];
				}
			}
			return dataRow; 
		}
		
		public DataRow[] FindByChartIndex(DataTable dataTable, int id)
		{
			currentDataTable = dataTable;
			DataRow[] dataRow = FindByChartIndex(id);
			return dataRow; 
		}

		public DataRow[] FindByChartIndex(int chartindex)
		{
			if (currentDataTable == null)
			{
				currentDataTable = Load();
			}
			DataRow[] dataRows = null;
			// The result is null when the table lacks the chart index column, and an empty array
			// when no row matches.
			if (currentDataTable.Columns.Contains(FIELD_COLUMNCHARTINDEX))
			{
				dataRows = currentDataTable.Select("Convert(" + FIELD_COLUMNCHARTINDEX + ", 'System.Int32') = " + chartindex);
			}
			return dataRows; 
		}

		public bool Add(DataTable dataTable, string mappingname, string name, int width, string alignment)
		{
			bool isAdded = false;
			currentDataTable = dataTable;
			isAdded = Add(mappingname, name, width, alignment);
			return isAdded; 
		}

		/// <summary>
		/// Returns false without adding when no table is held; each value is set only if the table
		/// has that column, and COLUMNISDELETED is not set.
		/// </summary>
		public bool Add(string mappingname, string name, int width, string alignment)
		{
			bool isAdded = false;
			if (currentDataTable != null)
			{
				DataRow dataRow = currentDataTable.NewRow();
				if (currentDataTable.Columns.Contains(FIELD_COLUMNID))
				{
					// The new id is one above the largest id in the table, with a floor of 500001
					// set by GetNextID.
					dataRow[FIELD_COLUMNID] = GetNextID(currentDataTable);
				}
				if (currentDataTable.Columns.Contains(FIELD_COLUMNCHARTTYPEID))
				{
					dataRow[FIELD_COLUMNCHARTTYPEID] = currentChartTypeID;
				}
				if (currentDataTable.Columns.Contains(FIELD_COLUMNCHARTINDEX))
				{
					dataRow[FIELD_COLUMNCHARTINDEX] = currentChartIndex;
				}
				if (currentDataTable.Columns.Contains(FIELD_COLUMNMAPPINGNAME))
				{
					dataRow[FIELD_COLUMNMAPPINGNAME] = mappingname;
				}
				if (currentDataTable.Columns.Contains(FIELD_COLUMNNAME))
				{
					dataRow[FIELD_COLUMNNAME] = name;
				}
				if (currentDataTable.Columns.Contains(FIELD_COLUMNWIDTH))
				{
					dataRow[FIELD_COLUMNWIDTH] = width;
				}
				if (currentDataTable.Columns.Contains(FIELD_COLUMNALIGNMENT))
				{
					dataRow[FIELD_COLUMNALIGNMENT] = alignment;
				}
				try
				{
					// A constraint or type error raised on insert is caught and reported as false.
					currentDataTable.Rows.Add(dataRow);
					isAdded = true;
				}
				catch (System.Exception)
				{
					isAdded = false;
				}
			}
			return isAdded; 
		}

		public bool Change(DataTable dataTable, int id, string mappingname, string name, int width, string alignment)
		{
			bool isChanged = false;
			currentDataTable = dataTable;
			isChanged = Change(id, mappingname, name, width, alignment);
			return isChanged; 
		}

		/// <summary>
		/// Fields are written in order, and the first SetField that returns false stops the rest;
		/// fields already written are not undone here.
		/// </summary>
		public bool Change(int id, string mappingname, string name, int width, string alignment)
		{
			bool isChanged = false;
			DataRow dataRow = Find(id);
			if (dataRow != null)
			{
				easySuiteUpgradeDAO_Handler easySuiteUpgradeDAO_Handler = new easySuiteUpgradeDAO_Handler();
				isChanged = easySuiteUpgradeDAO_Handler.SetField(currentDataTable, dataRow, FIELD_COLUMNID, id);
				if (isChanged)
				{
					isChanged = easySuiteUpgradeDAO_Handler.SetField(currentDataTable, dataRow, FIELD_COLUMNCHARTTYPEID, currentChartTypeID);
				}
				if (isChanged)
				{
					isChanged = easySuiteUpgradeDAO_Handler.SetField(currentDataTable, dataRow, FIELD_COLUMNCHARTINDEX, currentChartID);
				}
				if (isChanged)
				{
					isChanged = easySuiteUpgradeDAO_Handler.SetField(currentDataTable, dataRow, FIELD_COLUMNMAPPINGNAME, mappingname);
				}
				if (isChanged)
				{
					isChanged = easySuiteUpgradeDAO_Handler.SetField(currentDataTable, dataRow, FIELD_COLUMNNAME, name);
				}
				if (isChanged)
				{
					isChanged = easySuiteUpgradeDAO_Handler.SetField(currentDataTable, dataRow, FIELD_COLUMNWIDTH, width);
				}
				if (isChanged)
				{
					isChanged = easySuiteUpgradeDAO_Handler.SetField(currentDataTable, dataRow, FIELD_COLUMNALIGNMENT, alignment);
				}
				easySuiteUpgradeDAO_Handler = null;
			}
			return isChanged; 
		}

		public bool Remove(DataTable dataTable, int id)
		{
			bool isRemoved = false;
			currentDataTable = dataTable;
			isRemoved = Remove(id);
			return isRemoved; 
		}

		/// <summary>
		/// Delete marks a loaded row as Deleted, so getXML skips it; a row added since the last
		/// AcceptChanges is removed from the table at once.
		/// </summary>
		public bool Remove(int id)
		{
			bool isRemoved = false;
			DataRow dataRow = Find(id);
			if (dataRow != null)
			{
				dataRow.Delete();
				isRemoved = true;
			}
			return isRemoved; 
		}

		public bool Remove(DataTable dataTable, string name)
		{
			bool isRemoved = false;
			currentDataTable = dataTable;
			isRemoved = Remove(name);
			return isRemoved; 
		}

		public bool Remove(string name)
		{
			bool isRemoved = false;
			DataRow dataRow = Find(name);
			if (dataRow != null)
			{
				dataRow.Delete();
				isRemoved = true;
			}
			return isRemoved; 
		}
		/// <summary>
		/// The parameter hides the currentDataTable field, so the table passed in is the one
		/// scanned; each row goes through CopyOriginalIfDeleted before its id is read.
		/// </summary>
		public int GetNextID(DataTable currentDataTable)
		{
			int tempChartID = 0;
			foreach (DataRow dataRow in currentDataTable.Rows)
			{
				tempChartID = Math.Max(tempChartID, Convert.ToInt32(easySuiteUpgradeDAO_Handler.CopyOriginalIfDeleted(dataRow)[FIELD_COLUMNID].ToString()));
			}
			// Examples: ids 1, 2 and 3 give max 3, then 500003, and the result is 500004; an empty
			// table gives 500001; a max of 500010 gives 500011.
			if (tempChartID < 500000)	// set a minimum key size which is greater than 65,535
			{
				tempChartID += 500000;
			}
			int nextID = tempChartID + 1;
			return nextID; 
		}
		/// <summary>
		/// Each call covers the text between one DesignCharts attribute name and the next, so these
		/// seven pairs rely on the attributes appearing in this order in the markup.
		/// </summary>
		private string repairXML(string chartXML)
		{
			string repairedChartXML = chartXML;
			DesignCharts designCharts = new DesignCharts();
			repairedChartXML = replaceSpecialCharacters(repairedChartXML, designCharts.FIELD_DESIGNCHARTNAME, designCharts.FIELD_DESIGNCHARTPATTERNNAME);
			repairedChartXML = replaceSpecialCharacters(repairedChartXML, designCharts.FIELD_DESIGNCHARTPATTERNNAME, designCharts.FIELD_DESIGNCHARTDESIGNEDBY);
			repairedChartXML = replaceSpecialCharacters(repairedChartXML, designCharts.FIELD_DESIGNCHARTDESIGNEDBY, designCharts.FIELD_DESIGNCHARTCOMPANY);
			repairedChartXML = replaceSpecialCharacters(repairedChartXML, designCharts.FIELD_DESIGNCHARTCOMPANY, designCharts.FIELD_DESIGNCHARTCOPYRIGHT);
			repairedChartXML = replaceSpecialCharacters(repairedChartXML, designCharts.FIELD_DESIGNCHARTCOPYRIGHT, designCharts.FIELD_DESIGNCHARTNOTES);
			repairedChartXML = replaceSpecialCharacters(repairedChartXML, designCharts.FIELD_DESIGNCHARTNOTES, designCharts.FIELD_DESIGNCHARTIMAGEFILENAME);
			repairedChartXML = replaceSpecialCharacters(repairedChartXML, designCharts.FIELD_DESIGNCHARTIMAGEFILENAME, designCharts.FIELD_DESIGNCHARTEMBEDDEDIMAGE);
			designCharts = null;
			return repairedChartXML;
		}
		
		private string replaceSpecialCharacters(string chartXML, string firstFieldName, string secondFieldName)
		{
			string repairedChartXML = chartXML;
			DesignCharts designCharts = new DesignCharts();

			string equalsSign = "=";
			string spaceSign = " ";
			string quoteMark = "'";
			string fixedApostSign = "apos;";
			string escapedAmpSign = "&amp;";
			string fixedEscapedAmpSign = "amp;";
			string ampSign = "&";
			string fixedAmpSign = "amp;";
			
			// The start index skips the name, = and opening quote; the end index steps back over
			// the closing quote and the space before the next name. For X='ab' Y, start is 0+1+1+1
			// = 3 and end is 7-1-1 = 5, giving ab.
			int startingIndex = (repairedChartXML.IndexOf(firstFieldName) + firstFieldName.Length + equalsSign.Length + quoteMark.Length);
			int endingIndex = (repairedChartXML.IndexOf(secondFieldName) - spaceSign.Length - quoteMark.Length);
			// The value is rewritten only where the exact name='value' text occurs, and each
			// replacement uses the text taken before it. A missing next name leaves it as it is.
			if (startingIndex < repairedChartXML.Length && endingIndex >= startingIndex)
			{
				string fixText = repairedChartXML.Substring(startingIndex, (endingIndex - startingIndex));
				if(fixText.IndexOf(quoteMark) != -1)
				{
					repairedChartXML = repairedChartXML.Replace(firstFieldName + equalsSign + quoteMark + fixText + quoteMark, firstFieldName + equalsSign + quoteMark + fixText.Replace(quoteMark, fixedApostSign) + quoteMark);
				}
				if(fixText.IndexOf(escapedAmpSign) != -1)
				{
					repairedChartXML = repairedChartXML.Replace(firstFieldName + equalsSign + quoteMark + fixText + quoteMark, firstFieldName + equalsSign + quoteMark + fixText.Replace(escapedAmpSign, fixedEscapedAmpSign) + quoteMark);
				}
				if(fixText.IndexOf(ampSign) != -1)
				{
					repairedChartXML = repairedChartXML.Replace(firstFieldName + equalsSign + quoteMark + fixText + quoteMark, firstFieldName + equalsSign + quoteMark + fixText.Replace(ampSign, fixedAmpSign) + quoteMark);
				}
			}
			return repairedChartXML;
		}
	}
}
