/*
 * Opening screen of the upgrade wizard. InitializeVariables sets the form type and calls
 * SetUpgradeVariables, whose flags (upgradeNeeded, eligibleForUpgrade, errorCode, errorMessage)
 * SetTitles reads to choose a message. The choices are: not installed, ready to upgrade, error, or
 * already current. When no agreement blocks the upgrade with no error, SetTitles opens the
 * service-agreement form instead. Next either closes the wizard when it carries the finish
 * caption, or calls CloseEOS and starts the chain with the backup step. After the backup step, the
 * chain goes to UpgradeSystemFiles.
 */
using System;
using System.Windows.Forms;

using QuanoLix.easySuite.Controllers;
using QuanoLix.easySuite.Utilities;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    #region UpgradeWizard_Welcome

    public class UpgradeWizard_Welcome : IUpgradeWizard
    {
        #region constants, member variables...

        private const String MODULENAME = "UpgradeWizard_Welcome.cs";

        #endregion constants, member variables...


        #region Construction

        public UpgradeWizard_Welcome()
        { }


        /// <summary>
        /// The wizard form passed in is kept in upgradeWizardForm.
        /// </summary>
        public UpgradeWizard_Welcome(int moduleid, UpgradeWizard.UpgradeWizardForm upgradewizardform)
        {
            SetDelimiters();

            this.currentModuleID = moduleid;
            this.upgradeWizardForm = upgradewizardform;
        }

        #endregion Construction

        #region IUpgradeWizard functions

        public override void SetControls()
        {
            // Back is disabled because nothing comes before this step.
            if (buttonBack != null) buttonBack.Enabled = false;
            if (buttonNext != null) buttonNext.Enabled = true;

            if (labelCurrentProcess != null) labelCurrentProcess.Visible = true;

            // Focus goes to the activation key box when it is visible and otherwise to Next. If
            // the box itself is null, neither gets focus.
            if (textBoxActivationKey != null)
            {
                if (textBoxActivationKey.Visible)
                {
                    textBoxActivationKey.Focus();
                }
                else
                {
                    if (buttonNext != null) buttonNext.Focus();
                }
            }

            this.Refresh();
        }


        public override void buttonNext_Click(System.Object sender, System.EventArgs e)
        {
            if (buttonNext != null)
            {
                // The caption doubles as state. SetTitles sets the finish text in every case that
                // cannot go on, so this check ends the wizard in those cases.
                if (buttonNext.Text == buttonText_Finish) { this.Close(); }
                else
                {
                    if (upgradeManager != null)
                    {
                        // CloseEOS is called before any upgrade step starts, including when
                        // upgradeNeeded is false. In that case the click does nothing else.
                        upgradeManager.CloseEOS();

                        if (upgradeNeeded)
                        {
                            if (labelDescription != null)
                                labelDescription.Text = "Please wait while upgrading.";

                            if (labelCurrentProcess != null)
                            {
                                labelCurrentProcess.Text = "Upgrading ...";
                                labelCurrentProcess.Visible = true;
                            }

                            this.Refresh();

                            // Welcome is passed as the origin and UpgradeSystemFiles as the step
                            // to follow the backup.
                            OpenBackupUserDataFiles(IUpgradeWizard.UpgradeWizardFormType.Welcome, IUpgradeWizard.UpgradeWizardFormType.UpgradeSystemFiles);
                        }
                    }
                }
            }
        }


        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.Welcome;

            SetUpgradeVariables();
        }


        public override void SetTitles()
        {
            String programName = "";
            String upgradeMessage1 = "";
            String upgradeMessage2 = "";
            // display is cleared only when another form is opened from here, so the labels and
            // caption are left as they were.
            bool display = true;
            String upgradeServer = "http://www.product-site.example";

            // With no upgradeManager, both messages stay empty and display stays true, so the
            // labels are blanked.
            if (upgradeManager != null)
            {
                bool isInstalled = upgradeManager.IsEOSInstalled();

                if (!isInstalled)
                {
                    programName = "Easy Organizer Suite";
                    upgradeMessage1 = "Click Finish to close the Upgrade Wizard.";
                    upgradeMessage2 = programName + " is not installed.  The Upgrade Wizard cannot continue.  Please go to our website at " + upgradeServer  + " to download and install " + programName + ".";
                    if (buttonNext != null) buttonNext.Text = buttonText_Finish;
                }
                else
                {
                    programName = upgradeManager.GetProgramName();

                    if (upgradeNeeded)
                    {
                        if (eligibleForUpgrade)
                        {
                            upgradeMessage1 = "Click Next to upgrade.";
                            upgradeMessage2 = "This program will upgrade your " + programName + " program to the latest version.  Click the Next button below to begin.  ";
                        }
                        else
                        {
                            // An errorCode of 0 with no eligibility leads to the service-agreement
                            // activation step. Its success target is Congrats.
                            if (errorCode == 0)
                            {
                                display = false;
                                OpenActivateServiceAgreement(IUpgradeWizard.UpgradeWizardFormType.Welcome, IUpgradeWizard.UpgradeWizardFormType.Congrats);
                            }
                            else
                            {
                                // A non-zero errorCode shows errorMessage after two line breaks
                                // and turns Next into Finish.
                                if (buttonNext != null) buttonNext.Text = buttonText_Finish;
                                upgradeMessage1 = "Click Finish to close the Upgrade Wizard.";
                                upgradeMessage2 = "There was a problem upgrading " + programName + ".  Please click Finish to close the Upgrade Wizard." + System.Environment.NewLine + System.Environment.NewLine + "ERROR MESSAGE: " + errorMessage;
                            }
                        }

                    }
                    else
                    {
                        if (buttonNext != null) buttonNext.Text = buttonText_Finish;
                        upgradeMessage1 = "Click Finish to close the Upgrade Wizard.";
                        upgradeMessage2 = "You have the most current version of " + programName + ".  Please click Finish to close the Upgrade Wizard.";
                    }
                }
            }

            if (display)
            {
                if (labelDescription != null)
                    labelDescription.Text = upgradeMessage1;

                if (labelCurrentProcess != null)
                {
                    labelCurrentProcess.Text = upgradeMessage2;
                }

                SetText("Upgrade Wizard");
            }
            this.Refresh();
        }

        #endregion IUpgradeWizard functions
    }

    #endregion UpgradeWizard_Welcome
}
