using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Globalization;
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
		/// True when an activated service agreement is stored for the user in the licence file: a key
		/// of a service agreement key format with the confirmation code the activation gave.
		/// </summary>
		public bool isEligibleForUpgrade()
		{
			UserInfo userInfo = new UserInfo().Load();
			return new ActivationController.ActivationKeyManager(currentModuleID).IsValidKey(userInfo.ServiceAgreementActivationKey ?? "")
				&& !String.IsNullOrEmpty(userInfo.ServiceAgreementConfirmationCode);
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

		// The licence data is the user's licence file (UserInfo: the Service Agreement, and a
		// LicenseInfo for each module); the user is the first row of the user database's USER table.

		/// <summary>
		/// The key last sent for activation, which a confirmation code then confirms.
		/// </summary>
		private string currentActivationKey = "";

		/// <summary>
		/// Opens the Service Agreement purchase page in the browser. Mono on Linux looks up xdg-open
		/// for a web address but does not start it, so there the opener is started by name.
		/// </summary>
		public void Purchase()
		{
			string website = GetConfigValue("WEBSITE_PURCHASESERVICEAGREEMENT");
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				System.Diagnostics.Process.Start("xdg-open", website);
			}
			else
			{
				System.Diagnostics.Process.Start(website);
			}
		}

		/// <summary>
		/// Checks the key's form; a key of the wrong form gets a message.
		/// </summary>
		public bool Verify(string activationKey, string confirmationCode)
		{
			bool verified = upgradeWizardForm.activationKeyManager.IsValidKey(activationKey);
			if (!verified)
			{
				DisplayMessage("This is not a valid " + GetProgramName() + " Service Agreement Activation Key.", MessageBoxButtons.OK);
			}
			return verified;
		}

		/// <summary>
		/// Activates the key with the activation website through the form's ActivationManager, whose
		/// errorCode and errorMessage the page reads when this fails. An activated Service Agreement is
		/// stored with the code the website sent.
		/// </summary>
		public bool Activate(string activationKey, string confirmationCode)
		{
			ActivationController.ActivationManager activationManager = upgradeWizardForm.activationManager;
			currentActivationKey = activationKey;
			bool activated = activationManager.Activate(activationKey, confirmationCode);
			if (activated)
			{
				SetUserSALicenseInfo(true, activationKey, activationManager.confirmationCode);
			}
			return activated;
		}

		/// <summary>
		/// The Service Agreement is the user's, not a module's, so every module gets the same key.
		/// </summary>
		public string GetServiceAgreementActivationKey(int moduleID)
		{
			return new UserInfo().Load().ServiceAgreementActivationKey ?? "";
		}

		public string GetServiceAgreementConfirmationCode(int moduleID)
		{
			return new UserInfo().Load().ServiceAgreementConfirmationCode ?? "";
		}

		public void SetServiceAgreementConfirmationCode(string confirmationCode)
		{
			SetUserSALicenseInfo(false, "", confirmationCode);
		}

		public string GetUserName()
		{
			DataRow userRow = GetUserDataRow();
			return userRow == null ? "" : userRow["USERNAME"].ToString();
		}

		public string GetUserEmail()
		{
			DataRow userRow = GetUserDataRow();
			return userRow == null ? "" : userRow["USEREMAIL"].ToString();
		}

		/// <summary>
		/// Only the activation website can confirm a code: the form's ConfirmationCodeManager sends it
		/// with the key last sent for activation (or the stored one). A confirmed code is stored with
		/// its key; a refused one gets the website's message.
		/// </summary>
		public bool VerifyConfirmationCode(string confirmationCode)
		{
			ActivationController.ConfirmationCodeManager confirmationCodeManager = upgradeWizardForm.confirmationCodeManager;
			string activationKey = currentActivationKey != "" ? currentActivationKey : GetServiceAgreementActivationKey(currentModuleID);
			bool verified = confirmationCodeManager.Verify(activationKey, confirmationCode);
			if (verified)
			{
				SetUserSALicenseInfo(true, activationKey, confirmationCode);
			}
			else
			{
				string message = confirmationCodeManager.errorMessage;
				if (message == "")
				{
					message = "This is not a valid " + GetProgramName() + " Service Agreement Confirmation Code.";
				}
				DisplayMessage(message, MessageBoxButtons.OK);
			}
			return verified;
		}

		/// <summary>
		/// The Service Agreement package (Gold 1, Silver 2, Bronze 3) whose key format the key has; 0
		/// for none.
		/// </summary>
		public int GetPackage(string key)
		{
			return upgradeWizardForm.activationKeyManager.GetPackage(key);
		}

		/// <summary>
		/// Stores the module's product licence: its code, and its key and activation date when
		/// setActivationKey.
		/// </summary>
		public void SetUserLicenseInfo(bool setActivationKey, string activationKey, string confirmationCode)
		{
			UserInfo userInfo = LoadUserInfo();
			LicenseInfo licenseInfo = userInfo.FindLicense(currentModuleID);
			if (licenseInfo == null)
			{
				licenseInfo = new LicenseInfo();
				licenseInfo.ModuleID = currentModuleID;
				System.Collections.Generic.List<LicenseInfo> licenses = new System.Collections.Generic.List<LicenseInfo>(userInfo.Licenses);
				licenses.Add(licenseInfo);
				userInfo.Licenses = licenses.ToArray();
			}
			if (setActivationKey)
			{
				licenseInfo.ProductActivationKey = activationKey;
				licenseInfo.ProductActivationDate = DateTime.Now.ToString();
			}
			licenseInfo.ProductConfirmationCode = confirmationCode;
			userInfo.Save();
		}

		/// <summary>
		/// Stores the user's Service Agreement: its code, and its key, package and activation date
		/// when setActivationKey.
		/// </summary>
		public void SetUserSALicenseInfo(bool setActivationKey, string activationKey, string confirmationCode)
		{
			UserInfo userInfo = LoadUserInfo();
			if (setActivationKey)
			{
				userInfo.ServiceAgreementPackage = GetPackage(activationKey).ToString();
				userInfo.ServiceAgreementActivationKey = activationKey;
				userInfo.ServiceAgreementActivationDate = DateTime.Now.ToString();
			}
			userInfo.ServiceAgreementConfirmationCode = confirmationCode;
			userInfo.Save();
		}

		/// <summary>
		/// Clears what the two setters store: the Service Agreement and the module's product licence.
		/// </summary>
		public void ClearUserLicenseInfo()
		{
			UserInfo userInfo = LoadUserInfo();
			userInfo.ServiceAgreementPackage = "";
			userInfo.ServiceAgreementActivationKey = "";
			userInfo.ServiceAgreementActivationDate = "";
			userInfo.ServiceAgreementConfirmationCode = "";
			LicenseInfo licenseInfo = userInfo.FindLicense(currentModuleID);
			if (licenseInfo != null)
			{
				licenseInfo.ProductActivationKey = "";
				licenseInfo.ProductActivationDate = "";
				licenseInfo.ProductConfirmationCode = "";
			}
			userInfo.Save();
		}

		/// <summary>
		/// The user's row of the user database (USER), null when there is none.
		/// </summary>
		public DataRow GetUserDataRow()
		{
			DataTable userTable = new QuanoLix.easySuite.UpgradeDAO.Users().Load();
			return userTable.Rows.Count == 0 ? null : userTable.Rows[0];
		}

		/// <summary>
		/// The licence file's contents, with an empty module licence list when there is no file yet.
		/// </summary>
		private UserInfo LoadUserInfo()
		{
			UserInfo userInfo = new UserInfo().Load();
			if (userInfo.Licenses == null)
			{
				userInfo.Licenses = new LicenseInfo[0];
			}
			return userInfo;
		}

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
