/*
 * Holds one manufacturer's ID, name, description, website URL and deleted flag as plain get/set
 * properties, matching the five columns that Manufacturers reads from the MANUFACTURER table.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Manufacturer
    {
        private int manufacturerID;
        private string manufacturerName;
        private string manufacturerDescription;
        private string manufacturerWebsiteURL;
        /// <summary>
        /// A soft-delete flag that starts false, as a row added through Manufacturers.Add does.
        /// </summary>
        private bool manufacturerIsDeleted;

        /// <summary>
        /// Leaves the ID at 0 and the three strings null until the properties are set.
        /// </summary>
        public Manufacturer()
        {
        }

        public int ManufacturerID
        {
            get { return manufacturerID; }
            set { manufacturerID = value; }
        }
        public string ManufacturerName
        {
            get { return manufacturerName; }
            set { manufacturerName = value; }
        }
        public string ManufacturerDescription
        {
            get { return manufacturerDescription; }
            set { manufacturerDescription = value; }
        }
        public string ManufacturerWebsiteURL
        {
            get { return manufacturerWebsiteURL; }
            set { manufacturerWebsiteURL = value; }
        }
        public bool ManufacturerIsDeleted
        {
            get { return manufacturerIsDeleted; }
            set { manufacturerIsDeleted = value; }
        }
    }
}
