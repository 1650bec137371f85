/*
 * Holds one module's thirteen values in plain fields behind get/set properties. Their names line
 * up one for one with the thirteen columns Modules selects from the MODULE table, including the
 * pack ID that Modules.FindByModulePack filters on. No property checks, trims or converts what it
 * is given, so the object carries whatever a caller assigns, including nulls and negative numbers.
 */
namespace QuanoLix.easySuite.SystemDAO
{
    public class Module
    {
        #region private class members
        private int moduleID;
        /// <summary>
        /// Holds the pack this module belongs to as a bare int; nothing here checks that such a
        /// pack exists.
        /// </summary>
        private int modulePackID;
        private string moduleName;
        private string moduleDescription;
        private int moduleImageIndexValue;
        private string moduleShortcut;
        private string moduleComponentName;
        /// <summary>
        /// An int with no range rule, so equal or negative sequence values are kept as given.
        /// </summary>
        private int moduleSequence;
        private string moduleTrialFileName;
        /// <summary>
        /// Version and build are kept as strings, so any text is accepted, and comparing them as
        /// strings puts "10" before "9".
        /// </summary>
        private string moduleVersion;
        private string moduleBuild;
        /// <summary>
        /// Included and active are separate flags; Modules.Find(bool) filters on the MODULEISACTIVE
        /// column, and nothing there filters on the included one.
        /// </summary>
        private bool moduleIsIncluded;
        private bool moduleIsActive;
        #endregion

        #region public class members
        #region Constructor
        /// <summary>
        /// The empty constructor leaves the defaults: 0 for the int fields, null for the strings
        /// and false for both flags, until the setters run.
        /// </summary>
        public Module()
        {
        }
        #endregion

        #region getters and setters
        public int ModuleID
        {
            get
            {
                return moduleID;
            }
            set
            {
                moduleID = value;
            }
        }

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

        public string ModuleName
        {
            get
            {
                return moduleName;
            }
            set
            {
                moduleName = value;
            }
        }

        public string ModuleDescription
        {
            get
            {
                return moduleDescription;
            }
            set
            {
                moduleDescription = value;
            }
        }

        public int ModuleImageIndexValue
        {
            get
            {
                return moduleImageIndexValue;
            }
            set
            {
                moduleImageIndexValue = value;
            }
        }

        public string ModuleShortcut
        {
            get
            {
                return moduleShortcut;
            }
            set
            {
                moduleShortcut = value;
            }
        }

        public string ModuleComponentName
        {
            get
            {
                return moduleComponentName;
            }
            set
            {
                moduleComponentName = value;
            }
        }

        public int ModuleSequence
        {
            get
            {
                return moduleSequence;
            }
            set
            {
                moduleSequence = value;
            }
        }

        public string ModuleTrialFileName
        {
            get
            {
                return moduleTrialFileName;
            }
            set
            {
                moduleTrialFileName = value;
            }
        }

        public string ModuleVersion
        {
            get
            {
                return moduleVersion;
            }
            set
            {
                moduleVersion = value;
            }
        }

        public string ModuleBuild
        {
            get
            {
                return moduleBuild;
            }
            set
            {
                moduleBuild = value;
            }
        }

        public bool ModuleIsIncluded
        {
            get
            {
                return moduleIsIncluded;
            }
            set
            {
                moduleIsIncluded = value;
            }
        }

        public bool ModuleIsActive
        {
            get
            {
                return moduleIsActive;
            }
            set
            {
                moduleIsActive = value;
            }
        }
        #endregion
        #endregion
    }
}
