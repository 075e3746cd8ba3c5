namespace TalleZa.MediaCenter.Lifextender
{
    partial class OptionsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chkAutomatedScan = new System.Windows.Forms.CheckBox();
            this.grpAutomatedScan = new System.Windows.Forms.GroupBox();
            this.rdoFileWatcher = new System.Windows.Forms.RadioButton();
            this.txtScheduledTime = new System.Windows.Forms.MaskedTextBox();
            this.numInterval = new System.Windows.Forms.NumericUpDown();
            this.rdoScheduledScan = new System.Windows.Forms.RadioButton();
            this.rdoIntervalScan = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtRecordPath = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lnkMoveOriginalPath = new System.Windows.Forms.LinkLabel();
            this.ddlTrashOption = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.chkShowDialog = new System.Windows.Forms.CheckBox();
            this.numPartialThreshold = new System.Windows.Forms.NumericUpDown();
            this.chkRemoveDuplicates = new System.Windows.Forms.CheckBox();
            this.chkRemovePartials = new System.Windows.Forms.CheckBox();
            this.lblPartial = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblTVRecordPath = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtOutputDirectory = new System.Windows.Forms.TextBox();
            this.btnBrowseOutput = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.ddlCommercialDetection = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ddlSleepMode = new System.Windows.Forms.ComboBox();
            this.chkSleepAfterCompletion = new System.Windows.Forms.CheckBox();
            this.chkSendStats = new System.Windows.Forms.CheckBox();
            this.chkToggleShortcut = new System.Windows.Forms.CheckBox();
            this.chkCheckDaily = new System.Windows.Forms.CheckBox();
            this.btnRestoreDefault = new System.Windows.Forms.Button();
            this.btnCheckForUpdate = new System.Windows.Forms.Button();
            this.txtWorkingDirectory = new System.Windows.Forms.TextBox();
            this.btnBrowseWorking = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.btnShowAnalyzerOptions = new System.Windows.Forms.Button();
            this.btnShowAnalyzerForums = new System.Windows.Forms.Button();
            this.btnComSkipHelp = new System.Windows.Forms.Button();
            this.btnComskipIni = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btnSyncMediaCenterCache = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.lblInstallResult = new System.Windows.Forms.Label();
            this.btnInstallAddIn = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.grpAddInOptions = new System.Windows.Forms.GroupBox();
            this.chkAlertNoConnection = new System.Windows.Forms.CheckBox();
            this.chkDivertUpdateNotifications = new System.Windows.Forms.CheckBox();
            this.chkAlertAfterUnCommercialize = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.btnTestRules = new System.Windows.Forms.Button();
            this.ddlAndOr = new System.Windows.Forms.ComboBox();
            this.ddlIncludeExclude = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnRemoveRule = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.btnAddRule = new System.Windows.Forms.Button();
            this.lstRuleSet = new TalleZa.Library.FlickerFreeListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabAdvanced = new System.Windows.Forms.TabPage();
            this.label12 = new System.Windows.Forms.Label();
            this.btnRemoveBlacklistFile = new System.Windows.Forms.Button();
            this.btnAddBlacklistFile = new System.Windows.Forms.Button();
            this.lstBlacklist = new TalleZa.Library.FlickerFreeListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkCopyThumbnail = new System.Windows.Forms.CheckBox();
            this.chkCopyAllMetadata = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnHelp = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpAutomatedScan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPartialThreshold)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grpAddInOptions.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabAdvanced.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(13, 447);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 29);
            this.btnCancel.TabIndex = 90;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(421, 447);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(86, 29);
            this.btnSave.TabIndex = 80;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabAdvanced);
            this.tabControl1.Location = new System.Drawing.Point(14, 14);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(493, 424);
            this.tabControl1.TabIndex = 10;
            this.tabControl1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyUp);
            this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chkAutomatedScan);
            this.tabPage1.Controls.Add(this.grpAutomatedScan);
            this.tabPage1.Controls.Add(this.txtRecordPath);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.btnBrowse);
            this.tabPage1.Controls.Add(this.lblTVRecordPath);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(485, 396);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General Settings";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // chkAutomatedScan
            // 
            this.chkAutomatedScan.AutoSize = true;
            this.chkAutomatedScan.Location = new System.Drawing.Point(39, 51);
            this.chkAutomatedScan.Name = "chkAutomatedScan";
            this.chkAutomatedScan.Size = new System.Drawing.Size(177, 19);
            this.chkAutomatedScan.TabIndex = 15;
            this.chkAutomatedScan.Text = "Automated Library Scanning";
            this.chkAutomatedScan.UseVisualStyleBackColor = true;
            this.chkAutomatedScan.CheckedChanged += new System.EventHandler(this.chkAutomatedScan_CheckedChanged);
            // 
            // grpAutomatedScan
            // 
            this.grpAutomatedScan.Controls.Add(this.rdoFileWatcher);
            this.grpAutomatedScan.Controls.Add(this.txtScheduledTime);
            this.grpAutomatedScan.Controls.Add(this.numInterval);
            this.grpAutomatedScan.Controls.Add(this.rdoScheduledScan);
            this.grpAutomatedScan.Controls.Add(this.rdoIntervalScan);
            this.grpAutomatedScan.Controls.Add(this.label1);
            this.grpAutomatedScan.Controls.Add(this.label7);
            this.grpAutomatedScan.Location = new System.Drawing.Point(25, 52);
            this.grpAutomatedScan.Name = "grpAutomatedScan";
            this.grpAutomatedScan.Size = new System.Drawing.Size(432, 137);
            this.grpAutomatedScan.TabIndex = 21;
            this.grpAutomatedScan.TabStop = false;
            this.grpAutomatedScan.Text = "                                                            ";
            // 
            // rdoFileWatcher
            // 
            this.rdoFileWatcher.AutoSize = true;
            this.rdoFileWatcher.Location = new System.Drawing.Point(24, 101);
            this.rdoFileWatcher.Name = "rdoFileWatcher";
            this.rdoFileWatcher.Size = new System.Drawing.Size(275, 19);
            this.rdoFileWatcher.TabIndex = 35;
            this.rdoFileWatcher.TabStop = true;
            this.rdoFileWatcher.Text = "Automatically scan when new files are detected";
            this.toolTip1.SetToolTip(this.rdoFileWatcher, "Select this option to have Lifextender scan your library automatically.");
            this.rdoFileWatcher.UseVisualStyleBackColor = true;
            // 
            // txtScheduledTime
            // 
            this.txtScheduledTime.Location = new System.Drawing.Point(246, 64);
            this.txtScheduledTime.Mask = "90:00";
            this.txtScheduledTime.Name = "txtScheduledTime";
            this.txtScheduledTime.PromptChar = ' ';
            this.txtScheduledTime.Size = new System.Drawing.Size(55, 23);
            this.txtScheduledTime.TabIndex = 30;
            this.txtScheduledTime.ValidatingType = typeof(System.DateTime);
            // 
            // numInterval
            // 
            this.numInterval.Location = new System.Drawing.Point(246, 30);
            this.numInterval.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numInterval.Name = "numInterval";
            this.numInterval.Size = new System.Drawing.Size(55, 23);
            this.numInterval.TabIndex = 25;
            this.toolTip1.SetToolTip(this.numInterval, "Lifextender will scan your media library for fresh content every X minutes.");
            this.numInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // rdoScheduledScan
            // 
            this.rdoScheduledScan.AutoSize = true;
            this.rdoScheduledScan.Location = new System.Drawing.Point(24, 67);
            this.rdoScheduledScan.Name = "rdoScheduledScan";
            this.rdoScheduledScan.Size = new System.Drawing.Size(219, 19);
            this.rdoScheduledScan.TabIndex = 27;
            this.rdoScheduledScan.TabStop = true;
            this.rdoScheduledScan.Text = "Schedule my library to be scanned at";
            this.toolTip1.SetToolTip(this.rdoScheduledScan, "Select this option to have Lifextender scan your library automatically.");
            this.rdoScheduledScan.UseVisualStyleBackColor = true;
            this.rdoScheduledScan.CheckedChanged += new System.EventHandler(this.rdoScheduledScan_CheckedChanged);
            // 
            // rdoIntervalScan
            // 
            this.rdoIntervalScan.AutoSize = true;
            this.rdoIntervalScan.Location = new System.Drawing.Point(24, 33);
            this.rdoIntervalScan.Name = "rdoIntervalScan";
            this.rdoIntervalScan.Size = new System.Drawing.Size(213, 19);
            this.rdoIntervalScan.TabIndex = 20;
            this.rdoIntervalScan.TabStop = true;
            this.rdoIntervalScan.Text = "Automatically scan my library every";
            this.toolTip1.SetToolTip(this.rdoIntervalScan, "Select this option to have Lifextender scan your library automatically.");
            this.rdoIntervalScan.UseVisualStyleBackColor = true;
            this.rdoIntervalScan.CheckedChanged += new System.EventHandler(this.rdoIntervalScan_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(307, 69);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(32, 15);
            this.label1.TabIndex = 32;
            this.label1.Text = "daily";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(307, 35);
            this.label7.Name = "label7";
            this.label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label7.Size = new System.Drawing.Size(50, 15);
            this.label7.TabIndex = 26;
            this.label7.Text = "minutes";
            // 
            // txtRecordPath
            // 
            this.txtRecordPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRecordPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txtRecordPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.txtRecordPath.Location = new System.Drawing.Point(131, 17);
            this.txtRecordPath.Name = "txtRecordPath";
            this.txtRecordPath.Size = new System.Drawing.Size(286, 23);
            this.txtRecordPath.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lnkMoveOriginalPath);
            this.groupBox1.Controls.Add(this.ddlTrashOption);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.chkShowDialog);
            this.groupBox1.Controls.Add(this.numPartialThreshold);
            this.groupBox1.Controls.Add(this.chkRemoveDuplicates);
            this.groupBox1.Controls.Add(this.chkRemovePartials);
            this.groupBox1.Controls.Add(this.lblPartial);
            this.groupBox1.Location = new System.Drawing.Point(25, 198);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(435, 175);
            this.groupBox1.TabIndex = 31;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Additional Options";
            // 
            // lnkMoveOriginalPath
            // 
            this.lnkMoveOriginalPath.AutoSize = true;
            this.lnkMoveOriginalPath.Location = new System.Drawing.Point(340, 34);
            this.lnkMoveOriginalPath.Name = "lnkMoveOriginalPath";
            this.lnkMoveOriginalPath.Size = new System.Drawing.Size(86, 15);
            this.lnkMoveOriginalPath.TabIndex = 81;
            this.lnkMoveOriginalPath.TabStop = true;
            this.lnkMoveOriginalPath.Text = "to this location";
            this.lnkMoveOriginalPath.VisitedLinkColor = System.Drawing.Color.Blue;
            this.lnkMoveOriginalPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoveOriginalPath_LinkClicked);
            // 
            // ddlTrashOption
            // 
            this.ddlTrashOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlTrashOption.FormattingEnabled = true;
            this.ddlTrashOption.Items.AddRange(new object[] {
            "recycle",
            "delete",
            "move"});
            this.ddlTrashOption.Location = new System.Drawing.Point(160, 29);
            this.ddlTrashOption.Name = "ddlTrashOption";
            this.ddlTrashOption.Size = new System.Drawing.Size(91, 23);
            this.ddlTrashOption.TabIndex = 40;
            this.ddlTrashOption.SelectedIndexChanged += new System.EventHandler(this.ddlTrashOption_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(256, 34);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(86, 15);
            this.label6.TabIndex = 24;
            this.label6.Text = "the original file";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(21, 34);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(139, 15);
            this.label5.TabIndex = 22;
            this.label5.Text = "After processing a show, ";
            // 
            // chkShowDialog
            // 
            this.chkShowDialog.AutoSize = true;
            this.chkShowDialog.Location = new System.Drawing.Point(24, 69);
            this.chkShowDialog.Name = "chkShowDialog";
            this.chkShowDialog.Size = new System.Drawing.Size(351, 19);
            this.chkShowDialog.TabIndex = 50;
            this.chkShowDialog.Text = "Display TV show information dialog when uncommercializing";
            this.toolTip1.SetToolTip(this.chkShowDialog, "Check this box to show the TV show dialog window when a show is being uncommercialized");
            this.chkShowDialog.UseVisualStyleBackColor = true;
            // 
            // numPartialThreshold
            // 
            this.numPartialThreshold.Location = new System.Drawing.Point(243, 134);
            this.numPartialThreshold.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numPartialThreshold.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPartialThreshold.Name = "numPartialThreshold";
            this.numPartialThreshold.Size = new System.Drawing.Size(48, 23);
            this.numPartialThreshold.TabIndex = 80;
            this.toolTip1.SetToolTip(this.numPartialThreshold, "If a TV show is less than this many minutes, it will be removed from your library");
            this.numPartialThreshold.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkRemoveDuplicates
            // 
            this.chkRemoveDuplicates.AutoSize = true;
            this.chkRemoveDuplicates.Location = new System.Drawing.Point(24, 103);
            this.chkRemoveDuplicates.Name = "chkRemoveDuplicates";
            this.chkRemoveDuplicates.Size = new System.Drawing.Size(259, 19);
            this.chkRemoveDuplicates.TabIndex = 60;
            this.chkRemoveDuplicates.Text = "Remove duplicate TV shows from my library\r\n";
            this.toolTip1.SetToolTip(this.chkRemoveDuplicates, "Removes duplicate shows from your library. Criteria is based on the show title and episode or description.");
            this.chkRemoveDuplicates.UseVisualStyleBackColor = true;
            // 
            // chkRemovePartials
            // 
            this.chkRemovePartials.AutoSize = true;
            this.chkRemovePartials.Location = new System.Drawing.Point(24, 137);
            this.chkRemovePartials.Name = "chkRemovePartials";
            this.chkRemovePartials.Size = new System.Drawing.Size(219, 19);
            this.chkRemovePartials.TabIndex = 70;
            this.chkRemovePartials.Text = "Remove partially-recorded TV shows";
            this.toolTip1.SetToolTip(this.chkRemovePartials, "Remove partially-recorded TV shows from your library.");
            this.chkRemovePartials.UseVisualStyleBackColor = true;
            this.chkRemovePartials.CheckedChanged += new System.EventHandler(this.chkRemovePartials_CheckedChanged);
            // 
            // lblPartial
            // 
            this.lblPartial.AutoSize = true;
            this.lblPartial.Location = new System.Drawing.Point(294, 138);
            this.lblPartial.Name = "lblPartial";
            this.lblPartial.Size = new System.Drawing.Size(104, 15);
            this.lblPartial.TabIndex = 11;
            this.lblPartial.Text = "minutes or shorter";
            this.lblPartial.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(424, 16);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(35, 25);
            this.btnBrowse.TabIndex = 10;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblTVRecordPath
            // 
            this.lblTVRecordPath.AutoSize = true;
            this.lblTVRecordPath.Location = new System.Drawing.Point(22, 20);
            this.lblTVRecordPath.Name = "lblTVRecordPath";
            this.lblTVRecordPath.Size = new System.Drawing.Size(105, 15);
            this.lblTVRecordPath.TabIndex = 1;
            this.lblTVRecordPath.Text = "TV Recording path";
            this.lblTVRecordPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.ddlCommercialDetection);
            this.tabPage2.Controls.Add(this.label13);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.btnRestoreDefault);
            this.tabPage2.Controls.Add(this.btnCheckForUpdate);
            this.tabPage2.Controls.Add(this.txtWorkingDirectory);
            this.tabPage2.Controls.Add(this.btnBrowseWorking);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.btnShowAnalyzerOptions);
            this.tabPage2.Controls.Add(this.btnShowAnalyzerForums);
            this.tabPage2.Controls.Add(this.btnComSkipHelp);
            this.tabPage2.Controls.Add(this.btnComskipIni);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(485, 396);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "More Settings";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtOutputDirectory);
            this.groupBox3.Controls.Add(this.btnBrowseOutput);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Location = new System.Drawing.Point(25, 203);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(430, 65);
            this.groupBox3.TabIndex = 79;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Move the commercial-free version to this location:";
            // 
            // txtOutputDirectory
            // 
            this.txtOutputDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutputDirectory.Location = new System.Drawing.Point(122, 27);
            this.txtOutputDirectory.Name = "txtOutputDirectory";
            this.txtOutputDirectory.ReadOnly = true;
            this.txtOutputDirectory.Size = new System.Drawing.Size(250, 23);
            this.txtOutputDirectory.TabIndex = 84;
            this.txtOutputDirectory.TabStop = false;
            this.toolTip1.SetToolTip(this.txtOutputDirectory, "The working directory drive needs around 2gb of free space for uncommercializing shows.");
            // 
            // btnBrowseOutput
            // 
            this.btnBrowseOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseOutput.Location = new System.Drawing.Point(378, 25);
            this.btnBrowseOutput.Name = "btnBrowseOutput";
            this.btnBrowseOutput.Size = new System.Drawing.Size(35, 25);
            this.btnBrowseOutput.TabIndex = 86;
            this.btnBrowseOutput.Text = "...";
            this.btnBrowseOutput.UseVisualStyleBackColor = true;
            this.btnBrowseOutput.Click += new System.EventHandler(this.btnBrowseOutput_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(21, 30);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(95, 15);
            this.label14.TabIndex = 85;
            this.label14.Text = "Output directory";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ddlCommercialDetection
            // 
            this.ddlCommercialDetection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlCommercialDetection.FormattingEnabled = true;
            this.ddlCommercialDetection.Items.AddRange(new object[] {
            "Comskip - installed",
            "ShowAnalyzer - not installed"});
            this.ddlCommercialDetection.Location = new System.Drawing.Point(247, 283);
            this.ddlCommercialDetection.Name = "ddlCommercialDetection";
            this.ddlCommercialDetection.Size = new System.Drawing.Size(208, 23);
            this.ddlCommercialDetection.TabIndex = 76;
            this.ddlCommercialDetection.SelectedIndexChanged += new System.EventHandler(this.ddlCommercialDetection_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(22, 286);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(219, 15);
            this.label13.TabIndex = 75;
            this.label13.Text = "For commercial detection, I want to use:";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.ddlSleepMode);
            this.groupBox2.Controls.Add(this.chkSleepAfterCompletion);
            this.groupBox2.Controls.Add(this.chkSendStats);
            this.groupBox2.Controls.Add(this.chkToggleShortcut);
            this.groupBox2.Controls.Add(this.chkCheckDaily);
            this.groupBox2.Location = new System.Drawing.Point(25, 52);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(432, 139);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Additional Options";
            // 
            // ddlSleepMode
            // 
            this.ddlSleepMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlSleepMode.FormattingEnabled = true;
            this.ddlSleepMode.Items.AddRange(new object[] {
            "suspend",
            "hibernate"});
            this.ddlSleepMode.Location = new System.Drawing.Point(217, 78);
            this.ddlSleepMode.Name = "ddlSleepMode";
            this.ddlSleepMode.Size = new System.Drawing.Size(89, 23);
            this.ddlSleepMode.TabIndex = 80;
            // 
            // chkSleepAfterCompletion
            // 
            this.chkSleepAfterCompletion.AutoSize = true;
            this.chkSleepAfterCompletion.Location = new System.Drawing.Point(24, 82);
            this.chkSleepAfterCompletion.Name = "chkSleepAfterCompletion";
            this.chkSleepAfterCompletion.Size = new System.Drawing.Size(358, 19);
            this.chkSleepAfterCompletion.TabIndex = 73;
            this.chkSleepAfterCompletion.Text = "After running a scheduled scan,                                 my machine";
            this.chkSleepAfterCompletion.UseVisualStyleBackColor = true;
            this.chkSleepAfterCompletion.CheckedChanged += new System.EventHandler(this.chkSleepAfterCompletion_CheckedChanged);
            // 
            // chkSendStats
            // 
            this.chkSendStats.AutoSize = true;
            this.chkSendStats.Location = new System.Drawing.Point(24, 110);
            this.chkSendStats.Name = "chkSendStats";
            this.chkSendStats.Size = new System.Drawing.Size(332, 19);
            this.chkSendStats.TabIndex = 72;
            this.chkSendStats.Text = "Anonymously send only the time I save to tvtrimmer.example";
            this.chkSendStats.UseVisualStyleBackColor = true;
            // 
            // chkToggleShortcut
            // 
            this.chkToggleShortcut.AutoSize = true;
            this.chkToggleShortcut.Location = new System.Drawing.Point(24, 54);
            this.chkToggleShortcut.Name = "chkToggleShortcut";
            this.chkToggleShortcut.Size = new System.Drawing.Size(258, 19);
            this.chkToggleShortcut.TabIndex = 30;
            this.chkToggleShortcut.Text = "Start Lifextender after logging into Windows";
            this.chkToggleShortcut.UseVisualStyleBackColor = true;
            // 
            // chkCheckDaily
            // 
            this.chkCheckDaily.AutoSize = true;
            this.chkCheckDaily.Location = new System.Drawing.Point(24, 26);
            this.chkCheckDaily.Name = "chkCheckDaily";
            this.chkCheckDaily.Size = new System.Drawing.Size(250, 19);
            this.chkCheckDaily.TabIndex = 20;
            this.chkCheckDaily.Text = "Automatically check for updates every day";
            this.toolTip1.SetToolTip(this.chkCheckDaily, "Check this box to automatically check for updates every day");
            this.chkCheckDaily.UseVisualStyleBackColor = true;
            this.chkCheckDaily.CheckedChanged += new System.EventHandler(this.chkCheckDaily_CheckedChanged);
            // 
            // btnRestoreDefault
            // 
            this.btnRestoreDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestoreDefault.Location = new System.Drawing.Point(25, 320);
            this.btnRestoreDefault.Name = "btnRestoreDefault";
            this.btnRestoreDefault.Size = new System.Drawing.Size(155, 29);
            this.btnRestoreDefault.TabIndex = 60;
            this.btnRestoreDefault.Text = "Restore Default Settings";
            this.btnRestoreDefault.UseVisualStyleBackColor = true;
            this.btnRestoreDefault.Click += new System.EventHandler(this.btnRestoreDefault_Click);
            // 
            // btnCheckForUpdate
            // 
            this.btnCheckForUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckForUpdate.Location = new System.Drawing.Point(25, 355);
            this.btnCheckForUpdate.Name = "btnCheckForUpdate";
            this.btnCheckForUpdate.Size = new System.Drawing.Size(155, 29);
            this.btnCheckForUpdate.TabIndex = 70;
            this.btnCheckForUpdate.Text = "Check for New Version";
            this.btnCheckForUpdate.UseVisualStyleBackColor = true;
            this.btnCheckForUpdate.Click += new System.EventHandler(this.btnCheckForUpdate_Click);
            // 
            // txtWorkingDirectory
            // 
            this.txtWorkingDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWorkingDirectory.Location = new System.Drawing.Point(131, 17);
            this.txtWorkingDirectory.Name = "txtWorkingDirectory";
            this.txtWorkingDirectory.ReadOnly = true;
            this.txtWorkingDirectory.Size = new System.Drawing.Size(283, 23);
            this.txtWorkingDirectory.TabIndex = 0;
            this.txtWorkingDirectory.TabStop = false;
            this.toolTip1.SetToolTip(this.txtWorkingDirectory, "The working directory drive needs around 2gb of free space for uncommercializing shows.");
            // 
            // btnBrowseWorking
            // 
            this.btnBrowseWorking.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseWorking.Location = new System.Drawing.Point(421, 16);
            this.btnBrowseWorking.Name = "btnBrowseWorking";
            this.btnBrowseWorking.Size = new System.Drawing.Size(35, 25);
            this.btnBrowseWorking.TabIndex = 10;
            this.btnBrowseWorking.Text = "...";
            this.btnBrowseWorking.UseVisualStyleBackColor = true;
            this.btnBrowseWorking.Click += new System.EventHandler(this.btnBrowseWorking_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(22, 20);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(102, 15);
            this.label8.TabIndex = 7;
            this.label8.Text = "Working directory";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnShowAnalyzerOptions
            // 
            this.btnShowAnalyzerOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowAnalyzerOptions.Location = new System.Drawing.Point(284, 355);
            this.btnShowAnalyzerOptions.Name = "btnShowAnalyzerOptions";
            this.btnShowAnalyzerOptions.Size = new System.Drawing.Size(171, 29);
            this.btnShowAnalyzerOptions.TabIndex = 77;
            this.btnShowAnalyzerOptions.Text = "Edit ShowAnalyzer Settings";
            this.btnShowAnalyzerOptions.UseVisualStyleBackColor = true;
            this.btnShowAnalyzerOptions.Click += new System.EventHandler(this.btnShowAnalyzerOptions_Click);
            // 
            // btnShowAnalyzerForums
            // 
            this.btnShowAnalyzerForums.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowAnalyzerForums.Location = new System.Drawing.Point(285, 320);
            this.btnShowAnalyzerForums.Name = "btnShowAnalyzerForums";
            this.btnShowAnalyzerForums.Size = new System.Drawing.Size(171, 29);
            this.btnShowAnalyzerForums.TabIndex = 78;
            this.btnShowAnalyzerForums.Text = "ShowAnalyzer Forums";
            this.btnShowAnalyzerForums.UseVisualStyleBackColor = true;
            this.btnShowAnalyzerForums.Click += new System.EventHandler(this.btnShowAnalyzerForums_Click);
            // 
            // btnComSkipHelp
            // 
            this.btnComSkipHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnComSkipHelp.Location = new System.Drawing.Point(284, 320);
            this.btnComSkipHelp.Name = "btnComSkipHelp";
            this.btnComSkipHelp.Size = new System.Drawing.Size(171, 29);
            this.btnComSkipHelp.TabIndex = 40;
            this.btnComSkipHelp.Text = "Comskip Tuning Guide";
            this.btnComSkipHelp.UseVisualStyleBackColor = true;
            this.btnComSkipHelp.Click += new System.EventHandler(this.btnComSkipHelp_Click);
            // 
            // btnComskipIni
            // 
            this.btnComskipIni.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnComskipIni.Location = new System.Drawing.Point(284, 355);
            this.btnComskipIni.Name = "btnComskipIni";
            this.btnComskipIni.Size = new System.Drawing.Size(171, 29);
            this.btnComskipIni.TabIndex = 50;
            this.btnComskipIni.Text = "Edit Comskip Settings";
            this.btnComskipIni.UseVisualStyleBackColor = true;
            this.btnComskipIni.Click += new System.EventHandler(this.btnComskipIni_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.btnSyncMediaCenterCache);
            this.tabPage3.Controls.Add(this.label11);
            this.tabPage3.Controls.Add(this.lblInstallResult);
            this.tabPage3.Controls.Add(this.btnInstallAddIn);
            this.tabPage3.Controls.Add(this.label9);
            this.tabPage3.Controls.Add(this.grpAddInOptions);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(485, 396);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Media Center";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // btnSyncMediaCenterCache
            // 
            this.btnSyncMediaCenterCache.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSyncMediaCenterCache.Location = new System.Drawing.Point(25, 347);
            this.btnSyncMediaCenterCache.Name = "btnSyncMediaCenterCache";
            this.btnSyncMediaCenterCache.Size = new System.Drawing.Size(162, 29);
            this.btnSyncMediaCenterCache.TabIndex = 60;
            this.btnSyncMediaCenterCache.Text = "Sync Media Center Data";
            this.btnSyncMediaCenterCache.UseVisualStyleBackColor = true;
            this.btnSyncMediaCenterCache.Click += new System.EventHandler(this.btnSyncMediaCenterCache_Click);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(22, 274);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(435, 48);
            this.label11.TabIndex = 101;
            this.label11.Text = "If Media Center is displaying innacurate data for processed TV shows, such as duration, clicking this button will ensure Media Center is in sync with your library's metadata.";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInstallResult
            // 
            this.lblInstallResult.ForeColor = System.Drawing.Color.Green;
            this.lblInstallResult.Location = new System.Drawing.Point(227, 87);
            this.lblInstallResult.Name = "lblInstallResult";
            this.lblInstallResult.Size = new System.Drawing.Size(228, 20);
            this.lblInstallResult.TabIndex = 85;
            this.lblInstallResult.Text = "Lifextender Add-in has been uninstalled.";
            // 
            // btnInstallAddIn
            // 
            this.btnInstallAddIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInstallAddIn.Location = new System.Drawing.Point(25, 81);
            this.btnInstallAddIn.Name = "btnInstallAddIn";
            this.btnInstallAddIn.Size = new System.Drawing.Size(196, 29);
            this.btnInstallAddIn.TabIndex = 0;
            this.btnInstallAddIn.Text = "Install Media Center Add-in";
            this.btnInstallAddIn.UseVisualStyleBackColor = true;
            this.btnInstallAddIn.Click += new System.EventHandler(this.btnInstallAddIn_Click);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(22, 17);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(435, 45);
            this.label9.TabIndex = 84;
            this.label9.Text = resources.GetString("label9.Text");
            // 
            // grpAddInOptions
            // 
            this.grpAddInOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAddInOptions.Controls.Add(this.chkAlertNoConnection);
            this.grpAddInOptions.Controls.Add(this.chkDivertUpdateNotifications);
            this.grpAddInOptions.Controls.Add(this.chkAlertAfterUnCommercialize);
            this.grpAddInOptions.Location = new System.Drawing.Point(25, 126);
            this.grpAddInOptions.Name = "grpAddInOptions";
            this.grpAddInOptions.Size = new System.Drawing.Size(432, 129);
            this.grpAddInOptions.TabIndex = 1;
            this.grpAddInOptions.TabStop = false;
            this.grpAddInOptions.Text = "Add-in Options";
            // 
            // chkAlertNoConnection
            // 
            this.chkAlertNoConnection.AutoSize = true;
            this.chkAlertNoConnection.Location = new System.Drawing.Point(22, 59);
            this.chkAlertNoConnection.Name = "chkAlertNoConnection";
            this.chkAlertNoConnection.Size = new System.Drawing.Size(381, 19);
            this.chkAlertNoConnection.TabIndex = 40;
            this.chkAlertNoConnection.Text = "Display notification when Media Center connects/disconnects to Lx";
            this.chkAlertNoConnection.UseVisualStyleBackColor = true;
            // 
            // chkDivertUpdateNotifications
            // 
            this.chkDivertUpdateNotifications.AutoSize = true;
            this.chkDivertUpdateNotifications.Location = new System.Drawing.Point(22, 90);
            this.chkDivertUpdateNotifications.Name = "chkDivertUpdateNotifications";
            this.chkDivertUpdateNotifications.Size = new System.Drawing.Size(292, 19);
            this.chkDivertUpdateNotifications.TabIndex = 50;
            this.chkDivertUpdateNotifications.Text = "Divert \"New Update\" notifications to Media Center";
            this.chkDivertUpdateNotifications.UseVisualStyleBackColor = true;
            // 
            // chkAlertAfterUnCommercialize
            // 
            this.chkAlertAfterUnCommercialize.AutoSize = true;
            this.chkAlertAfterUnCommercialize.Location = new System.Drawing.Point(22, 28);
            this.chkAlertAfterUnCommercialize.Name = "chkAlertAfterUnCommercialize";
            this.chkAlertAfterUnCommercialize.Size = new System.Drawing.Size(339, 19);
            this.chkAlertAfterUnCommercialize.TabIndex = 10;
            this.chkAlertAfterUnCommercialize.Text = "Notify me when a TV show has finished uncommercializing";
            this.chkAlertAfterUnCommercialize.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.btnTestRules);
            this.tabPage4.Controls.Add(this.ddlAndOr);
            this.tabPage4.Controls.Add(this.ddlIncludeExclude);
            this.tabPage4.Controls.Add(this.label10);
            this.tabPage4.Controls.Add(this.btnRemoveRule);
            this.tabPage4.Controls.Add(this.label4);
            this.tabPage4.Controls.Add(this.btnAddRule);
            this.tabPage4.Controls.Add(this.lstRuleSet);
            this.tabPage4.Location = new System.Drawing.Point(4, 24);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(485, 396);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Rules";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // btnTestRules
            // 
            this.btnTestRules.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTestRules.Image = global::TalleZa.MediaCenter.Lifextender.Properties.Resources.test_rule;
            this.btnTestRules.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTestRules.Location = new System.Drawing.Point(364, 60);
            this.btnTestRules.Name = "btnTestRules";
            this.btnTestRules.Padding = new System.Windows.Forms.Padding(3, 0, 5, 0);
            this.btnTestRules.Size = new System.Drawing.Size(95, 29);
            this.btnTestRules.TabIndex = 30;
            this.btnTestRules.Text = "Test rules";
            this.btnTestRules.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTestRules.UseVisualStyleBackColor = true;
            this.btnTestRules.Click += new System.EventHandler(this.btnTestRules_Click);
            // 
            // ddlAndOr
            // 
            this.ddlAndOr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlAndOr.FormattingEnabled = true;
            this.ddlAndOr.Items.AddRange(new object[] {
            "all",
            "any"});
            this.ddlAndOr.Location = new System.Drawing.Point(186, 63);
            this.ddlAndOr.Name = "ddlAndOr";
            this.ddlAndOr.Size = new System.Drawing.Size(63, 23);
            this.ddlAndOr.TabIndex = 20;
            // 
            // ddlIncludeExclude
            // 
            this.ddlIncludeExclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlIncludeExclude.FormattingEnabled = true;
            this.ddlIncludeExclude.Items.AddRange(new object[] {
            "Include",
            "Ignore"});
            this.ddlIncludeExclude.Location = new System.Drawing.Point(25, 63);
            this.ddlIncludeExclude.Name = "ddlIncludeExclude";
            this.ddlIncludeExclude.Size = new System.Drawing.Size(67, 23);
            this.ddlIncludeExclude.TabIndex = 10;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(95, 66);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(235, 15);
            this.label10.TabIndex = 98;
            this.label10.Text = "shows that pass                        of these rules.";
            // 
            // btnRemoveRule
            // 
            this.btnRemoveRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveRule.Image = global::TalleZa.MediaCenter.Lifextender.Properties.Resources.delete;
            this.btnRemoveRule.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRemoveRule.Location = new System.Drawing.Point(25, 355);
            this.btnRemoveRule.Name = "btnRemoveRule";
            this.btnRemoveRule.Padding = new System.Windows.Forms.Padding(3, 0, 5, 0);
            this.btnRemoveRule.Size = new System.Drawing.Size(108, 29);
            this.btnRemoveRule.TabIndex = 50;
            this.btnRemoveRule.Text = "Remove rule";
            this.btnRemoveRule.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRemoveRule.UseVisualStyleBackColor = true;
            this.btnRemoveRule.Click += new System.EventHandler(this.btnRemoveRule_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(22, 17);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(437, 35);
            this.label4.TabIndex = 94;
            this.label4.Text = "Rules are\u007f used to include or exclude files from the automated scan.  There is no limit to the amount of rules you can create.";
            // 
            // btnAddRule
            // 
            this.btnAddRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddRule.Image = global::TalleZa.MediaCenter.Lifextender.Properties.Resources.add;
            this.btnAddRule.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddRule.Location = new System.Drawing.Point(342, 355);
            this.btnAddRule.Name = "btnAddRule";
            this.btnAddRule.Padding = new System.Windows.Forms.Padding(3, 0, 5, 0);
            this.btnAddRule.Size = new System.Drawing.Size(117, 29);
            this.btnAddRule.TabIndex = 40;
            this.btnAddRule.Text = "Add new rule";
            this.btnAddRule.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddRule.UseVisualStyleBackColor = true;
            this.btnAddRule.Click += new System.EventHandler(this.btnAddRule_Click);
            // 
            // lstRuleSet
            // 
            this.lstRuleSet.CheckBoxes = true;
            this.lstRuleSet.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lstRuleSet.DoubleClickDoesCheck = false;
            this.lstRuleSet.FullRowSelect = true;
            this.lstRuleSet.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstRuleSet.Location = new System.Drawing.Point(25, 103);
            this.lstRuleSet.Name = "lstRuleSet";
            this.lstRuleSet.ShowGroups = false;
            this.lstRuleSet.Size = new System.Drawing.Size(434, 239);
            this.lstRuleSet.SmallImageList = this.imageList1;
            this.lstRuleSet.TabIndex = 60;
            this.lstRuleSet.UseCompatibleStateImageBehavior = false;
            this.lstRuleSet.View = System.Windows.Forms.View.Details;
            this.lstRuleSet.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstRuleSet_ItemChecked);
            this.lstRuleSet.DoubleClick += new System.EventHandler(this.lstRuleSet_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Rule";
            this.columnHeader1.Width = 411;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "rule.png");
            this.imageList1.Images.SetKeyName(1, "dvr-ms.png");
            // 
            // tabAdvanced
            // 
            this.tabAdvanced.Controls.Add(this.label12);
            this.tabAdvanced.Controls.Add(this.btnRemoveBlacklistFile);
            this.tabAdvanced.Controls.Add(this.btnAddBlacklistFile);
            this.tabAdvanced.Controls.Add(this.lstBlacklist);
            this.tabAdvanced.Controls.Add(this.groupBox5);
            this.tabAdvanced.Location = new System.Drawing.Point(4, 24);
            this.tabAdvanced.Name = "tabAdvanced";
            this.tabAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdvanced.Size = new System.Drawing.Size(485, 396);
            this.tabAdvanced.TabIndex = 4;
            this.tabAdvanced.Text = "Advanced";
            this.tabAdvanced.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(22, 179);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(437, 32);
            this.label12.TabIndex = 100;
            this.label12.Text = "Got a TV show that won't play nice with Lifextender? Add it to the blacklist and Lifextender will pretend it doesn't exist.";
            // 
            // btnRemoveBlacklistFile
            // 
            this.btnRemoveBlacklistFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveBlacklistFile.Image = global::TalleZa.MediaCenter.Lifextender.Properties.Resources.delete;
            this.btnRemoveBlacklistFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRemoveBlacklistFile.Location = new System.Drawing.Point(25, 355);
            this.btnRemoveBlacklistFile.Name = "btnRemoveBlacklistFile";
            this.btnRemoveBlacklistFile.Padding = new System.Windows.Forms.Padding(3, 0, 5, 0);
            this.btnRemoveBlacklistFile.Size = new System.Drawing.Size(105, 29);
            this.btnRemoveBlacklistFile.TabIndex = 30;
            this.btnRemoveBlacklistFile.Text = "Remove file";
            this.btnRemoveBlacklistFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRemoveBlacklistFile.UseVisualStyleBackColor = true;
            this.btnRemoveBlacklistFile.Click += new System.EventHandler(this.btnRemoveBlacklistFile_Click);
            // 
            // btnAddBlacklistFile
            // 
            this.btnAddBlacklistFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddBlacklistFile.Image = global::TalleZa.MediaCenter.Lifextender.Properties.Resources.add;
            this.btnAddBlacklistFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddBlacklistFile.Location = new System.Drawing.Point(377, 355);
            this.btnAddBlacklistFile.Name = "btnAddBlacklistFile";
            this.btnAddBlacklistFile.Padding = new System.Windows.Forms.Padding(3, 0, 5, 0);
            this.btnAddBlacklistFile.Size = new System.Drawing.Size(82, 29);
            this.btnAddBlacklistFile.TabIndex = 20;
            this.btnAddBlacklistFile.Text = "Add file";
            this.btnAddBlacklistFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddBlacklistFile.UseVisualStyleBackColor = true;
            this.btnAddBlacklistFile.Click += new System.EventHandler(this.btnAddBlacklistFile_Click);
            // 
            // lstBlacklist
            // 
            this.lstBlacklist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.lstBlacklist.DoubleClickDoesCheck = false;
            this.lstBlacklist.FullRowSelect = true;
            this.lstBlacklist.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstBlacklist.Location = new System.Drawing.Point(25, 216);
            this.lstBlacklist.Name = "lstBlacklist";
            this.lstBlacklist.ShowGroups = false;
            this.lstBlacklist.Size = new System.Drawing.Size(434, 126);
            this.lstBlacklist.SmallImageList = this.imageList1;
            this.lstBlacklist.TabIndex = 40;
            this.lstBlacklist.UseCompatibleStateImageBehavior = false;
            this.lstBlacklist.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Blacklisted files";
            this.columnHeader2.Width = 411;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkCopyThumbnail);
            this.groupBox5.Controls.Add(this.chkCopyAllMetadata);
            this.groupBox5.Controls.Add(this.label3);
            this.groupBox5.Location = new System.Drawing.Point(25, 11);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(436, 153);
            this.groupBox5.TabIndex = 100;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Memory Issues";
            // 
            // chkCopyThumbnail
            // 
            this.chkCopyThumbnail.AutoSize = true;
            this.chkCopyThumbnail.Location = new System.Drawing.Point(18, 116);
            this.chkCopyThumbnail.Name = "chkCopyThumbnail";
            this.chkCopyThumbnail.Size = new System.Drawing.Size(397, 19);
            this.chkCopyThumbnail.TabIndex = 10;
            this.chkCopyThumbnail.Text = "Copy the thumbnail from the original file to the uncommercialized file";
            this.toolTip1.SetToolTip(this.chkCopyThumbnail, "Adding the original thumbail icon will likely take awhile and cause memory spikes.");
            this.chkCopyThumbnail.UseVisualStyleBackColor = true;
            // 
            // chkCopyAllMetadata
            // 
            this.chkCopyAllMetadata.AutoSize = true;
            this.chkCopyAllMetadata.Location = new System.Drawing.Point(18, 88);
            this.chkCopyAllMetadata.Name = "chkCopyAllMetadata";
            this.chkCopyAllMetadata.Size = new System.Drawing.Size(390, 19);
            this.chkCopyAllMetadata.TabIndex = 0;
            this.chkCopyAllMetadata.Text = "Copy all metadata from the original file to  the uncommercialized file";
            this.toolTip1.SetToolTip(this.chkCopyAllMetadata, "Copying all the metadata from the original file can cause memory spikes  and take long time");
            this.chkCopyAllMetadata.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(15, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(408, 50);
            this.label3.TabIndex = 99;
            this.label3.Text = resources.GetString("label3.Text");
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHelp.Image = global::TalleZa.MediaCenter.Lifextender.Properties.Resources.help16;
            this.btnHelp.Location = new System.Drawing.Point(105, 447);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(30, 29);
            this.btnHelp.TabIndex = 91;
            this.btnHelp.TabStop = false;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(521, 484);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "OptionsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lifextender - Options";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.grpAutomatedScan.ResumeLayout(false);
            this.grpAutomatedScan.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPartialThreshold)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.grpAddInOptions.ResumeLayout(false);
            this.grpAddInOptions.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabAdvanced.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown numPartialThreshold;
        private System.Windows.Forms.CheckBox chkRemoveDuplicates;
        private System.Windows.Forms.CheckBox chkRemovePartials;
        private System.Windows.Forms.Label lblPartial;
        private System.Windows.Forms.CheckBox chkShowDialog;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox ddlTrashOption;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox txtRecordPath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblTVRecordPath;
        private System.Windows.Forms.TextBox txtWorkingDirectory;
        private System.Windows.Forms.Button btnBrowseWorking;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button btnInstallAddIn;
        private System.Windows.Forms.GroupBox grpAddInOptions;
        private System.Windows.Forms.CheckBox chkAlertAfterUnCommercialize;
        private System.Windows.Forms.Label lblInstallResult;
        private System.Windows.Forms.CheckBox chkDivertUpdateNotifications;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkCheckDaily;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkToggleShortcut;
        private System.Windows.Forms.CheckBox chkAlertNoConnection;
        private System.Windows.Forms.GroupBox grpAutomatedScan;
        private System.Windows.Forms.NumericUpDown numInterval;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MaskedTextBox txtScheduledTime;
        private System.Windows.Forms.TabPage tabPage4;
        private TalleZa.Library.FlickerFreeListView lstRuleSet;
        private System.Windows.Forms.Button btnAddRule;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnRemoveRule;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox ddlIncludeExclude;
        private System.Windows.Forms.ComboBox ddlAndOr;
        private System.Windows.Forms.Button btnTestRules;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.RadioButton rdoIntervalScan;
        private System.Windows.Forms.RadioButton rdoScheduledScan;
        private System.Windows.Forms.CheckBox chkAutomatedScan;
        private System.Windows.Forms.TabPage tabAdvanced;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkCopyThumbnail;
        private System.Windows.Forms.CheckBox chkCopyAllMetadata;
        private System.Windows.Forms.Button btnSyncMediaCenterCache;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnRemoveBlacklistFile;
        private System.Windows.Forms.Button btnAddBlacklistFile;
        private TalleZa.Library.FlickerFreeListView lstBlacklist;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.RadioButton rdoFileWatcher;
        private System.Windows.Forms.LinkLabel lnkMoveOriginalPath;
        private System.Windows.Forms.Button btnComSkipHelp;
        private System.Windows.Forms.Button btnComskipIni;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox ddlCommercialDetection;
        private System.Windows.Forms.Button btnRestoreDefault;
        private System.Windows.Forms.Button btnCheckForUpdate;
        private System.Windows.Forms.Button btnShowAnalyzerOptions;
        private System.Windows.Forms.Button btnShowAnalyzerForums;
        private System.Windows.Forms.CheckBox chkSendStats;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtOutputDirectory;
        private System.Windows.Forms.Button btnBrowseOutput;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox chkSleepAfterCompletion;
        private System.Windows.Forms.ComboBox ddlSleepMode;
    }
}
