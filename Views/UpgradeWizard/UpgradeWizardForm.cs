using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using QuanoLix.easySuite.Controllers.Logger;
using QuanoLix.easySuite.Controllers.UpgradeController;
using QuanoLix.easySuite.Controllers.ActivationController;
using QuanoLix.easySuite.Controllers.CommonFunctions;
using QuanoLix.easySuite.Controllers.EmailController;
using static QuanoLix.easySuite.Controllers.InternetController;
using QuanoLix.easySuite.Views.UnhandledExceptionView;
using System.Runtime.InteropServices;
using System.Threading;

namespace QuanoLix.easySuite.Views.UpgradeWizard
{
	public class UpgradeWizardForm : System.Windows.Forms.Form
	{
        // Import to show a window that is hiding and activate it.
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        // Import to bring another instance to be "ontop"
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        //The Following Constants are a list of Flags that allow users to control the state off the window
        public const int SW_SHOWNORMAL = 1;             //Brings the Window to Front and Shows it as per its initial form design eg if Maximised then Maximised
        public const int SW_SHOWMAXIMIZED = 3;

        private const string MODULENAME = "UpgradeWizardForm.cs";
        public QuanoLix.easySuite.Controllers.Logger.ErrorLogger errorLogger = new QuanoLix.easySuite.Controllers.Logger.ErrorLogger();
        
        public QuanoLix.easySuite.Controllers.UpgradeController.UpgradeManager upgradeManager = null;

        public bool upgradeNeeded = false;
        public bool eligibleForUpgrade = false;

        public string message = "";

        public String defaultDownloadFolderName = @"C:\Temp\EasyOrganizerSuite\";

        public IUpgradeWizard upgradeWizard = null;
        public IUpgradeWizard.UpgradeWizardFormType currentFormType;
        public IUpgradeWizard.UpgradeWizardFormType formType_From = IUpgradeWizard.UpgradeWizardFormType.None;
        public IUpgradeWizard.UpgradeWizardFormType formType_To = IUpgradeWizard.UpgradeWizardFormType.None;

        public IUpgradeWizard.Mode currentMode;
        public int currentModuleID = 1;

        public string currentActivationKey = "";
        public string currentConfirmationCode = "";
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

        // Activation stuff
        public QuanoLix.easySuite.Controllers.ActivationController.ActivationManager activationManager = null;
        public QuanoLix.easySuite.Controllers.ActivationController.ActivationKeyManager activationKeyManager = null;
        public QuanoLix.easySuite.Controllers.ActivationController.ConfirmationCodeManager confirmationCodeManager = null;

        public System.ComponentModel.Container components = null;

        // Control: PictureBox
        private System.Windows.Forms.PictureBox pictureBoxTop;
        // Control: Panel
        public System.Windows.Forms.Panel panelLeftSide;
        // Control: Panel
        public System.Windows.Forms.Panel panelDetails;
        // Control: Label
        public System.Windows.Forms.Label labelTitle;
        // Control: Panel
        public System.Windows.Forms.Panel panelLine1;
        // Control: Panel
        public System.Windows.Forms.Panel panelLine2;
        // Control: Label
        public System.Windows.Forms.Label labelDescription;
        // Control: Label
        public System.Windows.Forms.Label labelCurrentProcess;
        // Control: Panel
        public System.Windows.Forms.Panel panelLine5;

        // Control: Button
        public System.Windows.Forms.Button buttonBack;
        // Control: Button
        public System.Windows.Forms.Button buttonNext;
        // Control: CheckBox
        public System.Windows.Forms.CheckBox checkBoxOpenProgram;
        // Control: Button
        public System.Windows.Forms.Button button1;
        // Control: ProgressBar
        public System.Windows.Forms.ProgressBar progressBar;

        // Control: RadioButton
        public System.Windows.Forms.RadioButton radioButtonActivate;
        // Control: Label
        public System.Windows.Forms.Label labelActivateKey;
        // Control: TextBox
        public System.Windows.Forms.TextBox textBoxActivationKey;
        // Control: Panel
        public System.Windows.Forms.Panel panelLine3;
        // Control: RadioButton
        public System.Windows.Forms.RadioButton radioButtonPurchase;
        // Control: Panel
        public System.Windows.Forms.Panel panelLine4;
        // Control: RadioButton
        public System.Windows.Forms.RadioButton radioButtonNoThanks;

        // Control: Label
        public System.Windows.Forms.Label labelEmailTitle;
        // Control: LinkLabel
        public System.Windows.Forms.LinkLabel labelEmailAddress;
        // Control: Label
        public System.Windows.Forms.Label labelTelephoneTitle;
        // Control: Label
        public System.Windows.Forms.Label labelTelephoneDescription;
        // Control: Label
        public System.Windows.Forms.Label labelProvideInfo;
        // Control: Label
        public System.Windows.Forms.Label labelActivationKeyTitle;
        // Control: Label
        public System.Windows.Forms.Label labelActivationKey;
        // Control: Label
        public System.Windows.Forms.Label labelUserNameTitle;
        // Control: Label
        public System.Windows.Forms.Label labelUserName;
        // Control: Label
        public System.Windows.Forms.Label labelUserEmailTitle;
        // Control: Label
        public System.Windows.Forms.Label labelUserEmail;

        // Control: Label
        public System.Windows.Forms.Label labelConfirmationCodeDescription;
        // Control: Label
        public System.Windows.Forms.Label labelConfirmationCode;
        // Control: TextBox
        public System.Windows.Forms.TextBox textBoxConfirmationCode;
        /////////////////////////////////////////////////////////////////////////////
        // Constructor & Destructor
        /////////////////////////////////////////////////////////////////////////////
        public UpgradeWizardForm()
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            InitializeManagers();
		}

