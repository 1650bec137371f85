/*
 * Holds one bundle pack's values in five plain fields behind get/set properties. The fields line
 * up by name with the five columns BundlePacks reads from the BUNDLEPACK table, and no property
 * checks or converts what it is given.
 */
namespace QuanoLix.easySuite.SystemDAO
{
    public class BundlePack
    {
        #region private class members
        private int bundlePackID;
        private string bundlePackName;
        private int bundlePackImageIndexValue;
        private string bundlePackShortcut;
        private bool bundlePackIsActive;
        #endregion

        #region public class members
        #region Constructor
        /// <summary>
        /// The empty constructor leaves the language defaults in place: 0 for the ID and image
        /// index, null for name and shortcut, and false for the active flag.
        /// </summary>
        public BundlePack()
        {
        }
        #endregion

        #region getters and setters
        public int BundlePackID
        {
            get
            {
                return bundlePackID;
            }
            set
            {
                bundlePackID = value;
            }
        }

        public string BundlePackName
        {
            get
            {
                return bundlePackName;
            }
            set
            {
                bundlePackName = value;
            }
        }

        /// <summary>
        /// Stored as an int with no range check, so a negative index is kept as given.
        /// </summary>
        public int BundlePackImageIndexValue
        {
            get
            {
                return bundlePackImageIndexValue;
            }
            set
            {
                bundlePackImageIndexValue = value;
            }
        }

        public string BundlePackShortcut
        {
            get
            {
                return bundlePackShortcut;
            }
            set
            {
                bundlePackShortcut = value;
            }
        }

        public bool BundlePackIsActive
        {
            get
            {
                return bundlePackIsActive;
            }
            set
            {
                bundlePackIsActive = value;
            }
        }
        #endregion
        #endregion
    }
}
