using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Globalization;
using System.IO;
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

		/// <summary>
		/// True when the installed module is older than the same module in the package's own system
		/// database (the one beside Upgrade.exe): an older version, or the same version with an
		/// older build. Nothing is needed when the suite is not installed.
		/// </summary>
		public bool IsUpgradeNeeded()
		{
			if (!IsEOSInstalled())
			{
				return false;
			}
			DataRow packageModule = GetPackageModuleDataRow(currentModuleID);
			decimal installedVersion = Convert.ToDecimal(GetModuleVersion(currentModuleID), CultureInfo.InvariantCulture);
			decimal packageVersion = Convert.ToDecimal(packageModule["MODULEVERSION"], CultureInfo.InvariantCulture);
			if (installedVersion != packageVersion)
			{
				return installedVersion < packageVersion;
			}
			return Convert.ToInt32(GetModuleBuild(currentModuleID)) < Convert.ToInt32(packageModule["MODULEBUILD"]);
		}

		/// <summary>
		/// True when a service agreement is stored for the user in the licence file.
		/// </summary>
		public bool isEligibleForUpgrade()
		{
			return !String.IsNullOrEmpty(new UserInfo().Load().ServiceAgreementActivationKey);
		}

		public bool IsEOSInstalled()
		{
			return IsExistingDirectory(GetProgramDirectory());
		}

		/// <summary>
		/// Ends the suite program (CONFIG FILE_PROGRAM) if it is running, so its files can be replaced.
		/// </summary>
		public void CloseEOS()
		{
			foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(GetConfigValue("FILE_PROGRAM"))))
			{
				process.Kill();
				process.WaitForExit();
			}
		}

		public string GetWebsiteHomeUrl()
		{
			return GetConfigValue("WEBSITE_HOME");
		}

		public string GetFileName(string valueName)
		{
			DataRow fileNameRow = new FileNames().Find(valueName);
			return fileNameRow == null ? "" : fileNameRow["VALUE"].ToString();
		}

		/// <summary>
		/// The module's row in the package's own system database, beside Upgrade.exe.
		/// </summary>
		private DataRow GetPackageModuleDataRow(int moduleID)
		{
			OleDbConnectionStringBuilder connectionString = new OleDbConnectionStringBuilder();
			connectionString["Provider"] = "Microsoft.ACE.OLEDB.12.0";
			connectionString["Data Source"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EOSSystem.accdb");
			DataSet dataSet = new DataSet();
			using (OleDbConnection dataConnection = new OleDbConnection(connectionString.ConnectionString))
			{
				OleDbDataAdapter dataAdapter = new OleDbDataAdapter();
				dataAdapter.SelectCommand = new OleDbCommand("SELECT MODULEVERSION, MODULEBUILD FROM [MODULE] WHERE MODULEID = ?", dataConnection);
				dataAdapter.SelectCommand.Parameters.Add("MODULEID", OleDbType.Integer).Value = moduleID;
				dataConnection.Open();
				dataAdapter.Fill(dataSet);
				dataConnection.Close();
			}
			return dataSet.Tables[0].Rows[0];
		}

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

		public string GetUserVersion() { throw new NotImplementedException(); }
		public string GetUserBuild() { throw new NotImplementedException(); }
		public bool isUpgradeAvailable() { throw new NotImplementedException(); }
		public bool IsNumber(string text) { throw new NotImplementedException(); }
		public string GetWebsite_DownloadUpgrade() { throw new NotImplementedException(); }
		public string GetProductCode(int productCodeType) { throw new NotImplementedException(); }

		#endregion
	}
}
