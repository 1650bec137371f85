namespace QuanoLix.easySuite.UpgradeDAO{
    /// <summary>
    /// Holds one file-name setting: its id, its name and its value.
    /// </summary>
    public class FileName {
        // file names

        private int fileNameID;
        private string fileNameName;
        private string fileNameValue;

        /// <summary>
        ///  ctor ..
        /// </summary>
        public FileName() { }
        //
        /// <summary>
        /// This method gets/sets the FileNameID
        /// </summary>
        public int FileNameID {
            // Plain backing field with no validation. The id starts at 0 until it is set.
            get { return fileNameID; }
            set { fileNameID = value; }
        }
        //
        /// <summary>
        /// This method gets/sets the FileNameName
        /// </summary>
        public string FileNameName {
            // Can be null until it is set.
            get { return fileNameName; }
            set { fileNameName = value; }
        }
        //
        /// <summary>
        /// This method gets/sets the FileNameValue
        /// </summary>
        public string FileNameValue {
            get { return fileNameValue; }
            set { fileNameValue = value; }
        }
    }
}
