using System;
using System.Data;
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

		public bool IsUpgradeNeeded() { throw new NotImplementedException(); }
		public bool isEligibleForUpgrade() { throw new NotImplementedException(); }
		public bool IsEOSInstalled() { throw new NotImplementedException(); }
		public void CloseEOS() { throw new NotImplementedException(); }
		public string GetWebsiteHomeUrl() { throw new NotImplementedException(); }
		public string GetFileName(string valueName) { throw new NotImplementedException(); }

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
			return Convert.ToDecimal(GetModuleVersion(currentModuleID), System.Globalization.CultureInfo.InvariantCulture);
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
			string userSchema = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(PackageDirectory + FILE_USERSCHEMA), "--.*", "");
			foreach (System.Text.RegularExpressions.Match table in System.Text.RegularExpressions.Regex.Matches(userSchema, @"CREATE TABLE\s+(\S+)\s*\((.*?)\);", System.Text.RegularExpressions.RegexOptions.Singleline))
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
			using (System.Data.OleDb.OleDbConnection connection = new System.Data.OleDb.OleDbConnection(daoHandler.UserConnectionString))
			{
				System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand(sqlScript, connection);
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
			new Logger.ErrorLogger().LogError("UpgradeManager.cs", methodName + "()", ex.Message, ex.StackTrace, ex);
			return false;
		}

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
