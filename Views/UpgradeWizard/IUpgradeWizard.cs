/*
 * Holds the state and behaviour that every step of an upgrade wizard shares. Each step is an
 * instance of this class or a derived one, and all steps draw on one host UpgradeWizardForm whose
 * controls are handed from step to step. Navigation goes through the Open methods: each builds a
 * fresh step and copies controls, user and licence details and managers into it through
 * SetVariables. It then records the step's from and to route, makes it current and runs its
 * Form_Load, which refreshes the upgrade flags, sets controls and titles, and lays out the host.
 * Back follows formType_From through OpenPreviousForm. The remaining helpers wrap UpgradeManager
 * so that a missing manager yields empty defaults, drive the shared progress bar, start external
 * programs, look for downloaded files and compare version numbers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;

using System.Drawing.Drawing2D;
using System.Windows.Forms;

using QuanoLix.easySuite.Controllers.CommonFunctions;
using QuanoLix.easySuite.Controllers.ActivationController;
using QuanoLix.easySuite.Controllers.UpgradeController;
using QuanoLix.easySuite.Controllers.Logger;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
    /// <summary>
    /// Base for every step of the upgrade wizard. One host form holds the controls, and each step
    /// is a separate instance that borrows those controls through SetVariables. Only the instance
    /// in currentUpgradeWizard drives the host at any time.
    /// </summary>
    public class IUpgradeWizard
    {
        /// <summary>
        /// Passed as the module name to each LogError call, so logged errors from Form_Load and
        /// Form_Resize identify this file.
        /// </summary>
        private const string MODULENAME = "IUpgradeWizard.cs";
        /// <summary>
        /// The host form. It is null on instances built with the first two constructors until
        /// SetVariables copies it in. Refresh, SetText, SetDialogResult and Close skip their work
        /// when it is null, but Form_Resize reads it directly, so there a null host ends in the
        /// logged exception.
        /// </summary>
        public UpgradeWizardForm upgradeWizardForm;
        /// <summary>
        /// The step most recently created by an Open method on this instance. SetVariables also
        /// points each new step's own field at itself.
        /// </summary>
        public IUpgradeWizard currentUpgradeWizard;

        /// <summary>
        /// Each instance creates its own logger. Only Form_Load and Form_Resize write to it here.
        /// </summary>
        public ErrorLogger errorLogger = new ErrorLogger();

        /// <summary>
        /// Each constructor creates a manager. SetVariables then replaces a new step's manager with
        /// the opener's, so every step reached through the Open methods works with one shared
        /// manager.
        /// </summary>
        public UpgradeManager upgradeManager;

        /// <summary>
        /// The parameterless Open methods and OpenPreviousForm pass this value as the new step's
        /// from-type. Its default is None, which buttonBack_Click on the opened step treats as the
        /// first step, so Back would close the wizard.
        /// </summary>
        public UpgradeWizardFormType currentFormType;

        // Forms
        public UpgradeWizard_Welcome welcomeForm;
        /// <summary>
        /// Each of these step fields is replaced with a new instance by its Open method, so
        /// revisiting a step builds it again and drops its previous state. welcomeForm is carried
        /// to a new step explicitly only by the activation Open methods.
        /// </summary>
        public UpgradeWizard_BackupUserDataFiles backupUserDataFilesForm;
        public UpgradeWizard_UpgradeSystemFiles upgradeSystemFilesForm;
        public UpgradeWizard_UpgradeUserDataFiles upgradeUserDataFilesForm;
        public UpgradeWizard_UpgradeThreadCharts upgradeThreadChartsForm;
        public UpgradeWizard_RunSetup runSetup;

        public UpgradeWizard_Download downloadForm;
        public UpgradeWizard_UnzipFile unzipFileForm;

        public UpgradeWizard_UpgradeNotAllowed upgradeNotAllowedForm;

        public UpgradeWizard_ActivateServiceAgreement activateServiceAgreementForm;
        public UpgradeWizard_AlternativeActivationOptions alternativeActivationOptionsForm;
        public UpgradeWizard_ConfirmationCode confirmationCodeForm;

        public UpgradeWizard_Problem problemForm;
        public UpgradeWizard_Congrats congratsForm;

        // Controls
        public System.Windows.Forms.PictureBox pictureBoxTop;
        /// <summary>
        /// These fields refer to controls that live on the host form. SetVariables hands the same
        /// references to each new step, so a change made through any step changes what the user
        /// sees.
        /// </summary>
        public System.Windows.Forms.Panel panelLeftSide;
        public System.Windows.Forms.Panel panelDetails;
        public System.Windows.Forms.Label labelTitle;
        public System.Windows.Forms.Panel panelLine1;
        public System.Windows.Forms.Label labelDescription;
        public System.Windows.Forms.Label labelCurrentProcess;
        public System.Windows.Forms.Panel panelLine5;
        public System.Windows.Forms.Button buttonBack;
        public System.Windows.Forms.Button buttonNext;
        public System.Windows.Forms.CheckBox checkBoxOpenProgram;
        /// <summary>
        /// button1 is the one control field that SetVariables does not copy. A step created by an
        /// Open method therefore starts with button1 null.
        /// </summary>
        public System.Windows.Forms.Button button1;
        public System.Windows.Forms.ProgressBar progressBar;
        public System.Windows.Forms.RadioButton radioButtonActivate;
        public System.Windows.Forms.Label labelActivateKey;
        public System.Windows.Forms.TextBox textBoxActivationKey;
        public System.Windows.Forms.Panel panelLine2;
        public System.Windows.Forms.Panel panelLine3;
        public System.Windows.Forms.RadioButton radioButtonPurchase;
        public System.Windows.Forms.Panel panelLine4;
        public System.Windows.Forms.RadioButton radioButtonNoThanks;
        public System.Windows.Forms.Label labelEmailTitle;
        public System.Windows.Forms.LinkLabel labelEmailAddress;
        public System.Windows.Forms.Label labelTelephoneTitle;
        public System.Windows.Forms.Label labelTelephoneDescription;
        public System.Windows.Forms.Label labelProvideInfo;
        public System.Windows.Forms.Label labelActivationKeyTitle;
        public System.Windows.Forms.Label labelActivationKey;
        public System.Windows.Forms.Label labelUserNameTitle;
        public System.Windows.Forms.Label labelUserName;
        public System.Windows.Forms.Label labelUserEmailTitle;
        public System.Windows.Forms.Label labelUserEmail;
        public System.Windows.Forms.Label labelConfirmationCodeDescription;
        public System.Windows.Forms.Label labelConfirmationCode;
        public System.Windows.Forms.TextBox textBoxConfirmationCode;

        public System.ComponentModel.Container components = null;

        /// <summary>
        /// Both flags are filled by SetUpgradeVariables during Form_Load and are not copied by
        /// SetVariables, so each step recomputes them in its own Form_Load. IsNewerVersionAvailable
        /// can also overwrite eligibleForUpgrade.
        /// </summary>
        public bool upgradeNeeded = false;
        public bool eligibleForUpgrade = false;

        /// <summary>
        /// In WinForms button text, an ampersand makes the following letter the keyboard mnemonic.
        /// For example, Alt+B presses Back and Alt+N presses Next.
        /// </summary>
        public string buttonText_Back = "<< &Back";
        public string buttonText_Next = "&Next >>";
        public string buttonText_Finish = "&Finish";
        public string buttonText_Skip = "&Skip";

        /// <summary>
        /// Backslashes are turned into the platform separator before GetFullPath. The trailing
        /// separator is kept, so file names can be appended directly, as ValidateFileExistence
        /// does.
        /// </summary>
        public string defaultDownloadFolderName = System.IO.Path.GetFullPath(@"C:\Temp\EasyOrganizerSuite\".Replace('\\', System.IO.Path.DirectorySeparatorChar));
        /// <summary>
        /// formType_From is where Back leads, and None closes the wizard. formType_To names the
        /// step expected after this one. OpenPreviousForm and OpenForm pass formType_To on when
        /// they reopen the problem or not-allowed step.
        /// </summary>
        public UpgradeWizardFormType formType_From = UpgradeWizardFormType.None;
        public UpgradeWizardFormType formType_To = UpgradeWizardFormType.None;

        /// <summary>
        /// SetDelimiters turns these strings into char arrays. Split with a char array treats each
        /// character as its own separator, so specialDelimiter splits on either 'x' or ';' rather
        /// than on the three-character sequence.
        /// </summary>
        public string dashDelimiter = "-";
        public string periodDelimiter = ".";
        public string specialDelimiter = "x;x";
        public string slashDelimiter = "-";

        /// <summary>
        /// These arrays are not copied by SetVariables, so each step gets them only from its own
        /// constructor.
        /// </summary>
        public char[] charDashDelimiter;
        public char[] charPeriodDelimiter;
        public char[] charSpecialDelimiter;
        public char[] charSlashDelimiter;

        /// <summary>
        /// Stays 1 unless a module ID constructor sets it. Every Open method passes it into the new
        /// step's constructor, and so into that step's own UpgradeManager until SetVariables
        /// replaces the manager.
        /// </summary>
        public int currentModuleID = 1;

        /// <summary>
        /// Set only by IsNewerVersionAvailable, from the manager's flag after its availability
        /// check. It is not copied to new steps.
        /// </summary>
        public bool hasProblem = false;

        /// <summary>
        /// None means no step. As a from-type it makes Back close the wizard, and OpenCongrats uses
        /// it as the to-type of the last step. Types without a case in OpenPreviousForm or
        /// OpenForm, such as NoUpgrades, Download or RunSetup, fall back to the welcome step there.
        /// </summary>
        public enum UpgradeWizardFormType
        {
            None,

            Welcome,
            Download,
            Unzip,

            BackupUserDataFiles,
            UpgradeSystemFiles,
            UpgradeUserDataFiles,

            UpgradeThreadCharts,

            NoUpgrades,

            UpgradeNotAllowed,

            ActivateServiceAgreement,
            AlternativeActivationOptions,
            ConfirmationCode,

            Problem,
            
            Congrats,

            RunSetup
        }

        /// <summary>
        /// These managers are never created in this class. A step receives them only through
        /// SetVariables, and before that they are null.
        /// </summary>
        public ActivationManager activationManager;
        public ActivationKeyManager activationKeyManager;
        public ConfirmationCodeManager confirmationCodeManager;

        /// <summary>
        /// Passed together with currentActivationKey to each of the manager's SetUserLicenseInfo
        /// and SetUserSALicenseInfo calls.
        /// </summary>
        public string currentConfirmationCode = "";

        /// <summary>
        /// As a plain enum field it defaults to its first member, Trial, until a value is copied in
        /// by SetVariables or assigned.
        /// </summary>
        public Mode currentMode;

        /// <summary>
        /// Defaults to None and is not copied by SetVariables.
        /// </summary>
        public ServiceAgreementType currentServiceAgreementType;

        public enum Mode
        {
            Trial,
            Standard,
            Pro,
            Demo,
            ProUpgrade,
            Special
        }

        public enum ServiceAgreementType
        {
            None,
            Gold,
            Silver,
            Bronze
        }

        /// <summary>
        /// These user fields start as empty strings. SetVariables copies all eleven of them to each
        /// new step, and SetCurrentUserInfo copies the same eleven again.
        /// </summary>
        public string currentUserName = "";
        public string currentUserCompany = "";
        public string currentUserComputerName = "";
        public string currentUserAddress = "";
        public string currentUserCity = "";
        public string currentUserState = "";
        public string currentUserZip = "";
        public string currentUserCountry = "";
        public string currentUserPhone = "";
        public string currentUserEmail = "";
        public string currentUserPurchasedFrom = "";
        /// <summary>
        /// errorCode and errorMessage are not copied by SetVariables. Only the four-argument
        /// OpenAlternativeActivationOptions hands them to a new step, and IsNewerVersionAvailable
        /// fills errorMessage when the manager reports a problem.
        /// </summary>
        public int errorCode = 0;

        /// <summary>
        /// Unlike errorMessage, message is copied to each new step by SetVariables. OpenProblem
        /// then overwrites it with its argument.
        /// </summary>
        public string message = "";
        public string errorMessage = "";

        public string currentActivationKey = "";

        public CommonFormatFunctions commonFormatFunctions = new CommonFormatFunctions();
        public bool isCancelling = false;

        /// <summary>
        /// This constructor does not call SetDelimiters, so the char delimiter arrays stay unset on
        /// instances built this way.
        /// </summary>
        public IUpgradeWizard()
        {
            // Only the manager is created here, so currentModuleID stays 1 and the host stays
            // null.
            upgradeManager = new UpgradeManager();
        }

        /// <summary>
        /// Every Open method except OpenWelcome builds its step with this overload, leaving the
        /// host to be set by SetVariables.
        /// </summary>
        public IUpgradeWizard(int moduleid)
        {
            SetDelimiters();

            currentModuleID = moduleid;
            // This manager is used only until the step is opened through an Open method, whose
            // SetVariables call replaces it with the opener's manager.
            upgradeManager = new UpgradeManager(moduleid);
        }

        /// <summary>
        /// OpenWelcome uses this overload, so the welcome step knows its host before SetVariables
        /// runs.
        /// </summary>
        public IUpgradeWizard(int moduleid, easySuite.Views.UpgradeWizard.UpgradeWizardForm upgradewizardform)
        {
            SetDelimiters();

            currentModuleID = moduleid;
            upgradeWizardForm = upgradewizardform;
            upgradeManager = new UpgradeManager(moduleid);
        }

        /// <summary>
        /// The null checks let this base setup run even before a step has been handed the host's
        /// controls. Overriding steps can call it and then adjust individual controls.
        /// </summary>
        public virtual void SetControls()
        {
            if (buttonBack != null)
            {
                buttonBack.Enabled = true;
            }

            if (buttonNext != null)
            {
                buttonNext.Enabled = true;
            }

            if (labelCurrentProcess != null)
            {
                labelCurrentProcess.Visible = true;
            }

            if (buttonNext != null)
            {
                // Focus comes after enabling because a disabled control cannot take focus.
                buttonNext.Focus();
            }

            // Refresh repaints the host immediately, so the enabled buttons show before any
            // long-running work that follows.
            Refresh();
        }

        public virtual void HideControls()
        {
            // Unlike SetControls, this has no null check, so it needs the shared label to have
            // been handed over first.
            labelCurrentProcess.Visible = false;

            Refresh();
        }

		/// <summary>
		/// InitializeVariables runs first so that SetControls and SetTitles in derived steps can
		/// use upgradeNeeded and eligibleForUpgrade. Resize runs last so layout reflects the shown
		/// controls. Any failure is logged and does not propagate to the host.
		/// </summary>
		public virtual void Form_Load(object sender, System.EventArgs e)
		{
            try
            {
                InitializeVariables();
                SetControls();
                SetTitles();
                // Form_Resize only forwards sender and e to panelDetails_Resize, and neither
                // method reads them.
                Form_Resize(sender, e);
            }
            catch (Exception ex)
            {
                // The exception is logged with this file and method name and then swallowed. A
                // failing step stays on screen in whatever partial state it reached.
                errorLogger.LogError(MODULENAME, @"Form_Load()", ex.Message, ex.StackTrace, ex);
            }
		}

		/// <summary>
		/// This lays out the shared controls from the bottom up with a 9-pixel margin. For example,
		/// with panelDetails 400 high and a 23-pixel button, the Next button top is 400 - 9 - 23 -
		/// 27 = 341.
		/// </summary>
		public virtual void Form_Resize(object sender, EventArgs e)
		{
            try
            {
                int controlPadding = 9;

                // This first matches the host's client height, and it is set again at the end from
                // panelDetails.Height. With no host, the exception here skips the rest of the
                // layout and is logged below.
                panelLeftSide.Height = upgradeWizardForm.ClientSize.Height;

                // The process label is positioned first, so that the minimum-height check below
                // sees current positions.
                panelDetails_Resize(sender, e);

                // The panel is never allowed to be shorter than the bottom separator plus two
                // margins, so the buttons cannot overlap it.
                int checkHeight = panelLine5.Top + panelLine5.Height + controlPadding * 2;
                if (panelDetails.Height < checkHeight)
                {
                    panelDetails.Height = checkHeight;
                }

                buttonNext.Top = panelDetails.Height - controlPadding - buttonNext.Height - controlPadding * 3;
                // Next is right-aligned with a 9-pixel margin. For example, with a client width of
                // 500 and a 75-pixel button, Left is 500 - 9 - 75 = 416, and a 75-pixel Back
                // button then sits at 416 - 9 - 75 = 332.
                buttonNext.Left = panelDetails.ClientSize.Width - controlPadding - buttonNext.Width;

                buttonBack.Top = buttonNext.Top;
                buttonBack.Left = buttonNext.Left - controlPadding - buttonBack.Width;

                // The top separator stretches to 9 pixels short of the right edge. For example,
                // with Left 16 in a 500-pixel panel, its width is 500 - 9 - 16 = 475.
                panelLine1.Width = panelDetails.ClientSize.Width - controlPadding - panelLine1.Left;

                // Because panelLine5 moves only here, after the height check, that check used its
                // position from the previous layout pass.
                panelLine5.Top = buttonNext.Top - controlPadding - panelLine5.Height;
                panelLine5.Width = panelDetails.ClientSize.Width - controlPadding - panelLine5.Left;

                // The left strip is matched to the details panel after any height growth above.
                panelLeftSide.Height = panelDetails.Height;
            }
            catch (Exception ex)
            {
                errorLogger.LogError(MODULENAME, @"Form_Resize()", ex.Message, ex.StackTrace, ex);
            }
		}

        public virtual void Form_Closing(object sender, CancelEventArgs e)
        {
            // This closes the host form. e.Cancel is not touched, so nothing here stops the close.
            Close();
        }

        /// <summary>
        /// formType_From of None marks the first step, so Back leaves the wizard entirely.
        /// </summary>
        public virtual void buttonBack_Click(object sender, System.EventArgs e)
        {
            if (formType_From == UpgradeWizardFormType.None)
            {
                Close();
            }
            else
            {
                // For example, a step whose From is BackupUserDataFiles opens a new backup step
                // through OpenPreviousForm.
                OpenPreviousForm();
            }
        }

        /// <summary>
        /// In the base class, Next simply closes the wizard once validation passes. Steps override
        /// this to move on.
        /// </summary>
        public virtual void buttonNext_Click(object sender, System.EventArgs e)
        {
            bool x = ValidateForm();
            if (x)
            {
                Close();
            }
        }

        /// <summary>
        /// Starts MsiExec.exe from the system directory with /x, the fixed product code and /qn,
        /// which asks Windows Installer to remove that product with no user interface. It returns
        /// right after Start, without waiting or reading the exit code.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            string productCode = "{615BFDB4-18F6-4F0D-9057-3FF1235E60A4}";

            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = Environment.SystemDirectory + "\\" + @"MsiExec.exe";
            proc.StartInfo.Arguments = "/x " + productCode + " /qn ";
            proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            proc.Start();

        }

        /// <summary>
        /// Does nothing in the base class. As a virtual method, a derived step can supply the link
        /// behaviour.
        /// </summary>
        public virtual void labelEmailAddress_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// Places the process label 9 pixels under panelLine1 and stretches it to 9 pixels from the
        /// right edge. For example, with panelLine1 at Top 60 and 2 pixels high, the label's Top is
        /// 71. There are no null checks, so when this is called from Form_Resize a missing control
        /// ends in that method's logged exception.
        /// </summary>
        public virtual void panelDetails_Resize(object sender, EventArgs e)
        {
            int controlPadding = 9;

            labelCurrentProcess.Top = panelLine1.Top + panelLine1.Height + controlPadding;
            labelCurrentProcess.Width = panelDetails.ClientSize.Width - controlPadding - labelCurrentProcess.Left;

            Refresh();
        }

        /// <summary>
        /// This runs first in Form_Load. Because the upgrade flags are not copied between steps, an
        /// override that does not call the base leaves them at their defaults.
        /// </summary>
        public virtual void InitializeVariables()
        {
            SetUpgradeVariables();
        }

        /// <summary>
        /// Eligibility is queried only when an upgrade is needed. Otherwise it keeps its prior
        /// value, which is false by default.
        /// </summary>
        public void SetUpgradeVariables()
        {
            if (upgradeManager != null)
            {
                // The manager is queried again on every Form_Load, so each step sees the current
                // answer rather than one handed down from an earlier step.
                upgradeNeeded = upgradeManager.IsUpgradeNeeded();
                if (upgradeNeeded)
                {
                    eligibleForUpgrade = upgradeManager.isEligibleForUpgrade();
                }
            }
        }

        /// <summary>
        /// An empty hook that Form_Load calls after SetControls. Steps override it to fill the
        /// title and description labels.
        /// </summary>
        public virtual void SetTitles()
        {
        }
        
        /// <summary>
        /// This must run before any Split on the char arrays, as in IsNewerVersionAvailable.
        /// </summary>
        public void SetDelimiters()
        {
            charPeriodDelimiter = periodDelimiter.ToCharArray();
            charDashDelimiter = dashDelimiter.ToCharArray();
            charSpecialDelimiter = specialDelimiter.ToCharArray();
            charSlashDelimiter = slashDelimiter.ToCharArray();
        }
        
        /// <summary>
        /// Control.Refresh repaints the host synchronously, which keeps progress visible while work
        /// runs on the same thread.
        /// </summary>
        public void Refresh()
        {
            if (upgradeWizardForm != null)
            {
                upgradeWizardForm.Refresh();
            }
        }

        /// <summary>
        /// The base version always returns true. Steps override it to add their own checks and
        /// messages.
        /// </summary>
        public virtual bool ValidateForm()
        {
            bool formIsValid = true;

            string errorMsg = "";

            if (errorMsg != "")
            {
                if (upgradeManager != null)
                {
                    upgradeManager.DisplayMessage(errorMsg, MessageBoxButtons.OK);
                }
            }

            return formIsValid;
        }
        
        /// <summary>
        /// The welcome step receives this step's own route, because both values are passed straight
        /// back into the two-argument overload.
        /// </summary>
        public void OpenWelcome()
        {
            UpgradeWizardFormType currentfrom = formType_From;
            UpgradeWizardFormType formtype_to = formType_To;
            OpenWelcome(currentfrom, formtype_to);
        }

        /// <summary>
        /// The route is stored on this instance before SetVariables, so the welcome step inherits
        /// it through the copy.
        /// </summary>
        public void OpenWelcome(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (welcomeForm != null)
            {
                welcomeForm = null;
            }

            // The welcome step gets its host through the constructor, unlike the other steps,
            // which receive it only from SetVariables.
            welcomeForm = new UpgradeWizard_Welcome(currentModuleID, upgradeWizardForm);

            formType_From = formtype_from;
            formType_To = formtype_to;

            SetVariables(welcomeForm);

            currentUpgradeWizard = welcomeForm;

            // A new Object and empty EventArgs are enough here, because Form_Load only forwards
            // them to layout methods that do not read them.
            welcomeForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenBackupUserDataFiles()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            // The parameterless overloads chain their to-types as Download, BackupUserDataFiles,
            // UpgradeSystemFiles, UpgradeUserDataFiles, UpgradeThreadCharts and finally Congrats.
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.UpgradeSystemFiles;

            OpenBackupUserDataFiles(currentfrom, formtype_to);
        }

        public void OpenBackupUserDataFiles(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (backupUserDataFilesForm != null)
            {
                backupUserDataFilesForm = null;
            }

            backupUserDataFilesForm = new UpgradeWizard_BackupUserDataFiles(currentModuleID);

            // SetVariables must come before Form_Load. Otherwise SetControls would skip its
            // null-checked controls, and Form_Resize would fail on the missing host and panels.
            SetVariables(backupUserDataFilesForm);

            backupUserDataFilesForm.formType_From = formtype_from;
            backupUserDataFilesForm.formType_To = formtype_to;

            currentUpgradeWizard = backupUserDataFilesForm;

            // The new step is current before its Form_Load runs, and the host already routes its
            // events to it through SetVariables.
            backupUserDataFilesForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenUnzipFile()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            // Unlike the chained steps, this records the unzip step's own type as its to-type.
            // RunSetup, UpgradeNotAllowed and the parameterless activation and confirmation
            // openers do the same.
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.Unzip;

            OpenUnzipFile(currentfrom, formtype_to);
        }

        public void OpenUnzipFile(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (unzipFileForm != null)
            {
                unzipFileForm = null;
            }

            unzipFileForm = new UpgradeWizard_UnzipFile(currentModuleID);

            SetVariables(unzipFileForm);

            unzipFileForm.formType_From = formtype_from;
            unzipFileForm.formType_To = formtype_to;

            currentUpgradeWizard = unzipFileForm;

            unzipFileForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenRunSetup()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.RunSetup;

            OpenRunSetup(currentfrom, formtype_to);
        }

        public void OpenRunSetup(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (runSetup != null)
            {
                runSetup = null;
            }

            runSetup = new UpgradeWizard_RunSetup(currentModuleID);

            SetVariables(runSetup);

            runSetup.formType_From = formtype_from;
            runSetup.formType_To = formtype_to;

            currentUpgradeWizard = runSetup;

            if (runSetup != null)
            {
                runSetup.Form_Load(new System.Object(), new System.EventArgs());
            }
        }

        public void OpenDownload()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.BackupUserDataFiles;

            OpenDownload(currentfrom, formtype_to);
        }

        public void OpenDownload(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (downloadForm != null)
            {
                downloadForm = null;
            }

            // The download step's from-type is the opener's currentFormType, so Back from the
            // download step returns there through OpenPreviousForm only when that type has a case
            // in its switch.
            downloadForm = new UpgradeWizard_Download(currentModuleID);
            SetVariables(downloadForm);

            downloadForm.formType_From = formtype_from;
            downloadForm.formType_To = formtype_to;

            currentUpgradeWizard = downloadForm;

            downloadForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenUpgradeSystemFiles()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.UpgradeUserDataFiles;

            OpenUpgradeSystemFiles(currentfrom, formtype_to);
        }

        public void OpenUpgradeSystemFiles(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (upgradeSystemFilesForm != null)
            {
                upgradeSystemFilesForm = null;
            }

            upgradeSystemFilesForm = new UpgradeWizard_UpgradeSystemFiles(currentModuleID);

            SetVariables(upgradeSystemFilesForm);
            upgradeSystemFilesForm.formType_From = formtype_from;
            upgradeSystemFilesForm.formType_To = formtype_to;

            currentUpgradeWizard = upgradeSystemFilesForm;

            upgradeSystemFilesForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenUpgradeUserDataFiles()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.UpgradeThreadCharts;

            OpenUpgradeUserDataFiles(currentfrom, formtype_to);
        }

        public void OpenUpgradeUserDataFiles(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (upgradeUserDataFilesForm != null)
            {
                upgradeUserDataFilesForm = null;
            }

            upgradeUserDataFilesForm = new UpgradeWizard_UpgradeUserDataFiles(currentModuleID);

            SetVariables(upgradeUserDataFilesForm);
            upgradeUserDataFilesForm.formType_From = formtype_from;
            upgradeUserDataFilesForm.formType_To = formtype_to;

            currentUpgradeWizard = upgradeUserDataFilesForm;

            upgradeUserDataFilesForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenUpgradeThreadCharts()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.Congrats;

            OpenUpgradeThreadCharts(currentfrom, formtype_to);
        }

        public void OpenUpgradeThreadCharts(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (upgradeThreadChartsForm != null)
            {
                upgradeThreadChartsForm = null;
            }

            upgradeThreadChartsForm = new UpgradeWizard_UpgradeThreadCharts(currentModuleID);

            SetVariables(upgradeThreadChartsForm);

            upgradeThreadChartsForm.formType_From = formtype_from;
            upgradeThreadChartsForm.formType_To = formtype_to;

            currentUpgradeWizard = upgradeThreadChartsForm;

            upgradeThreadChartsForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenUpgradeNotAllowed()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.UpgradeNotAllowed;

            OpenUpgradeNotAllowed(currentfrom, formtype_to);
        }

        public void OpenUpgradeNotAllowed(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (upgradeNotAllowedForm != null)
            {
                upgradeNotAllowedForm = null;
            }

            upgradeNotAllowedForm = new UpgradeWizard_UpgradeNotAllowed(currentModuleID);

            SetVariables(upgradeNotAllowedForm);

            upgradeNotAllowedForm.formType_From = formtype_from;
            upgradeNotAllowedForm.formType_To = formtype_to;

            currentUpgradeWizard = upgradeNotAllowedForm;

            upgradeNotAllowedForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenActivateServiceAgreement()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.ActivateServiceAgreement;

            OpenActivateServiceAgreement(currentfrom, formtype_to);
        }

        public void OpenActivateServiceAgreement(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (activateServiceAgreementForm != null)
            {
                activateServiceAgreementForm = null;
            }

            activateServiceAgreementForm = new UpgradeWizard_ActivateServiceAgreement(currentModuleID);

            // This is assigned on this instance before SetVariables for the same reason. The mode,
            // key, code and user details are then copied again explicitly.
            formType_From = formtype_from;
            formType_To = formtype_to;

            SetVariables(activateServiceAgreementForm);
            // These values already arrive through SetVariables. The explicit copies keep them on
            // the new step without relying on that method's list.
            activateServiceAgreementForm.currentMode = currentMode;
            activateServiceAgreementForm.currentActivationKey = currentActivationKey;
            activateServiceAgreementForm.currentConfirmationCode = currentConfirmationCode;
            // welcomeForm is not copied by SetVariables, so the activation step receives it only
            // through this line.
            activateServiceAgreementForm.welcomeForm = welcomeForm;
            SetCurrentUserInfo(activateServiceAgreementForm);

            currentUpgradeWizard = activateServiceAgreementForm;

            activateServiceAgreementForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenAlternativeActivationOptions()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.AlternativeActivationOptions;

            OpenAlternativeActivationOptions(currentfrom, formtype_to);
        }

        /// <summary>
        /// This overload passes no error code or message and does not hand welcomeForm to the new
        /// step.
        /// </summary>
        public void OpenAlternativeActivationOptions(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (alternativeActivationOptionsForm != null)
            {
                alternativeActivationOptionsForm = null;
            }

            alternativeActivationOptionsForm = new UpgradeWizard_AlternativeActivationOptions(currentModuleID);

            SetVariables(alternativeActivationOptionsForm);
            alternativeActivationOptionsForm.formType_From = formtype_from;
            alternativeActivationOptionsForm.formType_To = formtype_to;

            currentUpgradeWizard = alternativeActivationOptionsForm;

            alternativeActivationOptionsForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        /// <summary>
        /// The error code and message go both to the constructor and to the fields, so they are
        /// available before and after Form_Load.
        /// </summary>
        public void OpenAlternativeActivationOptions(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to, int errorcode, string errormessage)
        {
            if (alternativeActivationOptionsForm != null)
            {
                alternativeActivationOptionsForm = null;
            }

            // The error code and message come from the arguments, not from this instance's
            // errorCode and errorMessage fields.
            alternativeActivationOptionsForm = new UpgradeWizard_AlternativeActivationOptions(currentModuleID, errorcode, errormessage);
            SetVariables(alternativeActivationOptionsForm);

            alternativeActivationOptionsForm.formType_From = formtype_from;
            alternativeActivationOptionsForm.formType_To = formtype_to;

            alternativeActivationOptionsForm.currentMode = currentMode;
            alternativeActivationOptionsForm.errorCode = errorcode;
            alternativeActivationOptionsForm.errorMessage = errormessage;
            alternativeActivationOptionsForm.currentActivationKey = currentActivationKey;
            alternativeActivationOptionsForm.currentConfirmationCode = currentConfirmationCode;
            SetCurrentUserInfo(alternativeActivationOptionsForm);
            alternativeActivationOptionsForm.welcomeForm = welcomeForm;

            currentUpgradeWizard = alternativeActivationOptionsForm;

            alternativeActivationOptionsForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenConfirmationCode()
        {
            UpgradeWizardFormType currentfrom = currentFormType;
            UpgradeWizardFormType formtype_to = UpgradeWizardFormType.ConfirmationCode;

            OpenConfirmationCode(currentfrom, formtype_to);
        }

        public void OpenConfirmationCode(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (confirmationCodeForm != null)
            {
                confirmationCodeForm = null;
            }

            // The confirmation step gets the key, code, mode and user details only through
            // SetVariables.
            confirmationCodeForm = new UpgradeWizard_ConfirmationCode(currentModuleID);

            SetVariables(confirmationCodeForm);

            confirmationCodeForm.formType_From = formtype_from;
            confirmationCodeForm.formType_To = formtype_to;
            currentUpgradeWizard = confirmationCodeForm;

            confirmationCodeForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        public void OpenProblem(string message, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (problemForm != null)
            {
                problemForm = null;
            }
            
            problemForm = new UpgradeWizard_Problem(currentModuleID);

            SetVariables(problemForm);

            // Here message is the parameter, which hides the field of the same name and replaces
            // the message SetVariables copied.
            problemForm.message = message;
            problemForm.formType_From = formtype_from;
            problemForm.formType_To = formtype_to;

            currentUpgradeWizard = problemForm;

            problemForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        /// <summary>
        /// This overload also carries this step's message across and marks Congrats as the last
        /// step by routing on to None.
        /// </summary>
        public void OpenCongrats(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from)
        {
            if (congratsForm != null)
            {
                congratsForm = null;
            }

            congratsForm = new UpgradeWizard_Congrats(currentModuleID);

            SetVariables(congratsForm);

            congratsForm.message = message;
            congratsForm.formType_From = formtype_from;
            congratsForm.formType_To = UpgradeWizardFormType.None;

            currentUpgradeWizard = congratsForm;
            congratsForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        /// <summary>
        /// The route is set on this instance before SetVariables, so the new step inherits it and
        /// the message is copied along with the other shared state.
        /// </summary>
        public void OpenCongrats(easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_from, easySuite.Views.UpgradeWizard.IUpgradeWizard.UpgradeWizardFormType formtype_to)
        {
            if (congratsForm != null)
            {
                congratsForm = null;
            }

            congratsForm = new UpgradeWizard_Congrats(currentModuleID);

            formType_From = formtype_from;
            formType_To = formtype_to;

            SetVariables(congratsForm);

            currentUpgradeWizard = congratsForm;

            congratsForm.Form_Load(new System.Object(), new System.EventArgs());
        }

        /// <summary>
        /// This resolves the step named in formType_From. Any type without its own case falls back
        /// to the welcome step.
        /// </summary>
        public void OpenPreviousForm()
        {
            // For example, when this step's From is UpgradeSystemFiles, a new system-files step
            // opens with this step's currentFormType as its From and UpgradeUserDataFiles as its
            // To.
            switch (formType_From)
            {
                case UpgradeWizardFormType.Welcome:
                {
                    OpenWelcome();
                    break;
                }
                case UpgradeWizardFormType.BackupUserDataFiles:
                {
                    OpenBackupUserDataFiles();
                    break;
                }
                case UpgradeWizardFormType.UpgradeUserDataFiles:
                {
                    OpenUpgradeUserDataFiles();
                    break;
                }
                case UpgradeWizardFormType.UpgradeSystemFiles:
                {
                    OpenUpgradeSystemFiles();
                    break;
                }
                case UpgradeWizardFormType.UpgradeNotAllowed:
                {
                    // The not-allowed step is reopened with this step's To as its own To, not the
                    // default it would get from the parameterless overload.
                    OpenUpgradeNotAllowed(currentFormType, formType_To);
                    break;
                }
                case UpgradeWizardFormType.Problem:
                {
                    // The problem step is reopened with an empty message, which replaces the
                    // message SetVariables copies.
                    OpenProblem("", currentFormType, formType_To);
                    break;
                }
                case UpgradeWizardFormType.Congrats:
                {
                    OpenCongrats(currentFormType);
                    break;
                }
                // None also lands here when this method is called directly, as do Download, Unzip,
                // RunSetup, NoUpgrades and the activation types.
                default:
                {
                    OpenWelcome();
                    break;
                }
            }
        }

        /// <summary>
        /// This mirrors OpenPreviousForm, but opens the requested type instead of the one recorded
        /// as previous.
        /// </summary>
        public void OpenForm(UpgradeWizardFormType formToOpen)
        {
            switch (formToOpen)
            {
                case UpgradeWizardFormType.Welcome:
                {
                    OpenWelcome();
                    break;
                }
                case UpgradeWizardFormType.BackupUserDataFiles:
                {
                    OpenBackupUserDataFiles();
                    break;
                }
                case UpgradeWizardFormType.UpgradeUserDataFiles:
                {
                    OpenUpgradeUserDataFiles();
                    break;
                }
                case UpgradeWizardFormType.UpgradeSystemFiles:
                {
                    OpenUpgradeSystemFiles();
                    break;
                }
                case UpgradeWizardFormType.UpgradeNotAllowed:
                {
                    OpenUpgradeNotAllowed(currentFormType, formType_To);
                    break;
                }
                case UpgradeWizardFormType.Problem:
                {
                    OpenProblem("", currentFormType, formType_To);
                    break;
                }
                case UpgradeWizardFormType.Congrats:
                {
                    OpenCongrats(currentFormType);
                    break;
                }
                // Requesting Download, Unzip, RunSetup or an activation step through this method
                // opens the welcome step.
                default:
                {
                    OpenWelcome();
                    break;
                }
            }
        }

        /// <summary>
        /// Hands the shared host controls, user and licence details, and managers to the next step.
        /// It also repoints the host form's upgradeWizard, so host events from here on reach the
        /// new step. The next step receives this instance's formType_From and formType_To. Callers
        /// that want different values must assign them after this call, as most Open methods do, or
        /// set them on this instance before it, as OpenWelcome and OpenActivateServiceAgreement do.
        /// </summary>
        public void SetVariables(IUpgradeWizard currentWizard)
        {
            if (currentWizard != null)
            {
                // These are later overwritten by the step-specific values in the Open methods that
                // assign after SetVariables.
                currentWizard.formType_From = formType_From;
                currentWizard.formType_To = formType_To;

                currentWizard.pictureBoxTop = pictureBoxTop;
                currentWizard.panelLeftSide = panelLeftSide;
                currentWizard.panelDetails = panelDetails;
                currentWizard.buttonBack = buttonBack;
                currentWizard.buttonNext = buttonNext;
                currentWizard.labelCurrentProcess = labelCurrentProcess;
                currentWizard.labelDescription = labelDescription;
                currentWizard.labelTitle = labelTitle;
                currentWizard.panelLine1 = panelLine1;
                currentWizard.panelLine5 = panelLine5;
                currentWizard.progressBar = progressBar;
                currentWizard.checkBoxOpenProgram = checkBoxOpenProgram;
                currentWizard.labelEmailTitle = labelEmailTitle;
                currentWizard.labelEmailAddress = labelEmailAddress;
                currentWizard.labelTelephoneTitle = labelTelephoneTitle;
                currentWizard.labelTelephoneDescription = labelTelephoneDescription;
                currentWizard.panelLine2 = panelLine2;
                currentWizard.panelLine3 = panelLine3;
                currentWizard.labelProvideInfo = labelProvideInfo;
                currentWizard.labelActivationKeyTitle = labelActivationKeyTitle;
                currentWizard.labelActivationKey = labelActivationKey;
                currentWizard.labelUserNameTitle = labelUserNameTitle;
                currentWizard.labelUserName = labelUserName;
                currentWizard.labelUserEmailTitle = labelUserEmailTitle;
                currentWizard.labelUserEmail = labelUserEmail;
                currentWizard.panelLine4 = panelLine4;
                currentWizard.labelConfirmationCodeDescription = labelConfirmationCodeDescription;
                currentWizard.labelConfirmationCode = labelConfirmationCode;
                currentWizard.textBoxConfirmationCode = textBoxConfirmationCode;
                currentWizard.radioButtonActivate = radioButtonActivate;
                currentWizard.panelLine3 = panelLine3;
                currentWizard.radioButtonPurchase = radioButtonPurchase;
                currentWizard.panelLine4 = panelLine4;
                currentWizard.radioButtonNoThanks = radioButtonNoThanks;
                currentWizard.labelActivateKey = labelActivateKey;
                currentWizard.textBoxActivationKey = textBoxActivationKey;

                // Only the message, key, code, mode and user details travel with the step.
                // errorCode, errorMessage, hasProblem, the upgrade flags,
                // currentServiceAgreementType and welcomeForm do not.
                currentWizard.message = message;
                currentWizard.currentActivationKey = currentActivationKey;
                currentWizard.currentConfirmationCode = currentConfirmationCode;
                currentWizard.currentMode = currentMode;
                currentWizard.currentUserAddress = currentUserAddress;
                currentWizard.currentUserCity = currentUserCity;
                currentWizard.currentUserCompany = currentUserCompany;
                currentWizard.currentUserComputerName = currentUserComputerName;
                currentWizard.currentUserCountry = currentUserCountry;
                currentWizard.currentUserEmail = currentUserEmail;
                currentWizard.currentUserName = currentUserName;
                currentWizard.currentUserPhone = currentUserPhone;
                currentWizard.currentUserPurchasedFrom = currentUserPurchasedFrom;
                currentWizard.currentUserState = currentUserState;
                currentWizard.currentUserZip = currentUserZip;
                // The host must be set before the next line, so that a step opened without a host
                // leaves the host's current step unchanged.
                currentWizard.upgradeWizardForm = upgradeWizardForm;
                if (upgradeWizardForm != null)
                {
                    upgradeWizardForm.upgradeWizard = currentWizard;
                }
                // These managers are shared by reference, so changes one step makes to them are
                // seen by the next.
                currentWizard.activationManager = activationManager;
                currentWizard.activationKeyManager = activationKeyManager;
                currentWizard.confirmationCodeManager = confirmationCodeManager;
                // Replacing the manager the new step built in its constructor means state the
                // opener's manager gathered, such as latestVersion or hasProblem, carries over.
                currentWizard.upgradeManager = upgradeManager;

                // Each step refers to itself as current, so a later Open call made from that step
                // chains from it.
                currentWizard.currentUpgradeWizard = currentWizard;
            }
        }

        /// <summary>
        /// Copies the same eleven user fields that SetVariables copies. There is no null check, so
        /// the argument must be an existing step.
        /// </summary>
        public void SetCurrentUserInfo(IUpgradeWizard currentActivationWizardForm)
        {
            currentActivationWizardForm.currentUserName = currentUserName;
            currentActivationWizardForm.currentUserCompany = currentUserCompany;
            currentActivationWizardForm.currentUserComputerName = currentUserComputerName;
            currentActivationWizardForm.currentUserAddress = currentUserAddress;
            currentActivationWizardForm.currentUserCity = currentUserCity;
            currentActivationWizardForm.currentUserState = currentUserState;
            currentActivationWizardForm.currentUserZip = currentUserZip;
            currentActivationWizardForm.currentUserCountry = currentUserCountry;
            currentActivationWizardForm.currentUserPhone = currentUserPhone;
            currentActivationWizardForm.currentUserEmail = currentUserEmail;
            currentActivationWizardForm.currentUserPurchasedFrom = currentUserPurchasedFrom;
        }

        /// <summary>
        /// Value is reset to minimum so it starts inside the new range. The label is shrunk to one
        /// line while the bar is shown.
        /// </summary>
        public void InitializeProgressBar(string text, int minimum, int maximum, int step)
        {
            if (progressBar != null) 
            {
                // When the new Minimum is above the current Maximum, ProgressBar raises Maximum to
                // match, and Maximum is then set to the requested value. For example, (0, 100, 10)
                // leaves Value at 0, and each PerformStep adds 10.
                progressBar.Minimum = minimum;
                progressBar.Maximum = maximum;
                progressBar.Step = step;
                progressBar.Value = minimum;
                progressBar.Visible = true;
            }
			if (labelCurrentProcess != null)
			{
				// The label is given a fixed 376-pixel width, which replaces the width
				// panelDetails_Resize computed until the next resize.
				labelCurrentProcess.Size = new System.Drawing.Size(376, 16);
                labelCurrentProcess.Text = text;
			}

            Refresh();
        }

        /// <summary>
        /// percentDone must lie between the Minimum and Maximum set in InitializeProgressBar.
        /// ProgressBar throws ArgumentOutOfRangeException otherwise.
        /// </summary>
        public void UpgradeProgressBar(string text, int percentDone)
        {
			if (labelCurrentProcess != null)
			{
				// The text is set before Value, so the label still updates if the value is out of
				// range. The exception then propagates, and Refresh is skipped.
				labelCurrentProcess.Text = text;
			}
            if (progressBar != null)
            {
                progressBar.Value = percentDone;
            }

            Refresh();
        }

        /// <summary>
        /// Minimum is set to zero before Maximum, so the range never inverts. The label is then
        /// grown back to full height to use the space the bar frees.
        /// </summary>
        public void TerminateProgressBar()
        {
            if (progressBar != null)
            {
                progressBar.Minimum = 0;
                progressBar.Maximum = 0;
                progressBar.Step = 0;
                progressBar.Value = 0;
                progressBar.Visible = false;
            }
			if (labelCurrentProcess != null)
			{
                // Width 376 is kept, and the height returns to 104 pixels.
                labelCurrentProcess.Size = new System.Drawing.Size(376, 104);
			}

            Refresh();
        }

        /// <summary>
        /// filePath is joined directly to fileName, so it must end with a separator.
        /// </summary>
        public bool ValidateFileExistence(string filePath, string fileName)
        {
            bool fileIsValid = false;

            if (upgradeManager != null)
            {
                if (upgradeManager.IsExistingFile(filePath + fileName))
                {
                    fileIsValid = true;
                }
            }

            return fileIsValid;
        }

        /// <summary>
        /// The default download folder is checked first, then its "upgrade" subfolder. The file is
        /// valid if it exists in either place.
        /// </summary>
        public bool ValidateFileExistence(string fileName)
        {
            bool fileIsValid = false;

            if (upgradeManager != null)
            {
                if (!upgradeManager.IsExistingFile(defaultDownloadFolderName + fileName))
                {
                    // For example, for a.zip this looks for the default folder plus a.zip, then
                    // the default folder plus upgrade\a.zip.
                    if (upgradeManager.IsExistingFile(defaultDownloadFolderName + @"upgrade\" + fileName))
                    {
                        fileIsValid = true;
                    }
                }
                else
                {
                    fileIsValid = true;
                }
            }

            return fileIsValid;
        }
        
        /// <summary>
        /// This returns true whenever Start does not throw, regardless of the program's exit code.
        /// With waitForExit it blocks the calling thread until the program ends. filePath must end
        /// with a separator.
        /// </summary>
        public bool RunFile(string filePath, string fileName, string arguments, bool hidden, bool waitForExit)
        {
            bool resultIsValid = false;

            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = filePath + fileName;
            proc.StartInfo.Arguments = arguments;
            if (hidden)
            {
                // Without hidden, the process gets the default window style.
                proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            }
            // Exceptions from Start, such as a missing file, propagate to the caller, so the
            // method never returns false.
            proc.Start();
            if (waitForExit)
            {
                proc.WaitForExit();
            }

            resultIsValid = true;

            return resultIsValid;
        }

        /// <summary>
        /// These wrappers return an empty string, 0 or null when no upgrade manager is set, instead
        /// of throwing.
        /// </summary>
        public string GetProductCode(int productCodeType)
        {
            string productCode = "";

            if (upgradeManager != null)
            {
                productCode = upgradeManager.GetProductCode(productCodeType);
            }

            return productCode;
        }
        
        public string GetUserVersion()
        {
            string userVersion = "";

            if (upgradeManager != null)
            {
                userVersion = upgradeManager.GetUserVersion();
            }

            return userVersion;
        }

        public string GetUserBuild()
        {
            string userBuild = "";

            if (upgradeManager != null)
            {
                userBuild = upgradeManager.GetUserBuild();
            }

            return userBuild;
        }

        public bool IsNewerVersionAvailable()
        {
            bool isNewerAvailable = false;
            int a_major = 0;

            // The version is read before the manager check. With no manager this method returns
            // false, and hasProblem is left as it was.
            string userVersion = GetUserVersion();

            if (upgradeManager != null)
            {
                bool upgradeAvailable = upgradeManager.isUpgradeAvailable();
                // This is read after isUpgradeAvailable() on purpose, because that call is what
                // sets the manager's problem flag and latestVersion.
                hasProblem = upgradeManager.hasProblem;
                if (!hasProblem)
                {
                    // Only the first element of each version string is compared. With user "3.2"
                    // and latest "4.0", 3 < 4, so a newer version is reported. With "3.9" and
                    // "3.10" the majors are equal, so no newer version is reported.
                    string[] a = userVersion.Split(charPeriodDelimiter);
                    string[] b = upgradeManager.latestVersion.Split(charPeriodDelimiter);

                    // Non-numeric majors leave isNewerAvailable false rather than letting
                    // Convert.ToInt32 throw.
                    if (upgradeManager.IsNumber(a[a_major]) && upgradeManager.IsNumber(b[a_major]))
                    {
                        if (Convert.ToInt32(a[a_major]) < Convert.ToInt32(b[a_major]))
                        {
                            isNewerAvailable = true;
                        }
                    }

                    // Eligibility is refreshed here only when the check had no problem. On a
                    // problem it keeps its earlier value and errorMessage is filled instead.
                    eligibleForUpgrade = upgradeManager.isUpgradeAllowed;
                }
                else
                {
                    errorMessage = upgradeManager.errorMessage;
                }
            }

            return isNewerAvailable;
        }

        public string GetProgramName()
        {
            string programName = "";

            if (upgradeManager != null)
            {
                programName = upgradeManager.GetProgramName();
            }

            return programName;
        }

        public string GetWebsite_DownloadUpgrade()
        {
            string website_downloadUpgrade = "";
            
            if (upgradeManager != null)
            {
                website_downloadUpgrade = upgradeManager.GetWebsite_DownloadUpgrade();
            }
            
            return website_downloadUpgrade;
        }

        public string GetFileName(string valueName)
        {
            string retVal = "";

            if (upgradeManager != null)
            {
                retVal = upgradeManager.GetFileName(valueName);
            }

            return retVal;
        }

        public int GetPackage(string key)
        {
            int retVal = 0;

            if (upgradeManager != null)
            {
                retVal = upgradeManager.GetPackage(key);
            }
            
            return retVal;
        }

        /// <summary>
        /// Without an argument, this passes false for setting the activation key.
        /// </summary>
        public virtual void SetUserLicenseInfo()
        {
            if (upgradeManager != null)
            {
                upgradeManager.SetUserLicenseInfo(false, currentActivationKey, currentConfirmationCode);
            }
        }

        public virtual void SetUserLicenseInfo(bool setActivationKey)
        {
            if (upgradeManager != null)
            {
                upgradeManager.SetUserLicenseInfo(setActivationKey, currentActivationKey, currentConfirmationCode);
            }
        }

        /// <summary>
        /// The service-agreement counterpart of SetUserLicenseInfo. Without an argument it passes
        /// false for setting the activation key.
        /// </summary>
        public virtual void SetUserSALicenseInfo()
        {
            if (upgradeManager != null)
            {
                upgradeManager.SetUserSALicenseInfo(false, currentActivationKey, currentConfirmationCode);
            }
        }

        public virtual void SetUserSALicenseInfo(bool setActivationKey)
        {
            if (upgradeManager != null)
            {
                upgradeManager.SetUserSALicenseInfo(setActivationKey, currentActivationKey, currentConfirmationCode);
            }
        }

        public virtual void ClearUserLicenseInfo()
        {
            if (upgradeManager != null)
            {
                upgradeManager.ClearUserLicenseInfo();
            }
        }

        /// <summary>
        /// Returns null when no manager is set, so callers must check the row before using it.
        /// </summary>
        public DataRow GetUserDataRow()
        {
            DataRow drLicense = null;
            if (upgradeManager != null)
            {
                drLicense = upgradeManager.GetUserDataRow();
            }

            return drLicense;
        }

        /// <summary>
        /// Forwards the text to the host. Without a host, nothing happens.
        /// </summary>
        public void SetText(string text)
        {
            if (upgradeWizardForm != null)
            {
                upgradeWizardForm.SetText(text);
            }
        }

        /// <summary>
        /// Forwards the result to the host and does nothing without one. It does not close the
        /// host, which Close does separately.
        /// </summary>
        public void SetDialogResult(DialogResult dialogResult)
        {
            if (upgradeWizardForm != null)
            {
                upgradeWizardForm.SetDialogResult(dialogResult);
            }
        }

        /// <summary>
        /// This closes the shared host form, which ends the wizard for every step, not just the
        /// current one.
        /// </summary>
        public void Close()
        {
            if (upgradeWizardForm != null)
            {
                upgradeWizardForm.Close();
            }
        }
    }
}
