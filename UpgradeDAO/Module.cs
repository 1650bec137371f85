/*
 * Holds one module's settings as plain get/set properties, with no logic, validation or data
 * access of its own.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Module
    {
        private int moduleID;
        private string moduleName;
        private string moduleDescription;
        /// <summary>
        /// Like moduleID and moduleSequence, this is an int, so an unset value reads as 0 and
        /// cannot be told apart from a real zero.
        /// </summary>
        private int moduleImageIndexValue;
        private string moduleShortcut;
        private string moduleComponentName;
        private int moduleSequence;
        private string moduleTrialFileName;
        /// <summary>
        /// Version and build are kept as strings, so they are stored as given and are neither
        /// parsed nor compared numerically here.
        /// </summary>
        private string moduleVersion;
        private string moduleBuild;
        /// <summary>
        /// The two flags are independent bools, and nothing in this class ties one to the other.
        /// </summary>
        private bool moduleIsIncluded;
        private bool moduleIsActive;

        /// <summary>
        /// Leaves the int fields at 0, both bool flags false and all string fields null until the
        /// properties are set.
        /// </summary>
        public Module()
        {
        }

        public int ModuleID
        {
            get { return moduleID; }
            set { moduleID = value; }
        }
        public string ModuleName
        {
            get { return moduleName; }
            set { moduleName = value; }
        }
        public string ModuleDescription
        {
            get { return moduleDescription; }
            set { moduleDescription = value; }
        }
        public int ModuleImageIndexValue
        {
            get { return moduleImageIndexValue; }
            set { moduleImageIndexValue = value; }
        }
        public string ModuleShortcut
        {
            get { return moduleShortcut; }
            set { moduleShortcut = value; }
        }
        public string ModuleComponentName
        {
            get { return moduleComponentName; }
            set { moduleComponentName = value; }
        }
        public int ModuleSequence
        {
            get { return moduleSequence; }
            set { moduleSequence = value; }
        }
        public string ModuleTrialFileName
        {
            get { return moduleTrialFileName; }
            set { moduleTrialFileName = value; }
        }
        public string ModuleVersion
        {
            get { return moduleVersion; }
            set { moduleVersion = value; }
        }
        public string ModuleBuild
        {
            get { return moduleBuild; }
            set { moduleBuild = value; }
        }
        public bool ModuleIsIncluded
        {
            get { return moduleIsIncluded; }
            set { moduleIsIncluded = value; }
        }
        public bool ModuleIsActive
        {
            get { return moduleIsActive; }
            set { moduleIsActive = value; }
        }
    }
}
