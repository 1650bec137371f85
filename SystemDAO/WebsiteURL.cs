/*
 * Holds one named web address, an ID, a name and a value, in plain fields behind get/set
 * properties that store whatever they are given.
 */
namespace QuanoLix.easySuite.SystemDAO
{
    public class WebsiteURL
    {
        #region private class members
        private int websiteURLID;
        private string websiteURLName;
        private string websiteURLValue;
        #endregion

        #region public class members
        #region Constructor
        /// <summary>
        /// The empty constructor leaves the ID at 0 and the name and value null until they are set.
        /// </summary>
        public WebsiteURL()
        {
        }
        #endregion

        #region getters and setters
        public int WebsiteURLID
        {
            get
            {
                return websiteURLID;
            }
            set
            {
                websiteURLID = value;
            }
        }

        public string WebsiteURLName
        {
            get
            {
                return websiteURLName;
            }
            set
            {
                websiteURLName = value;
            }
        }

        public string WebsiteURLValue
        {
            get
            {
                return websiteURLValue;
            }
            set
            {
                websiteURLValue = value;
            }
        }
        #endregion
        #endregion
    }
}
