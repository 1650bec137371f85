/*
 * Holds one chart type as a plain object with an id, a name and a description. Each property only
 * reads or writes its private field, with no checks, so a new instance has id 0 and a null name
 * and description until set.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{
    public class ChartType
    {
        private int chartTypeID;
        private string chartTypeName;
        private string chartTypeDescription;

        public ChartType()
        {
        }

        public int ChartTypeID
        {
            get
            {
                return chartTypeID;
            }

            set
            {
                chartTypeID = value;
            }
        }

        public string ChartTypeName
        {
            get
            {
                return chartTypeName;
            }

            set
            {
                chartTypeName = value;
            }
        }

        public string ChartTypeDescription
        {
            get
            {
                return chartTypeDescription;
            }

            set
            {
                chartTypeDescription = value;
            }
        }
    }
}
