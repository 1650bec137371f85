/*
 * Holds one thread record as settable properties with no validation or other behaviour; no member
 * reads or adjusts another field.
 */
using System.Windows.Forms;
using easySuiteUpgradeDAO = QuanoLix.easySuite.UpgradeDAO.easySuiteUpgradeDAO_Handler;


namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Thread
    {
        private int threadID;
        /// <summary>
        /// Brand and color family are each kept as both an id and a name, set independently, so
        /// nothing keeps a name in step with its id.
        /// </summary>
        private int threadBrandID;
        private string threadBrandName;
        private int threadColorFamilyID;
        private string threadColorFamilyName;
        private string threadName;
        /// <summary>
        /// ThreadColor is a free string stored beside the separate Red, Green and Blue values, and
        /// the class does not keep them consistent.
        /// </summary>
        private string threadColor;
        /// <summary>
        /// Any int is accepted for the colour parts, since no range is enforced.
        /// </summary>
        private int red;
        private int green;
        private int blue;
        private bool threadIsVariegated;
        private string threadSwatch;
        /// <summary>
        /// Only a flag: setting it deletes nothing, and no member here reads it.
        /// </summary>
        private bool threadIsDeleted;

        /// <summary>
        /// Every field starts at its default: ids and colour parts 0, strings null and flags false.
        /// </summary>
        public Thread()
        {
        }

        public int ThreadID
        {
            get { return threadID; }
            set { threadID = value; }
        }

        public int ThreadBrandID
        {
            get { return threadBrandID; }
            set { threadBrandID = value; }
        }
        public string ThreadBrandName
        {
            get { return threadBrandName; }
            set { threadBrandName = value; }
        }

        public int ThreadColorFamilyID
        {
            get { return threadColorFamilyID; }
            set { threadColorFamilyID = value; }
        }

        public string ThreadColorFamilyName
        {
            get { return threadColorFamilyName; }
            set { threadColorFamilyName = value; }
        }

        public string ThreadName
        {
            get { return threadName; }
            set { threadName = value; }
        }

        public string ThreadColor
        {
            get { return threadColor; }
            set { threadColor = value; }
        }

        public int Red
        {
            get { return red; }
            set { red = value; }
        }

        public int Green
        {
            get { return green; }
            set { green = value; }
        }

        public int Blue
        {
            get { return blue; }
            set { blue = value; }
        }

        public bool ThreadIsVariegated
        {
            get { return threadIsVariegated; }
            set { threadIsVariegated = value; }
        }

        public string ThreadSwatch
        {
            get { return threadSwatch; }
            set { threadSwatch = value; }
        }

        public bool ThreadIsDeleted
        {
            get { return threadIsDeleted; }
            set { threadIsDeleted = value; }
        }
    }
}
