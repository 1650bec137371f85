/*
 * Moves design chart records between the user database table and the chart markup stored in a
 * pattern file, always as a DataTable named for that table. A load runs one fixed SELECT, reads
 * the file's markup through the handler and turns each CHART element into a row, repairing stray
 * quotes and ampersands once if the markup will not parse. Saving hands the table to
 * UserDesignCharts and then writes the rows back into the file as attributes. The public fields
 * are shared state: set the path and chart ID before loading, and keep the row order a load gives,
 * since SaveFile pairs rows with file elements by position.
 */
using System;
using System.Data;
using System.Xml;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class DesignCharts
    {
        /// <summary>
        /// The table that every lookup, edit and save works on. Each Load overload replaces it, and
        /// the overloads that take a DataTable assign it before delegating. The Find methods fill
        /// it from the database only when it is still null.
        /// </summary>
        public DataTable currentDataTable = null;

        public DesignCharts()
        {
        }

        /// <summary>
        /// These names are used both in SQL and in the markup. TABLE_NAME is the table queried and
        /// the name given to every returned DataTable. NODE_NAME and PLURAL_NODE_NAME are the
        /// element names read and written in the file. Each FIELD value is at once a column name
        /// and an attribute name.
        /// </summary>
        public readonly string TABLE_NAME = "DESIGNCHART";
        public readonly string PLURAL_TABLE_NAME = "DESIGNCHARTS";
        public readonly string NODE_NAME = "CHART";
        public readonly string PLURAL_NODE_NAME = "CHARTS";
        public readonly string FIELD_DESIGNCHARTID = "CHARTID";
        public readonly string FIELD_DESIGNCHARTNAME = "CHARTNAME";
        public readonly string FIELD_DESIGNCHARTPATTERNNAME = "PATTERNNAME";
        public readonly string FIELD_DESIGNCHARTDESIGNEDBY = "DESIGNEDBY";
        public readonly string FIELD_DESIGNCHARTCOMPANY = "COMPANY";
        public readonly string FIELD_DESIGNCHARTCOPYRIGHT = "COPYRIGHT";
        public readonly string FIELD_DESIGNCHARTIMAGEFILENAME = "IMAGEFILENAME";
        public readonly string FIELD_DESIGNCHARTEMBEDDEDIMAGE = "EMBEDDEDIMAGE";
        public readonly string FIELD_DESIGNCHARTLASTUPDATED = "LASTUPDATED";
        public readonly string FIELD_DESIGNCHARTNOTES = "NOTES";
        public readonly string FIELD_DESIGNCHARTSORT = "SORT";
        public readonly string FIELD_DESIGNCHARTISDELETED = "ISDELETED";
        public readonly string FIELD_DESIGNCHARTFILEPATH = "FILEPATH";

        public int currentChartIndex = 0;
        /// <summary>
        /// Zero by default. getChartDataTable() always filters on it, so a zero there asks for
        /// CHARTID = 0. getChartDataTable(bool) adds the filter only when the ID is not zero, and
        /// otherwise selects every row.
        /// </summary>
        public int currentChartID = 0;
        /// <summary>
        /// Path of the pattern file whose chart markup is read on load and replaced by SaveFile. It
        /// is also the FILEPATH value given to file rows that carry none.
        /// </summary>
        public string currentFilePath = "";

        /// <summary>
        /// Keeps the chart ID from any earlier call, so the query filters on whatever
        /// currentChartID already holds.
        /// </summary>
        public DataTable Load(int chartIndex, string filePath)
        {
            currentChartIndex = chartIndex;
            currentFilePath = filePath;
            return (Load());
        }

        /// <summary>
        /// Sets all three fields before loading. When the file has markup, its charts then replace
        /// the database row, because Load() clears that row.
        /// </summary>
        public DataTable Load(int currentchartid, int chartIndex, string filePath)
        {
            currentChartID = currentchartid;
            currentChartIndex = chartIndex;
            currentFilePath = filePath;
            return (Load());
        }

        /// <summary>
        /// Unlike the two overloads above, this path keeps the database rows and appends the file's
        /// charts after them.
        /// </summary>
        public DataTable Load(int chartIndex, string filePath, bool alertOfCorruptedFile)
        {
            currentChartIndex = chartIndex;
            currentFilePath = filePath;
            return (Load(alertOfCorruptedFile));
        }

        /// <summary>
        /// Goes through getChartDataTable(), which drops the database rows whenever the file holds
        /// chart markup. The result is therefore either the database row for currentChartID or only
        /// the file's charts.
        /// </summary>
        public DataTable Load()
        {
            DataTable dataTable = getChartDataTable();
            dataTable.TableName = TABLE_NAME;
            currentDataTable = dataTable;
            return (dataTable);
        }

        /// <summary>
        /// Reads the database alone, without the file. The ID goes into the WHERE clause as a
        /// number.
        /// </summary>
        public DataTable Load(int id)
        {
            easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlSelect = getMainSelectScript();
            sqlSelect += dao_Handler.SQLSCRIPT_WHERE;
            sqlSelect += FIELD_DESIGNCHARTID + " = " + id;

            DataTable dataTable = dao_Handler.GetUserDataTable(sqlSelect, TABLE_NAME);
            dataTable.TableName = TABLE_NAME;
            currentDataTable = dataTable;
            dao_Handler = null;
            return (dataTable);
        }

        /// <summary>
        /// The name is passed through FormatStringForSave and quoted before it goes into the WHERE
        /// clause, so it is compared in the form that function renders.
        /// </summary>
        public DataTable Load(string name)
        {
            easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

            string sqlSelect = getMainSelectScript();
            sqlSelect += dao_Handler.SQLSCRIPT_WHERE;
            sqlSelect += FIELD_DESIGNCHARTNAME + " = '" + commonFormatFunctions.FormatStringForSave(name) + "'";

            DataTable dataTable = dao_Handler.GetUserDataTable(sqlSelect, TABLE_NAME);
            dataTable.TableName = TABLE_NAME;
            currentDataTable = dataTable;
            dao_Handler = null;
            commonFormatFunctions = null;
            return (dataTable);
        }

        /// <summary>
        /// Database rows come first and file charts follow, which is the order SaveFile relies on
        /// when it matches rows to CHART elements.
        /// </summary>
        public DataTable Load(bool alertOfCorruptedFile)
        {
            DataTable dataTable = getChartDataTable(alertOfCorruptedFile);
            dataTable.TableName = TABLE_NAME;
            currentDataTable = dataTable;
            return (dataTable);
        }

        /// <summary>
        /// Lists every column except ISDELETED by name, each followed by the handler's delimiter.
        /// It ends with FROM, the table name and a trailing space, so a WHERE clause can be
        /// appended directly.
        /// </summary>
        private string getMainSelectScript()
        {
            easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();
            string sqlSelect = dao_Handler.SQLSCRIPT_SELECT;
            sqlSelect += FIELD_DESIGNCHARTID + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTNAME + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTPATTERNNAME + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTDESIGNEDBY + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTCOMPANY + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTCOPYRIGHT + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTIMAGEFILENAME + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTEMBEDDEDIMAGE + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTLASTUPDATED + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTNOTES + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTSORT + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            sqlSelect += FIELD_DESIGNCHARTFILEPATH + dao_Handler.SQLSCRIPT_FIELDDELIMITER;
            // ISDELETED is not read from the table. The query returns the literal false under that
            // name, so every loaded row reports false whatever the stored value.
            sqlSelect += "false" + dao_Handler.SQLSCRIPT_AS + FIELD_DESIGNCHARTISDELETED + " ";
            sqlSelect += dao_Handler.SQLSCRIPT_FROM + TABLE_NAME + " ";
            dao_Handler = null;
            return (sqlSelect);
        }

        private DataTable getChartDataTable()
        {
            easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlSelect = getMainSelectScript();
            sqlSelect += dao_Handler.SQLSCRIPT_WHERE;
            // With currentChartID at zero this asks for CHARTID = 0.
            sqlSelect += FIELD_DESIGNCHARTID + " = " + currentChartID;

            DataTable dataTable = dao_Handler.GetUserDataTable(sqlSelect, TABLE_NAME);
            // Gets the corresponding chart from the .ptn file.
            string chartXML = dao_Handler.GetChartXML(currentFilePath);
            // The file wins: the database rows are cleared before the CHART elements are added, so
            // the table keeps only the file's charts. If the file gives no markup, the database
            // result is returned untouched.
            if (chartXML != "")
            {
                dataTable.Rows.Clear();
                dataTable = getChartDataTable(dataTable, chartXML);
            }
            dataTable.TableName = TABLE_NAME;
            dao_Handler = null;
            return (dataTable);
        }

        /// <summary>
        /// Same as the overload above, except that the alert flag is passed to GetChartXML and the
        /// database rows are kept.
        /// </summary>
        private DataTable getChartDataTable(bool alertOfCorruptedFile)
        {
            easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();

            string sqlSelect = getMainSelectScript();
            // With no chart ID the WHERE clause is left out and the whole table is selected.
            if (currentChartID != 0)
            {
                sqlSelect += dao_Handler.SQLSCRIPT_WHERE;
                sqlSelect += FIELD_DESIGNCHARTID + " = " + currentChartID;
            }
            DataTable dataTable = dao_Handler.GetUserDataTable(sqlSelect, TABLE_NAME);
            // Gets the corresponding chart from the .ptn file.
            string chartXML = dao_Handler.GetChartXML(currentFilePath, alertOfCorruptedFile);
            // Here the file's charts are appended after the database rows instead of replacing
            // them. For example, 2 database rows and 3 CHART elements give 5 rows, with the file's
            // charts at positions 2 to 4.
            if (chartXML != "")
            {
                dataTable = getChartDataTable(dataTable, chartXML);
            }
            dataTable.TableName = TABLE_NAME;
            dao_Handler = null;
            return (dataTable);
        }

        /// <summary>
        /// Adds one row per CHART element to the given table and returns that same table. The
        /// markup gets two parse attempts, the second after repairXML.
        /// </summary>
        private DataTable getChartDataTable(DataTable dataTable, string chartXML)
        {

            if (chartXML != "")
            {
                CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();
                // A separate instance, so the ID lookups below load and cache their own table and
                // leave this object's currentDataTable alone.
                DesignCharts designCharts = new DesignCharts();

                XmlDocument doc = new XmlDocument();

                try
                {
                    doc.LoadXml(chartXML);
                }
                catch (Exception)
                {
                    // Sometimes the .ptn file is saved with a partial XML table at the end of it.  This is invalid.
                    // Try correcting the XML prior to giving up.
                    chartXML = repairXML(chartXML);
                    try
                    {
                        doc.LoadXml(chartXML);
                    }
                    catch (Exception)
                    {
                        // Rows already in the table are kept, and nothing from the file is added.
                        return (dataTable);
                    }
                }
                // Matches CHART elements at any depth, the same element name SaveFile writes
                // through NODE_NAME.
                XmlNodeList nodeList = doc.SelectNodes("//CHART");

                for (int i = 0; i < nodeList.Count; i++)
                {
                    XmlNode node = nodeList[i];
                    DataRow row = dataTable.NewRow();

                    Int32 chartid = 0;
                    // Make sure this chart is not in the database already
                    if (!string.IsNullOrEmpty(currentFilePath))
                    {
                        // The helper instance has no chart ID or path of its own, so its first
                        // lookup loads the whole table and later elements reuse that cached table.
                        // Every element in this file is looked up by the same path, so each
                        // receives the same ID when a matching row exists.
                        DataRow chartRow = designCharts.FindByFilePath(currentFilePath);
                        if (chartRow != null)
                        {
                            chartid = Convert.ToInt32(chartRow[designCharts.FIELD_DESIGNCHARTID].ToString());
                        }
                    }
                    else
                    {
                        // Without a path, Load() on the helper filters on CHARTID = 0. GetNextID
                        // never returns less than 500001, so this branch never leaves chartid at
                        // zero.
                        DataTable designChartsDataTable = designCharts.Load();
                        chartid = designCharts.GetNextID(designChartsDataTable);
                    }
                    // A zero here means no existing row matched. The ID then comes from GetNextID
                    // against the table being filled, so it stays at 500001 or above and past the
                    // charts this loop has already added.
                    if (chartid == 0)
                    {
                        chartid = GetNextID(dataTable);
                    }
                    row[FIELD_DESIGNCHARTID] = chartid;

                    // These six attributes are read without a null check and must be present on
                    // every CHART element. FormatStringForDisplay turns each stored value back
                    // into display text.
                    row[FIELD_DESIGNCHARTNAME] = commonFormatFunctions.FormatStringForDisplay(node.Attributes[FIELD_DESIGNCHARTNAME].Value);
                    row[FIELD_DESIGNCHARTPATTERNNAME] = commonFormatFunctions.FormatStringForDisplay(node.Attributes[FIELD_DESIGNCHARTPATTERNNAME].Value);
                    row[FIELD_DESIGNCHARTDESIGNEDBY] = commonFormatFunctions.FormatStringForDisplay(node.Attributes[FIELD_DESIGNCHARTDESIGNEDBY].Value);
                    row[FIELD_DESIGNCHARTCOMPANY] = commonFormatFunctions.FormatStringForDisplay(node.Attributes[FIELD_DESIGNCHARTCOMPANY].Value);
                    row[FIELD_DESIGNCHARTCOPYRIGHT] = commonFormatFunctions.FormatStringForDisplay(node.Attributes[FIELD_DESIGNCHARTCOPYRIGHT].Value);
                    row[FIELD_DESIGNCHARTNOTES] = commonFormatFunctions.FormatStringForDisplay(node.Attributes[FIELD_DESIGNCHARTNOTES].Value);
                    // The image name, embedded image and sort order are optional and copied as
                    // stored, with no display formatting. A missing one leaves the column at its
                    // default.
                    if (node.Attributes[FIELD_DESIGNCHARTIMAGEFILENAME] != null)
                    {
                        row[FIELD_DESIGNCHARTIMAGEFILENAME] = node.Attributes[FIELD_DESIGNCHARTIMAGEFILENAME].Value;
                    }
                    if (node.Attributes[FIELD_DESIGNCHARTEMBEDDEDIMAGE] != null)
                    {
                        row[FIELD_DESIGNCHARTEMBEDDEDIMAGE] = node.Attributes[FIELD_DESIGNCHARTEMBEDDEDIMAGE].Value;
                    }
                    if (node.Attributes[FIELD_DESIGNCHARTSORT] != null)
                    {
                        row[FIELD_DESIGNCHARTSORT] = node.Attributes[FIELD_DESIGNCHARTSORT].Value;
                    }
                    // A FILEPATH that is missing, or that formats to an empty string, falls back
                    // to the path being loaded, so every file row records a path.
                    if (node.Attributes[FIELD_DESIGNCHARTFILEPATH] != null)
                    {
                        row[FIELD_DESIGNCHARTFILEPATH] = commonFormatFunctions.FormatStringForDisplay(node.Attributes[FIELD_DESIGNCHARTFILEPATH].Value);
                        if (string.IsNullOrEmpty(row[FIELD_DESIGNCHARTFILEPATH].ToString()))
                        {
                            row[FIELD_DESIGNCHARTFILEPATH] = commonFormatFunctions.FormatStringForDisplay(currentFilePath);
                        }
                    }
                    else
                    {
                        row[FIELD_DESIGNCHARTFILEPATH] = commonFormatFunctions.FormatStringForDisplay(currentFilePath);
                    }
                    dataTable.Rows.Add(row);
                }
                commonFormatFunctions = null;
                doc = null;
                nodeList = null;
            }
            return (dataTable);
        }

        /// <summary>
        /// Same as Save(true): the database first, then the file.
        /// </summary>
        public bool Save()
        {
            bool validStatus = false;
            validStatus = Save(true);
            return (validStatus);
        }

        /// <summary>
        /// The database is saved first. When saveFile is true, the file is written as well, and
        /// the result is true only when both succeed.
        /// </summary>
        public bool Save(bool saveFile)
        {
            bool validStatus = false;
            UserDesignCharts userDesignCharts = new UserDesignCharts();
            validStatus = userDesignCharts.Save(currentDataTable);
            if (saveFile)
            {
                // The &= operator does not short-circuit, so the file is written even when the
                // database save returned false.
                validStatus &= SaveFile();
            }
            userDesignCharts = null;
            return (validStatus);
        }

        /// <summary>
        /// Writes the charts back into the pattern file. If the file already has chart markup, each
        /// CHART node is updated in place from the file's own rows, which a load puts after any
        /// database rows. Otherwise a new single-chart block is built from the first row. Markup
        /// that cannot be read even after repair leaves the file as it is and gives false.
        /// </summary>
        public bool SaveFile()
        {
            bool validStatus = false;
            DataRow row = null;
            bool addingRow = false;
            easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();

            // Gets the corresponding chart from the .ptn file.
            string chartXML = dao_Handler.GetChartXML(currentFilePath);
            string xmlText = "";
            // With existing markup the file is edited in place; with none, a new block is built
            // from currentDataTable. On the first branch currentDataTable must be set, because its
            // row count is read without a null check.
            if (chartXML != "")
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.LoadXml(chartXML);
                }
                catch (Exception)
                {
                    chartXML = repairXML(chartXML);
                    try
                    {
                        doc.LoadXml(chartXML);
                    }
                    catch (Exception)
                    {
                        return (false);
                    }
                }
                XmlNodeList nodeList = doc.SelectNodes("//" + NODE_NAME);
                // The file's rows are taken to be the last ones in the table. Example: 3 rows and
                // 2 elements give 1, so elements 0 and 1 pair with rows 1 and 2. With 1 row and 2
                // elements the result is 0, so element 0 pairs with row 0 and element 1 is
                // skipped.
                int firstFileRow = Math.Max(0, currentDataTable.Rows.Count - nodeList.Count);

                // Space stores in the .ptn file
                for (int i = 0; i < nodeList.Count; i++)
                {
                    XmlNode node = nodeList[i];
                    // Nodes and the file's rows are paired by index, so their order must match the
                    // node order in the file. Nodes past the last row are left as they are.
                    if (firstFileRow + i < currentDataTable.Rows.Count)
                    {
                        row = currentDataTable.Rows[firstFileRow + i];
                        // Only attributes are changed. LASTUPDATED and the chart ID are not
                        // written to the file, and elements keep any attributes this code does not
                        // name.
                        node.Attributes[FIELD_DESIGNCHARTNAME].Value = commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTNAME].ToString());
                        node.Attributes[FIELD_DESIGNCHARTPATTERNNAME].Value = commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTPATTERNNAME].ToString());
                        node.Attributes[FIELD_DESIGNCHARTDESIGNEDBY].Value = commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTDESIGNEDBY].ToString());
                        node.Attributes[FIELD_DESIGNCHARTCOMPANY].Value = commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTCOMPANY].ToString());
                        node.Attributes[FIELD_DESIGNCHARTCOPYRIGHT].Value = commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTCOPYRIGHT].ToString());
                        node.Attributes[FIELD_DESIGNCHARTNOTES].Value = commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTNOTES].ToString());
                        // A missing optional attribute is added to the chart node with an empty value
                        // through appendAttribute instead of being filled from the row.
                        if (node.Attributes[FIELD_DESIGNCHARTIMAGEFILENAME] == null)
                        {
                            appendAttribute(doc, node, FIELD_DESIGNCHARTIMAGEFILENAME, "");
                        }
                        else
                        {
                            node.Attributes[FIELD_DESIGNCHARTIMAGEFILENAME].Value = commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTIMAGEFILENAME].ToString());
                        }
                        if (node.Attributes[FIELD_DESIGNCHARTEMBEDDEDIMAGE] == null)
                        {
                            appendAttribute(doc, node, FIELD_DESIGNCHARTEMBEDDEDIMAGE, "");
                        }
                        else
                        {
                            node.Attributes[FIELD_DESIGNCHARTEMBEDDEDIMAGE].Value = row[FIELD_DESIGNCHARTEMBEDDEDIMAGE].ToString();
                        }
                        if (node.Attributes[FIELD_DESIGNCHARTSORT] == null)
                        {
                            appendAttribute(doc, node, FIELD_DESIGNCHARTSORT, "");
                        }
                        else
                        {
                            node.Attributes[FIELD_DESIGNCHARTSORT].Value = row[FIELD_DESIGNCHARTSORT].ToString();
                        }
                        if (node.Attributes[FIELD_DESIGNCHARTFILEPATH] == null)
                        {
                            appendAttribute(doc, node, FIELD_DESIGNCHARTFILEPATH, "");
                        }
                        else
                        {
                            node.Attributes[FIELD_DESIGNCHARTFILEPATH].Value = commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTFILEPATH].ToString());
                        }
                    }
                }
                // The whole edited document becomes the new file text, including any elements that
                // were not paired with a row.
                xmlText = doc.OuterXml;
                doc = null;
                nodeList = null;
            }
            else
            {
                // A null table leaves xmlText empty, and that empty text is still passed to the
                // handler's SaveFile below.
                if (currentDataTable != null)
                {
                    if (currentDataTable.Rows.Count > 0)
                    {
                        row = currentDataTable.Rows[0];
                    }
                    else
                    {
                        // With no rows, a blank row supplies the values, so every attribute is
                        // written from the row's defaults.
                        row = currentDataTable.NewRow();
                        addingRow = true;
                    }
                    xmlText += "<" + PLURAL_NODE_NAME + "> ";
                    xmlText += "<" + NODE_NAME + " ";
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTNAME))
                    {
                        xmlText += FIELD_DESIGNCHARTNAME + "='" + commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTNAME].ToString()) + "' ";
                    }
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTPATTERNNAME))
                    {
                        xmlText += FIELD_DESIGNCHARTPATTERNNAME + "='" + commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTPATTERNNAME].ToString()) + "' ";
                    }
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTDESIGNEDBY))
                    {
                        xmlText += FIELD_DESIGNCHARTDESIGNEDBY + "='" + commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTDESIGNEDBY].ToString()) + "' ";
                    }
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTCOMPANY))
                    {
                        xmlText += FIELD_DESIGNCHARTCOMPANY + "='" + commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTCOMPANY].ToString()) + "' ";
                    }
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTCOPYRIGHT))
                    {
                        xmlText += FIELD_DESIGNCHARTCOPYRIGHT + "='" + commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTCOPYRIGHT].ToString()) + "' ";
                    }
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTNOTES))
                    {
                        xmlText += FIELD_DESIGNCHARTNOTES + "='" + commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTNOTES].ToString()) + "' ";
                    }
                    // The embedded image and sort order are written without FormatStringForSave,
                    // unlike the text fields, the image name and the file path.
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTIMAGEFILENAME))
                    {
                        xmlText += FIELD_DESIGNCHARTIMAGEFILENAME + "='" + commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTIMAGEFILENAME].ToString()) + "' ";
                    }
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTEMBEDDEDIMAGE))
                    {
                        xmlText += FIELD_DESIGNCHARTEMBEDDEDIMAGE + "='" + row[FIELD_DESIGNCHARTEMBEDDEDIMAGE].ToString() + "' ";
                    }
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTSORT))
                    {
                        xmlText += FIELD_DESIGNCHARTSORT + "='" + row[FIELD_DESIGNCHARTSORT].ToString() + "' ";
                    }
                    if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTFILEPATH))
                    {
                        xmlText += FIELD_DESIGNCHARTFILEPATH + "='" + commonFormatFunctions.FormatStringForSave(row[FIELD_DESIGNCHARTFILEPATH].ToString()) + "' ";
                    }
                    xmlText += " />";

                    xmlText += "</" + PLURAL_NODE_NAME + "> ";

                    // The blank row used for the defaults is kept, so an empty table holds one row
                    // after this call.
                    if (addingRow)
                    {
                        currentDataTable.Rows.Add(row);
                    }
                }
            }
            // The result is whatever the handler returns for the write; the database is not
            // touched here.
            validStatus = dao_Handler.SaveFile(currentFilePath, xmlText);
            dao_Handler = null;
            commonFormatFunctions = null;
            return (validStatus);
        }

        /// <summary>
        /// Replaces currentDataTable with the given table before saving, so later calls on this
        /// object also work on it.
        /// </summary>
        public bool Save(DataTable dataTable, bool saveFile)
        {
            bool validStatus = false;
            currentDataTable = dataTable;
            validStatus = Save(saveFile);
            return (validStatus);
        }

        /// <summary>
        /// Like the overload above, but the file is always written as well.
        /// </summary>
        public bool Save(DataTable dataTable)
        {
            bool validStatus = false;
            currentDataTable = dataTable;
            validStatus = Save(true);
            return (validStatus);
        }

        /// <summary>
        /// The new attribute goes on the given node.
        /// </summary>
        public XmlNode appendAttribute(XmlDocument doc, XmlNode node, string strAttributeName, string strValue)
        {
            // The attribute is created from doc before the null checks below, so doc must not be
            // null when this is called.
            XmlAttribute refNode = doc.CreateAttribute(strAttributeName);
            refNode.Value = strValue;

            if (doc != null)
            {
                // A null node gets no attribute and is returned as null. Otherwise the attribute
                // is appended to the node's own collection and the same node comes back.
                if (node != null)
                {
                    XmlAttributeCollection attrCol = node.Attributes;
                    attrCol.Append(refNode);
                }
            }
            return (node);
        }

        public DataRow Find(DataTable dataTable, int id)
        {
            currentDataTable = dataTable;
            DataRow dataRow = Find(id);
            return (dataRow);
        }

        /// <summary>
        /// Searches currentDataTable. Only when that table is null is it filled with Load(id), a
        /// database-only query for that one ID.
        /// </summary>
        public DataRow Find(int id)
        {
            DataRow dataRow = null;
            if (currentDataTable == null)
            {
                currentDataTable = Load(id);
            }
            if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTID))
            {
                // Converting to Int32 in the filter makes the comparison numeric even if the
                // column holds strings. Only the first match is returned, and null comes back when
                // the column is missing or nothing matches.
                DataRow[] dataRows = currentDataTable.Select("Convert(" + FIELD_DESIGNCHARTID + ", 'System.Int32') = " + id);
                if (dataRows.Length != 0)
                {
                    dataRow = dataRows[0];
                }
            }
            return (dataRow);
        }

        public DataRow Find(DataTable dataTable, string name)
        {
            currentDataTable = dataTable;
            DataRow dataRow = Find(name);
            return (dataRow);
        }

        /// <summary>
        /// As Find(int), but a null table is filled by Load(name).
        /// </summary>
        public DataRow Find(string name)
        {
            DataRow dataRow = null;
            if (currentDataTable == null)
            {
                currentDataTable = Load(name);
            }
            if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTNAME))
            {
                // Single quotes are doubled for the DataTable filter syntax. A null name becomes
                // an empty string, which matches only rows whose name is empty.
                DataRow[] dataRows = currentDataTable.Select(FIELD_DESIGNCHARTNAME + " = '" + (name ?? "").Replace("'", "''") + "'");
                if (dataRows.Length != 0)
                {
                    dataRow = dataRows[0];
                }
            }
            return (dataRow);
        }

        public DataRow FindByFilePath(DataTable dataTable, string filepath)
        {
            currentDataTable = dataTable;
            DataRow dataRow = FindByFilePath(filepath);
            return (dataRow);
        }

        /// <summary>
        /// Passes true for the alert flag.
        /// </summary>
        public DataRow FindByFilePath(string filepath)
        {
            DataRow dataRow = null;
            dataRow = FindByFilePath(filepath, true);
            return(dataRow);
        }

        /// <summary>
        /// A null table is filled through Load(bool), which keeps the database rows and appends any
        /// charts found in currentFilePath.
        /// </summary>
        public DataRow FindByFilePath(string filepath, bool alertOfCorruptedFile)
        {
            DataRow dataRow = null;
            if (currentDataTable == null)
            {
                currentDataTable = Load(alertOfCorruptedFile);
            }
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();
            // The path is compared in the form FormatStringForSave gives it, so FILEPATH values in
            // the table match only when they are held in that same form.
            string saveString = commonFormatFunctions.FormatStringForSave(filepath);
            commonFormatFunctions = null;
            if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTFILEPATH))
            {
                DataRow[] dataRows = currentDataTable.Select(FIELD_DESIGNCHARTFILEPATH + " = '" + saveString + "'");
                if (dataRows.Length != 0)
                {
                    dataRow = dataRows[0];
                }
            }
            return (dataRow);
        }

        public bool Add(DataTable dataTable, string name, string patternname, string designedby, string company, string copyright, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort, string filepath)
        {
            bool validStatus = false;
            currentDataTable = dataTable;
            validStatus = Add(name, patternname, designedby, company, copyright, imagefilename, embeddedimage, lastupdated, notes, sort, filepath);
            return (validStatus);
        }

        /// <summary>
        /// Appends a row to currentDataTable only; nothing reaches the database or the file until
        /// Save. Returns false when the table is null, has no columns, or rejects the row.
        /// </summary>
        public bool Add(string name, string patternname, string designedby, string company, string copyright, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort, string filepath)
        {
            bool validStatus = false;
            if (currentDataTable != null)
            {
                DataRow row = currentDataTable.NewRow();
                // A table with no columns at all is treated as an out-of-date user database. The
                // user is shown a message and no row is added.
                if (currentDataTable.Columns.Count == 0)
                {
                    string errMsg = "Your user database is not updated.  Please manually run the update program. You can find instructions on the website at http://www.product-help.example/HowTo/howto.asp.";
                    string errOrigin = "User Database Not Updated";
                    CommonFormFunctions formFunctions = new CommonFormFunctions();
                    formFunctions.MsgBox(null, errMsg, errOrigin);
                    formFunctions = null;
                    return (false);
                }
                // Each column is set only if the table has it, so a table with fewer columns still
                // takes the row.
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTID))
                {
                    // The ID comes from GetNextID before the row is added. It is therefore past
                    // both this table's IDs and the database's highest ID, and at least 500001.
                    row[FIELD_DESIGNCHARTID] = GetNextID(currentDataTable);
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTNAME))
                {
                    row[FIELD_DESIGNCHARTNAME] = name;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTPATTERNNAME))
                {
                    row[FIELD_DESIGNCHARTPATTERNNAME] = patternname;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTDESIGNEDBY))
                {
                    row[FIELD_DESIGNCHARTDESIGNEDBY] = designedby;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTCOMPANY))
                {
                    row[FIELD_DESIGNCHARTCOMPANY] = company;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTCOPYRIGHT))
                {
                    row[FIELD_DESIGNCHARTCOPYRIGHT] = copyright;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTIMAGEFILENAME))
                {
                    row[FIELD_DESIGNCHARTIMAGEFILENAME] = imagefilename;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTEMBEDDEDIMAGE))
                {
                    row[FIELD_DESIGNCHARTEMBEDDEDIMAGE] = embeddedimage;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTLASTUPDATED))
                {
                    row[FIELD_DESIGNCHARTLASTUPDATED] = lastupdated;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTNOTES))
                {
                    row[FIELD_DESIGNCHARTNOTES] = notes;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTSORT))
                {
                    row[FIELD_DESIGNCHARTSORT] = sort;
                }
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTFILEPATH))
                {
                    row[FIELD_DESIGNCHARTFILEPATH] = filepath;
                }
                // ISDELETED starts false, so the new row counts as live.
                if (currentDataTable.Columns.Contains(FIELD_DESIGNCHARTISDELETED))
                {
                    row[FIELD_DESIGNCHARTISDELETED] = false;
                }
                // A table constraint that rejects the row throws here, and that is reported as
                // false.
                try
                {
                    currentDataTable.Rows.Add(row);
                    validStatus = true;
                }
                catch (Exception)
                {
                    validStatus = false;
                }
            }
            return (validStatus);
        }

        public bool Change(DataTable dataTable, int id, string name, string patternname, string designedby, string company, string copyright, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort, string filepath)
        {
            bool validStatus = false;
            currentDataTable = dataTable;
            validStatus = Change(id, name, patternname, designedby, company, copyright, imagefilename, embeddedimage, lastupdated, notes, sort, filepath);
            return (validStatus);
        }

        /// <summary>
        /// Finds the row by ID, loading it from the database first if currentDataTable is null,
        /// then writes the fields one by one through the handler's SetField. The first failure
        /// stops the chain and is returned, but fields already set keep their new values. An
        /// unknown ID returns false.
        /// </summary>
        public bool Change(int id, string name, string patternname, string designedby, string company, string copyright, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort, string filepath)
        {
            bool validStatus = false;
            CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();
            DataRow dataRow = Find(id);
            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();
                validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTNAME, name);
                if (validStatus)
                {
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTPATTERNNAME, patternname);
                }
                if (validStatus)
                {
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTDESIGNEDBY, designedby);
                }
                if (validStatus)
                {
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTCOMPANY, company);
                }
                if (validStatus)
                {
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTCOPYRIGHT, copyright);
                }
                if (validStatus)
                {
                    // Only the image file name is passed through FormatStringForSave; the other
                    // values go to SetField as given.
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTIMAGEFILENAME, commonFormatFunctions.FormatStringForSave(imagefilename));
                }
                if (validStatus)
                {
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTEMBEDDEDIMAGE, embeddedimage);
                }
                if (validStatus)
                {
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTLASTUPDATED, lastupdated);
                }
                if (validStatus)
                {
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTNOTES, notes);
                }
                if (validStatus)
                {
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTSORT, sort);
                }
                if (validStatus)
                {
                    validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTFILEPATH, filepath);
                }
                dao_Handler = null;
                commonFormatFunctions = null;
            }
            return (validStatus);
        }

        public bool Remove(DataTable dataTable, int id)
        {
            bool validStatus = false;
            currentDataTable = dataTable;
            validStatus = Remove(id);
            return (validStatus);
        }

        /// <summary>
        /// Marks the row instead of deleting it: ISDELETED is set to true and the row stays in the
        /// table. An unknown ID returns false.
        /// </summary>
        public bool Remove(int id)
        {
            bool validStatus = false;
            DataRow dataRow = Find(id);
            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();
                validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTISDELETED, true);
                dao_Handler = null;
            }
            return (validStatus);
        }

        public bool Remove(DataTable dataTable, string name)
        {
            bool validStatus = false;
            currentDataTable = dataTable;
            validStatus = Remove(name);
            return (validStatus);
        }

        /// <summary>
        /// Same as Remove(int), with the row found by name.
        /// </summary>
        public bool Remove(string name)
        {
            bool validStatus = false;
            DataRow dataRow = Find(name);
            if (dataRow != null)
            {
                easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();
                validStatus = dao_Handler.SetField(currentDataTable, dataRow, FIELD_DESIGNCHARTISDELETED, true);
                dao_Handler = null;
            }
            return (validStatus);
        }

        /// <summary>
        /// The parameter shadows the currentDataTable field, so the table scanned is the one passed
        /// in, which may hold rows not yet saved.
        /// </summary>
        public Int32 GetNextID(DataTable currentDataTable)
        {
            Int32 maxID = 0;
            if (currentDataTable != null)
            {
                foreach (DataRow dr in currentDataTable.Rows)
                {
                    Int32 currentID = 0;
                    // A blank ID counts as zero; a non-numeric one makes Convert.ToInt32 throw.
                    if (dr[FIELD_DESIGNCHARTID].ToString() != "")
                    {
                        currentID = Convert.ToInt32(dr[FIELD_DESIGNCHARTID].ToString());
                    }
                    maxID = Math.Max(maxID, currentID);
                }
            }
            // Both maxima are raised to at least 500000, so every ID handed out here is above it.
            if (maxID < 500000)
            {
                maxID = 500000;
            }
            Int32 maxTableID = 0;
            easySuiteUpgradeDAO_Handler dao_Handler = new easySuiteUpgradeDAO_Handler();
            // The database maximum is read too, so an ID is not reused even when the passed table
            // holds only some of the rows.
            string sqlSelect = "SELECT MAX(" + FIELD_DESIGNCHARTID + ") AS MAXDESIGNCHARTID FROM " + TABLE_NAME;
            DataTable dataTable = dao_Handler.GetUserDataTable(sqlSelect, TABLE_NAME);
            if (dataTable != null)
            {
                if (dataTable.Rows.Count > 0)
                {
                    Int32 currentTableID = 0;
                    if (dataTable.Rows[0]["MAXDESIGNCHARTID"].ToString() != "")
                    {
                        currentTableID = Convert.ToInt32(dataTable.Rows[0]["MAXDESIGNCHARTID"].ToString());
                    }
                    maxTableID = currentTableID;
                }
            }
            if (maxTableID < 500000)
            {
                maxTableID = 500000;
            }
            // Example: a table maximum of 500003 and a database maximum of 500010 give 500011. An
            // empty table and an empty database give 500001.
            if (maxTableID > maxID)
            {
                maxID = maxTableID;
            }

            // Increment
            maxID = maxID + 1;

            return (maxID);
        }

        /// <summary>
        /// Each call fixes the value between one attribute and the next, following the attribute
        /// order SaveFile writes. EMBEDDEDIMAGE only serves as an end marker, and SORT and FILEPATH
        /// are not used at all, so none of those three values is repaired. The caller parses the
        /// result again.
        /// </summary>
        private string repairXML(string chartXML)
        {
            string repairedXML = chartXML;
            DesignCharts designCharts = new DesignCharts();
            repairedXML = replaceSpecialCharacters(repairedXML, designCharts.FIELD_DESIGNCHARTNAME, designCharts.FIELD_DESIGNCHARTPATTERNNAME);
            repairedXML = replaceSpecialCharacters(repairedXML, designCharts.FIELD_DESIGNCHARTPATTERNNAME, designCharts.FIELD_DESIGNCHARTDESIGNEDBY);
            repairedXML = replaceSpecialCharacters(repairedXML, designCharts.FIELD_DESIGNCHARTDESIGNEDBY, designCharts.FIELD_DESIGNCHARTCOMPANY);
            repairedXML = replaceSpecialCharacters(repairedXML, designCharts.FIELD_DESIGNCHARTCOMPANY, designCharts.FIELD_DESIGNCHARTCOPYRIGHT);
            repairedXML = replaceSpecialCharacters(repairedXML, designCharts.FIELD_DESIGNCHARTCOPYRIGHT, designCharts.FIELD_DESIGNCHARTNOTES);
            repairedXML = replaceSpecialCharacters(repairedXML, designCharts.FIELD_DESIGNCHARTNOTES, designCharts.FIELD_DESIGNCHARTIMAGEFILENAME);
            repairedXML = replaceSpecialCharacters(repairedXML, designCharts.FIELD_DESIGNCHARTIMAGEFILENAME, designCharts.FIELD_DESIGNCHARTEMBEDDEDIMAGE);
            designCharts = null;
            return (repairedXML);
        }

        /// <summary>
        /// Finds the text between firstFieldName=' and the space and quote before secondFieldName.
        /// It rewrites that attribute value when the value holds a quote or an ampersand.
        /// </summary>
        private string replaceSpecialCharacters(string chartXML, string firstFieldName, string secondFieldName)
        {
            string repairedXML = chartXML;

            DesignCharts designCharts = new DesignCharts();
            string FIELDEQUAL_STRING = "=";
            string SPACE_STRING = " ";
            string QUOTE_STRING = "'";
            string APOS_SEARCH_STRING = "apos;";
            string AMPAMPSEMI_SEARCH_STRING = "&amp;";
            string AMPSEMI_SEARCH_STRING = "amp;";
            string AMPERSAND_SEARCH_STRING = "&";
            string AMPERSEMI_SEARCH_STRING = "amp;";

            // IndexOf finds the first occurrence, so a field name that also appears inside an
            // earlier value shifts both indexes. A missing second name leaves the value as it is.
            int startIndex = repairedXML.IndexOf(firstFieldName) + firstFieldName.Length + FIELDEQUAL_STRING.Length + QUOTE_STRING.Length;
            // Example: in <CHART CHARTNAME='A&B' PATTERNNAME=... CHARTNAME starts at 7, so
            // startIndex is 7 + 9 + 1 + 1 = 18. PATTERNNAME starts at 23, so endIndex is 23 - 1 -
            // 1 = 21, and the value read is the three characters A&B.
            int endIndex = repairedXML.IndexOf(secondFieldName) - SPACE_STRING.Length - QUOTE_STRING.Length;
            
            if (startIndex < repairedXML.Length && endIndex >= startIndex)
            {
                string fieldString = repairedXML.Substring(startIndex, endIndex - startIndex);
                if (fieldString.IndexOf(QUOTE_STRING) != -1)
                {
                    // Each Replace searches for the full original attribute text, so it also
                    // rewrites identical text elsewhere in the document.
                    repairedXML = repairedXML.Replace(firstFieldName + FIELDEQUAL_STRING + QUOTE_STRING + fieldString + QUOTE_STRING, firstFieldName + FIELDEQUAL_STRING + QUOTE_STRING + fieldString.Replace(QUOTE_STRING, APOS_SEARCH_STRING) + QUOTE_STRING);
                }
                // NOTE: Converted '&amp;' characters to 'amp;' characters.
                if (fieldString.IndexOf(AMPAMPSEMI_SEARCH_STRING) != -1)
                {
                    repairedXML = repairedXML.Replace(firstFieldName + FIELDEQUAL_STRING + QUOTE_STRING + fieldString + QUOTE_STRING, firstFieldName + FIELDEQUAL_STRING + QUOTE_STRING + fieldString.Replace(AMPAMPSEMI_SEARCH_STRING, AMPSEMI_SEARCH_STRING) + QUOTE_STRING);
                }
                // Continuing the example, A&B is rewritten as Aamp;B. All three rewrites search
                // for the original value, so once one of them has changed it, the later ones find
                // nothing to replace.
                if (fieldString.IndexOf(AMPERSAND_SEARCH_STRING) != -1)
                {
                    repairedXML = repairedXML.Replace(firstFieldName + FIELDEQUAL_STRING + QUOTE_STRING + fieldString + QUOTE_STRING, firstFieldName + FIELDEQUAL_STRING + QUOTE_STRING + fieldString.Replace(AMPERSAND_SEARCH_STRING, AMPERSEMI_SEARCH_STRING) + QUOTE_STRING);
                }
            }
            return (repairedXML);
        }
    }
}
