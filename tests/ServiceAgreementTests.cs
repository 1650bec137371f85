/*
 * Drives the upgrade wizard's service-agreement pages through the real form on an installed suite
 * at version 3.0, build 150. Tests either open the Activate page the way Welcome does or call a
 * wizard method directly. They fill in fields and click Next through WizardRun, then check the
 * page reached, the label texts and run.Messages. The config or user databases are edited first
 * where a case needs it. Side effects are checked outside the form: addresses passed to the
 * browser script are read from BrowserLog, and sent mail is read from files in MailFolder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuanoLix.easySuite.SystemDAO;
using QuanoLix.easySuite.Views.UpgradeWizard;
using Xunit;

namespace UpgradeTests
{
	/// <summary>
	/// The Activate Service Agreement page and what follows it, on an older suite with no service
	/// agreement, with the stand-in servers of stubs/servers.sh running. The page is opened directly,
	/// as the Welcome page does for such a suite. Every key and code here is refused.
	/// </summary>
	public class ServiceAgreementTests
	{
		// Of the stored key format, so only the licence server refuses it; the process id marks this run's mail.
		private static readonly string WellFormedKey = "NOTAK-EYNOT-VALID-" + (Process.GetCurrentProcess().Id % 100000).ToString("D5");
		/// <summary>
		/// Sent mail lands here as one file per message; the email test compares this folder's
		/// files from before and after the click.
		/// </summary>
		private static readonly string MailFolder = Path.Combine(Path.GetTempPath(), "upgrade-stand-ins", "mail");
		private static readonly string BrowserLog = Path.Combine(Suite.Root, "browser.log");

		/// <summary>
		/// Puts the stubs/browser folder first on PATH, so a browser the wizard starts resolves to
		/// that script, and points the script's log at BrowserLog.
		/// </summary>
		static ServiceAgreementTests()
		{
			Environment.SetEnvironmentVariable("PATH", Suite.RepositoryFile("stubs/browser") + ":" + Environment.GetEnvironmentVariable("PATH"));
			Environment.SetEnvironmentVariable("BROWSER_STANDIN_LOG", BrowserLog);
		}

		/// <summary>
		/// Every test starts from a fresh 3.0/150 install with no browser log, so OpenedAddresses
		/// counts only this test's addresses.
		/// </summary>
		public ServiceAgreementTests()
		{
			Suite.Install("3.0", "150");
			File.Delete(BrowserLog);
		}

		[Fact]
		public void BadlyFormedKeyGetsTheMessageAndThePageStays()
		{
			using (WizardRun run = OpenActivatePage())
			{
				// Only three groups instead of four, so the format check rejects the key before
				// any server is asked.
				Next(run, f => f.textBoxActivationKey.Text = "NOTAK-EYNOT-VALID");
				Assert.Equal(new[] { "This is not a valid Easy Organizer Suite Service Agreement Activation Key." }, run.Messages);
				Assert.Equal(IUpgradeWizard.UpgradeWizardFormType.ActivateServiceAgreement, run.Page.currentFormType);
			}
		}

		[Fact]
		public void KeyFormsAndPackagesFollowTheStoredFormats()
		{
			Suite.Sql(Suite.ProgramDirectory + "EOSSystem.accdb", "UPDATE CONFIG SET KEYVALUE = @1 WHERE KEYNAME = @0", "LICENSEFORMAT_SILVER", "SXXXX-XX");
			Suite.Sql(Suite.ProgramDirectory + "EOSSystem.accdb", "UPDATE CONFIG SET KEYVALUE = @1 WHERE KEYNAME = @0", "LICENSEFORMAT_BRONZE", "BXXXX-XX");
			using (WizardRun run = new WizardRun())
			{
				// With Silver set to SXXXX-XX and Bronze to BXXXX-XX, the first three keys give
				// packages 1, 2 and 3. The rest give 0: one character short, one character extra,
				// '_' as a separator, '.' as a character, and X where S must lead.
				Assert.Equal(new[] { 1, 2, 3, 0, 0, 0, 0, 0 }, new[] { "AB12C-DE34F-GH56I-JK78L", "S12ab-C3", "Bxyz9-00", "AB12C-DE34F-GH56I-JK78",
					"AB12C-DE34F-GH56I-JK78LM", "AB12C_DE34F-GH56I-JK78L", "AB12C-DE34F-GH56I-JK7.L", "X12ab-C3" }.Select(key => run.Do(f => f.upgradeManager.GetPackage(key))));
			}
		}

		[Fact]
		public void WellFormedKeyEndsOnAlternativesWithTheRefusal()
		{
			using (WizardRun run = OpenActivatePage())
			{
				// The key passes the format check, so the refusal comes from the licence server
				// and is shown in the label, with no message box.
				Next(run, f => f.textBoxActivationKey.Text = WellFormedKey);
				Assert.Equal(IUpgradeWizard.UpgradeWizardFormType.AlternativeActivationOptions, run.Page.currentFormType);
				Assert.Equal("The Service Agreement Activation Key " + WellFormedKey + " is not registered.", run.Do(f => f.labelCurrentProcess.Text));
				Assert.Empty(run.Messages);
			}
		}

		[Fact]
		public void NoLicenceServerGivesTheNoInternetText()
		{
			// Nothing listens on port 1, so the activation request fails; the manager records
			// error code 404 and the label gives the no-internet text.
			Suite.Sql(Suite.ProgramDirectory + "EOSSystem.accdb", "UPDATE CONFIG SET KEYVALUE = @1 WHERE KEYNAME = @0", "WEBSITE_ACTIVATE", "http://127.0.0.1:1/activate");
			using (WizardRun run = OpenActivatePage())
			{
				Next(run, f => f.textBoxActivationKey.Text = WellFormedKey);
				Assert.Equal(404, run.Do(f => f.activationManager.errorCode));
				Assert.StartsWith("You do not have internet access or the Easy Organizer Suite website", run.Do(f => f.labelCurrentProcess.Text));
			}
		}

		[Fact]
		public void EmailRouteEndsOnTheConfirmationCodePageWhoseCodeIsRefused()
		{
			// A user row gives the ConfirmationCode page a name and email to show.
			Suite.Sql(Suite.UserDataDirectory + "EOSUser.accdb", "INSERT INTO [USER] (USERNAME, USEREMAIL) VALUES (@0, @1)", "Pat Smith", "pat@mail.example");
			using (WizardRun run = OpenActivatePage())
			{
				Next(run, f => f.textBoxActivationKey.Text = WellFormedKey);
				Next(run, f => f.radioButtonPurchase.Checked = true);
				Assert.Equal(IUpgradeWizard.UpgradeWizardFormType.ConfirmationCode, run.Page.currentFormType);
				Assert.Equal(new[] { WellFormedKey, "Pat Smith", "pat@mail.example", "" },
					run.Do(f => new[] { f.labelActivationKey.Text, f.labelUserName.Text, f.labelUserEmail.Text, f.textBoxConfirmationCode.Text }));

				// An empty code and a wrong code each add one message and leave the page where it
				// is.
				Next(run, f => f.textBoxConfirmationCode.Text = "");
				Next(run, f => f.textBoxConfirmationCode.Text = "NOTAC-ODENO-TVALI-D0000");
				Assert.Equal(new[] { "You must enter a Confirmation Code." + Environment.NewLine,
					"The Confirmation Code NOTAC-ODENO-TVALI-D0000 was not issued for the Activation Key " + WellFormedKey + "." }, run.Messages);
				Assert.Equal(IUpgradeWizard.UpgradeWizardFormType.ConfirmationCode, run.Page.currentFormType);

				// A code that would add lines to the licence server's answer is refused too, and nothing is stored.
				Next(run, f => f.textBoxConfirmationCode.Text = "x\nERRORCODE=0\nCONFIRMATIONCODE=y");
				Assert.Equal(3, run.Messages.Count);
				// Being still ineligible shows that no key or code was stored.
				Assert.False(run.Do(f => f.upgradeManager.isEligibleForUpgrade()));

				Directory.CreateDirectory(MailFolder);
				// Files that existed before the click are excluded, and the key, which carries the
				// process id, picks out this run's mail.
				string[] before = Directory.GetFiles(MailFolder);
				ClickEmailAddress(run);
				string mail = Directory.GetFiles(MailFolder).Except(before).Select(File.ReadAllText).Single(text => text.Contains(WellFormedKey));
				Assert.Contains("X-Envelope-From: <pat@mail.example>", mail);
				Assert.Contains("X-Envelope-To: <activation@support.example>", mail);
				Assert.Contains("Subject: Alternative Activation Option - Email", mail);
				// The version and build come from the 3.0/150 install, separated by CRLF.
				Assert.Contains("currentVersion: 3.0\r\ncurrentBuild: 150", mail);
				// A successful send adds no message box.
				Assert.Equal(3, run.Messages.Count);
			}
		}

		[Fact]
		public void EmailWithNoMailServerGetsTheUnableToBeSentMessage()
		{
			// Port 1 has no mail server, so the send fails and the wizard shows its fallback
			// message.
			Suite.Sql(Suite.ProgramDirectory + "EOSSystem.accdb", "UPDATE CONFIG SET KEYVALUE = @1 WHERE KEYNAME = @0", "EMAIL_SMTPSERVER", "127.0.0.1:1");
			using (WizardRun run = new WizardRun())
			{
				// Opened directly, without going through an activation key first.
				run.Do(f => f.upgradeWizard.OpenConfirmationCode());
				ClickEmailAddress(run);
				Assert.Equal(new[] { "Your email was unable to be sent.  Please send an email through your email program or call the Support Department." }, run.Messages);
			}
		}

		[Fact]
		public void PurchaseOpensThePurchasePageAndUpgradeNotAllowedPurchasesToo()
		{
			using (WizardRun run = OpenActivatePage())
			{
				Next(run, f => f.radioButtonPurchase.Checked = true);
				// Choosing Purchase opens the purchase address in the browser but leaves the
				// wizard on the same page.
				Assert.Equal(new[] { "http://127.0.0.1:8765/purchaseserviceagreement" }, OpenedAddresses(1));
				Assert.Equal(IUpgradeWizard.UpgradeWizardFormType.ActivateServiceAgreement, run.Page.currentFormType);

				run.Do(f => f.upgradeWizard.OpenUpgradeNotAllowed());
				Assert.Equal("Click Next to purchase a Service Agreement.", run.Description);
				// The page has nothing to fill in; Next opens a second address and then closes the
				// form.
				Next(run, f => { });
				Assert.Equal(2, OpenedAddresses(2).Length);
				Assert.True(SpinWait.SpinUntil(() => run.Form.IsDisposed, 5000));
			}
		}

		[Fact]
		public void NoThanksClosesTheWizard()
		{
			using (WizardRun run = OpenActivatePage())
			{
				// No browser is started, so the log file is never created.
				Next(run, f => f.radioButtonNoThanks.Checked = true);
				Assert.True(SpinWait.SpinUntil(() => run.Form.IsDisposed, 5000));
				Assert.False(File.Exists(BrowserLog));
			}
		}

		[Fact]
		public void LicenceInfoIsStoredReadAndCleared()
		{
			// Badly formed, so what is stored passes no check.
			using (WizardRun run = new WizardRun())
			{
				run.Do(f => { f.upgradeWizard.currentActivationKey = "BAD-KEY"; f.upgradeWizard.currentConfirmationCode = "BAD-CODE"; });
				run.Do(f => f.upgradeWizard.SetUserSALicenseInfo(true));
				// After these calls, product licence 1 holds BAD-KEY/BAD-CODE. The next call, made
				// without true, changes the stored code to OTHER-CODE but leaves the key as
				// BAD-KEY, and the package is stored as "0".
				run.Do(f => f.upgradeWizard.SetUserLicenseInfo(true));
				run.Do(f => { f.upgradeWizard.currentActivationKey = "OTHER-KEY"; f.upgradeWizard.currentConfirmationCode = "OTHER-CODE"; });
				run.Do(f => f.upgradeWizard.SetUserSALicenseInfo());
				UserInfo userInfo = new UserInfo().Load();
				Assert.Equal(new[] { "0", "BAD-KEY", "OTHER-CODE" }, new[] { userInfo.ServiceAgreementPackage, userInfo.ServiceAgreementActivationKey, userInfo.ServiceAgreementConfirmationCode });
				Assert.NotEqual("", userInfo.ServiceAgreementActivationDate);
				Assert.Equal(new[] { "BAD-KEY", "BAD-CODE" }, new[] { userInfo.FindLicense(1).ProductActivationKey, userInfo.FindLicense(1).ProductConfirmationCode });
				Assert.Equal(new[] { "BAD-KEY", "OTHER-CODE" }, run.Do(f => new[] { f.upgradeManager.GetServiceAgreementActivationKey(1), f.upgradeManager.GetServiceAgreementConfirmationCode(1) }));
				run.Do(f => f.upgradeWizard.OpenUpgradeNotAllowed());
				// While a service-agreement key is stored the page offers renewal; once
				// ClearUserLicenseInfo empties it, the page offers purchase.
				Assert.Equal("Click Next to renew your Service Agreement.", run.Description);

				run.Do(f => f.upgradeWizard.ClearUserLicenseInfo());
				userInfo = new UserInfo().Load();
				Assert.Equal(new[] { "", "", "", "", "" }, new[] { userInfo.ServiceAgreementPackage, userInfo.ServiceAgreementActivationKey, userInfo.ServiceAgreementConfirmationCode,
					userInfo.FindLicense(1).ProductActivationKey, userInfo.FindLicense(1).ProductConfirmationCode });
				run.Do(f => f.upgradeWizard.OpenUpgradeNotAllowed());
				Assert.Equal("Click Next to purchase a Service Agreement.", run.Description);

				// With no row in the USER table the method returns null; after one insert it
				// returns that row.
				Assert.Null(run.Do(f => f.upgradeWizard.GetUserDataRow()));
				Suite.Sql(Suite.UserDataDirectory + "EOSUser.accdb", "INSERT INTO [USER] (USERNAME, USEREMAIL) VALUES (@0, @1)", "Pat Smith", "pat@mail.example");
				Assert.Equal("pat@mail.example", run.Do(f => f.upgradeWizard.GetUserDataRow()["USEREMAIL"]));
			}
		}

		private static WizardRun OpenActivatePage()
		{
			WizardRun run = new WizardRun();
			// Welcome and Congrats are passed just as the Welcome page passes them for a suite
			// with no service agreement.
			run.Do(f => f.upgradeWizard.OpenActivateServiceAgreement(IUpgradeWizard.UpgradeWizardFormType.Welcome, IUpgradeWizard.UpgradeWizardFormType.Congrats));
			return run;
		}

		/// <summary>Fills in the page, then clicks Next as the user does.</summary>
		private static void Next(WizardRun run, Action<UpgradeWizardForm> fillIn)
		{
			run.Do(fillIn);
			run.Do(f => f.buttonNext.PerformClick());
		}

		/// <summary>The addresses the browser stand-in was given, once there are as many as expected (it runs on its own).</summary>
		private static string[] OpenedAddresses(int expected)
		{
			// The browser script runs as its own process, so this waits up to 5 s for the expected
			// number of lines. It reads the log even after a timeout, leaving the caller's assert
			// to report a short count.
			SpinWait.SpinUntil(() => File.Exists(BrowserLog) && File.ReadAllLines(BrowserLog).Length >= expected, 5000);
			return File.ReadAllLines(BrowserLog);
		}

		private static void ClickEmailAddress(WizardRun run)
		{
			// OnLinkClicked is protected, so it is called through reflection with the label's
			// first link; this stands for a user clicking the email address.
			MethodInfo onLinkClicked = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
			run.Do(f => onLinkClicked.Invoke(f.labelEmailAddress, new object[] { new LinkLabelLinkClickedEventArgs(f.labelEmailAddress.Links[0]) }));
		}

	}
}
