/*
 * Drives the download step of the upgrade wizard. SetTitles and SetControls prepare the page. A
 * click on Next picks the upgrade address and checks whether the file is already in the download
 * folder. If it is, the user is asked whether to fetch it again. Otherwise the folder is cleared
 * and the file is downloaded, with progress and completion events updating the labels and progress
 * bar. On success, or when the download is skipped, the wizard moves to the unzip page. Errors are
 * logged and sent to the problem page.
 */
using System;
using System.Windows.Forms;

using QuanoLix.easySuite.Controllers;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    #region UpgradeWizard_Download

    public class UpgradeWizard_Download : IUpgradeWizard
    {
        /// <summary>
        /// Passed to the error logger so that entries from this page can be told apart.
        /// </summary>
        private const String MODULENAME = "UpgradeWizard_Download.cs";
        /// <summary>
        /// When true, SetTitles puts a sentence about the newer version before the download prompt.
        /// </summary>
        public bool displayNewerVersionText = true;

        #region Construction

        public UpgradeWizard_Download()
        { }


        /// <summary>
        /// SetDelimiters runs before the module ID is stored.
        /// </summary>
        public UpgradeWizard_Download(int moduleid)
        {
            SetDelimiters();


            this.currentModuleID = moduleid;
        }

        #endregion Construction

        #region IUpgradeWizard functions

        /// <summary>
        /// Every control is null-checked because this page may run without some controls being
        /// created.
        /// </summary>
        public override void SetControls()
        {
            if (buttonBack != null) buttonBack.Enabled = true;
            if (buttonNext != null) buttonNext.Enabled = true;

            if (labelCurrentProcess != null) labelCurrentProcess.Visible = true;

            if (progressBar != null) progressBar.Visible = false;

            if (buttonNext != null) buttonNext.Focus();

            this.Refresh();
        }


        /// <summary>
        /// The same button both starts the download and closes the wizard, depending on its current
        /// text.
        /// </summary>
        public override void buttonNext_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // bool_success stays false unless a download actually runs and is not cancelled.
                bool bool_success = false;
                // bool_download is cleared only when the file already exists and the user declines
                // to fetch it again.
                bool bool_download = true;

                if (buttonNext != null)
                {
                    // The text only reads Finish after downloader_ProgressChanged handles a
                    // cancel, so this click ends the wizard instead of retrying.
                    if (buttonNext.Text == buttonText_Finish) { this.Close(); return; }
                    else
                    {
                        String downloadUpgradeWebsitePage = GetWebsite_DownloadUpgrade();
                        if (String.IsNullOrEmpty(downloadUpgradeWebsitePage))
                        {
                            // Fallback address, used when the lookup returns null or an empty
                            // string.
                            downloadUpgradeWebsitePage = "https://www.product-site.example/downloads/upgrade/upgrade.zip";
                        }
                        // Takes the text after the last slash, so "a/b/file.zip" gives "file.zip".
                        // With no slash, LastIndexOf returns -1, the start becomes 0, and the
                        // whole string is used.
                        String fileName = downloadUpgradeWebsitePage.Substring(downloadUpgradeWebsitePage.LastIndexOf("/") + 1);

                        // Determine if file has already been downloaded...
                        if (isFileDownloaded(fileName))
                        {
                            // If the file already exists, tell the user this and ask if he/she wants to download again...
                            if (!shouldRedownloadFile())
                            {
                                // The labels tell the user that the next click goes straight to
                                // unzipping the existing file.
                                if (labelDescription != null)
                                    labelDescription.Text = "Download not needed.";

                                if (labelCurrentProcess != null)
                                {
                                    labelCurrentProcess.Text = "Please click on the Next button to unzip the upgrade program.";
                                    labelCurrentProcess.Visible = true;
                                }

                                this.Refresh();

                                bool_download = false;
                            }
                        }

                        if (bool_download)
                        {
                            if (labelDescription != null)
                                labelDescription.Text = "Please wait while the file is downloaded.";

                            if (labelCurrentProcess != null)
                            {
                                labelCurrentProcess.Text = "Downloading upgrade file ...";
                                labelCurrentProcess.Visible = true;
                            }

                            this.Refresh();

                            InitializeProgressBar("Downloading file ...", 0, 100, 1);

                            // Deletes the download folder, along with any copy found above, and
                            // then recreates it before the new download.
                            bool_success = initializeDefaultDownloadFolder();

                            bool_success = downloadFile(downloadUpgradeWebsitePage);
                        }
                    }
                }

                this.Refresh();

                // A cancelled download leaves bool_success false and bool_download true, so the
                // wizard stays on this page and the Finish button text takes over.
                if (bool_success || !bool_download)
                    OpenUnzipFile(currentFormType, IUpgradeWizard.UpgradeWizardFormType.None);
            }
            catch (System.Net.WebException ex)
            {
                // A WebException is treated as a missing upgrade file, so the user gets a fixed
                // support message instead of the raw exception text.
                errorLogger.LogError(MODULENAME, "buttonNext_Click()", ex.Message, ex.StackTrace, ex);

                OpenProblem("The upgrade file was not found on the website.  Please contact the Support Department to alert them to this discrepancy.", IUpgradeWizard.UpgradeWizardFormType.Download, IUpgradeWizard.UpgradeWizardFormType.None);
            }
            catch (Exception ex)
            {
                // Any other failure shows its own message on the problem page.
                errorLogger.LogError(MODULENAME, "buttonNext_Click()", ex.Message, ex.StackTrace, ex);

                OpenProblem(ex.Message, IUpgradeWizard.UpgradeWizardFormType.Download, IUpgradeWizard.UpgradeWizardFormType.None);
            }
        }


        public override void InitializeVariables()
        {
            // Marks this page as the Download step. buttonNext_Click passes this value to
            // OpenUnzipFile.
            currentFormType = IUpgradeWizard.UpgradeWizardFormType.Download;
        }


        public override void SetTitles()
        {
            if (labelDescription != null)
                labelDescription.Text = "Click Next to download the upgrade file.";

            if (labelCurrentProcess != null)
                labelCurrentProcess.Text = "";

            // Example: with the flag set and a program named X, the label reads "There is a newer
            // version of X.  Please click the Next button to download the upgrade file." With the
            // flag cleared, only the second sentence remains, because the label was emptied first.
            String programName = GetProgramName();

            if (displayNewerVersionText)
            {
                if (labelCurrentProcess != null)
                    labelCurrentProcess.Text = "There is a newer version of " + programName + ".  ";
            }

            if (labelCurrentProcess != null)
                labelCurrentProcess.Text += "Please click the Next button to download the upgrade file.";

            this.Refresh();
        }

        #endregion IUpgradeWizard functions

        #region protected functions

        /// <summary>
        /// Runs for each progress report from the downloader. It checks isCancelling on every
        /// report, so a cancel takes effect at the next update.
        /// </summary>
        public void downloader_ProgressChanged(object sender, InternetController.DownloadEventArgs e)
        {
            if (isCancelling)
            {
                TerminateProgressBar();

                if (labelDescription != null)
                    labelDescription.Text = "Download aborted.";

                if (labelCurrentProcess != null)
                    labelCurrentProcess.Text = "The download has been aborted.  The Upgrade Wizard cannot be completed.  Click Finish to close the Upgrade Wizard.";

                // Turns Next into Finish, so the next click closes the wizard.
                if (buttonNext != null) buttonNext.Text = buttonText_Finish;
            }
            else
            {
                // A report of 42 becomes "42% complete" and sets the bar to 42 on its 0–100 range.
                UpgradeProgressBar(e.PercentDone + "% complete", e.PercentDone);
            }
        }


        public void downloader_DownloadedComplete(object sender, EventArgs e)
        {
            // Hides the progress bar and enables Next, so the user can continue to unzipping.
            TerminateProgressBar();

            if (labelDescription != null)
                labelDescription.Text = "Download complete.";

            if (labelCurrentProcess != null)
                labelCurrentProcess.Text = "The download has completed.  Please click on the Next button to unzip the upgrade program.";

            if (buttonNext != null) buttonNext.Enabled = true;
        }


        /// <summary>
        /// The folder name and file name are joined by plain concatenation, so the folder name
        /// needs a trailing separator to name a file inside it. Without an upgradeManager this
        /// returns false, and the file is always downloaded.
        /// </summary>
        private bool isFileDownloaded(String fileName)
        {
            bool bool_success = false;

            if (upgradeManager != null)
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(defaultDownloadFolderName + fileName);

                if (upgradeManager.IsExistingFile(defaultDownloadFolderName + fileName))
                {
                    bool_success = true;
                }

                fileInfo = null;
            }

            return bool_success;
        }


        /// <summary>
        /// Returns true only when the user answers Yes. A No answer or a missing upgradeManager
        /// keeps the existing file.
        /// </summary>
        private bool shouldRedownloadFile()
        {
            bool bool_success = false;

            String message = "It appears the file is already downloaded.  " + System.Environment.NewLine + "Would you like to download it again?";

            if (upgradeManager != null)
            {
                DialogResult userAnswer = upgradeManager.DisplayMessage(message, MessageBoxButtons.YesNo);

                if (userAnswer == DialogResult.Yes)
                {
                    bool_success = true;
                }
            }

            return bool_success;
        }


        /// <summary>
        /// Both handlers are attached before Download starts, so the first progress report reaches
        /// this page.
        /// </summary>
        private bool downloadFile(string downloadUpgradeWebsitePage)
        {
            bool bool_success = false;

            InternetController.FileDownloader downloader = new InternetController.FileDownloader();

            downloader.DownloadComplete += new EventHandler(downloader_DownloadedComplete);
            downloader.ProgressChanged += new InternetController.DownloadProgressHandler(downloader_ProgressChanged);

            downloader.Download(downloadUpgradeWebsitePage, defaultDownloadFolderName);

            // The result depends only on whether a cancel was flagged, not on what the completion
            // event reported.
            bool_success = !isCancelling;

            return bool_success;
        }


        /// <summary>
        /// Removes the folder and everything in it, then creates it again empty.
        /// </summary>
        private bool initializeDefaultDownloadFolder()
        {
            bool bool_success = false;

            if (upgradeManager != null)
            {
                if (upgradeManager.IsExistingDirectory(defaultDownloadFolderName))
                {
                    try
                    {
                        System.IO.DirectoryInfo dirInfo = upgradeManager.GetFolder(this.defaultDownloadFolderName);
                        // Recursive delete, so files left from an earlier upgrade are also
                        // removed.
                        dirInfo.Delete(true);
                        bool_success = true;
                    }
                    catch (Exception ex)
                    {
                        // If the delete throws, the folder is not recreated below.
                        String message = ex.Message;
                        String stackTrace = ex.StackTrace;
                        bool_success = false;
                    }
                }
                else
                {
                    bool_success = true;
                }

                if (bool_success)
                {
                    // Recreated only when the folder did not exist or was deleted without error.
                    upgradeManager.CreateDirectory(this.defaultDownloadFolderName);
                }
            }

            bool_success = true;

            return bool_success;
        }

        #endregion protected functions
    }

    #endregion UpgradeWizard_Download
}
