/*
 * Backs up user data files through upgradeManager when Next is pressed, and moves to the system
 * files upgrade step only when the backup reports success. Before showing the backup location,
 * SetTitles writes the program directory into the UserDataDirectory registry value for installs
 * whose version and build are both low enough.
 */
using System;
using System.Windows.Forms;
using QuanoLix.easySuite;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    public class UpgradeWizard_BackupUserDataFiles : IUpgradeWizard
    {
        #region Constructors

        public UpgradeWizard_BackupUserDataFiles()
        {
        }

        public UpgradeWizard_BackupUserDataFiles(int moduleid)
        {
            SetDelimiters();
            currentModuleID = moduleid;
        }

        #endregion Constructors

        #region Class Variables

        private const string MODULENAME = "UpgradeWizard_BackupUserDataFiles.cs";

        #endregion Class Variables

        #region Event Methods

        #endregion Event Methods

        #region Main Methods

        public override void buttonNext_Click(object sender, EventArgs e)
        {
            bool success = false;
            if (upgradeManager != null)
            {
                // With no upgradeManager, success stays false and the wizard stays on this step.
                success = upgradeManager.BackupUserDataFiles();
            }

            Refresh();

            if (success)
            {
                // On failure nothing is shown here; the user remains on this step and can press
                // Next again.
                OpenUpgradeSystemFiles(currentFormType, IUpgradeWizard.UpgradeWizardFormType.UpgradeUserDataFiles);
            }
        }

        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.BackupUserDataFiles;
        }

        public override void SetTitles()
        {
            string autoBackupDirectory = "";
            if (upgradeManager != null)
            {
                // Bug Fix to address older user which will not have the UserDataDirectory registry key
                int buildNumber = upgradeManager.GetCurrentBuildNumber();
                decimal versionNumber = upgradeManager.GetCurrentVersionNumber();
                // Both conditions must hold. Version 3.0 with build 150 writes the value; version
                // 3.0 with build 156 does not, and neither does version 2.5 with build 200.
                if (versionNumber <= Convert.ToDecimal(3) && buildNumber < 156)
                {
                    string programDirectory = upgradeManager.GetProgramDirectory();
                    string registryPath = @"SOFTWARE\QuanoLix\Easy Organizer Suite";
                    string registryKeyName = "UserDataDirectory";
                    string registryKeyValue = programDirectory;
                    upgradeManager.SetRegistryKeyValue(registryKeyName, registryKeyValue);
                }

                // Read after the possible registry write, so the displayed directory reflects any
                // value just set.
                autoBackupDirectory = upgradeManager.GetAutoBackupDirectory();
            }

            if (labelDescription != null)
            {
                labelDescription.Text = "Click Next to back up your data files.";
            }
            if (labelCurrentProcess != null)
            {
                labelCurrentProcess.Text = "Your data files will be backed up to " + autoBackupDirectory + ".  Please click Next to back up your files.";
            }

            SetText("Upgrade Wizard");
            Refresh();
        }

        #endregion Main Methods
    }
}
