using System;
using System.Data;
using System.IO;
using System.Net;
using System.Windows.Forms;
using QuanoLix.easySuite.SystemDAO;
using QuanoLix.easySuite.Views.UpgradeWizard;

namespace QuanoLix.easySuite.Controllers.UpgradeController
{
	/// <summary>
	/// Does the work of the Upgrade Wizard's pages: reads the installed suite and the upgrade package,
	/// and runs each upgrade step.
	/// </summary>
	public class UpgradeManager
	{
		public UpgradeWizardForm upgradeWizardForm;
		public ProgressBar progressBar;
		public Label labelCurrentProcess;

		public bool hasProblem;
		public string latestVersion = "";
		public bool isUpgradeAllowed;
		public string errorMessage = "";

		private int currentModuleID;

		public UpgradeManager()
		{
		}

		public UpgradeManager(int moduleID)
		{
			currentModuleID = moduleID;
		}

		public UpgradeManager(int moduleID, UpgradeWizardForm form, ProgressBar progressBar, Label labelCurrentProcess)
		{
			currentModuleID = moduleID;
			this.upgradeWizardForm = form;
			this.progressBar = progressBar;
			this.labelCurrentProcess = labelCurrentProcess;
		}

		#region Shared

		public string GetProgramName()
		{
			return GetConfigValue("PROGRAMNAME");
		}

		public string GetProgramDirectory()
		{
			return new Config_System().Directory_Program;
		}

		public DialogResult DisplayMessage(string message, MessageBoxButtons buttons)
		{
			return MessageBox.Show(upgradeWizardForm, message, GetProgramName(), buttons);
		}

		public bool IsExistingFile(string path)
		{
			return File.Exists(path);
		}

		public bool IsExistingDirectory(string path)
		{
			return Directory.Exists(path);
		}

		public DirectoryInfo GetFolder(string path)
		{
			return new DirectoryInfo(path);
		}

		public void CreateDirectory(string path)
		{
			Directory.CreateDirectory(path);
		}

		public DataRow GetModuleDataRow(int moduleID)
		{
			return new Modules().Find(moduleID);
		}

		public string GetModuleName(int moduleID)
		{
			return GetModuleDataRow(moduleID)["MODULENAME"].ToString();
		}

		public string GetModuleDescription(int moduleID)
		{
			return GetModuleDataRow(moduleID)["MODULEDESCRIPTION"].ToString();
		}

		public string GetModuleVersion(int moduleID)
		{
			return GetModuleDataRow(moduleID)["MODULEVERSION"].ToString();
		}

		public string GetModuleBuild(int moduleID)
		{
			return GetModuleDataRow(moduleID)["MODULEBUILD"].ToString();
		}

		/// <summary>
		/// A CONFIG value of the installed system database by key name, "" when there is none.
		/// </summary>
		private string GetConfigValue(string keyName)
		{
			DataRow configRow = new Configs().Find(keyName);
			return configRow == null ? "" : configRow["KEYVALUE"].ToString();
		}

		#endregion

		#region Status (Welcome page)

		public bool IsUpgradeNeeded() { throw new NotImplementedException(); }
		public bool isEligibleForUpgrade() { return !String.IsNullOrEmpty(new UserInfo().Load().ServiceAgreementActivationKey); }
		public bool IsEOSInstalled() { throw new NotImplementedException(); }
		public void CloseEOS() { throw new NotImplementedException(); }
		public string GetWebsiteHomeUrl() { throw new NotImplementedException(); }
		public string GetFileName(string valueName) { return new FileNames().Find(valueName)["VALUE"].ToString(); }

		#endregion

		#region Upgrade steps