        public UpgradeWizardForm(int moduleid)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            currentModuleID = moduleid;

            InitializeManagers();
        }

        public UpgradeWizardForm(int moduleid, System.Drawing.Point location)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            currentModuleID = moduleid;
            
            StartPosition = FormStartPosition.Manual;
            Location = location;

            InitializeManagers();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support.  Do not edit the contents of
		/// this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeWizardForm));
			this.pictureBoxTop = new System.Windows.Forms.PictureBox();
			this.panelLeftSide = new System.Windows.Forms.Panel();
			this.panelDetails = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.checkBoxOpenProgram = new System.Windows.Forms.CheckBox();
			this.panelLine5 = new System.Windows.Forms.Panel();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelDescription = new System.Windows.Forms.Label();
			this.panelLine1 = new System.Windows.Forms.Panel();
			this.labelCurrentProcess = new System.Windows.Forms.Label();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.radioButtonActivate = new System.Windows.Forms.RadioButton();
			this.labelActivateKey = new System.Windows.Forms.Label();
			this.textBoxActivationKey = new System.Windows.Forms.TextBox();
			this.panelLine2 = new System.Windows.Forms.Panel();
			this.panelLine3 = new System.Windows.Forms.Panel();
			this.radioButtonPurchase = new System.Windows.Forms.RadioButton();
			this.panelLine4 = new System.Windows.Forms.Panel();
			this.radioButtonNoThanks = new System.Windows.Forms.RadioButton();
			this.labelEmailTitle = new System.Windows.Forms.Label();
			this.labelEmailAddress = new System.Windows.Forms.LinkLabel();
			this.labelTelephoneTitle = new System.Windows.Forms.Label();
			this.labelTelephoneDescription = new System.Windows.Forms.Label();
			this.labelConfirmationCodeDescription = new System.Windows.Forms.Label();
			this.labelConfirmationCode = new System.Windows.Forms.Label();
			this.textBoxConfirmationCode = new System.Windows.Forms.TextBox();
			this.labelProvideInfo = new System.Windows.Forms.Label();
			this.labelActivationKeyTitle = new System.Windows.Forms.Label();
			this.labelActivationKey = new System.Windows.Forms.Label();
			this.labelUserNameTitle = new System.Windows.Forms.Label();
			this.labelUserName = new System.Windows.Forms.Label();
			this.labelUserEmailTitle = new System.Windows.Forms.Label();
			this.labelUserEmail = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTop)).BeginInit();
			this.panelDetails.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBoxTop
			// 
			this.pictureBoxTop.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBoxTop.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTop.Image")));
			this.pictureBoxTop.Location = new System.Drawing.Point(0, 2);
			this.pictureBoxTop.Name = "pictureBoxTop";
			this.pictureBoxTop.Size = new System.Drawing.Size(90, 60);
			this.pictureBoxTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxTop.TabIndex = 18;
			this.pictureBoxTop.TabStop = false;
			// 
			// panelLeftSide
			// 
			this.panelLeftSide.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(121)), ((System.Byte)(96)), ((System.Byte)(118)));
			this.panelLeftSide.Location = new System.Drawing.Point(0, 60);
			this.panelLeftSide.Name = "panelLeftSide";
			this.panelLeftSide.Size = new System.Drawing.Size(90, 180);
			this.panelLeftSide.TabIndex = 1;
			// 
			// panelDetails
			// 
			this.panelDetails.BackColor = System.Drawing.SystemColors.Control;
			this.panelDetails.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelDetails.Controls.Add(this.button1);
			this.panelDetails.Controls.Add(this.checkBoxOpenProgram);
			this.panelDetails.Controls.Add(this.panelLine5);
			this.panelDetails.Controls.Add(this.progressBar);
			this.panelDetails.Controls.Add(this.labelTitle);
			this.panelDetails.Controls.Add(this.labelDescription);
			this.panelDetails.Controls.Add(this.panelLine1);
			this.panelDetails.Controls.Add(this.labelCurrentProcess);
			this.panelDetails.Controls.Add(this.buttonBack);
			this.panelDetails.Controls.Add(this.buttonNext);
			this.panelDetails.Controls.Add(this.radioButtonActivate);
			this.panelDetails.Controls.Add(this.labelActivateKey);
			this.panelDetails.Controls.Add(this.textBoxActivationKey);
			this.panelDetails.Controls.Add(this.panelLine2);
			this.panelDetails.Controls.Add(this.radioButtonPurchase);
			this.panelDetails.Controls.Add(this.radioButtonNoThanks);
			this.panelDetails.Controls.Add(this.labelEmailTitle);
			this.panelDetails.Controls.Add(this.labelEmailAddress);
			this.panelDetails.Controls.Add(this.labelTelephoneTitle);
			this.panelDetails.Controls.Add(this.labelTelephoneDescription);
			this.panelDetails.Controls.Add(this.panelLine3);
			this.panelDetails.Controls.Add(this.labelConfirmationCodeDescription);
			this.panelDetails.Controls.Add(this.labelConfirmationCode);
			this.panelDetails.Controls.Add(this.textBoxConfirmationCode);
			this.panelDetails.Controls.Add(this.panelLine4);
			this.panelDetails.Controls.Add(this.labelProvideInfo);
			this.panelDetails.Controls.Add(this.labelActivationKeyTitle);
			this.panelDetails.Controls.Add(this.labelActivationKey);
			this.panelDetails.Controls.Add(this.labelUserNameTitle);
			this.panelDetails.Controls.Add(this.labelUserName);
			this.panelDetails.Controls.Add(this.labelUserEmailTitle);
			this.panelDetails.Controls.Add(this.labelUserEmail);
			this.panelDetails.Location = new System.Drawing.Point(90, 0);
			this.panelDetails.Name = "panelDetails";
			this.panelDetails.Size = new System.Drawing.Size(398, 240);
			this.panelDetails.TabIndex = 2;
			this.panelDetails.Resize += new System.EventHandler(this.panelDetails_Resize);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(11, 208);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 48;
			this.button1.Text = "Uninstall";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// checkBoxOpenProgram
			// 
			this.checkBoxOpenProgram.Location = new System.Drawing.Point(40, 136);
			this.checkBoxOpenProgram.Name = "checkBoxOpenProgram";
			this.checkBoxOpenProgram.Size = new System.Drawing.Size(224, 24);
			this.checkBoxOpenProgram.TabIndex = 47;
			this.checkBoxOpenProgram.Text = "Open easythreads";
			this.checkBoxOpenProgram.Visible = false;
			// 
			// panelLine5
			// 
			this.panelLine5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelLine5.Enabled = false;
			this.panelLine5.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine5.Location = new System.Drawing.Point(8, 192);
			this.panelLine5.Name = "panelLine5";
			this.panelLine5.Size = new System.Drawing.Size(376, 4);
			this.panelLine5.TabIndex = 40;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(8, 137);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(376, 23);
			this.progressBar.TabIndex = 46;
			this.progressBar.Visible = false;
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(8, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(376, 24);
			this.labelTitle.TabIndex = 3;
			this.labelTitle.Text = "Upgrade Wizard";
			// 
			// labelDescription
			// 
			this.labelDescription.Location = new System.Drawing.Point(8, 32);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(376, 32);
			this.labelDescription.TabIndex = 4;
			this.labelDescription.Text = "Click the Next button to proceed.";
			// 
			// panelLine1
			// 
			this.panelLine1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelLine1.Enabled = false;
			this.panelLine1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine1.Location = new System.Drawing.Point(8, 64);
			this.panelLine1.Name = "panelLine1";
			this.panelLine1.Size = new System.Drawing.Size(376, 4);
			this.panelLine1.TabIndex = 5;
			// 
			// labelCurrentProcess
			// 
			this.labelCurrentProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCurrentProcess.Location = new System.Drawing.Point(8, 72);
			this.labelCurrentProcess.Name = "labelCurrentProcess";
			this.labelCurrentProcess.Size = new System.Drawing.Size(376, 46);
			this.labelCurrentProcess.TabIndex = 45;
			this.labelCurrentProcess.Text = "This program will upgrade Easy Organizer Suite to the latest version.  Click the " +
				"Next button below to begin.";
			this.labelCurrentProcess.Visible = false;
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(224, 208);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(75, 23);
			this.buttonBack.TabIndex = 43;
			this.buttonBack.Text = "<< &Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(304, 208);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(75, 23);
			this.buttonNext.TabIndex = 44;
			this.buttonNext.Text = "&Next >>";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// radioButtonActivate
			// 
			this.radioButtonActivate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonActivate.Location = new System.Drawing.Point(8, 125);
			this.radioButtonActivate.Name = "radioButtonActivate";
			this.radioButtonActivate.Size = new System.Drawing.Size(500, 30);
			this.radioButtonActivate.TabIndex = 8;
			this.radioButtonActivate.Text = "I would like to activate a Service Agreement for Easy Organizer Suite.";
			this.radioButtonActivate.Visible = false;
			// 
			// labelActivateKey
			// 
			this.labelActivateKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelActivateKey.Location = new System.Drawing.Point(24, 143);
			this.labelActivateKey.Name = "labelActivateKey";
			this.labelActivateKey.Size = new System.Drawing.Size(32, 16);
			this.labelActivateKey.TabIndex = 9;
			this.labelActivateKey.Text = "Key:";
			this.labelActivateKey.Visible = false;
			// 
			// textBoxActivationKey
			// 
			this.textBoxActivationKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxActivationKey.Location = new System.Drawing.Point(56, 143);
			this.textBoxActivationKey.Name = "textBoxActivationKey";
			this.textBoxActivationKey.Size = new System.Drawing.Size(448, 20);
			this.textBoxActivationKey.TabIndex = 10;
			this.textBoxActivationKey.Visible = false;
			// 
			// panelLine2
			// 
			this.panelLine2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelLine2.Enabled = false;
			this.panelLine2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine2.Location = new System.Drawing.Point(24, 175);
			this.panelLine2.Name = "panelLine2";
			this.panelLine2.Size = new System.Drawing.Size(488, 4);
			this.panelLine2.TabIndex = 39;
			this.panelLine2.Visible = false;
			// 
			// panelLine3
			// 
			this.panelLine3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelLine3.Enabled = false;
			this.panelLine3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine3.Location = new System.Drawing.Point(24, 168);
			this.panelLine3.Name = "panelLine3";
			this.panelLine3.Size = new System.Drawing.Size(488, 4);
			this.panelLine3.TabIndex = 10;
			this.panelLine3.Visible = false;
			// 
			// radioButtonPurchase
			// 
			this.radioButtonPurchase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonPurchase.Location = new System.Drawing.Point(8, 183);
			this.radioButtonPurchase.Name = "radioButtonPurchase";
			this.radioButtonPurchase.Size = new System.Drawing.Size(500, 30);
			this.radioButtonPurchase.TabIndex = 37;
			this.radioButtonPurchase.Text = "I would like to purchase a Service Agreement for Easy Organizer Suite.";
			this.radioButtonPurchase.Visible = false;
			// 
			// panelLine4
			// 
			this.panelLine4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelLine4.Enabled = false;
			this.panelLine4.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.panelLine4.Location = new System.Drawing.Point(24, 272);
			this.panelLine4.Name = "panelLine4";
			this.panelLine4.Size = new System.Drawing.Size(488, 4);
			this.panelLine4.TabIndex = 18;
			this.panelLine4.Visible = false;
			// 
			// radioButtonNoThanks
			// 
			this.radioButtonNoThanks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonNoThanks.Location = new System.Drawing.Point(8, 231);
			this.radioButtonNoThanks.Name = "radioButtonNoThanks";
			this.radioButtonNoThanks.Size = new System.Drawing.Size(500, 30);
			this.radioButtonNoThanks.TabIndex = 42;
			this.radioButtonNoThanks.Text = "I would rather not purchase a Service Agreement for Easy Organizer Suite right no" +
				"w.";
			this.radioButtonNoThanks.Visible = false;
			// 
			// labelEmailTitle
			// 
			this.labelEmailTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelEmailTitle.Location = new System.Drawing.Point(32, 125);
			this.labelEmailTitle.Name = "labelEmailTitle";
			this.labelEmailTitle.Size = new System.Drawing.Size(80, 23);
			this.labelEmailTitle.TabIndex = 6;
			this.labelEmailTitle.Text = "Email:";
			this.labelEmailTitle.Visible = false;
			// 
			// labelEmailAddress
			// 
			this.labelEmailAddress.Location = new System.Drawing.Point(136, 125);
			this.labelEmailAddress.Name = "labelEmailAddress";
			this.labelEmailAddress.Size = new System.Drawing.Size(248, 24);
			this.labelEmailAddress.TabIndex = 7;
			this.labelEmailAddress.TabStop = true;
			this.labelEmailAddress.Text = "activation@support.example";
			this.labelEmailAddress.Visible = false;
			this.labelEmailAddress.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelEmailAddress_LinkClicked);
			// 
			// labelTelephoneTitle
			// 
			this.labelTelephoneTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTelephoneTitle.Location = new System.Drawing.Point(32, 149);
			this.labelTelephoneTitle.Name = "labelTelephoneTitle";
			this.labelTelephoneTitle.Size = new System.Drawing.Size(78, 23);
			this.labelTelephoneTitle.TabIndex = 8;
			this.labelTelephoneTitle.Text = "Telephone:";
			this.labelTelephoneTitle.Visible = false;
			// 
			// labelTelephoneDescription
			// 
			this.labelTelephoneDescription.Location = new System.Drawing.Point(136, 149);
			this.labelTelephoneDescription.Name = "labelTelephoneDescription";
			this.labelTelephoneDescription.Size = new System.Drawing.Size(248, 16);
			this.labelTelephoneDescription.TabIndex = 9;
			this.labelTelephoneDescription.Text = "(555) 010-0100";
			this.labelTelephoneDescription.Visible = false;
			// 
			// labelConfirmationCodeDescription
			// 
			this.labelConfirmationCodeDescription.Location = new System.Drawing.Point(20, 288);
			this.labelConfirmationCodeDescription.Name = "labelConfirmationCodeDescription";
			this.labelConfirmationCodeDescription.Size = new System.Drawing.Size(544, 32);
			this.labelConfirmationCodeDescription.TabIndex = 19;
			this.labelConfirmationCodeDescription.Text = "You will receive a Confirmation Code.  Enter it in the box below and click on the" +
				" Next button.";
			this.labelConfirmationCodeDescription.Visible = false;
			// 
			// labelConfirmationCode
			// 
			this.labelConfirmationCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelConfirmationCode.Location = new System.Drawing.Point(32, 320);
			this.labelConfirmationCode.Name = "labelConfirmationCode";
			this.labelConfirmationCode.Size = new System.Drawing.Size(112, 16);
			this.labelConfirmationCode.TabIndex = 20;
			this.labelConfirmationCode.Text = "Confirmation Code:";
			this.labelConfirmationCode.Visible = false;
			// 
			// textBoxConfirmationCode
			// 
			this.textBoxConfirmationCode.Location = new System.Drawing.Point(152, 320);
			this.textBoxConfirmationCode.Name = "textBoxConfirmationCode";
			this.textBoxConfirmationCode.Size = new System.Drawing.Size(352, 20);
			this.textBoxConfirmationCode.TabIndex = 21;
			this.textBoxConfirmationCode.Visible = false;
			// 
			// labelProvideInfo
			// 
			this.labelProvideInfo.Location = new System.Drawing.Point(20, 176);
			this.labelProvideInfo.Name = "labelProvideInfo";
			this.labelProvideInfo.Size = new System.Drawing.Size(352, 16);
			this.labelProvideInfo.TabIndex = 11;
			this.labelProvideInfo.Text = "You will need to provide the information below.";
			this.labelProvideInfo.Visible = false;
			// 
			// labelActivationKeyTitle
			// 
			this.labelActivationKeyTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelActivationKeyTitle.Location = new System.Drawing.Point(32, 200);
			this.labelActivationKeyTitle.Name = "labelActivationKeyTitle";
			this.labelActivationKeyTitle.Size = new System.Drawing.Size(100, 16);
			this.labelActivationKeyTitle.TabIndex = 12;
			this.labelActivationKeyTitle.Text = "Activation Key:";
			this.labelActivationKeyTitle.Visible = false;
			// 
			// labelActivationKey
			// 
			this.labelActivationKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelActivationKey.Location = new System.Drawing.Point(136, 200);
			this.labelActivationKey.Name = "labelActivationKey";
			this.labelActivationKey.Size = new System.Drawing.Size(352, 16);
			this.labelActivationKey.TabIndex = 13;
			this.labelActivationKey.Text = "Activation Key";
			this.labelActivationKey.Visible = false;
			// 
			// labelUserNameTitle
			// 
			this.labelUserNameTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelUserNameTitle.Location = new System.Drawing.Point(32, 224);
			this.labelUserNameTitle.Name = "labelUserNameTitle";
			this.labelUserNameTitle.Size = new System.Drawing.Size(100, 16);
			this.labelUserNameTitle.TabIndex = 14;
			this.labelUserNameTitle.Text = "Name:";
			this.labelUserNameTitle.Visible = false;
			// 
			// labelUserName
			// 
			this.labelUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelUserName.Location = new System.Drawing.Point(136, 224);
			this.labelUserName.Name = "labelUserName";
			this.labelUserName.Size = new System.Drawing.Size(224, 16);
			this.labelUserName.TabIndex = 15;
			this.labelUserName.Text = "User\'s Name";
			this.labelUserName.Visible = false;
			// 
			// labelUserEmailTitle
			// 
			this.labelUserEmailTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelUserEmailTitle.Location = new System.Drawing.Point(32, 248);
			this.labelUserEmailTitle.Name = "labelUserEmailTitle";
			this.labelUserEmailTitle.Size = new System.Drawing.Size(100, 16);
			this.labelUserEmailTitle.TabIndex = 16;
			this.labelUserEmailTitle.Text = "Email:";
			this.labelUserEmailTitle.Visible = false;
			// 
			// labelUserEmail
			// 
			this.labelUserEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelUserEmail.Location = new System.Drawing.Point(136, 248);
			this.labelUserEmail.Name = "labelUserEmail";
			this.labelUserEmail.Size = new System.Drawing.Size(224, 16);
			this.labelUserEmail.TabIndex = 17;
			this.labelUserEmail.Text = "User\'s Email";
			this.labelUserEmail.Visible = false;
			// 
			// UpgradeWizardForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(482, 240);
			this.Controls.Add(this.pictureBoxTop);
			this.Controls.Add(this.panelLeftSide);
			this.Controls.Add(this.panelDetails);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "UpgradeWizardForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Upgrade Wizard";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.Form_Load);
			this.Resize += new System.EventHandler(this.Form_Resize);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTop)).EndInit();
			this.panelDetails.ResumeLayout(false);
			this.panelDetails.PerformLayout();
			this.ResumeLayout(false);

		}
        #endregion
        /////////////////////////////////////////////////////////////////////////////
        // Main entry point for the application.
        /////////////////////////////////////////////////////////////////////////////
		[STAThread]
		public static void Main()  
		{
            try
            {
                // Add the event handler for handling UI thread exceptions to the event.
                System.Windows.Forms.Application.ThreadException +=
                               new ThreadExceptionEventHandler(Application_ThreadException);

                // Set the unhandled exception mode to force all Windows Forms errors to go
                // through our handler.
                System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                // Add the event handler for handling non-UI thread exceptions to the event. 
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(LastChanceHandler);

                //Grab all running processes that have the same process name as the current one.
                Process[] processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);

                //If the amount of processes found is not 1 then perform these actions
                if (processes.Length > 1)
                {
                    Process proc = Process.GetCurrentProcess();
                    //The main reason for this is that when you are in Debug Mode, the file is entitled original.vshost.exe
                    if (proc.StartInfo.FileName.EndsWith(".vshost"))
                    {
                        //if the current process is in debug mode then start it like a normale Windows Forms application
                        Application.Run(new UpgradeWizardForm());
                    }
                    else
                    {
                        //Grab all the processes names that are like the current one
                        foreach (Process ip in Process.GetProcessesByName(proc.ProcessName))
                        {
                            //If ID process is not the current one then perform the following actions
                            if (ip.Id != proc.Id)
                            {
                                //ShowWindow is an imported method that is used to show the other 
                                //instance window in the current process
                                ShowWindow(ip.MainWindowHandle, SW_SHOWMAXIMIZED);
                                //SetForgroundWindow is a second improted method that is the main method
                                //used to place the other instance up ontop of any other windows
                                SetForegroundWindow(ip.MainWindowHandle);
                                
                                break;
                            }
                        }

                        Application.Exit();
                    }
                }
                else
                {
                    //If there are no instances (i.e. Debug) or only 1, then if will start the program like
                    // a normal windows forms application
                    Application.Run(new UpgradeWizardForm());
                }
            }
            catch (ObjectDisposedException ode)
            {
                string message = ode.Message;
                string stackTrace = ode.StackTrace;
            }
            catch (Exception ex)
            {
                LastChanceHandler(new object(), new UnhandledExceptionEventArgs(ex, true));
            }

		}

        private static void LastChanceHandler(object sender, UnhandledExceptionEventArgs args)
        {
            ErrorLogger errorLogger = new ErrorLogger();
            try
            {
                Exception ex = (Exception)args.ExceptionObject;

                errorLogger.LogError("", "", "UNHANDLED EXCEPTION: " + ex.Message + System.Environment.NewLine + "Exception String: " + ex.ToString(), ex.StackTrace, ex);

                if (args.IsTerminating)
                {
                    errorLogger.LogError("", "", "The application is terminating.", "", ex);

                    // Display the "UnhandledException" view.
                    using (UnhandledException unhandledException = new UnhandledException("Upgrade Wizard", "Upgrade.exe"))
                    {
                        unhandledException.ShowDialog();
                    }
                }
                else
                {
                    errorLogger.LogError("", "", "The application is not terminating.", "", ex);
                }
            }
            catch (Exception unhandledException)
            {
                errorLogger.LogError(MODULENAME, "LastChanceHandler()", "UNHANDLED EXCEPTION in unhandled exception handler: " + unhandledException.Message + System.Environment.NewLine + "Exception String: " + unhandledException.ToString(), unhandledException.StackTrace, unhandledException);
            }
            finally
            {
                Environment.Exit(0);
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs t)
        {
            ErrorLogger errorLogger = new ErrorLogger();
            try
            {
                Exception ex = t.Exception;

                errorLogger.LogError("", "", "UNHANDLED EXCEPTION: " + ex.Message + System.Environment.NewLine + "Exception String: " + ex.ToString(), ex.StackTrace, ex);

                // Display the "UnhandledException" view.
                using (UnhandledException unhandledException = new UnhandledException("Upgrade Wizard", "Upgrade.exe"))
                {
                    unhandledException.ShowDialog();
                }
            }
            catch
            {
                errorLogger.LogError(MODULENAME, "Application_ThreadException()", "UNHANDLED EXCEPTION in Application_ThreadException: " + t.Exception.Message + System.Environment.NewLine + "Exception String: " + t.Exception.Message, t.Exception.StackTrace, t.Exception);
            }
            finally
            {
                Environment.Exit(0);
            }
        }
        /////////////////////////////////////////////////////////////////////////////
        ///  Form Events
        /////////////////////////////////////////////////////////////////////////////
        public virtual void Form_Load(System.Object sender, System.EventArgs e)  
        {
            try
            {                
                InitializeVariables();

                upgradeManager = new QuanoLix.easySuite.Controllers.UpgradeController.UpgradeManager(currentModuleID, this, progressBar, labelCurrentProcess);
                SetLocation();
                Form_Resize(sender, e); // fits the details panel again: font scaling resized the form before its panels
                upgradeWizard = new UpgradeWizard_Welcome(currentModuleID, this);

                SetVariables(upgradeWizard);

                formType_From = IUpgradeWizard.UpgradeWizardFormType.Welcome;
                formType_To = IUpgradeWizard.UpgradeWizardFormType.BackupUserDataFiles;

                upgradeWizard.Form_Load(sender, e);

                // Show Form once fully filled out
                this.Visible = true;
                this.BringToFront();
                this.Refresh();
            }
            catch (Exception err)
            {
                errorLogger.LogError(MODULENAME, "Form_Load()", err.Message, err.StackTrace, err);
            }
        }

        public void Form_Resize(System.Object sender, System.EventArgs e)  
        {
            try
            {
                //automatically adjust size of details panel to fit

                int formWidth = this.ClientSize.Width - this.panelDetails.Left;
                if (this.panelDetails.Width != formWidth)
                {
                    this.panelDetails.Width = formWidth;
                }

                int formHeight = this.ClientSize.Height - this.panelDetails.Top;
                if (this.panelDetails.Height != formHeight)
                {
                    this.panelDetails.Height = formHeight;
                }

                if (upgradeWizard != null)
                {
                    upgradeWizard.Form_Resize(sender, e);
                }

                this.panelLeftSide.Height = this.panelDetails.Height;
            }
            catch (Exception err)
            {
                errorLogger.LogError(MODULENAME, "Form_Resize()", err.Message, err.StackTrace, err);
            }
        }

        public virtual void Form_Closing(System.Object sender, CancelEventArgs e)  
        {
			// Hide Form Rather Than Close It
            this.Visible = false;

            if (Owner != null)
            {
                Owner.Refresh();
            }
        }
        /////////////////////////////////////////////////////////////////////////////
        ///  Button Events
        /////////////////////////////////////////////////////////////////////////////
        public virtual void buttonBack_Click(System.Object sender, System.EventArgs e)  
        {
            if (formType_From == IUpgradeWizard.UpgradeWizardFormType.None)
            {
                Close();
            }
            else if (upgradeWizard != null)
            {
                if (upgradeWizard.currentUpgradeWizard != null)
                {
                    upgradeWizard.currentUpgradeWizard.HideControls();
                    upgradeWizard.currentUpgradeWizard.buttonBack_Click(sender, e);
                }
            }
        }

        public virtual void buttonNext_Click(System.Object sender, System.EventArgs e)  
        {
            bool defaultMode = false;
            bool showButtons = true;

            SetMode(defaultMode, showButtons);

            if (upgradeWizard != null)
            {
                if (upgradeWizard.currentUpgradeWizard != null)
                {
                    upgradeWizard.currentUpgradeWizard.HideControls();
                    upgradeWizard.currentUpgradeWizard.buttonNext_Click(sender, e);

                    if (upgradeWizard.currentUpgradeWizard.currentFormType == IUpgradeWizard.UpgradeWizardFormType.Welcome ||
                        upgradeWizard.currentUpgradeWizard.currentFormType == IUpgradeWizard.UpgradeWizardFormType.ActivateServiceAgreement ||
                        upgradeWizard.currentUpgradeWizard.currentFormType == IUpgradeWizard.UpgradeWizardFormType.Problem ||
                        upgradeWizard.currentUpgradeWizard.currentFormType == IUpgradeWizard.UpgradeWizardFormType.Congrats)
                    {
                        showButtons = false;
                    }
                    else
                    {
                        showButtons = true;
                    }

                    defaultMode = true;

                    SetMode(defaultMode, showButtons);
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string uninstallKey = @"{615BFDB4-18F6-4F0D-9057-3FF1235E60A4}";

            Process RemoveOldVersion = new System.Diagnostics.Process();
            RemoveOldVersion.StartInfo.FileName = Environment.SystemDirectory + @"\MsiExec.exe";
            RemoveOldVersion.StartInfo.Arguments = "/x " + uninstallKey + " /qn ";

            RemoveOldVersion.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            RemoveOldVersion.Start();
        }
        /////////////////////////////////////////////////////////////////////////////
        /// Label Events
        /////////////////////////////////////////////////////////////////////////////
        public void labelEmailAddress_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            EmailManager emailManager = new EmailManager();
            emailManager.To = this.labelEmailAddress.Text;
            emailManager.From = upgradeManager.GetUserEmail();
            emailManager.Subject = "Alternative Activation Option - Email";

            String currentVersion = GetModuleVersion();
            String currentBuild = GetModuleBuild();

            string message = "Activation Key: " + upgradeWizard.currentActivationKey + System.Environment.NewLine;
            message += "currentMode: " + this.currentMode + System.Environment.NewLine;
            message += "currentModuleID: " + this.currentModuleID + System.Environment.NewLine;
            message += "currentUserName: " + this.currentUserName + System.Environment.NewLine;
            message += "currentUserCompany: " + this.currentUserCompany + System.Environment.NewLine;
            message += "currentUserAddress: " + this.currentUserAddress + System.Environment.NewLine;
            message += "currentUserCity: " + this.currentUserCity + System.Environment.NewLine;
            message += "currentUserState: " + this.currentUserState + System.Environment.NewLine;
            message += "currentUserZip: " + this.currentUserZip + System.Environment.NewLine;
            message += "currentUserCountry: " + this.currentUserCountry + System.Environment.NewLine;
            message += "currentUserEmail: " + this.currentUserEmail + System.Environment.NewLine;
            message += "currentUserPhone: " + this.currentUserPhone + System.Environment.NewLine;
            message += "currentUserComputerName: " + this.currentUserComputerName + System.Environment.NewLine;
            message += "currentUserPurchasedFrom: " + currentUserPurchasedFrom + System.Environment.NewLine;
            message += "currentVersion: " + currentVersion + System.Environment.NewLine;
            message += "currentBuild: " + currentBuild + System.Environment.NewLine;
            emailManager.Body = message;

            try
            {
                emailManager.Send();
            }
            catch (Exception ex)
            {
                string errorMessage = "Your email was unable to be sent.  Please send an email through your email program or call the Support Department.";
                if (upgradeManager != null)
                {
                    upgradeManager.DisplayMessage(errorMessage, System.Windows.Forms.MessageBoxButtons.OK);
                }

                errorLogger.LogError(MODULENAME, "labelEmailAddress_LinkClicked", ex.Message, ex.StackTrace, ex);

            }
            emailManager = null;
        }

        public void panelDetails_Resize(System.Object sender, System.EventArgs e)
        {
            if (upgradeWizard != null)
            {
                upgradeWizard.panelDetails_Resize(sender, e);
            }
        }
        /////////////////////////////////////////////////////////////////////////////
        ///  Custom Functions
        /////////////////////////////////////////////////////////////////////////////
        public virtual void InitializeVariables()
        {
            SetUpgradeVariables();

            if (upgradeManager != null)
            {
                upgradeManager.labelCurrentProcess = labelCurrentProcess;
                upgradeManager.progressBar = progressBar;
                upgradeManager.upgradeWizardForm = this;
            }
        }

        public void SetUpgradeVariables()
        {
            if (upgradeManager != null)
            {
                upgradeNeeded = upgradeManager.IsUpgradeNeeded();
                if (upgradeNeeded)
                {
                    eligibleForUpgrade = upgradeManager.isEligibleForUpgrade();
                }
            }
        }

        public virtual void SetTitles()  // Override this in children forms
        {
            string programName = GetModuleName();
            string programDescription = GetModuleDescription();
            string websiteHomeUrl = GetWebsiteHomeUrl();

            if (this.labelTitle != null)
            {
                this.labelTitle.Text = "Welcome to " + programName + " - " + programDescription + ".";
            }

            if (this.labelDescription != null)
            {
                this.labelDescription.Text = "There are different editions of " + programName + ".  Please go to the website (" + websiteHomeUrl + ") for more information about Editions.";
            }

            this.Text = programName;
        }

        public virtual void InitializeManagers()
        {
            try
            {
                //
                // Register Controllers
                //
                this.activationManager = new ActivationManager(this.currentModuleID);
                this.activationKeyManager = new ActivationKeyManager(this.currentModuleID);
                this.confirmationCodeManager = new ConfirmationCodeManager(this.currentModuleID);
            }
            catch (Exception err)
            {
                errorLogger.LogError(MODULENAME, "InitializeManagers()", err.Message, err.StackTrace, err);
            }

        }

        public void SetVariables(IUpgradeWizard currentWizard)
        {
            if (currentWizard != null)
            {
                //
                // Controls
                //
                currentWizard.formType_From = this.formType_From;
                currentWizard.formType_To = this.formType_To;

                currentWizard.pictureBoxTop = this.pictureBoxTop;
                currentWizard.panelLeftSide = this.panelLeftSide;
                currentWizard.panelDetails = this.panelDetails;
                currentWizard.buttonBack = this.buttonBack;
                currentWizard.buttonNext = this.buttonNext;
                currentWizard.labelCurrentProcess = this.labelCurrentProcess;
                currentWizard.labelDescription = this.labelDescription;
                currentWizard.labelTitle = this.labelTitle;
                currentWizard.panelLine1 = this.panelLine1;
                currentWizard.panelLine5 = this.panelLine5;
                currentWizard.progressBar = this.progressBar;
                currentWizard.checkBoxOpenProgram = this.checkBoxOpenProgram;
                //
                currentWizard.labelEmailTitle = this.labelEmailTitle;
                currentWizard.labelEmailAddress = this.labelEmailAddress;
                currentWizard.labelTelephoneTitle = this.labelTelephoneTitle;
                currentWizard.labelTelephoneDescription = this.labelTelephoneDescription;
                //
                currentWizard.panelLine2 = this.panelLine2;
                currentWizard.panelLine3 = this.panelLine3;
                currentWizard.labelProvideInfo = this.labelProvideInfo;
                currentWizard.labelActivationKeyTitle = this.labelActivationKeyTitle;
                currentWizard.labelActivationKey = this.labelActivationKey;
                currentWizard.labelUserNameTitle = this.labelUserNameTitle;
                currentWizard.labelUserName = this.labelUserName;
                currentWizard.labelUserEmailTitle = this.labelUserEmailTitle;
                currentWizard.labelUserEmail = this.labelUserEmail;
                //
                currentWizard.panelLine4 = this.panelLine4;
                currentWizard.labelConfirmationCodeDescription = this.labelConfirmationCodeDescription;
                currentWizard.labelConfirmationCode = this.labelConfirmationCode;
                currentWizard.textBoxConfirmationCode = this.textBoxConfirmationCode;

                //
                currentWizard.radioButtonActivate = this.radioButtonActivate;
                currentWizard.panelLine3 = this.panelLine3;
                currentWizard.radioButtonPurchase = this.radioButtonPurchase;
                currentWizard.panelLine4 = this.panelLine4;
                currentWizard.radioButtonNoThanks = this.radioButtonNoThanks;

                currentWizard.labelActivateKey = this.labelActivateKey;
                currentWizard.textBoxActivationKey = this.textBoxActivationKey;

                currentWizard.message = this.message;

                //
                // Activation Variables and Manager.
                currentWizard.currentActivationKey = this.currentActivationKey;
                currentWizard.currentConfirmationCode = this.currentConfirmationCode;
                currentWizard.currentMode = this.currentMode;
                currentWizard.currentUserAddress = this.currentUserAddress;
                currentWizard.currentUserCity = this.currentUserCity;
                currentWizard.currentUserCompany = this.currentUserCompany;
                currentWizard.currentUserComputerName = this.currentUserComputerName;
                currentWizard.currentUserCountry = this.currentUserCountry;
                currentWizard.currentUserEmail = this.currentUserEmail;
                currentWizard.currentUserName = this.currentUserName;
                currentWizard.currentUserPhone = this.currentUserPhone;
                currentWizard.currentUserPurchasedFrom = this.currentUserPurchasedFrom;
                currentWizard.currentUserState = this.currentUserState;
                currentWizard.currentUserZip = this.currentUserZip;

                //
                // Managers
                //
                currentWizard.upgradeWizardForm = this;
                currentWizard.activationManager = this.activationManager;
                currentWizard.activationKeyManager = this.activationKeyManager;
                currentWizard.confirmationCodeManager = this.confirmationCodeManager;
                currentWizard.upgradeManager = this.upgradeManager;
                currentWizard.currentUpgradeWizard = currentWizard;
            }
        }

        public virtual bool ValidateForm()
        {
            bool result = true;
            string message = "";
            if (message != "")
            {
                if (upgradeManager != null)
                {
                    upgradeManager.DisplayMessage(message, System.Windows.Forms.MessageBoxButtons.OK);
                }
            }

            return result;
        }

        public void SetMode(bool defaultMode)
        {
            bool setButtons = true;

            SetMode(defaultMode, setButtons);            
        }

        public void SetMode(bool defaultMode, bool setButtons)
        {
            if (defaultMode)
            {
                this.Cursor = Cursors.Default;

                if (setButtons == true)
                {
                    buttonBack.Enabled = true;
                    buttonNext.Enabled = true;
                }
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;

                if (setButtons == true)
                {
                    buttonBack.Enabled = false;
                    buttonNext.Enabled = false;
                }
            }

            this.Refresh();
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

        public string GetWebsiteHomeUrl()
        {
            string websiteHomeUrl = "";

            if (upgradeManager != null)
            {
                websiteHomeUrl = upgradeManager.GetWebsiteHomeUrl();
            }

            return websiteHomeUrl;
        }

        public System.Data.DataRow GetModuleDataRow()
        {
            System.Data.DataRow result = null;
            if (upgradeManager != null)
            {
                result = upgradeManager.GetModuleDataRow(currentModuleID);
            }

            return result;
        }

        public string GetModuleName()
        {
            string moduleName = "";
            if (upgradeManager != null)
            {
                moduleName = upgradeManager.GetModuleName(currentModuleID);
            }
            return moduleName;
        }

        public string GetModuleDescription()
        {
            string moduleDescription = "";
            if (upgradeManager != null)
            {
                moduleDescription = upgradeManager.GetModuleDescription(currentModuleID);
            }
            return moduleDescription;
        }

        public string GetModuleVersion()
        {
            string moduleVersion = "";
            if (upgradeManager != null)
            {
                moduleVersion = upgradeManager.GetModuleVersion(currentModuleID);
            }
            return moduleVersion;
        }

        public string GetModuleBuild()
        {
            string moduleBuild = "";
            if (upgradeManager != null)
            {
                moduleBuild = upgradeManager.GetModuleBuild(currentModuleID);
            }
            return moduleBuild;
        }

        public void SetLocation()
        {
            this.Location = new System.Drawing.Point(50, 50);
        }

        public void SetText(string text)
        {
            this.Text = text;
        }

        public void SetDialogResult(System.Windows.Forms.DialogResult dialogResult)
        {
            this.DialogResult = dialogResult;
        }
    }
}
