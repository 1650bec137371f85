/*
 * Shows the failure screen of the upgrade wizard. SetTitles fills the labels with a fixed heading
 * and the text held in message, and sets the Next button's caption to the finish text. Next then
 * either closes the wizard or opens the form named by formType_To.
 */
using System;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    #region UpgradeWizard_Problem

    public class UpgradeWizard_Problem : IUpgradeWizard
    {
        private const String MODULENAME = "UpgradeWizard_Problem.cs";

        #region Construction

        public UpgradeWizard_Problem()
        { }


        public UpgradeWizard_Problem(int moduleid)
        {
            SetDelimiters();

            this.currentModuleID = moduleid;
        }

        #endregion Construction

        #region IUpgradeWizard functions

        public override void buttonNext_Click(System.Object sender, System.EventArgs e)
        {
            // A target of None means nothing follows the problem screen, so Next ends the wizard.
            // Any other value moves on to that form.
            if (formType_To == IUpgradeWizard.UpgradeWizardFormType.None) { this.Close(); }
            else
            {
                OpenForm(formType_To);
            }
        }


        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.Problem;
        }


        public override void SetTitles()
        {
            if (labelDescription != null) buttonNext.Text = buttonText_Finish;

            if (labelDescription != null)
                labelDescription.Text = "Problem encountered.";

            if (labelCurrentProcess != null)
                labelCurrentProcess.Text = this.message;

            // Sets the window caption; the text is the same on every step shown here.
            this.SetText("Upgrade Wizard");

            this.Refresh();
        }

        #endregion IUpgradeWizard functions
    }

    #endregion UpgradeWizard_Problem
}
