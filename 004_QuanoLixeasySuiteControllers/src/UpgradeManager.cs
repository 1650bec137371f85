using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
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

		public bool IsUpgradeNeeded() { throw new NotImplementedException(); }
		public bool isEligibleForUpgrade() { throw new NotImplementedException(); }
		public bool IsEOSInstalled() { throw new NotImplementedException(); }
		public void CloseEOS() { throw new NotImplementedException(); }
		public string GetProgramName() { throw new NotImplementedException(); }
		public string GetWebsiteHomeUrl() { throw new NotImplementedException(); }
		public DialogResult DisplayMessage(string message, MessageBoxButtons buttons) { throw new NotImplementedException(); }
		public bool IsExistingFile(string path) { throw new NotImplementedException(); }
		public bool IsExistingDirectory(string path) { throw new NotImplementedException(); }
		public DirectoryInfo GetFolder(string path) { throw new NotImplementedException(); }
		public void CreateDirectory(string path) { throw new NotImplementedException(); }
		public int GetCurrentBuildNumber() { throw new NotImplementedException(); }
		public decimal GetCurrentVersionNumber() { throw new NotImplementedException(); }
		public string GetProgramDirectory() { throw new NotImplementedException(); }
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
		public void Purchase() { throw new NotImplementedException(); }
		public bool Verify(string activationKey, string confirmationCode) { throw new NotImplementedException(); }
		public bool Activate(string activationKey, string confirmationCode) { throw new NotImplementedException(); }
		public string GetServiceAgreementActivationKey(int moduleID) { throw new NotImplementedException(); }
		public string GetServiceAgreementConfirmationCode(int moduleID) { throw new NotImplementedException(); }
		public void SetServiceAgreementConfirmationCode(string confirmationCode) { throw new NotImplementedException(); }
		public string GetUserName() { throw new NotImplementedException(); }
		public string GetUserEmail() { throw new NotImplementedException(); }
		public bool VerifyConfirmationCode(string confirmationCode) { throw new NotImplementedException(); }
		public string GetModuleVersion(int moduleID) { throw new NotImplementedException(); }
		public string GetModuleBuild(int moduleID) { throw new NotImplementedException(); }
		public string GetModuleName(int moduleID) { throw new NotImplementedException(); }
		public string GetModuleDescription(int moduleID) { throw new NotImplementedException(); }
		public DataRow GetModuleDataRow(int moduleID) { throw new NotImplementedException(); }
		public string GetProductCode(int productCodeType) { throw new NotImplementedException(); }
		public string GetUserVersion() { throw new NotImplementedException(); }
		public string GetUserBuild() { throw new NotImplementedException(); }
		public bool isUpgradeAvailable() { throw new NotImplementedException(); }
		public bool IsNumber(string text) { throw new NotImplementedException(); }
		public string GetWebsite_DownloadUpgrade() { throw new NotImplementedException(); }
		public string GetFileName(string valueName) { throw new NotImplementedException(); }
		public int GetPackage(string key) { throw new NotImplementedException(); }
		public void SetUserLicenseInfo(bool setActivationKey, string activationKey, string confirmationCode) { throw new NotImplementedException(); }
		public void SetUserSALicenseInfo(bool setActivationKey, string activationKey, string confirmationCode) { throw new NotImplementedException(); }
		public void ClearUserLicenseInfo() { throw new NotImplementedException(); }
		public DataRow GetUserDataRow() { throw new NotImplementedException(); }
	}
}
