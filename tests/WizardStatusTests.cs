/*
 * Checks which page the wizard opens with for a given installed suite, and how UpgradeManager
 * decides that an upgrade is needed. There is no constructor, so each test installs the version it
 * needs. The theory covers three cases: a missing program folder, an installed version equal to
 * the package's, and an older version whose licence file has no service agreement. It asserts the
 * page, the start of the status text, the button caption and the button's layout, and that no
 * message box appeared.
 */
using System.IO;
using QuanoLix.easySuite.Controllers.UpgradeController;
using QuanoLix.easySuite.SystemDAO;
using QuanoLix.easySuite.Views.UpgradeWizard;
using Xunit;

namespace UpgradeTests
{
	public class WizardStatusTests
	{
		[Theory]
		[InlineData("3.0", "150", true, "UpgradeWizard_Welcome", "Easy Organizer Suite is not installed.  The Upgrade Wizard cannot continue.")]
		[InlineData("4.0", "200", false, "UpgradeWizard_Welcome", "You have the most current version of Easy Organizer Suite.")]
		[InlineData("3.0", "150", false, "UpgradeWizard_ActivateServiceAgreement", "There is no Service Agreement available, and therefore Easy Organizer Suite cannot be upgraded.")]
		public void WelcomeShowsTheStatusOfTheInstalledSuite(string version, string build, bool programFolderMissing, string page, string status)
		{
			Suite.Install(version, build);
			if (programFolderMissing)
			{
				// Removing the program folder after the install makes the suite look uninstalled.
				Directory.Delete(Suite.ProgramDirectory, true);
			}
			else
			{
				// The user's licence file holds contact details but no service agreement.
				UserInfo userInfo = new UserInfo();
				userInfo.UserName = "Pat Smith";
				userInfo.Licenses = new LicenseInfo[0];
				Assert.True(userInfo.Save());
			}
			using (WizardRun run = new WizardRun())
			{
				Assert.Equal(page, run.Page.GetType().Name);
				Assert.StartsWith(status, run.Do(f => f.labelCurrentProcess.Text));
				// Welcome pages end the wizard, so their button reads Finish; other pages read
				// Next.
				Assert.Equal(page == "UpgradeWizard_Welcome" ? "&Finish" : "&Next >>", run.Do(f => f.buttonNext.Text));
				// The panel's left offset plus the button's right edge must fit in the client
				// width.
				Assert.True(run.Do(f => f.panelDetails.Left + f.buttonNext.Right <= f.ClientSize.Width), "the button lies inside the form");
				Assert.Empty(run.Messages);
			}
		}

		[Fact]
		public void TheProblemPageShowsTheMessageAndFinishClosesTheWizard()
		{
			Suite.Install("4.0", "200");
			using (WizardRun run = new WizardRun())
			{
				run.Do(f => f.upgradeWizard.OpenProblem("There was a problem updating your program.", IUpgradeWizard.UpgradeWizardFormType.Download, IUpgradeWizard.UpgradeWizardFormType.None));
				Assert.Equal("Problem encountered.", run.Description);
				Assert.Equal("There was a problem updating your program.", run.Do(f => f.labelCurrentProcess.Text));
				run.Do(f => f.buttonNext.PerformClick());
				// Finish on the problem page closes and disposes the form.
				Assert.True(run.Form.IsDisposed);
			}
		}

		[Fact]
		public void AnUpgradeIsNeededWhenTheInstalledVersionOrItsBuildIsOlder()
		{
			// The package brings 4.0 build 200. Builds compare only within one version.
			string[,] cases = { { "3.9", "999", "True" }, { "4.0", "199", "True" }, { "4.0", "200", "False" } };
			for (int i = 0; i < cases.GetLength(0); i++)
			{
				Suite.Install(cases[i, 0], cases[i, 1]);
				// For example, 3.9 build 999 gives True despite its higher build, 4.0 build 199
				// gives True, and 4.0 build 200 matches the package and gives False.
				Assert.True(cases[i, 2] == new UpgradeManager(1).IsUpgradeNeeded().ToString(), cases[i, 0] + " build " + cases[i, 1]);
			}
		}
	}
}
