/*
 * Carries the settings of one module pack (id, name, image index, shortcut text and active flag)
 * as a plain data object. It has get/set properties only, with no validation or behavior. The
 * shortcut is kept as text. ConvertStringToShortCut in easySuiteSQLDAO_Handler, in the same
 * namespace, can turn such text into a Shortcut value, and it gives Shortcut.Alt0 for empty or
 * unknown text.
 */
using System.Security.Permissions;
using System.Data.OleDb;
using System.Windows.Forms;
using QuanoLix.easySuite.SystemDAO;

namespace QuanoLix.easySuite.SystemDAO
{
    public class ModulePack
    {
        #region "Declarations"

        private int modulePackID;
        private string modulePackName;
        /// <summary>
        /// Stored as a plain int, and nothing here checks it against the range of any image list.
        /// </summary>
        private int modulePackImageIndexValue;
        private string modulePackShortcut;
        /// <summary>
        /// Defaults to false, so a new pack is inactive until the flag is set.
        /// </summary>
        private bool modulePackIsActive;

        #endregion

        #region "Setup Functions"

        public ModulePack()
        {
        }

        #endregion

        #region "Setters/Getters"

        public int ModulePackID
        {
            get
            {
                return modulePackID;
            }
            set
            {
                modulePackID = value;
            }
        }

        public string ModulePackName
        {
            get
            {
                return modulePackName;
            }
            set
            {
                modulePackName = value;
            }
        }

        public int ModulePackImageIndexValue
        {
            get
            {
                return modulePackImageIndexValue;
            }
            set
            {
                modulePackImageIndexValue = value;
            }
        }

        public string ModulePackShortcut
        {
            get
            {
                return modulePackShortcut;
            }
            set
            {
                modulePackShortcut = value;
            }
        }

        public bool ModulePackIsActive
        {
            get
            {
                return modulePackIsActive;
            }
            set
            {
                modulePackIsActive = value;
            }
        }

        #endregion

        #region "Public Functions"

        #endregion

        #region "Non-Public Functions"

        #endregion
    }
}
