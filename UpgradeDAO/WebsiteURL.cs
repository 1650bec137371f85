/*
 * Holds one website URL entry as an integer id, a name and a value, each exposed through a plain
 * get/set property with no checks.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{
    public class WebsiteURL
    {
        private int websiteURLID;
        private string websiteURLName;
        private string websiteURLValue;

        public WebsiteURL() { }

        public int WebsiteURLID 
        {
            get { return this.websiteURLID; }
            set { this.websiteURLID = value; }
        }

        public string WebsiteURLName
        {
            get { return this.websiteURLName; }
            set { this.websiteURLName = value; }
        }

        public string WebsiteURLValue
        {
            get { return this.websiteURLValue; }
            set { this.websiteURLValue = value; }
        }
    }
}
