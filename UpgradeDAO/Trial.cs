/*
 * Holds one trial record as plain get/set properties with no checks or logic of their own. Each
 * property name matches a column that Trials selects from the TRIAL table, for example
 * TrialFileName and TRIALFILENAME, though Trials works on DataRows and does not build Trial
 * objects.
 */
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class Trial
    {
        private int trialID;
        private int trialModuleID;
        private bool trialIsExpired;
        private string trialFileName;
        private int trialDaysLeft;
        private bool trialExtended;
        private bool trialIsDeleted;

	    /// <summary>
	    /// Every field starts at its type default until a setter runs: 0 for the ints, false for
	    /// the flags and null for TrialFileName.
	    /// </summary>
	    public Trial()
	    {
	    }

        public int TrialID
        {
            get { return trialID; }
            set { trialID = value; }
        }
        public int TrialModuleID
        {
            get { return trialModuleID; }
            set { trialModuleID = value; }
        }
        public bool TrialIsExpired
        {
            get { return trialIsExpired; }
            set { trialIsExpired = value; }
        }
        public int TrialDaysLeft
        {
            get { return trialDaysLeft; }
            set { trialDaysLeft = value; }
        }
        public string TrialFileName
        {
            get { return trialFileName; }
            set { trialFileName = value; }
        }
        public bool TrialExtended
        {
            get { return trialExtended; }
            set { trialExtended = value; }
        }
        public bool TrialIsDeleted
        {
            get { return trialIsDeleted; }
            set { trialIsDeleted = value; }
        }
    }
}
