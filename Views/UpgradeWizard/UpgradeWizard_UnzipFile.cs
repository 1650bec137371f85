/*
 * Unzips the downloaded upgrade package and launches the upgrader inside it. The package name is
 * the last segment of the download address. unzipFile runs an unzip program from the application
 * directory on that package, then waits for it to exit. A zero exit code, followed by a file
 * check, leads to starting the upgrade executable from the download folder and closing the wizard.
 * Every failure, including any exception, opens the problem form aimed back at the Download step
 * with no further target.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    #region UpgradeWizard_UnzipFile

    public class UpgradeWizard_UnzipFile : IUpgradeWizard
    {
        private const String MODULENAME = "UpgradeWizard_UnzipFile.cs";

        #region Construction

        public UpgradeWizard_UnzipFile()
        { }


        public UpgradeWizard_UnzipFile(int moduleid)
        {
            SetDelimiters();

            this.currentModuleID = moduleid;
        }

        #endregion Construction

        #region IUpgradeWizard functions

        public override void SetControls()
        {
            if (buttonBack != null) buttonBack.Enabled = true;
            if (buttonNext != null) buttonNext.Enabled = true;

            if (labelCurrentProcess != null) labelCurrentProcess.Visible = true;

            if (progressBar != null) progressBar.Visible = false;

            this.Refresh();
        }


        public override void buttonNext_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Unzip file...
                if (labelDescription != null)
                    labelDescription.Text = "Please wait while the file is unzipped.";
                if (labelCurrentProcess != null)
                {
                    labelCurrentProcess.Text = "Unzipping the upgrade file ...";
                    labelCurrentProcess.Visible = true;
                }
                // Repaints so the "unzipping" text shows before the unzip process blocks the UI
                // thread.
                this.Refresh();

                String downloadUpgradeWebsitePage = GetWebsite_DownloadUpgrade();
                // A null address falls back to the fixed default, so the name extraction below
                // always has a string to work on.
                if (downloadUpgradeWebsitePage == null)
                {
                    downloadUpgradeWebsitePage = "http://www.product-site.example/downloads/upgrade/upgrade.zip";
                }

                // Keeps the text after the last '/'; for example, "a/b/pkg.zip" gives "pkg.zip".
                // With no '/', LastIndexOf returns -1, so the whole string is kept.
                String fileName = downloadUpgradeWebsitePage.Substring(downloadUpgradeWebsitePage.LastIndexOf("/") + 1);

                // The package path is the download folder name plus the package name, so
                // defaultDownloadFolderName must end with a separator.
                bool bool_success = unzipFile(this.defaultDownloadFolderName + fileName);
                if (bool_success)
                {
                    bool_success = ValidateFileExistence(fileName);
                    if (bool_success)
                    {
                        // The name of the upgrade executable comes from GetFileName rather than
                        // being fixed. The value UpgradeWizard.exe is replaced by Upgrade.exe
                        // before launch.
                        String upgradeFileName = GetFileName("Upgrade");
                        errorLogger.LogInfo(MODULENAME, "buttonNext_Click()", "upgradeFileName = '" + upgradeFileName + "'", "");
                        if (upgradeFileName == "UpgradeWizard.exe")
                        {
                            //In case the upgrade system files haven't yet been updated...
                            upgradeFileName = "Upgrade.exe";
                        }
                        errorLogger.LogInfo(MODULENAME, "buttonNext_Click()", "Attempting to unzip " + this.defaultDownloadFolderName + upgradeFileName, "");
                        // Starts the upgrader without waiting for it. The wizard closes right
                        // after, leaving the upgrader to carry on by itself.
                        System.Diagnostics.Process.Start(this.defaultDownloadFolderName + upgradeFileName);


                        this.Close();
                    }
                    else
                    {
                        OpenProblem("The upgrade file was not found after unzipping.  Please contact the Support Department.", IUpgradeWizard.UpgradeWizardFormType.Download, IUpgradeWizard.UpgradeWizardFormType.None);

                        this.Close();
                    }
                }
                else
                {
                    OpenProblem("There was a problem unzipping the file.  Please contact the Support Department.", IUpgradeWizard.UpgradeWizardFormType.Download, IUpgradeWizard.UpgradeWizardFormType.None);

                    this.Close();
                }
            }
            catch (Exception ex)
            {
                errorLogger.LogError(MODULENAME, "buttonNext_Click()", ex.Message, ex.StackTrace, ex);

                OpenProblem(ex.Message, IUpgradeWizard.UpgradeWizardFormType.Download, IUpgradeWizard.UpgradeWizardFormType.None);
            }
        }


        public override void InitializeVariables()
        {
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.Unzip;
        }


        public override void SetTitles()
        {
            if (labelDescription != null)
                labelDescription.Text = "Click Next to unzip the file.";

            if (labelCurrentProcess != null)
                labelCurrentProcess.Text = "Please click the Next button to unzip the upgrade file.";

            this.SetText("Check For Upgrades");

            this.Refresh();
        }

        #endregion IUpgradeWizard functions

        #region private functions

        /// <summary>
        /// Returns true only when upgradeManager exists, the unzip program is present in the
        /// application directory, and that program exits with code 0. A missing unzip program shows
        /// a message box; a null upgradeManager returns false silently.
        /// </summary>
        private bool unzipFile(String fileName)
        {
            bool bool_success = false;
            String fileNameToUnzip = GetFileName("Unzip");

            if (upgradeManager != null)
            {
                bool bool_fileExists = upgradeManager.IsExistingFile(System.AppDomain.CurrentDomain.BaseDirectory + fileNameToUnzip);
                if (bool_fileExists)
                {
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo.FileName = System.AppDomain.CurrentDomain.BaseDirectory + fileNameToUnzip;
                    // The arguments are the package path then the destination folder, separated by
                    // one space.
                    process.StartInfo.Arguments = fileName + " " + this.defaultDownloadFolderName;
                    // The process window is hidden.
                    process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    process.Start();
                    // Blocks until the unzip program finishes, so ExitCode is valid below and the
                    // UI does not respond in the meantime.
                    process.WaitForExit();

                    if ((process.ExitCode) == 0)
                    {
                        bool_success = true;
                    }
                    else
                    {
                        bool_success = false;
                    }
                }
                else
                {
                    String message = "The zipped file (" + fileNameToUnzip + ") does not exist.  Please begin the Upgrade Wizard again to re-download the file.";

                    upgradeManager.DisplayMessage(message, MessageBoxButtons.OK);

                    bool_success = false;
                }
            }

            return bool_success;
        }

        #endregion private functions
    }

    #endregion UpgradeWizard_UnzipFile
}
