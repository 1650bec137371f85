/*
 * Shows the final success step, which has two modes chosen by formType_From. When reached from the
 * activate step or the confirmation code step, it reports a service agreement activation and its
 * Next button opens the welcome step to continue the upgrade. From any other source, it reports a
 * finished upgrade and offers to open the program. Its Finish button then runs either an msiexec
 * uninstall or upgradeManager.RemoveFiles before closing.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    public class UpgradeWizard_Congrats : IUpgradeWizard
    {
        #region Constructors

        public UpgradeWizard_Congrats()
        {
        }

        public UpgradeWizard_Congrats(int moduleid)
        {
            SetDelimiters();
            currentModuleID = moduleid;
        }

        #endregion Constructors

        #region Class Variables

        private const string MODULENAME = "UpgradeWizard_Congrats.cs";

        #endregion Class Variables

        #region Event Methods

        #endregion Event Methods

        #region Main Methods

        public override void SetControls()
        {
            if (buttonBack != null)
            {
                buttonBack.Enabled = false;
            }
            if (buttonNext != null)
            {
                buttonNext.Enabled = true;
            }
            if (labelCurrentProcess != null)
            {
                labelCurrentProcess.Visible = true;
            }
            // The open-program checkbox appears only in finished-upgrade mode, matching the Finish
            // text that SetTitles sets.
            if (formType_From != UpgradeWizardFormType.ActivateServiceAgreement && formType_From != UpgradeWizardFormType.ConfirmationCode)
            {
                if (checkBoxOpenProgram != null)
                {
                    checkBoxOpenProgram.Visible = true;
                    checkBoxOpenProgram.BringToFront();
                }
            }

            if (buttonNext != null)
            {
                buttonNext.Focus();
            }

            Refresh();
        }

        public override void buttonNext_Click(object sender, EventArgs e)
        {
            if (buttonNext != null)
            {
                // The mode is read back from the button text that SetTitles assigned, so SetTitles
                // must run before this click can take the Finish branch.
                if (buttonNext.Text == buttonText_Finish)
                {
                    if (upgradeManager != null)
                    {
                        if (checkBoxOpenProgram.Checked)
                        {
                            string programDirectory = upgradeManager.GetProgramDirectory();
                            string fileProgram = upgradeManager.GetFile_Program();
                            // The directory and file name are joined without a separator, so
                            // programDirectory must already end with one.
                            Process.Start(programDirectory + fileProgram);
                        }

                        // upgradeManager decides whether cleanup uses the msiexec uninstall or
                        // removes files directly.
                        if (upgradeManager.ShouldRunInstall())
                        {
                            this.uninstall();
                        }
                        else
                        {
                            upgradeManager.RemoveFiles();
                        }
                    }

                    Close();
                }
                else
                {
                    // In activation mode, Next continues the upgrade at the welcome step, with
                    // backing up user data as the destination.
                    OpenWelcome(currentFormType, IUpgradeWizard.UpgradeWizardFormType.BackupUserDataFiles);
                }
            }
        }

        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.Congrats;
        }

        public override void SetTitles()
        {
            if (buttonBack != null)
            {
                buttonBack.Text = buttonText_Back;
            }

            if (labelTitle != null)
            {
                labelTitle.Text = "Congratulations!";
            }
            if (labelDescription != null)
            {
                labelDescription.Text = "Congratulations!";
            }

            string programName = "";
            if (upgradeManager != null)
            {
                programName = upgradeManager.GetProgramName();
            }

            // The same source test as in SetControls chooses between the activation text with Next
            // and the upgrade-finished text with Finish.
            if (formType_From == IUpgradeWizard.UpgradeWizardFormType.ActivateServiceAgreement || formType_From == IUpgradeWizard.UpgradeWizardFormType.ConfirmationCode)
            {
                if (buttonNext != null)
                {
                    buttonNext.Text = buttonText_Next;
                }
                if (labelCurrentProcess != null)
                {
                    labelCurrentProcess.Text = "You have successfully activated your " + programName + " Service Agreement.  Click the Next button to upgrade " + programName + ".";
                }
            }
            else
            {
                if (buttonNext != null)
                {
                    buttonNext.Text = buttonText_Finish;
                }
                if (labelCurrentProcess != null)
                {
                    labelCurrentProcess.Text = "You have successfully upgraded your " + programName + " program.  Click the Finish button to close the Upgrade Wizard.";
                }
                if (checkBoxOpenProgram != null)
                {
                    checkBoxOpenProgram.Text = "Open " + programName;
                    // Opening the program is preselected.
                    checkBoxOpenProgram.Checked = true;
                }
            }

            SetText("Upgrade Wizard");
            Refresh();
        }

        /// <summary>
        /// Runs msiexec from a fixed System32 path, and only if ValidateFileExistence finds it
        /// there. It passes /x with a fixed product code to uninstall and /qn to run without a user
        /// interface.
        /// </summary>
        private void uninstall()
        {
            string baseDirectory = @"C:\WINDOWS\System32\";
            string exeCaption = "msiexec.exe";
            bool fileFound = ValidateFileExistence(baseDirectory, exeCaption);
            if (fileFound)
            {
                string exeArgs = " /x {615BFDB4-18F6-4F0D-9057-3FF1235E60A4} /qn ";
                fileFound = RunFile(baseDirectory, exeCaption, exeArgs, false, false);
            }
        }

        #endregion Main Methods
    }
}
