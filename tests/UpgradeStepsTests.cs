/*
 * Drives each upgrade wizard page on an older installed suite and checks the files, registry
 * values and databases that the step leaves behind. The constructor reinstalls 3.5 build 180 with
 * the "old" option before every test. Each test opens a page directly through the form's
 * upgradeWizard, clicks Next on the UI thread through WizardRun, and asserts which page follows.
 * Most database and file checks run after the WizardRun has been disposed. Tests that change the
 * registry or the package folder undo the change in finally, because every test shares them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using QuanoLix.easySuite.SystemDAO;
using UpgradeDAO = QuanoLix.easySuite.UpgradeDAO;
using QuanoLix.easySuite.Views.UpgradeWizard;
using Xunit;

namespace UpgradeTests
{
	/// <summary>
	/// The upgrade steps, each through its real page on an older installed suite (3.5 build 180, with
	/// the older user database and chart files of the installer stand-in's "old" option).
	/// </summary>
	public class UpgradeStepsTests
	{
		/// <summary>
		/// Trimming and then adding one slash makes Package + name a valid path whether or not
		/// BaseDirectory already ends with '/'.
		/// </summary>
		private static readonly string Package = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";

		public UpgradeStepsTests()
		{
			InstallOlderSuite("3.5", "180");
		}

		private static void InstallOlderSuite(string version, string build)
		{
			// Suite.Run fails the test unless the install script exits with 0.
			Suite.Run("bash", "\"" + Suite.RepositoryFile("stubs/install-suite.sh") + "\" \"" + Suite.Root + "\" " + version + " " + build + " old");
		}

		[Fact]
		public void BackupCopiesTheUserDataFilesThenOpensTheSystemFilesStep()
		{
			using (WizardRun run = new WizardRun())
			{
				run.Do(f => f.upgradeWizard.OpenBackupUserDataFiles());
				// The backup goes to AutoBackup under the user data folder, and the page names
				// that folder in its label.
				Assert.Contains(Suite.UserDataDirectory + "AutoBackup/", run.Do(f => f.labelCurrentProcess.Text));
				run.Do(f => f.buttonNext.PerformClick());

				Assert.IsType<UpgradeWizard_UpgradeSystemFiles>(run.Page);
				string[] backup = Array.ConvertAll(Directory.GetFiles(Suite.UserDataDirectory + "AutoBackup"), Path.GetFileName);
				// GetFiles returns names in no fixed order, so they are sorted before being
				// compared with exactly these three files.
				Array.Sort(backup);
				Assert.Equal(new[] { "EOSUser.accdb", "Rose Garden.ptn", "Tulips.ptn" }, backup);
			}
		}

		[Fact]
		public void BackupPageRecordsTheUserDataFolderForBuildsBefore156()
		{
			// Build 150 is below 156, so the backup page takes the older-build path.
			InstallOlderSuite("3.0", "150");
			try
			{
				using (WizardRun run = new WizardRun())
				{
					run.Do(f => f.upgradeWizard.OpenBackupUserDataFiles());
				}
				// After the page opens, the recorded user data folder is the program folder.
				Assert.Equal(Suite.ProgramDirectory, new Config_System().Directory_UserData);
			}
			finally
			{
				// Puts the usual user data folder back so later tests find their data where the
				// install left it.
				Registry.LocalMachine.CreateSubKey(Config_System.SUBKEY_EOS).SetValue("UserDataDirectory", Suite.UserDataDirectory);
			}
		}

		[Fact]
		public void SystemFilesStepInstallsThePackageAndRemovesWhatTheOldVersionLeft()
		{
			using (WizardRun run = new WizardRun())
			{
				run.Do(f => f.upgradeWizard.OpenUpgradeSystemFiles());
				run.Do(f => f.buttonNext.PerformClick());

				Assert.IsType<UpgradeWizard_UpgradeUserDataFiles>(run.Page);
			}
			// Module 1 now reports 4.0 in the system database, so the package's data was
			// installed.
			Assert.Equal("4.0", new Modules().Find(1)["MODULEVERSION"]);
			Assert.True(File.Exists(Suite.ProgramDirectory + "Images/Splash.jpg"));
			Assert.True(File.Exists(Suite.ProgramDirectory + "Upgrade.exe"));
			// Files that only the old install had must be gone after the step.
			Assert.False(File.Exists(Suite.ProgramDirectory + "EOSOld.dll"));
			Assert.False(File.Exists(Suite.ProgramDirectory + "Images/OldLogo.jpg"));
		}

		[Fact]
		public void AFailedSystemFilePartEndsOnTheProblemPageThoughTheLastPartSucceeds()
		{
			// The system database is copied into DataDirectory under the program folder; this one is missing.
			Registry.LocalMachine.CreateSubKey(Config_System.SUBKEY_EOS).SetValue("DataDirectory", "Data/");
			try
			{
				using (WizardRun run = new WizardRun())
				{
					run.Do(f => f.upgradeWizard.OpenUpgradeSystemFiles());
					run.Do(f => f.buttonNext.PerformClick());
					Assert.IsType<UpgradeWizard_Problem>(run.Page);
					// Parts after the failing one still run, but the page shown is the problem
					// page with this message.
					Assert.Equal("There was a problem updating your system files.", run.Do(f => f.labelCurrentProcess.Text));
				}
			}
			finally
			{
				// Removes the value added above so later tests take the normal data folder.
				Registry.LocalMachine.CreateSubKey(Config_System.SUBKEY_EOS).DeleteValue("DataDirectory");
			}
		}

		[Fact]
		public void UserDataStepAddsTheNewTablesAndKeepsTheUserChanges()
		{
			using (WizardRun run = new WizardRun())
			{
				run.Do(f => f.upgradeWizard.OpenUpgradeUserDataFiles());
				run.Do(f => f.buttonNext.PerformClick());

				Assert.IsType<UpgradeWizard_UpgradeThreadCharts>(run.Page);
			}
			// The query succeeding shows that all three chart tables exist; because it is a cross
			// join, an empty result means at least one table is still empty before the chart step.
			Assert.Empty(UpgradeDataTests.UserRows("SELECT FILEPATH FROM DESIGNCHART, DESIGNCHARTTHREAD, DESIGNCHARTCOLUMN"));
			UpgradeDAO.Brands brands = new UpgradeDAO.Brands();
			brands.Load();
			// Rows 2 and 4 keep the name and deleted flag from the older database, and 500001 is a
			// row the upgrade adds.
			Assert.Equal("Northwind Rayon Classic", brands.Find(2)["BRANDDISPLAYNAME"]);
			Assert.Equal(true, brands.Find(4)["BRANDISDELETED"]);
			Assert.Equal("Northwind Cotton 12", brands.Find(500001)["BRANDDISPLAYNAME"]);
			UpgradeDAO.Threads threads = new UpgradeDAO.Threads();
			threads.Load();
			Assert.Equal("Forest Green", threads.Find(1002)["THREADCOLOR"]);
			Assert.Equal(true, threads.Find(1005)["ISDELETED"]);
			Assert.Equal("Poppy", threads.Find(500001)["THREADCOLOR"]);
		}

		[Fact]
		public void ThreadChartsStepAddsEachChartFileToTheUserDatabase()
		{
			using (WizardRun run = new WizardRun())
			{
				// The user data upgrade runs first, directly, so the chart tables exist before the
				// chart step fills them.
				Assert.True(run.Do(f => f.upgradeWizard.upgradeManager.UpgradeUserDataFiles()));
				run.Do(f => f.upgradeWizard.OpenUpgradeThreadCharts());
				run.Do(f => f.buttonNext.PerformClick());

				Assert.IsType<UpgradeWizard_Congrats>(run.Page);
			}
			// Each chart file in the user data folder becomes one row named after the file without
			// its extension, holding the file's full path.
			Assert.Equal(new[] { "Rose Garden " + Suite.UserDataDirectory + "Rose Garden.ptn", "Tulips " + Suite.UserDataDirectory + "Tulips.ptn" },
				UpgradeDataTests.UserRows("SELECT CHARTNAME, FILEPATH FROM DESIGNCHART ORDER BY CHARTNAME"));
			// The threads of each chart are linked to that chart's row by its id.
			Assert.Equal(new[] { "Rose Garden 1001", "Rose Garden 1002", "Rose Garden 1004", "Tulips 2002", "Tulips 2004" },
				UpgradeDataTests.UserRows("SELECT CHARTNAME, THREADID FROM DESIGNCHARTTHREAD INNER JOIN DESIGNCHART ON DESIGNCHARTTHREADDESIGNCHARTID = CHARTID ORDER BY CHARTNAME, THREADID"));
			Assert.Equal(new[] { "Rose Garden Brand", "Rose Garden Thread #", "Tulips Brand", "Tulips Color" },
				UpgradeDataTests.UserRows("SELECT CHARTNAME, COLUMNNAME FROM DESIGNCHARTCOLUMN INNER JOIN DESIGNCHART ON COLUMNCHARTINDEX = CHARTID ORDER BY CHARTNAME, COLUMNID"));
		}

		[Fact]
		public void FinishOpensTheUpgradedProgramAndRemovesTheDownloadedArchive()
		{
			// An empty archive in the package folder must be deleted when Finish is clicked.
			File.WriteAllText(Package + "upgrade.zip", "");
			using (WizardRun run = new WizardRun())
			{
				run.Do(f => f.upgradeWizard.OpenCongrats(IUpgradeWizard.UpgradeWizardFormType.UpgradeThreadCharts));
				run.Do(f => f.buttonNext.PerformClick());
			}
			Assert.False(File.Exists(Package + "upgrade.zip"));
			// Polls up to 50 times at 100 ms, about 5 seconds, for the started program to write
			// its log.
			for (int i = 0; i < 50 && !File.Exists(Suite.ProgramDirectory + "started.log"); i++)
			{
				Thread.Sleep(100);
			}
			// The program still reports 3.5 build 180, because no system files step ran in this
			// test.
			Assert.Contains("Easy Organizer Suite 3.5 build 180", File.ReadAllText(Suite.ProgramDirectory + "started.log"));
		}

		[Fact]
		public void AnInstallerPackageLeadsToTheRunSetupStep()
		{
			// An installer file in the package folder sends the user data step to the run setup
			// page; it is deleted in finally so other tests take the usual path.
			File.WriteAllText(Package + "EasyOrganizerSuite.msi", "");
			try
			{
				using (WizardRun run = new WizardRun())
				{
					run.Do(f => f.upgradeWizard.OpenUpgradeUserDataFiles());
					run.Do(f => f.buttonNext.PerformClick());
					Assert.IsType<UpgradeWizard_RunSetup>(run.Page);
					Assert.Equal("Click Next to upgrade your program.", run.Description);

					// msiexec is not here; the setup program (its stand-in) is, and runs quietly.
					run.Do(f => f.buttonNext.PerformClick());
					Assert.IsType<UpgradeWizard_Congrats>(run.Page);
					// The last logged call must end with the setup program and its quiet switch.
					Assert.EndsWith("setup.exe /quiet", File.ReadAllLines(Package + "setup.log").Last());
				}
			}
			finally
			{
				File.Delete(Package + "EasyOrganizerSuite.msi");
			}
		}

		[Fact]
		public void GetProductCodeGivesTheInstalledAndThePreviousProductCode()
		{
			using (WizardRun run = new WizardRun())
			{
				// Index 1 gives the installed product code and index 2 gives the previous one.
				Assert.Equal(new[] { "{615BFDB4-18F6-4F0D-9057-3FF1235E60A4}", "{F4687A38-B316-49A5-B0D5-8A0DCE01631C}" },
					run.Do(f => new[] { f.upgradeWizard.GetProductCode(1), f.upgradeWizard.GetProductCode(2) }));
			}
		}

		[Fact]
		public void AMissingUserDataFolderKeepsTheBackupPageAndFailsTheUserDataStep()
		{
			// With the user data folder gone, Next on the backup page stays on that page and the
			// user data step ends on the problem page.
			Directory.Delete(Suite.UserDataDirectory, true);
			using (WizardRun run = new WizardRun())
			{
				run.Do(f => f.upgradeWizard.OpenBackupUserDataFiles());
				run.Do(f => f.buttonNext.PerformClick());
				Assert.IsType<UpgradeWizard_BackupUserDataFiles>(run.Page);

				run.Do(f => f.upgradeWizard.OpenUpgradeUserDataFiles());
				run.Do(f => f.buttonNext.PerformClick());
				Assert.IsType<UpgradeWizard_Problem>(run.Page);
				Assert.Equal("There was a problem updating your data files.", run.Do(f => f.labelCurrentProcess.Text));
			}
		}
	}
}
