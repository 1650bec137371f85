using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using QuanoLix.easySuite.Views.UpgradeWizard;
using Xunit;

namespace UpgradeTests
{
	/// <summary>
	/// Check for a newer version, download and unzip an upgrade, through the real form, against the
	/// website stand-in on 127.0.0.1:8765 (stubs/servers.sh).
	/// </summary>
	public class DownloadTests
	{
		/// <summary>The pages' download folder, a full path under the current folder here.</summary>
		private static string DownloadFolder { get { return new UpgradeWizard_Download().defaultDownloadFolderName; } }

		public DownloadTests()
		{
			Suite.Install();
			if (Directory.Exists(DownloadFolder))
			{
				Directory.Delete(DownloadFolder, true);
			}
		}

		/// <summary>Opens the Download page on the real form and clicks Next, recording the process label's texts.</summary>
		private static List<string> Download(WizardRun run)
		{
			List<string> texts = new List<string>();
			run.Do(f => f.upgradeWizard.OpenDownload());
			run.Do(f => f.labelCurrentProcess.TextChanged += (s, e) => texts.Add(f.labelCurrentProcess.Text));
			run.Do(f => f.buttonNext.PerformClick());
			return texts;
		}

		[Fact]
		public void OpenDownloadFetchesTheZipWithProgressAndUnzipUnpacksIt()
		{
			// Started from another folder than the wizard's, as README's command does.
			string folder = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(Suite.Root);
			string program = DownloadFolder + "Upgrade.exe";
			using (WizardRun run = new WizardRun())
			{
				List<string> texts = Download(run);
				Assert.Contains("100% complete", texts);
				Assert.Equal(IUpgradeWizard.UpgradeWizardFormType.Unzip, run.Page.currentFormType);
				Assert.True(File.Exists(DownloadFolder + "upgrade.zip"));

				run.Do(f => f.buttonNext.PerformClick());
				Assert.True(File.Exists(DownloadFolder + "Upgrade.exe"));
				Assert.True(File.Exists(DownloadFolder + "Images/Splash.jpg"));
				Assert.Empty(run.Messages);
				Assert.True(SpinWait.SpinUntil(() => run.Form.IsDisposed, 5000));
			}
			Directory.SetCurrentDirectory(folder);

			// It then starts the unzipped upgrade program, this wizard from the download folder, which stays up, with no
			// error logged, until ended here.
			int id = 0;
			Assert.True(SpinWait.SpinUntil(() => (id = ProcessRunning(program)) != 0, 10000));
			Thread.Sleep(3000);
			Assert.Equal(id, ProcessRunning(program));
			Process.GetProcessById(id).Kill();
			Assert.DoesNotContain("ERROR", File.ReadAllText(Suite.UserDataDirectory + "UpgradeErrorLog.txt"));
		}

		/// <summary>The id of a process whose command line names the program, 0 when none runs.</summary>
		private static int ProcessRunning(string program)
		{
			foreach (string process in Directory.GetDirectories("/proc"))
			{
				try
				{
					if (File.ReadAllText(process + "/cmdline").Contains(program))
					{
						return int.Parse(Path.GetFileName(process));
					}
				}
				catch (IOException) { }
			}
			return 0;
		}

		[Fact]
		public void AWrongAddressEndsOnTheProblemPage()
		{
			Suite.Sql(Suite.ProgramDirectory + "EOSSystem.accdb", "UPDATE CONFIG SET KEYVALUE = @1 WHERE KEYNAME = @0", "WEBSITE_DOWNLOADUPDATE", "http://127.0.0.1:8765/missing.zip");
			using (WizardRun run = new WizardRun())
			{
				Download(run);
				Assert.Equal(IUpgradeWizard.UpgradeWizardFormType.Problem, run.Page.currentFormType);
				Assert.Contains("The upgrade file was not found on the website.", run.Do(f => f.labelCurrentProcess.Text));
			}
			Assert.Contains("ERROR UpgradeWizard_Download.cs buttonNext_Click(): The remote server returned an error: (404)", File.ReadAllText(Suite.UserDataDirectory + "UpgradeErrorLog.txt"));
		}

		[Fact]
		public void AFileAlreadyThereIsDownloadedAgainOnlyWhenTheUserSaysYes()
		{
			using (WizardRun run = new WizardRun())
			{
				Download(run);
				File.WriteAllText(DownloadFolder + "marker.txt", "");

				run.Answer = DialogResult.No;
				Assert.Empty(Download(run).FindAll(text => text.EndsWith("% complete")));
				Assert.Contains("It appears the file is already downloaded.", run.Messages[0]);
				Assert.True(File.Exists(DownloadFolder + "marker.txt"));

				run.Answer = DialogResult.Yes;
				Assert.Contains("100% complete", Download(run));
				Assert.False(File.Exists(DownloadFolder + "marker.txt"));
				Assert.Equal(IUpgradeWizard.UpgradeWizardFormType.Unzip, run.Page.currentFormType);

				// Opened on its own, the Unzip page goes back to the page it was opened from.
				run.Do(f => f.upgradeWizard.OpenDownload());
				run.Do(f => f.upgradeWizard.OpenUnzipFile());
				Assert.Equal(IUpgradeWizard.UpgradeWizardFormType.Download, run.Page.formType_From);
			}
		}

		[Fact]
		public void IsNewerVersionAvailableComparesTheInstalledVersionWithTheWebsites()
		{
			using (WizardRun run = new WizardRun())
			{
				Assert.True(run.Do(f => f.upgradeWizard.IsNewerVersionAvailable()));
			}
			Suite.Install("4.0", "200");
			using (WizardRun run = new WizardRun())
			{
				Assert.False(run.Do(f => f.upgradeWizard.IsNewerVersionAvailable()));
				Assert.False(run.Page.hasProblem);
			}
		}

		[Fact]
		public void AnUnreadableUpdateWebsiteIsAProblemAndNoNewerVersion()
		{
			Suite.Sql(Suite.ProgramDirectory + "EOSSystem.accdb", "UPDATE CONFIG SET KEYVALUE = @1 WHERE KEYNAME = @0", "WEBSITE_CHECKFORUPDATES", "http://127.0.0.1:8765/missing.txt");
			using (WizardRun run = new WizardRun())
			{
				Assert.False(run.Do(f => f.upgradeWizard.IsNewerVersionAvailable()));
				Assert.True(run.Page.hasProblem);
				Assert.Contains("404", run.Page.errorMessage);
			}
		}
	}
}
