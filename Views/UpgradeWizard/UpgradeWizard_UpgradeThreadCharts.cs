/*
 * Adds or upgrades thread charts in the database as an optional step. SetTitles renames Back to
 * the skip text, so Back jumps straight to the congratulations form. Next shows the progress bar
 * and calls upgradeManager.UpgradeThreadCharts. It then stops the progress bar and restores the
 * label's height. The result picks the congratulations form or the problem form.
 * panelDetails_Resize keeps the label and progress bar laid out between the panel's divider lines.
 */
using System;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    #region UpgradeWizard_UpgradeThreadCharts

    public class UpgradeWizard_UpgradeThreadCharts : IUpgradeWizard
    {
        private const String MODULENAME = "UpgradeWizard_UpgradeThreadCharts.cs";

        #region Construction

        public UpgradeWizard_UpgradeThreadCharts()
        { }


        public UpgradeWizard_UpgradeThreadCharts(int moduleid)
        {
            SetDelimiters();

            this.currentModuleID = moduleid;
        }

        #endregion Construction

        #region IUpgradeWizard functions

        public override void buttonBack_Click(System.Object sender, System.EventArgs e)
        {
            if (buttonBack != null)
            {
                // Back acts only while it carries the skip caption that SetTitles gives it; with
                // any other caption, clicking does nothing.
                if (buttonBack.Text == buttonText_Skip)
                {
                    OpenCongrats(currentFormType);
                }
            }
        }


        public override void buttonNext_Click(System.Object sender, System.EventArgs e)
        {
            bool bool_success = false;
            // The label's height is saved before the wait display so it can be restored after the
            // progress bar is terminated.
            int height = 0;

            if (labelCurrentProcess != null) height = labelCurrentProcess.Height;

            if (labelDescription != null)
                labelDescription.Text = "Please wait.";

            if (labelCurrentProcess != null)
            {
                labelCurrentProcess.Text = "Please wait while your Thread Charts are being added/upgraded in the database ... ";
                labelCurrentProcess.Visible = true;
                // Raised above the other controls so the wait text stays visible while the
                // progress bar is shown.
                labelCurrentProcess.BringToFront();
            }

            if (progressBar != null) progressBar.Visible = true;

            this.Refresh();

            if (upgradeManager != null)
            {
                bool_success = upgradeManager.UpgradeThreadCharts();
            }

            // Runs whether or not the upgrade succeeded, so the bar never stays up behind the next
            // form.
            TerminateProgressBar();

            if (labelCurrentProcess != null) labelCurrentProcess.Height = height;

            if (bool_success)
            {
                OpenCongrats(currentFormType);
            }
            else
            {
                String exceptionMessage = "There was a problem updating your data files.";

                OpenProblem(exceptionMessage, currentFormType, this.formType_To);
            }
        }


        public override void panelDetails_Resize(System.Object sender, System.EventArgs e)
        {
            // Every gap is 9 pixels. For example, with a client width of 500 and a Left of 20, the
            // width becomes 500 - 9 - 20 = 471, ending 9 pixels short of the right edge.
            int padding = 9;

            if (labelCurrentProcess != null)
            {
                // The label starts 9 pixels below panelLine1.
                labelCurrentProcess.Top = panelLine1.Top + panelLine1.Height + padding;
                labelCurrentProcess.Width = panelDetails.ClientSize.Width - padding - labelCurrentProcess.Left;
            }

            if (progressBar != null)
            {
                // The progress bar's bottom sits 9 pixels above panelLine5.
                progressBar.Top = panelLine5.Top - padding - progressBar.Height;
                progressBar.Width = panelDetails.ClientSize.Width - padding - progressBar.Left;
            }

            this.Refresh();

        }


        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.UpgradeThreadCharts;
        }


        public override void SetTitles()
        {
            if (buttonBack != null) buttonBack.Text = buttonText_Skip;

            if (labelDescription != null)
                labelDescription.Text = "Click Next to upgrade the Thread Charts.";

            if (labelCurrentProcess != null)
                labelCurrentProcess.Text = "Please click Next to upgrade the Thread Charts.  Please note:  This step may take several minutes as it is retrieving your Thread Charts to be used for linking.  \n\nIf you have already performed this step, you can skip it by clicking on the Skip button.";

            this.SetText("Upgrade Wizard");

            this.Refresh();
        }


        #endregion IUpgradeWizard functions
    }

    #endregion UpgradeWizard_UpgradeThreadCharts
}
