/*
 * Offers three ways forward after internet activation fails: try the internet again, activate by
 * email, or activate by telephone. It explains the failure from the error code and message it was
 * given. The radio buttons come from the shared wizard base, so radioButtonPurchase stands for
 * email and radioButtonNoThanks for telephone here. The three-argument constructor stores
 * errorCode and errorMessage, and SetTitles turns them into the explanation. Next either reopens
 * the activate step or opens the confirmation code step, passing currentFormType and a destination
 * type that the next step navigates by.
 */
using System;
using System.Windows.Forms;
using QuanoLix.easySuite.Controllers.ActivationController;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    public class UpgradeWizard_AlternativeActivationOptions : IUpgradeWizard
    {
        #region Constructors

        public UpgradeWizard_AlternativeActivationOptions()
        {
        }

        public UpgradeWizard_AlternativeActivationOptions(int moduleid)
        {
            SetDelimiters();
            currentModuleID = moduleid;
        }

        /// <summary>
        /// Unlike the one-argument constructor, this one does not call SetDelimiters; it stores the
        /// failure details used by SetTitles.
        /// </summary>
        public UpgradeWizard_AlternativeActivationOptions(int moduleid, int errorcode, string errormessage)
        {
            currentModuleID = moduleid;
            errorCode = errorcode;
            errorMessage = errormessage;
        }

        #endregion Constructors

        #region Class Variables

        private const string MODULENAME = "UpgradeWizard_AlternativeActivationOptions.cs";

        #endregion Class Variables

        #region Event Methods

        #endregion Event Methods

        #region Main Methods

        /// <summary>
        /// Every control is null-checked before it is shown. Both buttons are enabled so the user
        /// can go back or continue.
        /// </summary>
        public override void SetControls()
        {
            if (this.buttonBack != null)
            {
                this.buttonBack.Enabled = true;
            }
            if (this.buttonNext != null)
            {
                this.buttonNext.Enabled = true;
            }
            if (this.radioButtonActivate != null)
            {
                this.radioButtonActivate.Visible = true;
            }
            if (this.panelLine3 != null)
            {
                this.panelLine3.Visible = true;
            }
            if (this.radioButtonPurchase != null)
            {
                this.radioButtonPurchase.Visible = true;
            }
            if (this.panelLine4 != null)
            {
                this.panelLine4.Visible = true;
            }
            if (this.radioButtonNoThanks != null)
            {
                this.radioButtonNoThanks.Visible = true;
            }
            Refresh();
        }

        public override void HideControls()
        {
            // Hide All
            radioButtonActivate.Visible = false;
            panelLine3.Visible = false;
            radioButtonPurchase.Visible = false;
            panelLine4.Visible = false;
            radioButtonNoThanks.Visible = false;
            Refresh();
        }

        /// <summary>
        /// Back always returns to the previous form; there is no direct-open case here.
        /// </summary>
        public override void buttonBack_Click(object sender, EventArgs e)
        {
            OpenPreviousForm();
        }

        public override void buttonNext_Click(object sender, EventArgs e)
        {
            bool conditionsMet = ValidateForm();
            if (conditionsMet)
            {
                if (radioButtonActivate != null && radioButtonPurchase != null && radioButtonNoThanks != null)
                {
                    if (radioButtonActivate.Checked)
                    {
                        // When this step was opened from the activate step, both source and
                        // destination become this step. A later failure there then returns here.
                        // From any other source, formType_To is passed through unchanged.
                        if (formType_From == IUpgradeWizard.UpgradeWizardFormType.ActivateServiceAgreement)
                        {
                            OpenActivateServiceAgreement(currentFormType, currentFormType);
                        }
                        else
                        {
                            OpenActivateServiceAgreement(currentFormType, formType_To);
                        }
                    }
                    else if (radioButtonPurchase.Checked)
                    {
                        // Email and telephone both lead to the same confirmation code step, which
                        // shows both contact routes.
                        OpenConfirmationCode(currentFormType, formType_To);
                    }
                    else if (radioButtonNoThanks.Checked)
                    {
                        OpenConfirmationCode(currentFormType, formType_To);
                    }
                }
                else
                {
                    // If any radio button is missing, the user is sent to the confirmation code
                    // step.
                    OpenConfirmationCode(currentFormType, formType_To);
                }
            }
        }

        /// <summary>
        /// Uses the same top-to-bottom stacking as the activate step, but with an 18 pixel gap
        /// before every control. There is no try/catch here, so an exception reaches the caller of
        /// the resize event.
        /// </summary>
        public override void panelDetails_Resize(object sender, EventArgs e)
        {
            int controlPadding = 9;

            this.labelCurrentProcess.Top = this.panelLine1.Top + this.panelLine1.Height + (controlPadding * 2);
            this.labelCurrentProcess.Width = this.panelDetails.ClientSize.Width - controlPadding - this.labelCurrentProcess.Left;

            this.radioButtonActivate.Top = this.labelCurrentProcess.Top + this.labelCurrentProcess.Height + (controlPadding * 2);
            this.radioButtonActivate.Width = this.panelDetails.ClientSize.Width - controlPadding - this.radioButtonActivate.Left;

            this.panelLine3.Top = this.radioButtonActivate.Top + this.radioButtonActivate.Height + (controlPadding * 2);
            this.panelLine3.Width = this.panelDetails.ClientSize.Width - controlPadding - this.panelLine3.Left;

            this.radioButtonPurchase.Top = this.panelLine3.Top + this.panelLine3.Height + (controlPadding * 2);
            this.radioButtonPurchase.Width = this.panelDetails.ClientSize.Width - controlPadding - this.radioButtonPurchase.Left;

            this.panelLine4.Top = this.radioButtonPurchase.Top + this.radioButtonPurchase.Height + (controlPadding * 2);
            this.panelLine4.Width = this.panelDetails.ClientSize.Width - controlPadding - this.panelLine4.Left;

            this.radioButtonNoThanks.Top = this.panelLine4.Top + this.panelLine4.Height + (controlPadding * 2);
            this.radioButtonNoThanks.Width = this.panelDetails.ClientSize.Width - controlPadding - this.radioButtonNoThanks.Left;
        }

        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.AlternativeActivationOptions;
        }

        /// <summary>
        /// Program name and website fall back to empty strings when upgradeManager is null, so the
        /// texts still build.
        /// </summary>
        public override void SetTitles()
        {
            string programName = "";
            string websiteHomeUrl = "";

            if (upgradeManager != null)
            {
                programName = upgradeManager.GetProgramName();
                websiteHomeUrl = upgradeManager.GetWebsiteHomeUrl();
            }

            SetText(programName + " Alternative Activation Options");

            if (labelTitle != null)
            {
                labelTitle.Text = programName + " Alternative Activation Options";
            }

            if (labelDescription != null)
            {
                labelDescription.Text = "Activation has failed by Internet.  ";
            }

            if (labelCurrentProcess != null)
            {
                labelCurrentProcess.Text = "";
                // Error code 404 selects the no-connection or site-trouble text, and 200 selects
                // the too-many-activations text. Any other code shows the passed errorMessage, or
                // a generic line when that message is null or empty.
                if (errorCode == 404)
                {
                    labelCurrentProcess.Text += "You do not have internet access or the " + programName + " website (" + websiteHomeUrl + ") is experiencing technical difficulties.  ";
                }
                else if (errorCode == 200)
                {
                    labelCurrentProcess.Text += "You have exceeded the allowed number of activations.  ";
                }
                else
                {
                    if (!String.IsNullOrEmpty(errorMessage))
                    {
                        labelCurrentProcess.Text += errorMessage;
                    }
                    else
                    {
                        labelCurrentProcess.Text += "There was no specific error message returned.";
                    }
                }
            }
            // Appended to the text set above, so the description reads "Activation has failed by
            // Internet.  Please select an option below."
            if (labelDescription != null)
            {
                labelDescription.Text += "Please select an option below.";
            }

            // The default and the ActivateServiceAgreement case give the same suffix, so every
            // source currently gets " Service Agreement".
            string suffix = " Service Agreement";
            switch (formType_From)
            {
                case IUpgradeWizard.UpgradeWizardFormType.ActivateServiceAgreement:
                    suffix = " Service Agreement";
                    break;
            }

            // The two branches differ only in the third option's wording: "Phone" for code 200 and
            // "Telephone" otherwise.
            if (errorCode == 200)
            {
                if (radioButtonActivate != null)
                {
                    radioButtonActivate.Text = "I would like to try to activate " + programName + suffix + " by the internet again.";
                }
                if (radioButtonPurchase != null)
                {
                    radioButtonPurchase.Text = "I would like to activate " + programName + suffix + " by Email.";
                }
                if (radioButtonNoThanks != null)
                {
                    radioButtonNoThanks.Text = "I would like to activate " + programName + suffix + " by Phone.";
                }
            }
            else
            {
                if (radioButtonActivate != null)
                {
                    radioButtonActivate.Text = "I would like to try to activate " + programName + suffix + " by the internet again.";
                }
                if (radioButtonPurchase != null)
                {
                    radioButtonPurchase.Text = "I would like to activate " + programName + suffix + " by Email.";
                }
                if (radioButtonNoThanks != null)
                {
                    radioButtonNoThanks.Text = "I would like to activate " + programName + suffix + " by Telephone.";
                }
            }

            // Retrying by internet is preselected on every call.
            if (radioButtonActivate != null)
            {
                radioButtonActivate.Checked = true;
            }

            Refresh();
        }

        #endregion Main Methods
    }
}
