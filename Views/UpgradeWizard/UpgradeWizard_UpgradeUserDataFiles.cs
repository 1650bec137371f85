/*
 * Upgrades the user's data files and then chooses the route onward. Next calls
 * upgradeManager.UpgradeUserDataFiles and stops the progress bar. On success, it opens the setup
 * step when ShouldRunInstall says so, and the thread-charts step otherwise. On failure, it opens
 * the problem form.
 */
using System;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    #region UpgradeWizard_UpgradeUserDataFiles

    public class UpgradeWizard_UpgradeUserDataFiles : IUpgradeWizard
    {
        private const String MODULENAME = "UpgradeWizard_UpgradeUserDataFiles.cs";

        #region Construction

        public UpgradeWizard_UpgradeUserDataFiles()
        { }


        public UpgradeWizard_UpgradeUserDataFiles(int moduleid)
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
                labelCurrentProcess.Text = "Please wait while your data files are being upgraded ... ";
                labelCurrentProcess.Visible = true;
            }

            // The bar stays hidden throughout, since this step shows only the wait text.
            if (progressBar != null) progressBar.Visible = false;

            this.Refresh();

            // With no upgradeManager, the click shows the wait text but opens no other form, so
            // the wizard stays on this screen.
            if (upgradeManager != null)
            {
                bool_success = upgradeManager.UpgradeUserDataFiles();

                TerminateProgressBar();

                if (bool_success)
                {
                    if (upgradeManager.ShouldRunInstall())
                    {
                        // The setup step inherits this form's target, while the thread-charts
                        // branch always ends at Congrats.
                        OpenRunSetup(currentFormType, formType_To);
                    }
                    else
                    {
                        OpenUpgradeThreadCharts(currentFormType, IUpgradeWizard.UpgradeWizardFormType.Congrats);
                    }
                }
                else
                {
                    String exceptionMessage = "There was a problem updating your data files.";

                    OpenProblem(exceptionMessage, currentFormType, this.formType_To);
                }
            }
        }


        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.UpgradeUserDataFiles;
        }


        public override void SetTitles()
        {
            if (labelDescription != null)
                labelDescription.Text = "Click Next to upgrade your data files.";

            if (labelCurrentProcess != null)
                labelCurrentProcess.Text = "Please click the Next button to upgrade your data files.";

            this.SetText("Upgrade Wizard");

            this.Refresh();
        }


        #endregion IUpgradeWizard functions
    }

    #endregion UpgradeWizard_UpgradeUserDataFiles
}