		public int GetCurrentBuildNumber() { throw new NotImplementedException(); }
		public decimal GetCurrentVersionNumber() { throw new NotImplementedException(); }
		public void SetRegistryKeyValue(string valueName, string value) { throw new NotImplementedException(); }
		public string GetAutoBackupDirectory() { throw new NotImplementedException(); }
		public bool BackupUserDataFiles() { throw new NotImplementedException(); }
		public bool UpgradeSystemDirectories() { throw new NotImplementedException(); }
		public bool UpgradeSystemFiles() { throw new NotImplementedException(); }
		public bool RegisterSystemFiles() { throw new NotImplementedException(); }
		public bool UpgradeSystemDataFiles() { throw new NotImplementedException(); }
		public bool UpgradeSystemImageFiles() { throw new NotImplementedException(); }
		public bool DeleteSystemFiles() { throw new NotImplementedException(); }
		public bool UpgradeUserDataFiles() { throw new NotImplementedException(); }
		public bool ShouldRunInstall() { throw new NotImplementedException(); }
		public bool UpgradeThreadCharts() { throw new NotImplementedException(); }
		public string GetFile_Program() { throw new NotImplementedException(); }
		public void RemoveFiles() { throw new NotImplementedException(); }

		#endregion

		#region Service agreement and licence info

		public void Purchase() { throw new NotImplementedException(); }
		public bool Verify(string activationKey, string confirmationCode) { throw new NotImplementedException(); }
		public bool Activate(string activationKey, string confirmationCode) { throw new NotImplementedException(); }
		public string GetServiceAgreementActivationKey(int moduleID) { throw new NotImplementedException(); }
		public string GetServiceAgreementConfirmationCode(int moduleID) { throw new NotImplementedException(); }
		public void SetServiceAgreementConfirmationCode(string confirmationCode) { throw new NotImplementedException(); }
		public string GetUserName() { throw new NotImplementedException(); }
		public string GetUserEmail() { throw new NotImplementedException(); }
		public bool VerifyConfirmationCode(string confirmationCode) { throw new NotImplementedException(); }
		public int GetPackage(string key) { throw new NotImplementedException(); }
		public void SetUserLicenseInfo(bool setActivationKey, string activationKey, string confirmationCode) { throw new NotImplementedException(); }
		public void SetUserSALicenseInfo(bool setActivationKey, string activationKey, string confirmationCode) { throw new NotImplementedException(); }
		public void ClearUserLicenseInfo() { throw new NotImplementedException(); }
		public DataRow GetUserDataRow() { throw new NotImplementedException(); }

		#endregion

		#region Newer version and download

		/// <summary>
		/// The installed suite's version and build (its module row in the installed system database).
		/// </summary>
		public string GetUserVersion()
		{
			return GetModuleVersion(currentModuleID);
		}

		public string GetUserBuild()
		{
			return GetModuleBuild(currentModuleID);
		}

		/// <summary>
		/// Asks the update website (CONFIG WEBSITE_CHECKFORUPDATES) for the latest version, which it
		/// answers as plain text such as "4.0". Whether the user may take it is the service agreement
		/// check. When the website can't be read, hasProblem and errorMessage tell why.
		/// </summary>
		public bool isUpgradeAvailable()
		{
			try
			{
				using (WebClient webClient = new WebClient())
				{
					latestVersion = webClient.DownloadString(GetConfigValue("WEBSITE_CHECKFORUPDATES")).Trim();
				}
				hasProblem = false;
				errorMessage = "";
				isUpgradeAllowed = isEligibleForUpgrade();
			}
			catch (WebException ex)
			{
				hasProblem = true;
				errorMessage = ex.Message;
			}

			return !hasProblem;
		}

		public bool IsNumber(string text)
		{
			int number;
			return int.TryParse(text, out number);
		}

		/// <summary>
		/// The upgrade file's address (CONFIG WEBSITE_DOWNLOADUPDATE).
		/// </summary>
		public string GetWebsite_DownloadUpgrade()
		{
			return GetConfigValue("WEBSITE_DOWNLOADUPDATE");
		}

		public string GetProductCode(int productCodeType) { throw new NotImplementedException(); }

		#endregion
	}
}
