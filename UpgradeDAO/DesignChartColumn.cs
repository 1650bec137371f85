/*
 * Holds one chart column as a plain object, with each private field exposed through a get/set
 * property and no checks, so any value, including null strings or zero ids, is stored as given.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{

	public class DesignChartColumn
	{
		private int columnID;		// primary keyfield id
		private int columnChartTypeID;	// foreign keyfield DESIGNCHARTTYPE.CHARTTYPEID
		/// <summary>
		/// In DesignChartColumns tables this value comes from currentChartID when rows are read or
		/// changed, and from currentChartIndex when rows are added.
		/// </summary>
		private int columnChartIndex;	// foreign keyfield DESIGNCHART.CHARTID
		private string columnMappingName;	// mapping name
		private string columnName;	// display name
		/// <summary>
		/// Width is held as text here, while DesignChartColumns writes it into its table as an
		/// Int32 when reading the chart file.
		/// </summary>
		private string columnWidth;
		private string columnAlignment;
		/// <summary>
		/// Defaults to false, the same value loaded rows get for COLUMNISDELETED.
		/// </summary>
		private bool columnIsDeleted;

		public DesignChartColumn()
		{
		}
		
		// PROPERTIES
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

		public int ColumnChartIndex
		{
			get 
			{ 
				return columnChartIndex; 
			}
			set 
			{ 
				columnChartIndex = value; 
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
