#region NameSpaces
#endregion

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// Plain holder for one bundle pack record: its ID, name, image index, shortcut, flags, and a
    /// license and confirmation-code format for each of the Standard, Edition Upgrade and Pro
    /// editions. It holds no load or save logic.
    /// </summary>
    public class BundlePack
    {
        #region Constructors
        /// <summary>
        /// Constructor for QuanoLix.easySuite.UpgradeDAO.BundlePack.
        /// </summary>
        public BundlePack()
        {
        }
        #endregion


        #region Variables
        /// <summary>
        /// Holds the BundlePack ID.
        /// </summary>
        private int bundlePackID;

        /// <summary>
        /// Gets and Sets the BundlePack Name.
        /// </summary>
        private string bundlePackName;

        /// <summary>
        /// Gets and Sets the BundlePackImageIndexValue.
        /// </summary>
        private int bundlePackImageIndexValue;

        /// <summary>
        /// Gets and Sets the Shortcut.
        /// </summary>
        private string bundlePackShortcut;

        /// <summary>
        /// Gets and Sets whether the BundlePack is Included.
        /// </summary>
        private bool bundlePackIsIncluded;

        /// <summary>
        /// Gets and Sets whether the BundlePack is Active.
        /// </summary>
        private bool bundlePackIsActive;

        /// <summary>
        /// Gets and sets the Format to use for generating the License for the BundlePack if it is Standard edition.
        /// </summary>
        private string bundlePackLicenseFormat_Standard;

        /// <summary>
        /// Gets and sets the Format to use for generating the License for the BundlePack if it is Edition Upgrade.
        /// </summary>
        private string bundlePackLicenseFormat_EditionUpgrade;

        /// <summary>
        /// Gets and sets the Format to use for generating the License for the BundlePack if it is Pro edition.
        /// </summary>
        private string bundlePackLicenseFormat_Pro;

        /// <summary>
        /// Gets and sets the Format to use for generating the Confirmation Code for the BundlePack if it is Standard edition.
        /// </summary>
        private string bundlePackConfirmationCodeFormat_Standard;

        /// <summary>
        /// Gets and sets the Format to use for generating the Confirmation Code for the BundlePack if it is Edition Upgrade.
        /// </summary>
        private string bundlePackConfirmationCodeFormat_EditionUpgrade;

        /// <summary>
        /// Gets and sets the Format to use for generating the Confirmation Code for the BundlePack if it is Pro edition.
        /// </summary>
        private string bundlePackConfirmationCodeFormat_Pro;
        #endregion


        #region Get / Sets
        /// <summary>
        /// Gets and Sets the BundlePackID.
        /// </summary>
        public int BundlePackID
        {
            get
            {
                return bundlePackID;
            }
            set
            {
                // The setters store values unchecked, so a null or empty format string is kept as
                // it is.
                bundlePackID = value;
            }
        }

        /// <summary>
        /// Gets and Sets the BundlePack Name.
        /// </summary>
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
        /// Gets and Sets the BundlePackImageIndexValue.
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

        /// <summary>
        /// Gets and Sets the Shortcut.
        /// </summary>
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

        /// <summary>
        /// Gets and Sets whether the BundlePack is Included.
        /// </summary>
        public bool BundlePackIsIncluded
        {
            get
            {
                return bundlePackIsIncluded;
            }
            set
            {
                bundlePackIsIncluded = value;
            }
        }

        /// <summary>
        /// Gets and Sets whether the BundlePack is Active.
        /// </summary>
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

        /// <summary>
        /// Gets and sets the Format to use for generating the License for the BundlePack if it is Standard edition.
        /// </summary>
        public string BundlePackLicenseFormat_Standard
        {
            get
            {
                return bundlePackLicenseFormat_Standard;
            }
            set
            {
                // Each edition has its own license format, and a caller picks one by edition; none
                // of them falls back to another.
                bundlePackLicenseFormat_Standard = value;
            }
        }

        /// <summary>
        /// Gets and sets the Format to use for generating the License for the BundlePack if it is Edition Upgrade.
        /// </summary>
        public string BundlePackLicenseFormat_EditionUpgrade
        {
            get
            {
                return bundlePackLicenseFormat_EditionUpgrade;
            }
            set
            {
                bundlePackLicenseFormat_EditionUpgrade = value;
            }
        }

        /// <summary>
        /// Gets and sets the Format to use for generating the License for the BundlePack if it is Pro edition.
        /// </summary>
        public string BundlePackLicenseFormat_Pro
        {
            get
            {
                return bundlePackLicenseFormat_Pro;
            }
            set
            {
                bundlePackLicenseFormat_Pro = value;
            }
        }

        /// <summary>
        /// Gets and sets the Format to use for generating the Confirmation Code for the BundlePack if it is Standard edition.
        /// </summary>
        public string BundlePackConfirmationCodeFormat_Standard
        {
            get
            {
                return bundlePackConfirmationCodeFormat_Standard;
            }
            set
            {
                // Confirmation-code formats are kept apart from license formats, one for each of
                // the same three editions.
                bundlePackConfirmationCodeFormat_Standard = value;
            }
        }

        /// <summary>
        /// Gets and sets the Format to use for generating the Confirmation Code for the BundlePack if it is Edition Upgrade.
        /// </summary>
        public string BundlePackConfirmationCodeFormat_EditionUpgrade
        {
            get
            {
                return bundlePackConfirmationCodeFormat_EditionUpgrade;
            }
            set
            {
                bundlePackConfirmationCodeFormat_EditionUpgrade = value;
            }
        }

        /// <summary>
        /// Gets and sets the Format to use for generating the Confirmation Code for the BundlePack if it is Pro edition.
        /// </summary>
        public string BundlePackConfirmationCodeFormat_Pro
        {
            get
            {
                return bundlePackConfirmationCodeFormat_Pro;
            }
            set
            {
                bundlePackConfirmationCodeFormat_Pro = value;
            }
        }
        #endregion
    }
}
