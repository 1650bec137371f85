/*
 * Upgrades program system files. Next runs six upgradeManager steps in a fixed order: directories,
 * files, file registration, data files, image files, then deletion. It moves to the
 * user-data-files step on full success and to the problem form otherwise.
 */
using System;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    #region UpgradeWizard_UpgradeSystemFiles

    public class UpgradeWizard_UpgradeSystemFiles : IUpgradeWizard
    {
        private const String MODULENAME = "UpgradeWizard_UpgradeSystemFiles.cs";

        #region Construction

        public UpgradeWizard_UpgradeSystemFiles()
        { }


        public UpgradeWizard_UpgradeSystemFiles(int moduleid)
        {
            SetDelimiters();

            this.currentModuleID = moduleid;
        }

        #endregion Construction

        #region IUpgradeWizard functions

        public override void buttonNext_Click(System.Object sender, System.EventArgs e)
        {
            bool bool_success = false;

            if (labelDescription != null)
                labelDescription.Text = "Please wait.";

            if (labelCurrentProcess != null)
            {
                labelCurrentProcess.Text = "Please wait while your system files are being upgraded ... ";
                labelCurrentProcess.Visible = true;
            }

            // Repaints so the wait message shows before the blocking upgrade calls run.
            this.Refresh();

            if (upgradeManager != null)
            {
                // Directories come first, before files are copied into them.
                bool_success = upgradeManager.UpgradeSystemDirectories();
                // &= on bool does not short-circuit, so each later step still runs after an
                // earlier one fails; bool_success ends true only if all six return true. If
                // upgradeManager is null, the flag stays false and the problem form opens.
                bool_success &= upgradeManager.UpgradeSystemFiles();
                bool_success &= upgradeManager.RegisterSystemFiles();
                bool_success &= upgradeManager.UpgradeSystemDataFiles();
                bool_success &= upgradeManager.UpgradeSystemImageFiles();
                bool_success &= upgradeManager.DeleteSystemFiles();
            }

            if (bool_success)
            {
                // The user-data step is told to go to Congrats afterwards.
                OpenUpgradeUserDataFiles(currentFormType, IUpgradeWizard.UpgradeWizardFormType.Congrats);
            }
            else
            {
                String exceptionMessage = "There was a problem updating your system files.";

                OpenProblem(exceptionMessage, currentFormType, this.formType_To);
            }
        }


        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.UpgradeSystemFiles;
        }


        public override void SetTitles()
        {
            if (labelDescription != null)
                labelDescription.Text = "Click Next to upgrade your system files.";

            if (labelCurrentProcess != null)
                labelCurrentProcess.Text = "Please click Next to upgrade your system files.";

            this.SetText("Upgrade Wizard");

            this.Refresh();
        }


        #endregion IUpgradeWizard functions
    }

    #endregion UpgradeWizard_UpgradeSystemFiles
}
