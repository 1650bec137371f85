using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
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
		private const string MODULENAME = "UpgradeManager.cs";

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
			decimal installedVersion = GetCurrentVersionNumber();
			decimal packageVersion = Convert.ToDecimal(packageModule["MODULEVERSION"], CultureInfo.InvariantCulture);
			if (installedVersion != packageVersion)
			{
				return installedVersion < packageVersion;
			}
			return GetCurrentBuildNumber() < Convert.ToInt32(packageModule["MODULEBUILD"]);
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
			connectionString["Data Source"] = PackageDirectory + FILE_SYSTEMDATABASE;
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

		private const string FILE_SYSTEMDATABASE = "EOSSystem.accdb";
		private const string FILE_USERSCHEMA = "EOSUser.sql";
		private const string EXTENSION_CHARTFILES = "*.ptn";
		private const string EXTENSION_SETUPFILES = "*.msi";
		private const string EXTENSION_DOWNLOADFILES = "*.zip";
		private static readonly string[] EXTENSIONS_PROGRAMFILES = { "*.exe", "*.dll" };

		/// <summary>
		/// The upgrade package: the folder the wizard runs from, holding what the new version installs.
		/// It ends with a separator, as the program folder does.
		/// </summary>
		private string PackageDirectory
		{
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar; }
		}

		public int GetCurrentBuildNumber()
		{
			return Convert.ToInt32(GetModuleBuild(currentModuleID));
		}

		public decimal GetCurrentVersionNumber()
		{
			return Convert.ToDecimal(GetModuleVersion(currentModuleID), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes the value under the suite's key in HKLM, the key Config_System reads.
		/// </summary>
		public void SetRegistryKeyValue(string valueName, string value)
		{
			using (Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Config_System.SUBKEY_EOS))
			{
				registryKey.SetValue(valueName, value);
			}
		}

		public string GetAutoBackupDirectory()
		{
			return new Config_System().Directory_UserData + "AutoBackup" + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Copies the files of the user-data folder into the backup folder.
		/// </summary>
		public bool BackupUserDataFiles()
		{
			try
			{
				string[] filePaths = Directory.GetFiles(new Config_System().Directory_UserData);
				string backupDirectory = GetAutoBackupDirectory();
				Directory.CreateDirectory(backupDirectory);
				foreach (string filePath in filePaths)
				{
					File.Copy(filePath, backupDirectory + Path.GetFileName(filePath), true);
				}
				return true;
			}
			catch (Exception ex)
			{
				return LogFailure("BackupUserDataFiles", ex);
			}
		}

		/// <summary>
		/// Makes in the program folder each folder the package has.
		/// </summary>
		public bool UpgradeSystemDirectories()
		{
			try
			{
				foreach (string directory in Directory.GetDirectories(PackageDirectory, "*", SearchOption.AllDirectories))
				{
					Directory.CreateDirectory(GetProgramDirectory() + directory.Substring(PackageDirectory.Length));
				}
				return true;
			}
			catch (Exception ex)
			{
				return LogFailure("UpgradeSystemDirectories", ex);
			}
		}

		/// <summary>
		/// Copies the package's program files (programs and libraries) into the program folder.
		/// </summary>
		public bool UpgradeSystemFiles()
		{
			try
			{
				foreach (string extension in EXTENSIONS_PROGRAMFILES)
				{
					CopyFiles(PackageDirectory, GetProgramDirectory(), extension, SearchOption.TopDirectoryOnly);
				}
				return true;
			}
			catch (Exception ex)
			{
				return LogFailure("UpgradeSystemFiles", ex);
			}
		}

		/// <summary>
		/// Records the installed program and user-data folders under the suite's registry key.
		/// </summary>
		public bool RegisterSystemFiles()
		{
			try
			{
				Config_System configSystem = new Config_System();
				SetRegistryKeyValue("InstallDirectory", configSystem.Directory_Program);
				SetRegistryKeyValue("UserDataDirectory", configSystem.Directory_UserData);
				return true;
			}
			catch (Exception ex)
			{
				return LogFailure("RegisterSystemFiles", ex);
			}
		}

		/// <summary>
		/// Puts the package's system database in place of the installed one.
		/// </summary>
		public bool UpgradeSystemDataFiles()
		{
			try
			{
				File.Copy(PackageDirectory + FILE_SYSTEMDATABASE, GetProgramDirectory() + new Config_System().Directory_Data + FILE_SYSTEMDATABASE, true);
				return true;
			}
			catch (Exception ex)
			{
				return LogFailure("UpgradeSystemDataFiles", ex);
			}
		}

		/// <summary>
		/// Copies the package's images (CONFIG EXTENSION_IMAGEFILES) into the same folders under the program folder.
		/// </summary>
		public bool UpgradeSystemImageFiles()
		{
			try
			{
				CopyFiles(PackageDirectory, GetProgramDirectory(), GetConfigValue("EXTENSION_IMAGEFILES"), SearchOption.AllDirectories);
				return true;
			}
			catch (Exception ex)
			{
				return LogFailure("UpgradeSystemImageFiles", ex);
			}
		}

		/// <summary>
		/// Deletes the program files and images of the program folder that the package does not have,
		/// which the old version left and the new one does not use.
		/// </summary>
		public bool DeleteSystemFiles()
		{
			try
			{
				foreach (string extension in EXTENSIONS_PROGRAMFILES)
				{
					DeleteFilesNotIn(GetProgramDirectory(), PackageDirectory, extension, SearchOption.TopDirectoryOnly);
				}
				DeleteFilesNotIn(GetProgramDirectory(), PackageDirectory, GetConfigValue("EXTENSION_IMAGEFILES"), SearchOption.AllDirectories);
				return true;
			}
			catch (Exception ex)
			{
				return LogFailure("DeleteSystemFiles", ex);
			}
		}

		/// <summary>
		/// Brings the user database up to the package's user schema, then carries the user's changes
		/// over: each system/user pair is loaded with the user's rows merged in and saved again.
		/// </summary>
		public bool UpgradeUserDataFiles()
		{
			try
			{
				InitializeProgress(7);
				ShowProgress("Upgrading the tables of your user database ...");
				UpgradeUserDatabaseTables();

				ShowProgress("Upgrading your manufacturers ...");
				UpgradeDAO.Manufacturers manufacturers = new UpgradeDAO.Manufacturers();
				manufacturers.Load();
				manufacturers.Save();

				ShowProgress("Upgrading your categories ...");
				UpgradeDAO.Categories categories = new UpgradeDAO.Categories();
				categories.Load();
				categories.Save();

				ShowProgress("Upgrading your category items ...");
				UpgradeDAO.CategoryItems categoryItems = new UpgradeDAO.CategoryItems();
				categoryItems.Load();
				categoryItems.Save();

				ShowProgress("Upgrading your brands ...");
				UpgradeDAO.Brands brands = new UpgradeDAO.Brands();
				brands.Load();
				brands.Save();

				ShowProgress("Upgrading your threads ...");
				UpgradeDAO.Threads threads = new UpgradeDAO.Threads();
				threads.Load();
				threads.Save();

				ShowProgress("Upgrading your columns ...");
				UpgradeDAO.Columns columns = new UpgradeDAO.Columns();
				columns.Load();
				columns.Save();
				return true;
			}
			catch (Exception ex)
			{
				return LogFailure("UpgradeUserDataFiles", ex);
			}
		}

		/// <summary>
		/// The package holds a Windows Installer package, to be installed by its setup program instead
		/// of copying files.
		/// </summary>
		public bool ShouldRunInstall()
		{
			return Directory.GetFiles(PackageDirectory, EXTENSION_SETUPFILES).Length > 0;
		}

		/// <summary>
		/// Adds or updates each chart file of the user-data folder in the user database (the chart,
		/// its threads and its columns), rewriting the file in the current format.
		/// </summary>
		public bool UpgradeThreadCharts()
		{
			try
			{
				string[] chartFilePaths = Directory.GetFiles(new Config_System().Directory_UserData, EXTENSION_CHARTFILES);
				bool success = true;
				InitializeProgress(chartFilePaths.Length);
				foreach (string chartFilePath in chartFilePaths)
				{
					ShowProgress("Adding " + Path.GetFileNameWithoutExtension(chartFilePath) + " ...");
					UpgradeDAO.DesignCharts designCharts = new UpgradeDAO.DesignCharts();
					DataTable chartDataTable = designCharts.Load(0, chartFilePath);
					success &= designCharts.Save(chartDataTable, true);
					int chartID = Convert.ToInt32(chartDataTable.Rows[0][designCharts.FIELD_DESIGNCHARTID]);

					UpgradeDAO.DesignChartThreads designChartThreads = new UpgradeDAO.DesignChartThreads();
					success &= designChartThreads.Save(designChartThreads.Load(chartID, 0, chartFilePath, false), true);

					UpgradeDAO.DesignChartColumns designChartColumns = new UpgradeDAO.DesignChartColumns();
					success &= designChartColumns.Save(designChartColumns.Load(chartID, 0, chartFilePath), true, false);
				}
				return success;
			}
			catch (Exception ex)
			{
				return LogFailure("UpgradeThreadCharts", ex);
			}
		}

		public string GetFile_Program()
		{
			return GetConfigValue("FILE_PROGRAM");
		}

		/// <summary>
		/// Removes the upgrade's temporary files: the downloaded archive the package was unpacked from.
		/// </summary>
		public void RemoveFiles()
		{
			foreach (string filePath in Directory.GetFiles(PackageDirectory, EXTENSION_DOWNLOADFILES))
			{
				File.Delete(filePath);
			}
		}

		/// <summary>
		/// Creates each table of the package's user schema that the user database lacks, and adds the
		/// columns its tables lack.
		/// </summary>
		private void UpgradeUserDatabaseTables()
		{
			UpgradeDAO.easySuiteUpgradeDAO_Handler daoHandler = new UpgradeDAO.easySuiteUpgradeDAO_Handler();
			string userSchema = Regex.Replace(File.ReadAllText(PackageDirectory + FILE_USERSCHEMA), "--.*", "");
			foreach (Match table in Regex.Matches(userSchema, @"CREATE TABLE\s+(\S+)\s*\((.*?)\);", RegexOptions.Singleline))
			{
				string tableName = table.Groups[1].Value;
				DataTable userDataTable = daoHandler.GetUserDataTable("SELECT * FROM " + tableName + " WHERE 1 = 0", tableName);
				if (userDataTable.Columns.Count == 0)
				{
					ExecuteUserScript(daoHandler, table.Value.TrimEnd(';'));
					continue;
				}
				foreach (string column in table.Groups[2].Value.Split(','))
				{
					if (!userDataTable.Columns.Contains(column.Trim().Split(' ')[0]))
					{
						ExecuteUserScript(daoHandler, "ALTER TABLE " + tableName + " ADD COLUMN " + column.Trim());
					}
				}
			}
		}

		private void ExecuteUserScript(UpgradeDAO.easySuiteUpgradeDAO_Handler daoHandler, string sqlScript)
		{
			using (OleDbConnection connection = new OleDbConnection(daoHandler.UserConnectionString))
			{
				OleDbCommand command = new OleDbCommand(sqlScript, connection);
				connection.Open();
				command.ExecuteNonQuery();
				connection.Close();
			}
		}

		/// <summary>
		/// Copies the files of one folder matching the pattern into the same places under another.
		/// </summary>
		private void CopyFiles(string fromDirectory, string toDirectory, string searchPattern, SearchOption searchOption)
		{
			foreach (string filePath in Directory.GetFiles(fromDirectory, searchPattern, searchOption))
			{
				File.Copy(filePath, toDirectory + filePath.Substring(fromDirectory.Length), true);
			}
		}

		/// <summary>
		/// Deletes the files of one folder matching the pattern that are not in the same places under another.
		/// </summary>
		private void DeleteFilesNotIn(string directory, string keptDirectory, string searchPattern, SearchOption searchOption)
		{
			foreach (string filePath in Directory.GetFiles(directory, searchPattern, searchOption))
			{
				if (!File.Exists(keptDirectory + filePath.Substring(directory.Length)))
				{
					File.Delete(filePath);
				}
			}
		}

		/// <summary>
		/// Shows the bar the manager holds, for a step of the given number of parts.
		/// </summary>
		private void InitializeProgress(int parts)
		{
			if (progressBar != null)
			{
				progressBar.Minimum = 0;
				progressBar.Maximum = parts;
				progressBar.Value = 0;
				progressBar.Visible = true;
			}
		}

		/// <summary>
		/// Names the part now running on the label and moves the bar on by one part.
		/// </summary>
		private void ShowProgress(string text)
		{
			if (labelCurrentProcess != null)
			{
				labelCurrentProcess.Text = text;
				labelCurrentProcess.Refresh();
			}
			if (progressBar != null && progressBar.Value < progressBar.Maximum)
			{
				progressBar.Value++;
				progressBar.Refresh();
			}
		}

		/// <summary>
		/// Logs why a step failed; the step then reports false.
		/// </summary>
		private bool LogFailure(string methodName, Exception ex)
		{
			new Logger.ErrorLogger().LogError(MODULENAME, methodName + "()", ex.Message, ex.StackTrace, ex);
			return false;
		}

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
				Process.Start("xdg-open", website);
			}
			else
			{
				Process.Start(website);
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

		/// <summary>
		/// The Windows Installer product code of the given type (CONFIG PRODUCTCODE_n): 1 the installed
		/// program's, 2 the previous installation's.
		/// </summary>
		public string GetProductCode(int productCodeType)
		{
			return GetConfigValue("PRODUCTCODE_" + productCodeType);
		}

		#endregion
	}
}
