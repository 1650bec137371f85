/*
 * Handles activation by email or telephone. It shows the contact details, the activation key, the
 * user's name and email, and collects the confirmation code the user gets back. SetTitles fills
 * each field from shared wizard state (currentConfirmationCode, currentActivationKey,
 * currentUserName, currentUserEmail), falling back to upgradeManager when a value is null or
 * empty. Next stores the typed code, checks that it is not empty, and asks upgradeManager to
 * verify it, opening the congratulations step on success. Clicking the email address sends the key
 * and the stored user details through EmailManager, showing a message and logging if sending
 * throws.
 */
using System;
using System.Windows.Forms;
using QuanoLix.easySuite.Controllers.EmailController;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    public class UpgradeWizard_ConfirmationCode : IUpgradeWizard
    {
        #region Constructors

        public UpgradeWizard_ConfirmationCode()
        {
        }

        public UpgradeWizard_ConfirmationCode(int moduleid)
        {
            SetDelimiters();
            currentModuleID = moduleid;
        }

        #endregion Constructors

        #region Class Variables

        private const string MODULENAME = "UpgradeWizard_ConfirmationCode.cs";

        #endregion Class Variables

        #region Event Methods

        #endregion Event Methods

        #region Main Methods

        /// <summary>
        /// labelCurrentProcess is fixed at 50 pixels high so that the resize stacking below it
        /// starts at a predictable offset.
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
            if (labelCurrentProcess != null)
            {
                labelCurrentProcess.Height = 50;
            }
            if (this.labelEmailTitle != null)
            {
                this.labelEmailTitle.Visible = true;
            }
            if (this.labelEmailAddress != null)
            {
                this.labelEmailAddress.Visible = true;
            }
            if (this.labelTelephoneTitle != null)
            {
                this.labelTelephoneTitle.Visible = true;
            }
            if (this.labelTelephoneDescription != null)
            {
                this.labelTelephoneDescription.Visible = true;
            }
            if (this.labelProvideInfo != null)
            {
                this.labelProvideInfo.Visible = true;
            }
            if (this.labelActivationKeyTitle != null)
            {
                this.labelActivationKeyTitle.Visible = true;
            }
            if (this.labelActivationKey != null)
            {
                this.labelActivationKey.Visible = true;
            }
            if (this.labelUserNameTitle != null)
            {
                this.labelUserNameTitle.Visible = true;
            }
            if (this.labelUserName != null)
            {
                this.labelUserName.Visible = true;
            }
            if (this.labelUserEmailTitle != null)
            {
                this.labelUserEmailTitle.Visible = true;
            }
            if (this.labelUserEmail != null)
            {
                this.labelUserEmail.Visible = true;
            }
            if (this.labelConfirmationCodeDescription != null)
            {
                this.labelConfirmationCodeDescription.Visible = true;
            }
            if (this.labelConfirmationCode != null)
            {
                this.labelConfirmationCode.Visible = true;
            }
            if (this.textBoxConfirmationCode != null)
            {
                this.textBoxConfirmationCode.Visible = true;
            }
            if (this.panelLine2 != null)
            {
                this.panelLine2.Visible = true;
            }
            if (this.panelLine3 != null)
            {
                this.panelLine3.Visible = true;
            }
            if (this.panelLine4 != null)
            {
                this.panelLine4.Visible = true;
            }
            if (textBoxConfirmationCode != null)
            {
                this.textBoxConfirmationCode.Focus();
            }
            Refresh();
        }

        /// <summary>
        /// Unlike SetControls, no control is null-checked here.
        /// </summary>
        public override void HideControls()
        {
            // Hide All
            this.labelEmailTitle.Visible = false;
            this.labelEmailAddress.Visible = false;
            this.labelTelephoneTitle.Visible = false;
            this.labelTelephoneDescription.Visible = false;
            this.labelProvideInfo.Visible = false;
            this.labelActivationKeyTitle.Visible = false;
            this.labelActivationKey.Visible = false;
            this.labelUserNameTitle.Visible = false;
            this.labelUserName.Visible = false;
            this.labelUserEmailTitle.Visible = false;
            this.labelUserEmail.Visible = false;
            this.labelConfirmationCodeDescription.Visible = false;
            this.labelConfirmationCode.Visible = false;
            this.textBoxConfirmationCode.Visible = false;
            this.panelLine2.Visible = false;
            this.panelLine3.Visible = false;
            this.panelLine4.Visible = false;

            Refresh();
        }

        public override void buttonBack_Click(object sender, EventArgs e)
        {
            OpenPreviousForm();
        }

        /// <summary>
        /// The code is stored before validation, so even an empty entry replaces
        /// currentConfirmationCode. When validation fails, SetTitles finds it empty and refills the
        /// box from upgradeManager's stored code.
        /// </summary>
        public override void buttonNext_Click(object sender, EventArgs e)
        {
            if (textBoxConfirmationCode != null)
            {
                currentConfirmationCode = textBoxConfirmationCode.Text;
            }
            bool conditionsMet = ValidateForm();
            if (conditionsMet)
            {
                VerifyConfirmationCode();
            }
            else
            {
                SetControls();
                SetTitles();
            }
        }

        /// <summary>
        /// Sends to the address shown in the link label, from the user's stored email. The body
        /// lists the activation key and each stored user and wizard field, one per line.
        /// </summary>
        public override void labelEmailAddress_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            EmailManager newEmailManager = new EmailManager();

            newEmailManager.To = this.labelEmailAddress.Text;
            newEmailManager.From = currentUserEmail;
            newEmailManager.Subject = "Alternative Activation Option - Email";

            string body = "Activation Key: " + currentActivationKey + Environment.NewLine;
            body += "currentServiceAgreementType: " + currentServiceAgreementType + Environment.NewLine;
            body += "currentMode: " + currentMode + Environment.NewLine;
            body += "currentModuleID: " + currentModuleID + Environment.NewLine;
            body += "currentUserName: " + currentUserName + Environment.NewLine;
            body += "currentUserCompany: " + currentUserCompany + Environment.NewLine;
            body += "currentUserAddress: " + currentUserAddress + Environment.NewLine;
            body += "currentUserCity: " + currentUserCity + Environment.NewLine;
            body += "currentUserState: " + currentUserState + Environment.NewLine;
            body += "currentUserZip: " + currentUserZip + Environment.NewLine;
            body += "currentUserCountry: " + currentUserCountry + Environment.NewLine;
            body += "currentUserEmail: " + currentUserEmail + Environment.NewLine;
            body += "currentUserPhone: " + currentUserPhone + Environment.NewLine;
            body += "currentUserComputerName: " + currentUserComputerName + Environment.NewLine;
            body += "currentUserPurchasedFrom: " + currentUserPurchasedFrom + Environment.NewLine;
            newEmailManager.Body = body;

            try
            {
                // A successful send shows nothing here. A failure shows a message only when
                // upgradeManager exists, but it is always logged.
                newEmailManager.Send();
            }
            catch (Exception ex)
            {
                string message = "Your email was unable to be sent.  Please send an email through your email program or call the Support Department.";
                if (upgradeManager != null)
                {
                    upgradeManager.DisplayMessage(message, MessageBoxButtons.OK);
                }
                errorLogger.LogError(MODULENAME, "labelEmailAddress_LinkClicked", ex.Message, ex.StackTrace, ex);
            }
            newEmailManager = null;
        }

        /// <summary>
        /// Uses tighter gaps than the other steps, with integer division: 9 / 2 = 4 and 9 / 3 = 3.
        /// Each title label shares a Top with its value label, so they sit on one row. For example,
        /// panelLine1 at Top 60 and Height 2 puts labelCurrentProcess at 66.
        /// </summary>
        public override void panelDetails_Resize(object sender, EventArgs e)
        {
            try
            {
                int controlPadding = 9;

                this.labelCurrentProcess.Top = this.panelLine1.Top + this.panelLine1.Height + (controlPadding / 2);
                this.labelCurrentProcess.Width = this.panelDetails.ClientSize.Width - controlPadding - this.labelCurrentProcess.Left;

                this.labelEmailTitle.Top = this.labelCurrentProcess.Top + this.labelCurrentProcess.Height + (controlPadding);
                this.labelEmailAddress.Top = this.labelCurrentProcess.Top + this.labelCurrentProcess.Height + (controlPadding);
                this.labelEmailAddress.Width = this.panelDetails.ClientSize.Width - this.labelEmailAddress.Left - controlPadding;

                this.labelTelephoneTitle.Top = this.labelEmailTitle.Top + this.labelEmailTitle.Height + (controlPadding / 3);
                this.labelTelephoneDescription.Top = this.labelEmailTitle.Top + this.labelEmailTitle.Height + (controlPadding / 3);
                this.labelTelephoneDescription.Width = this.panelDetails.ClientSize.Width - this.labelTelephoneDescription.Left - controlPadding;

                this.panelLine2.Top = this.labelTelephoneTitle.Top + this.labelTelephoneTitle.Height + controlPadding;
                this.labelProvideInfo.Top = this.panelLine2.Top + this.panelLine2.Height + (controlPadding / 3);

                this.labelActivationKeyTitle.Top = this.labelProvideInfo.Top + this.labelProvideInfo.Height + (controlPadding / 3);
                this.labelActivationKey.Top = this.labelProvideInfo.Top + this.labelProvideInfo.Height + (controlPadding / 3);
                this.labelActivationKey.Width = this.panelDetails.ClientSize.Width - this.labelActivationKey.Left - controlPadding;

                this.panelLine3.Top = this.labelActivationKeyTitle.Top + this.labelActivationKeyTitle.Height + (controlPadding / 2);
                this.labelUserNameTitle.Top = this.panelLine3.Top + this.panelLine3.Height + (controlPadding / 3);
                this.labelUserName.Top = this.panelLine3.Top + this.panelLine3.Height + (controlPadding / 3);
                this.labelUserName.Width = this.panelDetails.ClientSize.Width - this.labelUserName.Left - controlPadding;

                this.labelUserEmailTitle.Top = this.labelUserNameTitle.Top + this.labelUserNameTitle.Height + (controlPadding / 3);
                this.labelUserEmail.Top = this.labelUserNameTitle.Top + this.labelUserNameTitle.Height + (controlPadding / 3);
                this.labelUserEmail.Width = this.panelDetails.ClientSize.Width - this.labelUserEmail.Left - controlPadding;

                this.panelLine4.Top = this.labelUserEmailTitle.Top + this.labelUserEmailTitle.Height + (controlPadding / 2);
                this.labelConfirmationCodeDescription.Top = this.panelLine4.Top + this.panelLine4.Height + (controlPadding / 3);
                this.labelConfirmationCodeDescription.Width = this.panelDetails.ClientSize.Width - this.labelConfirmationCodeDescription.Left - controlPadding;

                this.labelConfirmationCode.Top = this.labelConfirmationCodeDescription.Top + this.labelConfirmationCodeDescription.Height + (controlPadding / 3);
                this.textBoxConfirmationCode.Top = this.labelConfirmationCodeDescription.Top + this.labelConfirmationCodeDescription.Height + (controlPadding / 3);
                this.textBoxConfirmationCode.Width = this.panelDetails.ClientSize.Width - this.textBoxConfirmationCode.Left - controlPadding;
            }
            catch (Exception ex)
            {
                errorLogger.LogError(MODULENAME, "panelDetails_Resize(object sender, System.EventArgs e)", ex.Message, ex.StackTrace, ex);
            }
        }

        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.ConfirmationCode;
        }

        public override void SetTitles()
        {
            string programName = "";
            if (upgradeManager != null)
            {
                programName = upgradeManager.GetProgramName();
            }

            SetText(programName + " Alternative Activation");

            if (labelTitle != null)
            {
                this.labelTitle.Text = "Activation by Email or Telephone";
            }
            if (labelDescription != null)
            {
                this.labelDescription.Text = "";
            }
            if (labelCurrentProcess != null)
            {
                this.labelCurrentProcess.Text = "Either email or call using the following contact information to activate " + programName + ".";
            }

            // Shared state wins when it is non-empty; only a null or empty value falls back to
            // upgradeManager for the current module.
            string confirmationCode = currentConfirmationCode;
            if (string.IsNullOrEmpty(confirmationCode))
            {
                if (upgradeManager != null)
                {
                    confirmationCode = upgradeManager.GetServiceAgreementConfirmationCode(currentModuleID);
                }
            }

            string activationkey = currentActivationKey;
            if (string.IsNullOrEmpty(activationkey))
            {
                if (upgradeManager != null)
                {
                    activationkey = upgradeManager.GetServiceAgreementActivationKey(currentModuleID);
                }
            }

            // The box is rewritten on every call, so after a failed verification it shows the
            // user's last entry again, or the stored code if that entry was empty.
            if (textBoxConfirmationCode != null)
            {
                this.textBoxConfirmationCode.Text = confirmationCode;
            }

            string userName = currentUserName;
            if (string.IsNullOrEmpty(userName))
            {
                if (upgradeManager != null)
                {
                    userName = upgradeManager.GetUserName();
                }
            }

            string userEmail = currentUserEmail;
            if (string.IsNullOrEmpty(userEmail))
            {
                if (upgradeManager != null)
                {
                    userEmail = upgradeManager.GetUserEmail();
                }
            }

            if (labelActivationKey != null)
            {
                this.labelActivationKey.Text = activationkey;
            }
            if (labelUserName != null)
            {
                this.labelUserName.Text = userName;
            }
            if (labelUserEmail != null)
            {
                this.labelUserEmail.Text = userEmail;
            }

            Refresh();
        }

        /// <summary>
        /// Verifies the text box contents directly. With no upgradeManager, isvalid stays false and
        /// the form is redrawn.
        /// </summary>
        public void VerifyConfirmationCode()
        {
            bool isvalid = false;
            if (upgradeManager != null)
            {
                isvalid = upgradeManager.VerifyConfirmationCode(textBoxConfirmationCode.Text);
            }

            if (isvalid)
            {
                // From the ConfirmationCode source, Congrats shows Next and leads on to the
                // welcome step.
                OpenCongrats(IUpgradeWizard.UpgradeWizardFormType.ConfirmationCode, IUpgradeWizard.UpgradeWizardFormType.Welcome);
            }
            else
            {
                // Selects the code box so the user can correct the entry, then redraws the form.
                textBoxConfirmationCode.Select();
                SetControls();
                SetTitles();
            }
            confirmationCodeManager = null;
        }

        /// <summary>
        /// Stores the typed code through upgradeManager only when this step was reached from the
        /// alternative options step; any other source does nothing.
        /// </summary>
        public override void SetUserLicenseInfo()
        {
            switch (formType_From)
            {
                case IUpgradeWizard.UpgradeWizardFormType.AlternativeActivationOptions:
                    {
                        if (upgradeManager != null)
                        {
                            upgradeManager.SetServiceAgreementConfirmationCode(textBoxConfirmationCode.Text);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Only emptiness is checked, so a code of spaces passes to verification.
        /// </summary>
        public override bool ValidateForm()
        {
            bool valid = true;
            string validationMessages = "";

            if (textBoxConfirmationCode.Text == "")
            {
                valid = false;
                validationMessages += "You must enter a Confirmation Code." + Environment.NewLine;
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

        /// <summary>
        /// Builds the message from the module name and activation type name and shows it only when
        /// upgradeManager exists. It returns true in every case.
        /// </summary>
        private bool displayInvalidKeyMessage(string moduleName, string activationTypeName)
        {
            if (upgradeManager != null)
            {
                string programName = GetProgramName();
                string message = "This is not a valid " + moduleName + " " + activationTypeName + " Confirmation Code.";
                upgradeManager.DisplayMessage(message, MessageBoxButtons.OK);
            }

            return true;
        }

        #endregion Main Methods
    }
}
