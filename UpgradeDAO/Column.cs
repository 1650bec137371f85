/*
 * Holds one column setting as a plain object: an id, the id and name of a chart type, a mapping
 * name, a name, a width, an alignment and a deleted flag. Each property only reads or writes its
 * private field, with no checks or conversion.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Column
    {
        private int columnID;
        private int columnChartTypeID;
        /// <summary>
        /// The chart type name is stored apart from the id, and nothing here keeps the name in step
        /// with the id.
        /// </summary>
        private string columnChartTypeName;
        private string columnMappingName;
        private string columnName;
        /// <summary>
        /// Width and alignment are kept as strings and are not parsed or checked here.
        /// </summary>
        private string columnWidth;
        private string columnAlignment;
        /// <summary>
        /// Starts false, just as the other fields start at their defaults of 0 or null, until a
        /// setter changes it.
        /// </summary>
        private bool columnIsDeleted;

        public Column()
        {
        }

        public int ColumnID
        {
            get
            {
                return columnID;
            }

            set
            {
                columnID = value;
            }
        }

        public int ColumnChartTypeID
        {
            get
            {
                return columnChartTypeID;
            }

            set
            {
                columnChartTypeID = value;
            }
        }

        public string ColumnChartTypeName
        {
            get
            {
                return columnChartTypeName;
            }

            set
            {
                columnChartTypeName = value;
            }
        }

        public string ColumnMappingName
        {
            get
            {
                return columnMappingName;
            }

            set
            {
                columnMappingName = value;
            }
        }

        public string ColumnName
        {
            get
            {
                return columnName;
            }

            set
            {
                columnName = value;
            }
        }

        public string ColumnWidth
        {
            get
            {
                return columnWidth;
            }

            set
            {
                columnWidth = value;
            }
        }

        public string ColumnAlignment
        {
            get
            {
                return columnAlignment;
            }

            set
            {
                columnAlignment = value;
            }
        }

        public bool ColumnIsDeleted
        {
            get
            {
                return columnIsDeleted;
            }

            set
            {
                columnIsDeleted = value;
            }
        }
    }
}
