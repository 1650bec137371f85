/*
 * Runs the install step of the upgrade wizard. When Next is clicked, it asks the Windows installer
 * to silently remove a previous installation, then silently runs the setup.exe found in the
 * running application's base directory. Only the setup run's result decides what happens next:
 * success opens the congratulations form, and failure opens the problem form with this form's
 * target passed on.
 */
using System;
using System.Windows.Forms;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    #region UpgradeWizard_RunSetup

    public class UpgradeWizard_RunSetup : IUpgradeWizard
    {
        private const String MODULENAME = "UpgradeWizard_RunSetup.cs";

        #region Construction

        public UpgradeWizard_RunSetup()
        { }


        public UpgradeWizard_RunSetup(int moduleid)
        {
            SetDelimiters();

            this.currentModuleID = moduleid;
        }

        #endregion Construction

        #region IUpgradeWizard functions

        public override void SetControls()
        {
            if (buttonBack != null) buttonBack.Enabled = true;
            if (buttonNext != null) buttonNext.Enabled = true;

            if (labelCurrentProcess != null) labelCurrentProcess.Visible = true;

            if (progressBar != null) progressBar.Visible = false;

            // Focus goes to Next so the keyboard acts on that button first.
            if (buttonNext != null) buttonNext.Focus();

            this.Refresh();
        }


        public override void buttonNext_Click(System.Object sender, System.EventArgs e)
        {
            bool bool_success = false;
            String path = "";
            String filename = "";
            String arguments = "";

            // Repaints before the blocking process runs, so the screen is current while the click
            // handler holds the UI thread.
            this.Refresh();

            //REMOVE PREVIOUS INSTALLATION...
            path = "C:\\WINDOWS\\System32\\";
            filename = "msiexec.exe";
            // The uninstall runs only when msiexec.exe exists in that folder; otherwise it is
            // skipped and setup still runs.
            bool_success = ValidateFileExistence(path, filename);
            if (bool_success)
            {
                String productGUID = "{F4687A38-B316-49A5-B0D5-8A0DCE01631C}";
                // /x uninstalls the product with the given code and /qn suppresses all installer
                // UI. The flag set by this run is overwritten by the next file check, so the
                // uninstall result never reaches the success test.
                arguments = " /x " + productGUID + " /qn ";
                bool_success = RunFile(path, filename, arguments, false, true);
            }

            // setup.exe is looked for next to the running application. If it is absent,
            // bool_success stays false and the problem form opens.
            path = System.AppDomain.CurrentDomain.BaseDirectory;
            filename = "setup.exe";
            bool_success = ValidateFileExistence(path, filename);
            if (bool_success)
            {
                // /quiet asks setup to run without prompts.
                arguments = " /quiet";
                bool_success = RunFile(path, filename, arguments, false, true);
            }

            if (bool_success)
            {
                OpenCongrats(currentFormType);
            }
            else
            {
                String exceptionMessage = "There was a problem updating your program.";

                // formType_To is passed as the problem form's target, so that form's Next
                // continues to the same destination this step had.
                OpenProblem(exceptionMessage, currentFormType, this.formType_To);
            }
        }


        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.RunSetup;
        }


        public override void SetTitles()
        {
            if (labelDescription != null)
                labelDescription.Text = "Click Next to upgrade your program.";

            if (labelCurrentProcess != null)
                labelCurrentProcess.Text = "Please click the Next button to upgrade your program.";

            this.SetText("Upgrade Wizard");

            this.Refresh();
        }

        #endregion IUpgradeWizard functions
    }

    #endregion UpgradeWizard_RunSetup
}
