/*
 * Shows the step where the user chooses to enter a service agreement activation key, buy one, or
 * decline, and routes the Next button to match. Controls, shared wizard state (currentFormType,
 * formType_From, currentActivationKey, currentConfirmationCode) and navigation helpers come from
 * IUpgradeWizard. SetTitles fills the texts and preselects the activate option, SetControls shows
 * the choice controls, and panelDetails_Resize stacks them down the panel. On Next, ValidateForm
 * runs first. A valid activate choice goes through Activate, which asks upgradeManager to verify
 * and then activate the key, and opens either the congratulations step or the alternative
 * activation options step.
 */
using System;
using System.Windows.Forms;
using QuanoLix.easySuite;
using QuanoLix.easySuite.Controllers.ActivationController;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    public class UpgradeWizard_ActivateServiceAgreement : IUpgradeWizard
    {
        # region Constructors

        public UpgradeWizard_ActivateServiceAgreement()
        {
        }

        /// <summary>
        /// SetDelimiters runs before the module id is stored; the parameterless constructor does
        /// neither step.
        /// </summary>
        public UpgradeWizard_ActivateServiceAgreement(int moduleid)
        {
            SetDelimiters();
            currentModuleID = moduleid;
        }

        #endregion Constructors

        #region Class Variables

        /// <summary>
        /// Passed to errorLogger as the source name when layout fails.
        /// </summary>
        private const string MODULENAME = "UpgradeWizard_ActivateServiceAgreement.cs";

        #endregion Class Variables

        #region Event Methods

        #endregion Event Methods

        #region Main Methods

        /// <summary>
        /// Rebuilds the same visible state each time it runs: after load, after Purchase, after
        /// failed validation and after failed verification. The host form is resized only when one
        /// is attached, but the panel height is always set.
        /// </summary>
        public override void SetControls()
        {
            if (upgradeWizardForm != null)
            {
                upgradeWizardForm.Size = new System.Drawing.Size(482, 410);
            }
            panelDetails.Height = 410;
            buttonBack.Enabled = false;
            buttonNext.Enabled = true;
            labelCurrentProcess.Visible = true;
            labelCurrentProcess.BringToFront();
            panelLine3.Visible = true;
            panelLine4.Visible = true;
            panelLine5.Visible = true;
            radioButtonActivate.Visible = true;
            labelActivateKey.Visible = true;
            textBoxActivationKey.Visible = true;
            radioButtonPurchase.Visible = true;
            radioButtonNoThanks.Visible = true;
            // Focus goes to the key box so the user can type straight away when the activate
            // option is preselected.
            textBoxActivationKey.Focus();
            Refresh();
        }

        /// <summary>
        /// Hides only the choice controls and separators; labelCurrentProcess and the buttons keep
        /// their state.
        /// </summary>
        public override void HideControls()
        {
            // Hide All
            panelLine3.Visible = false;
            panelLine4.Visible = false;
            panelLine5.Visible = false;
            radioButtonActivate.Visible = false;
            labelActivateKey.Visible = false;
            textBoxActivationKey.Visible = false;
            radioButtonPurchase.Visible = false;
            radioButtonNoThanks.Visible = false;
            Refresh();
        }

        /// <summary>
        /// formType_From of None means no earlier wizard step opened this one, so there is nothing
        /// to return to.
        /// </summary>
        public override void buttonBack_Click(object sender, EventArgs e)
        {
            // Close if FormWasCalledFrom is None (We bypassed the form)
            if (formType_From == IUpgradeWizard.UpgradeWizardFormType.None)
            {
                Close();
            }
            else
            {
                OpenPreviousForm();
            }
        }

        /// <summary>
        /// ValidateForm shows its own message, so this method only decides where to go next.
        /// </summary>
        public override void buttonNext_Click(object sender, EventArgs e)
        {
            bool conditionsMet = ValidateForm();
            if (conditionsMet)
            {
                if (textBoxActivationKey != null)
                {
                    // The typed key is kept in shared state so later steps can reuse it, such as
                    // the confirmation code step's labels and email body.
                    currentActivationKey = textBoxActivationKey.Text;
                }

                // If either radio button is missing, the choice is treated as declining.
                if (radioButtonActivate != null && radioButtonPurchase != null)
                {
                    if (radioButtonActivate.Checked)
                    {
                        Activate();
                    }
                    else if (radioButtonPurchase.Checked)
                    {
                        // Purchase keeps the user on this step; SetControls restores the layout
                        // afterwards.
                        if (upgradeManager != null)
                        {
                            upgradeManager.Purchase();
                            SetControls();
                        }
                    }
                    else
                    {
                        // Anything other than activate or purchase, which here means the decline
                        // option, ends the wizard.
                        NoThanks();
                    }
                }
                else
                {
                    NoThanks();
                }
            }
            else
            {
                SetControls();
            }
        }

        /// <summary>
        /// Stacks the controls top to bottom from panelLine1: each Top is the previous control's
        /// bottom plus 9 pixels, or 18 before a new section. Each width reaches the panel's client
        /// width minus a 9 pixel right margin. For example, with panelLine1 at Top 60 and Height 2,
        /// labelCurrentProcess lands at 60 + 2 + 18 = 80.
        /// </summary>
        public override void panelDetails_Resize(object sender, EventArgs e)
        {
            try
            {
                int controlPadding = 9;

                this.labelCurrentProcess.Top = this.panelLine1.Top + this.panelLine1.Height + (controlPadding * 2);
                this.labelCurrentProcess.Width = this.panelDetails.ClientSize.Width - controlPadding - this.labelCurrentProcess.Left;

                this.radioButtonActivate.Top = this.labelCurrentProcess.Top + this.labelCurrentProcess.Height + controlPadding;
                this.radioButtonActivate.Width = this.panelDetails.ClientSize.Width - controlPadding - this.radioButtonActivate.Left;

                this.labelActivateKey.Top = this.radioButtonActivate.Top + this.radioButtonActivate.Height + controlPadding;
                // The key label and text box share a Top, so they sit on one row.
                this.textBoxActivationKey.Top = this.radioButtonActivate.Top + this.radioButtonActivate.Height + controlPadding;
                this.textBoxActivationKey.Width = this.panelDetails.ClientSize.Width - controlPadding - this.textBoxActivationKey.Left;

                this.panelLine3.Top = this.textBoxActivationKey.Top + this.textBoxActivationKey.Height + controlPadding;
                this.panelLine3.Width = this.panelDetails.ClientSize.Width - controlPadding - this.panelLine3.Left;

                this.radioButtonPurchase.Top = this.panelLine3.Top + this.panelLine3.Height + (controlPadding * 2);
                this.radioButtonPurchase.Width = this.panelDetails.ClientSize.Width - controlPadding - this.radioButtonPurchase.Left;

                this.panelLine4.Top = this.radioButtonPurchase.Top + this.radioButtonPurchase.Height + controlPadding;
                this.panelLine4.Width = this.panelDetails.ClientSize.Width - controlPadding - this.panelLine4.Left;

                this.radioButtonNoThanks.Top = this.panelLine4.Top + this.panelLine4.Height + (controlPadding * 2);
                this.radioButtonNoThanks.Width = this.panelDetails.ClientSize.Width - controlPadding - this.radioButtonNoThanks.Left;

                // Next is anchored to the bottom right: with a panel height of 410 and a button
                // height of 23, Top is 410 - 9 - 23 - 27 = 351. Back sits 9 pixels to its left,
                // and panelLine5 sits 9 pixels above both.
                this.buttonNext.Top = this.panelDetails.Height - controlPadding - this.buttonNext.Height - (controlPadding * 3);
                this.buttonNext.Left = this.panelDetails.ClientSize.Width - controlPadding - this.buttonNext.Width;

                this.buttonBack.Top = this.buttonNext.Top;
                this.buttonBack.Left = this.buttonNext.Left - controlPadding - this.buttonBack.Width;

                this.panelLine5.Top = this.buttonNext.Top - controlPadding - this.panelLine5.Height;
                this.panelLine5.Width = this.panelDetails.ClientSize.Width - controlPadding - this.panelLine5.Left;
            }
            catch (Exception ex)
            {
                // An exception is logged and the remaining placements are skipped; it is not
                // rethrown.
                errorLogger.LogError(MODULENAME, "panelDetails_Resize()", ex.Message, ex.StackTrace, ex);
            }
        }

        public override void InitializeVariables()
        {
            // Navigation calls elsewhere pass currentFormType, so this value identifies this step
            // to the forms it opens.
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.ActivateServiceAgreement;
        }

        /// <summary>
        /// Each call also sets the activate option as checked, so redrawing after a failed
        /// verification resets the choice to activate.
        /// </summary>
        public override void SetTitles()
        {
            if (radioButtonActivate != null)
            {
                radioButtonActivate.Text = "I would like to activate a Service Agreement for " + "Easy Organizer Suite" + ".";
            }
            if (radioButtonPurchase != null)
            {
                radioButtonPurchase.Text = "I would like to purchase a Service Agreement for " + "Easy Organizer Suite" + ".";
            }
            if (radioButtonNoThanks != null)
            {
                radioButtonNoThanks.Text = "I would rather not purchase a Service Agreement for " + "Easy Organizer Suite" + " right now.";
            }
            SetText("Activate Service Agreement");
            string programName = "Easy Organizer Suite";
            if (labelDescription != null)
            {
                labelDescription.Text = "Click Next to make your selection.";
            }
            if (labelCurrentProcess != null)
            {
                labelCurrentProcess.Text = "There is no Service Agreement available, and therefore " + programName + " cannot be upgraded.  Make a selection below and then click the Next button.";
            }
            if (radioButtonActivate != null)
            {
                radioButtonActivate.Checked = true;
            }
            Refresh();
        }

        /// <summary>
        /// Verification must pass before activation is attempted. With no upgradeManager, verified
        /// stays false and the form is simply redrawn.
        /// </summary>
        public void Activate()
        {
            bool activated = false;
            bool verified = false;

            if (upgradeManager != null)
            {
                verified = upgradeManager.Verify(textBoxActivationKey.Text, currentConfirmationCode);
            }

            if (verified)
            {
                // Try to activate by the internet
                activated = upgradeManager.Activate(textBoxActivationKey.Text, currentConfirmationCode);
                if (activated)
                {
                    // Reports this step as the source; from this source, Congrats shows Next
                    // instead of Finish and leads on to Welcome.
                    OpenCongrats(IUpgradeWizard.UpgradeWizardFormType.ActivateServiceAgreement, IUpgradeWizard.UpgradeWizardFormType.Welcome);
                }
                else
                {
                    // The error code and message passed here drive the explanation text on the
                    // alternative options step, for example 404 or 200.
                    OpenAlternativeActivationOptions(IUpgradeWizard.UpgradeWizardFormType.ActivateServiceAgreement, IUpgradeWizard.UpgradeWizardFormType.None, activationManager.errorCode, activationManager.errorMessage);
                }
            }
            else
            {
                // Redraws the form and reselects the activate option, leaving the typed key in the
                // box.
                SetControls();
                SetTitles();
            }
        }

        public void NoThanks()
        {
            // The caller receives OK for a decline as well as for other completions that use this
            // result.
            SetDialogResult(DialogResult.OK);
            Close();
        }

        /// <summary>
        /// Only the activate choice needs a key, so purchase and decline always pass. The key is
        /// compared to the empty string only, so a key of spaces passes. Messages are shown only
        /// when upgradeManager exists, but the result is false either way.
        /// </summary>
        public override bool ValidateForm()
        {
            bool valid = true;
            string validationMessages = "";

            if (radioButtonActivate.Checked)
            {
                if (textBoxActivationKey.Text == "")
                {
                    valid = false;
                    validationMessages += "You must enter a Service Agreement Activation Key." + Environment.NewLine;
                }
            }

            // Show Validation Message
            if (validationMessages != "")
            {
                if (upgradeManager != null)
                {
                    upgradeManager.DisplayMessage(validationMessages, MessageBoxButtons.OK);
                }
            }

            return valid;
        }

        #endregion Main Methods
    }
}
