/*
 * Shown when an upgrade is refused for lack of a valid service agreement. SetTitles asks
 * upgradeManager for any stored agreement key for the current module and picks the wording to
 * match. No key means "purchase" text, and a key means "renew" text. Next calls Purchase and
 * closes the wizard in both cases.
 */
using System;

using QuanoLix.easySuite.Utilities;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    #region UpgradeWizard_UpgradeNotAllowed

    public class UpgradeWizard_UpgradeNotAllowed : IUpgradeWizard
    {
        private const String MODULENAME = "UpgradeWizard_UpgradeNotAllowed.cs";

        #region Construction

        public UpgradeWizard_UpgradeNotAllowed()
        { }


        public UpgradeWizard_UpgradeNotAllowed(int moduleid)
        {
            SetDelimiters();

            this.currentModuleID = moduleid;
        }

        #endregion Construction

        #region IUpgradeWizard functions

        public override void buttonNext_Click(System.Object sender, System.EventArgs e)
        {
            // With no upgradeManager, the wizard still closes without starting a purchase.
            if (upgradeManager != null)
            {
                upgradeManager.Purchase();
            }

            this.Close();
        }


        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.UpgradeNotAllowed;
        }


        public override void SetTitles()
        {
            //Check for an old service agreement key so we can tell the user whether we are renewing...
            String activationKey = "";

            if (upgradeManager != null)
            {
                activationKey = upgradeManager.GetServiceAgreementActivationKey(this.currentModuleID);
            }


            // The purchase texts are written first as defaults; the renewal branch below
            // overwrites them when a key exists.
            if (labelDescription != null) labelDescription.Text = "Click Next to purchase a Service Agreement.";

            if (labelCurrentProcess != null) labelCurrentProcess.Text = "You do not have a Service Agreement Package.  The Upgrade is only available if you have a current Service Agreement.  Please click Next to purchase a Service Agreement.";

            // A null or empty key means no earlier agreement, so the purchase wording stays.
            if (!String.IsNullOrEmpty(activationKey))
            {
                if (labelDescription != null) labelDescription.Text = "Click Next to renew your Service Agreement.";

                if (labelCurrentProcess != null) labelCurrentProcess.Text = "Your Service Agreement has expired.  The Upgrade is only available if you have an unexpired Service Agreement.  Please click Next to renew your Service Agreement.";
            }

            SetText("Upgrade Wizard");
            this.Refresh();
        }


        #endregion IUpgradeWizard functions
    }

    #endregion UpgradeWizard_UpgradeNotAllowed
}
