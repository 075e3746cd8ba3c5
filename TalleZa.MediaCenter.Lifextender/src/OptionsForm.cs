/*
 * Two-way editor between the controls of this options dialog and Globals.Settings. Hydrate copies
 * settings into the controls, and Dehydrate copies the controls back, mostly by casting a combo
 * box's SelectedIndex to the matching enum, so item order in the designer must follow enum order.
 * Event handlers keep dependent controls enabled or visible as the user changes choices. Chosen
 * paths and the add-in install state are held in control Tag properties between handlers.
 * btnSave_Click validates the form and sets DialogResult.OK. Two handlers start worker threads
 * that return to the UI thread through Invoke.
 */
using System;
using System.Windows.Forms;
using TalleZa.Library.Windows;
using TalleZa.MediaCenter.Lifextender.Common;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using System.Collections.Generic;

namespace TalleZa.MediaCenter.Lifextender
{
    public partial class OptionsForm : BaseForm
    {
        /// <summary>
        /// True while Hydrate runs, so that EvaluateRuleCount skips its work for the many
        /// ItemChecked events raised while the rule list is refilled.
        /// </summary>
        private bool hydrating;
        /// <summary>
        /// Caption of the sync button before it shows "Syncing..."; the worker's Invoke callback
        /// puts it back.
        /// </summary>
        private string syncButtonOldText;
        /// <summary>
        /// Text colour for rules whose checkbox is cleared; checked rules use the form's ForeColor.
        /// </summary>
        private Color disabledColor = SystemColors.ControlDark;
        /// <summary>
        /// Starts at -1 so that the first SelectedIndex assignment in Hydrate is never treated as a
        /// repeat by ddlCommercialDetection_SelectedIndexChanged.
        /// </summary>
        private int lastSelectedIndex = -1;
        public OptionsForm()
        {
            this.InitializeComponent();

            // Shows the Save button, which is also the AcceptButton, in bold.
            this.btnSave.Font = new Font(SystemFonts.IconTitleFont, FontStyle.Bold);
        }

        /// <summary>
        /// Loads every control from Globals.Settings and then sets the enabled and visible states
        /// that the change handlers would otherwise set. It must run before the install button is
        /// used, because that button's Tag stays null until AlterAddInInstallState runs near the
        /// end.
        /// </summary>
        internal void Hydrate()
        {
            try
            {
                // Suppresses EvaluateRuleCount until the rule list and its check states are
                // complete; one call at the end then sets the rule buttons.
                this.hydrating = true;

                this.txtRecordPath.Text = Globals.Settings.RecordPath;
                // Selects by text, so each DiscardOptionType name in lower case must equal one of
                // "recycle", "delete" or "move"; Dehydrate reads the same choice back as an index.
                this.ddlTrashOption.SelectedItem = Globals.Settings.DiscardOption.ToString().ToLower();
                this.chkShowDialog.Checked = Globals.Settings.ShowTVShowInfoDialog;
                this.chkRemoveDuplicates.Checked = Globals.Settings.RemoveDuplicates;
                this.chkRemovePartials.Checked = Globals.Settings.RemovePartials;
                this.numPartialThreshold.Value = Globals.Settings.PartialThreshold;
                this.numInterval.Value = Globals.Settings.ScanIntervalMinutes;
                // Set directly because assigning Checked only raises CheckedChanged when the value
                // actually changes.
                this.numPartialThreshold.Enabled = this.chkRemovePartials.Checked;
                this.txtWorkingDirectory.Text = Globals.Settings.FullWorkingPath;
                this.chkAlertAfterUnCommercialize.Checked = Globals.Settings.AlertAfterUnCommercialize;
                this.chkCheckDaily.Checked = Globals.Settings.CheckForUpdatesDaily;
                this.chkDivertUpdateNotifications.Checked = Globals.Settings.DivertUpdateNotificationToAddIn;
                // The divert option only applies when daily update checks are on, which matches
                // chkCheckDaily_CheckedChanged.
                this.chkDivertUpdateNotifications.Enabled = this.chkCheckDaily.Checked;
                this.chkAlertNoConnection.Checked = Globals.Settings.AlertNoServerConnection;
                // Read from whether the startup shortcut exists rather than from a stored setting;
                // btnSave_Click creates or removes the shortcut directly.
                this.chkToggleShortcut.Checked = Utility.StartupShortcutExists();
                this.chkSendStats.Checked = Globals.Settings.SendAnonymousStats;
                this.chkCopyAllMetadata.Checked = Globals.Settings.KeepAllMetadata;
                this.chkCopyThumbnail.Checked = Globals.Settings.ForceMergeThumbnail;
                // The enum value is used as the item index: 0 is the first detection tool and 1
                // the second. Assigning the index raises
                // ddlCommercialDetection_SelectedIndexChanged, which shows the matching help
                // buttons.
                this.ddlCommercialDetection.SelectedIndex = (int)Globals.Settings.DetectionMode;

                // When no valid output folder is stored, the recording path is shown. Dehydrate
                // then stores null again for a path equal to RecordPath, so an unset output folder
                // survives a save unchanged.
                if (Directory.Exists(Globals.Settings.OutputPath))
                {
                    txtOutputDirectory.Text = Globals.Settings.OutputPath;
                }
                else
                {
                    txtOutputDirectory.Text = Globals.Settings.RecordPath;
                }

                // NoSleep and Suspend both use index 0; only the checkbox tells them apart.
                switch (Globals.Settings.SleepAfterCompletion)
                {
                    case SleepMode.NoSleep:
                        chkSleepAfterCompletion.Checked = false;
                        ddlSleepMode.SelectedIndex = 0;
                        break;

                    case SleepMode.Suspend:
                        chkSleepAfterCompletion.Checked = true;
                        ddlSleepMode.SelectedIndex = 0;
                        break;

                    case SleepMode.Hibernate:
                        chkSleepAfterCompletion.Checked = true;
                        ddlSleepMode.SelectedIndex = 1;
                        break;
                }
                // Called directly so the sleep-mode list is enabled to match the checkbox even
                // when Checked did not change.
                chkSleepAfterCompletion_CheckedChanged(null, null);

                // Refreshes the second item's "installed / not installed" caption to match the
                // current install state.
                this.UpdateDetectionModeDropDown();

                if (string.IsNullOrEmpty(Globals.Settings.DiscardMovePath))
                {
                    toolTip1.SetToolTip(lnkMoveOriginalPath, "Click to select a directory");
                    // A null Tag means no move folder has been chosen; ValidateForm and Dehydrate
                    // both test for it.
                    lnkMoveOriginalPath.Tag = null;
                }
                else
                {
                    lnkMoveOriginalPath.Tag = Globals.Settings.DiscardMovePath;
                    toolTip1.SetToolTip(lnkMoveOriginalPath, Globals.Settings.DiscardMovePath);
                }
                // The folder link is shown only for the "move" discard option, the same rule as in
                // ddlTrashOption_SelectedIndexChanged.
                lnkMoveOriginalPath.Visible = (Globals.Settings.DiscardOption == DiscardOptionType.Move);

                this.HydrateRuleSet();
                this.HydrateBlacklist();

                // Indexes follow the designer items: "all"/"any" for Binary and "Include"/"Ignore"
                // for Inclusion, the same order DehydrateRuleSet casts back.
                this.ddlAndOr.SelectedIndex = (int)Globals.Settings.RuleSet.Binary;
                this.ddlIncludeExclude.SelectedIndex = (int)Globals.Settings.RuleSet.Inclusion;

                // Any scan type other than Manual turns on the automated-scan checkbox; which
                // radio button is set is decided separately below.
                this.chkAutomatedScan.Checked = (TalleZa.MediaCenter.Lifextender.Common.AutoScanMode.Manual != Globals.Settings.ScanType);

                this.rdoScheduledScan.Checked = (AutoScanMode.Scheduled == Globals.Settings.ScanType);
                this.rdoIntervalScan.Checked = (AutoScanMode.Interval == Globals.Settings.ScanType);
                this.rdoFileWatcher.Checked = (AutoScanMode.FileWatcher == Globals.Settings.ScanType);
                this.grpAutomatedScan.Enabled = this.chkAutomatedScan.Checked;
                // With ScanType Manual no radio button is set; interval is chosen so that Dehydrate
                // always finds one checked if scanning is switched on later.
                if (!this.rdoScheduledScan.Checked && !this.rdoIntervalScan.Checked && !this.rdoFileWatcher.Checked)
                {
                    this.rdoIntervalScan.Checked = true;
                }

                // Formats the stored time as two-digit hours and minutes for the "90:00" mask; for
                // example 7:05 becomes "07:05".
                this.txtScheduledTime.Text = string.Format("{0:D2}:{1:D2}",Globals.Settings.ScheduledScanStartTime.Hour, Globals.Settings.ScheduledScanStartTime.Minute);
                this.numInterval.Enabled = this.rdoIntervalScan.Checked;
                this.txtScheduledTime.Enabled = this.rdoScheduledScan.Checked;

                this.lblInstallResult.Visible = false;

                // The working-folder browse button stays disabled until the recording path points
                // at an existing folder.
                this.btnBrowseWorking.Enabled = Directory.Exists(this.txtRecordPath.Text.Trim());
                this.AlterAddInInstallState();

                this.hydrating = false;
                // Runs after the flag is cleared; while hydrating is true it would return at once.
                this.EvaluateRuleCount();
            }
            catch (Exception ex)
            {
                // Logs the failure and rethrows, so the caller still sees the exception.
                Functions.LogError("Hydrating options form", ex);
                throw;
            }
        }

        /// <summary>
        /// Writes each control back into Globals.Settings without validating; ValidateForm covers
        /// paths and the time. Every combo box is converted by casting its index, so the enum order
        /// must match the item order.
        /// </summary>
        internal void Dehydrate()
        {
            Globals.Settings.RecordPath = this.txtRecordPath.Text;
            Globals.Settings.DiscardOption = (TalleZa.MediaCenter.Lifextender.Common.DiscardOptionType)this.ddlTrashOption.SelectedIndex;
            Globals.Settings.ShowTVShowInfoDialog = this.chkShowDialog.Checked;
            Globals.Settings.RemoveDuplicates = this.chkRemoveDuplicates.Checked;
            Globals.Settings.RemovePartials = this.chkRemovePartials.Checked;
            Globals.Settings.PartialThreshold = (int)this.numPartialThreshold.Value;
            Globals.Settings.ScanIntervalMinutes = (int)this.numInterval.Value;
            // The text box holds the full working path (parent plus Constants.WorkingDirName),
            // while the setting stores only the parent. For example "D:\Temp\<name>" is saved as
            // "D:\Temp".
            Globals.Settings.WorkingPath = Path.GetDirectoryName(this.txtWorkingDirectory.Text);
            Globals.Settings.AlertAfterUnCommercialize = this.chkAlertAfterUnCommercialize.Checked;
            Globals.Settings.CheckForUpdatesDaily = this.chkCheckDaily.Checked;
            Globals.Settings.DivertUpdateNotificationToAddIn = this.chkDivertUpdateNotifications.Checked;
            Globals.Settings.AlertNoServerConnection = this.chkAlertNoConnection.Checked;
            Globals.Settings.SendAnonymousStats = this.chkSendStats.Checked;
            Globals.Settings.KeepAllMetadata = this.chkCopyAllMetadata.Checked;
            Globals.Settings.ForceMergeThumbnail = this.chkCopyThumbnail.Checked;
            Globals.Settings.DetectionMode = (CommercialDetectionMode)this.ddlCommercialDetection.SelectedIndex;

            // Reverses the mapping in Hydrate: unchecked gives NoSleep, index 0 gives Suspend, and
            // index 1 gives Hibernate.
            if (chkSleepAfterCompletion.Checked)
            {
                Globals.Settings.SleepAfterCompletion = ddlSleepMode.SelectedIndex == 0 ?
                         TalleZa.MediaCenter.Lifextender.Common.SleepMode.Suspend : 
                         TalleZa.MediaCenter.Lifextender.Common.SleepMode.Hibernate;
            }
            else
            {
                Globals.Settings.SleepAfterCompletion = TalleZa.MediaCenter.Lifextender.Common.SleepMode.NoSleep;
            }

            var path = txtOutputDirectory.Text.Trim();

            // The output folder is kept only if it exists and is not the recording folder,
            // compared without case. Otherwise null is stored, and Hydrate then shows the
            // recording path in its place.
            if (Directory.Exists(path) && path.ToLower() != Globals.Settings.RecordPath.ToLower())
            {
                Globals.Settings.OutputPath = path;
            }
            else
            {
                Globals.Settings.OutputPath = null;
            }

            // The Tag is set by Hydrate or by the link's folder dialog, and it stays even when the
            // discard option is not "move".
            if (lnkMoveOriginalPath.Tag != null)
            {
                Globals.Settings.DiscardMovePath = lnkMoveOriginalPath.Tag.ToString();
            }
            else
            {
                Globals.Settings.DiscardMovePath = null;
            }

            // With automated scanning switched off, Manual is saved whatever radio button is set.
            // Hydrate makes sure one radio button is always checked.
            if (!this.chkAutomatedScan.Checked)
            {
                Globals.Settings.ScanType = AutoScanMode.Manual;
            }
            else if (this.rdoIntervalScan.Checked)
            {
                Globals.Settings.ScanType = AutoScanMode.Interval;
            }
            else if (this.rdoScheduledScan.Checked)
            {
                Globals.Settings.ScanType = AutoScanMode.Scheduled;
            }
            else if (this.rdoFileWatcher.Checked)
            {
                Globals.Settings.ScanType = AutoScanMode.FileWatcher;
            }
            
            // Builds an ISO-style date-time on day one of year one, so only the time of day
            // counts. For example "07:30" becomes "0001-01-01T07:30:00".
            var dateString = string.Format("0001-01-01T{0}:00", this.txtScheduledTime.Text);
            Globals.Settings.ScheduledScanStartTime = DateTime.Parse(dateString);

            // DehydrateRuleSet also writes each item's check state into the Rule object held in
            // its Tag.
            Globals.Settings.RuleSet = this.DehydrateRuleSet();

            Globals.Settings.Blacklist = this.DehydrateBlacklist();
        }

        /// <summary>
        /// Refills the blacklist from settings, skipping files that no longer exist. The next
        /// Dehydrate therefore drops those files from the stored list.
        /// </summary>
        private void HydrateBlacklist()
        {
            this.lstBlacklist.Items.Clear();

            foreach (string file in Globals.Settings.Blacklist)
            {
                if (File.Exists(file))
                {
                    this.lstBlacklist.Items.Add(this.BlacklistToListViewItem(file));
                }
            }
        }

        /// <summary>
        /// Returns the original-case paths kept in each item's Tag, in list order.
        /// </summary>
        private List<string> DehydrateBlacklist()
        {
            var items = new List<string>();

            string file;
            foreach (ListViewItem item in this.lstBlacklist.Items)
            {
                file = (string)item.Tag;
                // Stored as the file system spells it (a case-sensitive one would not find a
                // lower-cased path); the scan compares without regard to case.
                items.Add(file);
            }

            return items;
        }

        /// <summary>
        /// Shows only the file name but keys the item by the lower-cased full path, which
        /// btnAddBlacklistFile_Click uses with ContainsKey to reject duplicates regardless of case.
        /// Image 1 of imageList1 is the recording icon.
        /// </summary>
        private ListViewItem BlacklistToListViewItem(string file)
        {
            return new ListViewItem(Path.GetFileName(file))
            {
                Name = file.ToLower(),
                ImageIndex = 1,
                Tag = file
            };
        }

        /// <summary>
        /// Each item holds its Rule in Tag, so later edits to the list act on those same Rule
        /// objects.
        /// </summary>
        internal void HydrateRuleSet()
        {
            this.lstRuleSet.Items.Clear();

            foreach (Rule r in Globals.Settings.RuleSet.Rules)
            {
                this.lstRuleSet.Items.Add(this.RuleToListViewItem(r));
            }
        }

        /// <summary>
        /// Builds a new RuleSet from the combo boxes and the list. It does not copy the rules: each
        /// Rule in an item's Tag gets Enabled set from the item's checkbox and is added as is.
        /// </summary>
        internal TalleZa.MediaCenter.Lifextender.Common.RuleSet DehydrateRuleSet()
        {
            TalleZa.MediaCenter.Lifextender.Common.RuleSet rs = new TalleZa.MediaCenter.Lifextender.Common.RuleSet();

            rs.Binary = (RuleSetBinary)ddlAndOr.SelectedIndex;
            rs.Inclusion = (RuleSetInclusion)ddlIncludeExclude.SelectedIndex;

            Rule r;
            foreach (ListViewItem item in this.lstRuleSet.Items)
            {
                r = item.Tag as Rule;
                r.Enabled = item.Checked;
                rs.Rules.Add(r);
            }

            return rs;
        }

        /// <summary>
        /// Uses the rule's ToString as the caption. A disabled rule gets the grey disabledColor so
        /// it looks inactive in the list; lstRuleSet_ItemChecked keeps the colour in step
        /// afterwards.
        /// </summary>
        internal ListViewItem RuleToListViewItem(Rule r)
        {
            ListViewItem item = new ListViewItem(r.ToString());
            item.ImageIndex = 0;
            item.Tag = r;
            item.Checked = r.Enabled;

            if (!r.Enabled)
            {
                item.ForeColor = disabledColor;
            }
            else
            {
                item.ForeColor = this.ForeColor;
            }

            return item;
        }


        /// <summary>
        /// Only the caption of item 1 changes; its index, and so the stored DetectionMode, stays
        /// the same.
        /// </summary>
        private void UpdateDetectionModeDropDown()
        {
            if (!Functions.IsShowAnalyzerInstalled())
            {
                this.ddlCommercialDetection.Items[1] = "ShowAnalyzer - not installed";
                return;
            }

            this.ddlCommercialDetection.Items[1] = "ShowAnalyzer - installed";
        }

        /// <summary>
        /// Remove is enabled whenever there are rules; Test is enabled only if at least one rule is
        /// checked, since only checked rules are enabled in the RuleSet.
        /// </summary>
        private void EvaluateRuleCount()
        {
            if (this.hydrating) { return; }


            this.btnRemoveRule.Enabled = this.lstRuleSet.Items.Count > 0;

            bool ok = false;
            foreach (ListViewItem item in this.lstRuleSet.Items)
            {
                if (item != null && item.Checked)
                {
                    ok = true; break;
                }
            }
            this.btnTestRules.Enabled = ok;
        }

        /// <summary>
        /// Marks the recording-path label in bold red and opens the folder browser one second
        /// later. A new thread sleeps, then uses Invoke to run btnBrowse_Click on the UI thread.
        /// Any exception from the dialog is swallowed there.
        /// </summary>
        internal void FocusValidTVRecordPath()
        {
            this.lblTVRecordPath.ForeColor = Color.Red;
            lblTVRecordPath.Font = new Font(this.lblTVRecordPath.Font, FontStyle.Bold);
            ThreadStart ts = new ThreadStart(delegate()
            {
                Thread.Sleep(1000);
                this.Invoke(new MethodInvoker(delegate()
                    {
                        try
                        {
                            btnBrowse_Click(null, null);
                        }
                        catch (Exception) { }
                    }));
            });
            Thread t = new Thread(ts);
            t.Start();
        }
        /// <summary>
        /// Reads the add-in state once and stores it in the install button's Tag as a bool, which
        /// btnInstallAddIn_Click uses to decide between install and uninstall. The button is bold
        /// only when the add-in is not installed.
        /// </summary>
        private void AlterAddInInstallState()
        {
            var installed = Functions.IsMediaCenterAddInInstalled();

            this.grpAddInOptions.Enabled = installed;
            this.btnInstallAddIn.Text = string.Format("{0} Media Center Add-in", installed ? "Uninstall" : "Install");
            this.btnInstallAddIn.Tag = installed;

            this.btnInstallAddIn.Font = new Font(SystemFonts.IconTitleFont, installed ? FontStyle.Regular : FontStyle.Bold);
        }

        /// <summary>
        /// Checks in order: recording folder, move target (only for "move"), the working folder's
        /// parent, and the scheduled time. The first failure shows a message and returns false. The
        /// time check also writes the parsed time into the settings.
        /// </summary>
        private bool ValidateForm()
        {
            if (!Directory.Exists(this.txtRecordPath.Text.Trim()))
            {
                Functions.NotifyError("The recorded TV path specified does not exist. Please choose a directory that exists.");
                return false;
            }

            // "move" is the only option that needs a target folder.
            if ((DiscardOptionType)this.ddlTrashOption.SelectedIndex == DiscardOptionType.Move)
            {
                if (this.lnkMoveOriginalPath.Tag == null || !Directory.Exists(this.lnkMoveOriginalPath.Tag.ToString())) 
                {
                    Functions.NotifyError("The location where the original file will be moved to is not valid. Please choose a valid directory.");
                    return false;
                }
            }

            // The working box holds parent plus working folder name, so only the parent has to
            // exist; the working folder itself may not exist yet.
            if (this.txtWorkingDirectory.Text == string.Empty || !Directory.Exists(Path.GetDirectoryName(this.txtWorkingDirectory.Text)))
            {
                Functions.NotifyError("The working directory path specified does not exist. Please choose a directory that exists.");
                return false;
            }

            try
            {
                // The same conversion as in Dehydrate; an entry such as "25:00" makes
                // DateTime.Parse throw, which produces the error message.
                var dateString = string.Format("0001-01-01T{0}:00", this.txtScheduledTime.Text);
                Globals.Settings.ScheduledScanStartTime = DateTime.Parse(dateString);
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a valid military time for the scheduled scan", "Lifextender", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        private void chkSleepAfterCompletion_CheckedChanged(object sender, EventArgs e)
        {
            ddlSleepMode.Enabled = chkSleepAfterCompletion.Checked;
        }

        private void btnShowAnalyzerForums_Click(object sender, EventArgs e)
        {
            Utility.LaunchUrl("http://www.dragonglobal.org/forums/forumdisplay.php?s=85a7917402ac8c5ef7f549147be00a96&f=14");
        }

        /// <summary>
        /// Looks for SAConfig.exe in the folder returned by Functions.GetShowAnalyzerPath. It
        /// reports a missing file, but ignores any failure to start the program.
        /// </summary>
        private void btnShowAnalyzerOptions_Click(object sender, EventArgs e)
        {
            var utilPath = Path.Combine(Functions.GetShowAnalyzerPath(),"SAConfig.exe");

            if (!File.Exists(utilPath))
            {
                MessageBox.Show("The ShowAnalyzer settings program could not be found.", "Program not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try { System.Diagnostics.Process.Start(utilPath); }
            catch (Exception) { }
        }

        /// <summary>
        /// The guard against lastSelectedIndex stops repeated work. Trace, with the second tool not
        /// installed: the user picks 1, lastSelectedIndex becomes 1, the prompt appears, and
        /// SelectedIndex is reset to 0. That raises this event again; 0 differs from 1, so it runs
        /// as the index-0 case and shows the index-0 buttons.
        /// </summary>
        private void ddlCommercialDetection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlCommercialDetection.SelectedIndex == lastSelectedIndex) { return; }

            var comskip = (ddlCommercialDetection.SelectedIndex == 0);
            this.lastSelectedIndex = this.ddlCommercialDetection.SelectedIndex; 

            if (!comskip)
            {
                this.UpdateDetectionModeDropDown();
                if (!Functions.IsShowAnalyzerInstalled())
                {
                    string notice = "This option is only available when ShowAnalyzer is installed.\n\nShowAnalyzer is a separate download/install and costs $20 - however a 2-week trial is available.\n\nWould you like additional information on ShowAnalyzer?\n\n(Mention Lifextender in the comments upon check-out and 10% will be donated to Lifextender development)";
                    DialogResult result = MessageBox.Show(notice, "ShowAnalyzer Not Found", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        Utility.LaunchUrl("http://dragonglobal.org/showanalyzer.html");
                    }

                    // Falls back to the index-0 tool; the event this raises updates the buttons,
                    // which is why the method returns here.
                    this.ddlCommercialDetection.SelectedIndex = 0;
                    return;
                }
            }
            this.UpdateDetectionButtons(comskip);
        }

        /// <summary>
        /// Shows one pair of help/settings buttons for the chosen tool. The two pairs sit in the
        /// same place on the tab.
        /// </summary>
        private void UpdateDetectionButtons(bool comskip)
        {
            this.btnComSkipHelp.Visible = comskip;
            this.btnComskipIni.Visible = comskip;

            this.btnShowAnalyzerForums.Visible = !comskip;
            this.btnShowAnalyzerOptions.Visible = !comskip;
        }

        private void ddlTrashOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.lnkMoveOriginalPath.Visible = ((DiscardOptionType)ddlTrashOption.SelectedIndex == DiscardOptionType.Move);
        }

        /// <summary>
        /// Opens at the saved move folder when it exists, otherwise at the recording path. The
        /// chosen folder goes into the link's Tag and tooltip, not into settings, until Dehydrate
        /// runs.
        /// </summary>
        private void lnkMoveOriginalPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Globals.Settings.DiscardMovePath) && Directory.Exists(Globals.Settings.DiscardMovePath))
            {
                this.folderBrowserDialog1.SelectedPath = Globals.Settings.DiscardMovePath;
            }
            else
            {
                this.folderBrowserDialog1.SelectedPath = Globals.Settings.RecordPath;
            }

            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                // The recording folder itself is refused, compared without case after trimming the
                // text box. The dialog is reopened by calling this handler again, and it repeats
                // until the user picks another folder or cancels.
                if (this.folderBrowserDialog1.SelectedPath.ToLower() == this.txtRecordPath.Text.ToLower().Trim())
                {
                    MessageBox.Show("Please choose a directory other than your recording directory.", "Lifextender Options", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    lnkMoveOriginalPath_LinkClicked(null, null);
                    return;
                }

                this.lnkMoveOriginalPath.Tag = this.folderBrowserDialog1.SelectedPath;
                toolTip1.SetToolTip(lnkMoveOriginalPath, lnkMoveOriginalPath.Tag.ToString());
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Utility.LaunchUrl("http://www.tvtrimmer.example/documentation.aspx");
        }

        /// <summary>
        /// Starts at the parent of the current working path. A folder at or inside the recording
        /// path (case-insensitive prefix test) is refused and the dialog reopens. An accepted
        /// folder gets Constants.WorkingDirName appended, the full form Dehydrate expects.
        /// </summary>
        private void btnBrowseWorking_Click(object sender, EventArgs e)
        {
            if (this.txtWorkingDirectory.Text != string.Empty)
            {
                this.folderBrowserDialog1.SelectedPath = Path.GetDirectoryName(this.txtWorkingDirectory.Text);
            }

            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                if (Directory.Exists(this.txtRecordPath.Text.Trim()) && this.folderBrowserDialog1.SelectedPath.ToLower().StartsWith(this.txtRecordPath.Text.ToLower().Trim()))
                {
                    MessageBox.Show("Please choose a directory outside of your recording directory.", "Lifextender Options", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.btnBrowseWorking_Click(sender, e);
                    return;
                }

                this.txtWorkingDirectory.Text = Path.Combine(this.folderBrowserDialog1.SelectedPath, Constants.WorkingDirName);
            }
        }

        /// <summary>
        /// A string sender is a start folder passed in by the recursive call below;
        /// FocusValidTVRecordPath and the designer pass other senders, so the dialog starts at the
        /// current text.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog1.SelectedPath = this.txtRecordPath.Text.Trim();

            if (sender is string)
            {
                this.folderBrowserDialog1.SelectedPath = sender.ToString();
            }

            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                // Path.GetDirectoryName returns null for a drive root such as "C:\", so roots are
                // refused. The dialog reopens at the same folder by passing it as sender.
                if (Path.GetDirectoryName(this.folderBrowserDialog1.SelectedPath) == null)
                {
                    Functions.NotifyAlert("Please choose a path that is not the root of a drive.");
                    btnBrowse_Click(this.folderBrowserDialog1.SelectedPath, null);
                    return;
                }

                var selectedPath = this.folderBrowserDialog1.SelectedPath;
                var lastSegment = Path.GetFileName(selectedPath);
                // Only a last segment equal to "recorded tv" (any case) is re-cased. It is
                // title-cased and " Tv" is replaced with " TV", so "d:\recorded tv" becomes
                // "d:\Recorded TV".
                if (lastSegment.ToLower() == "recorded tv")
                {
                    var beginning = Path.GetDirectoryName(selectedPath);
                    lastSegment = Library.Strings.ProperCase(lastSegment).Replace(" Tv", " TV");
                    selectedPath = Path.Combine(beginning, lastSegment);
                }

                txtRecordPath.Text = selectedPath;
                this.btnBrowseWorking.Enabled = Directory.Exists(this.txtRecordPath.Text.Trim());

                // When no working path exists yet, a default is made next to the recording folder:
                // the recording folder's parent plus Constants.WorkingDirName.
                if (this.txtWorkingDirectory.Text == string.Empty)
                {
                    this.txtWorkingDirectory.Text = Path.Combine(Path.GetDirectoryName(txtRecordPath.Text), Constants.WorkingDirName);
                }
            }
        }

        private void chkRemovePartials_CheckedChanged(object sender, EventArgs e)
        {
            numPartialThreshold.Enabled = chkRemovePartials.Checked;
        }

        /// <summary>
        /// Only validates. After the shortcut is toggled, setting DialogResult closes the modal
        /// form with OK; the settings are not written here.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {

            if (!this.ValidateForm()) { return; }

            // Applied at once because the checkbox has no stored setting; Hydrate reads it back
            // from the file system.
            Utility.ToggleStartupShortcut(this.chkToggleShortcut.Checked);

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Pauses the service's periodic update timer so it cannot fire during the manual check. A
        /// null result means work is still running: the user is told to wait and the timer
        /// restarts. On success the settings are saved after the timer restarts.
        /// </summary>
        private void btnCheckForUpdate_Click(object sender, EventArgs e)
        {
            Globals.LifextenderService.updateCheckTimer.Stop();
            if (Utility.CheckForUpdateAndPromptUpdate(false) == null)
            {
                Functions.NotifyAlert("Please wait until all processing is complete before attempting an update.");
                Globals.LifextenderService.updateCheckTimer.Start();
                return;
            }

            Globals.LifextenderService.updateCheckTimer.Start();
            Globals.Settings.Save();
        }

        private void btnComskipIni_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the ini file in the application's startup folder with Notepad. Any failure
                // is shown to the user and logged.
                string comskipFile = Path.Combine(global::System.Windows.Forms.Application.StartupPath, "comskip.ini");
                new Process() { StartInfo = new ProcessStartInfo("notepad.exe", comskipFile) }.Start();
            }
            catch (Exception ex)
            {
                Functions.NotifyError("There was an error opening the comskip.ini file. Please check the event log for details.");
                Functions.LogError("Opening comskip ini file", ex);
            }
        }

        private void btnInstallAddIn_Click(object sender, EventArgs e)
        {
            // The Tag is null until AlterAddInInstallState has run; a true Tag means the add-in is
            // installed, so the click uninstalls it.
            if (this.btnInstallAddIn.Tag == null) { return; }

            var statusFormat = "Lifextender Add-in has been {0}";
            bool result = false;
            if ((bool)this.btnInstallAddIn.Tag)
            {
                result = Utility.UninstallMediaCenterAddIn(false);
                statusFormat = string.Format(statusFormat, "uninstalled");
            }
            else
            {
                result = Utility.InstallMediaCenterAddIn(false);
                statusFormat = string.Format(statusFormat, "installed");
            }

            // The result label appears only on success. The button and options group are refreshed
            // from the real install state either way.
            if (result)
            {
                this.lblInstallResult.Text = statusFormat;
                this.lblInstallResult.Visible = true;
            }

            this.AlterAddInInstallState();
        }

        private void btnRestoreDefault_Click(object sender, EventArgs e)
        {
            var message = "Are you sure you want to overite your existing settings with the default settings?";
            if (MessageBox.Show(message, "Lifextender", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Restores the default settings, then reloads every control from the new values.
                Utility.RestoreDefaultSettings();
                this.Hydrate();
            }
        }

        private void chkCheckDaily_CheckedChanged(object sender, EventArgs e)
        {
            this.chkDivertUpdateNotifications.Enabled = this.chkCheckDaily.Checked;
        }

        private void rdoIntervalScan_CheckedChanged(object sender, EventArgs e)
        {
            this.numInterval.Enabled = this.rdoIntervalScan.Checked;
        }

        private void rdoScheduledScan_CheckedChanged(object sender, EventArgs e)
        {
            this.txtScheduledTime.Enabled = this.rdoScheduledScan.Checked;
        }

        private void chkAutomatedScan_CheckedChanged(object sender, EventArgs e)
        {
            this.grpAutomatedScan.Enabled = this.chkAutomatedScan.Checked;
        }

        private void btnComSkipHelp_Click(object sender, EventArgs e)
        {
            Utility.LaunchUrl("http://www.comskip-tuning.example/files/tuning.htm");
        }

        /// <summary>
        /// The dialog's Rule is added as a new item; the counts are re-evaluated even when the
        /// dialog is cancelled.
        /// </summary>
        private void btnAddRule_Click(object sender, EventArgs e)
        {
            RuleForm rf = new RuleForm();
            rf.DataBindOptions();
            if (rf.ShowDialog() == DialogResult.OK)
            {
                this.lstRuleSet.Items.Add(this.RuleToListViewItem(rf.Rule));
            }
            this.EvaluateRuleCount();
        }

        private void btnRemoveRule_Click(object sender, EventArgs e)
        {
            if (this.lstRuleSet.SelectedItems.Count == 0) { return; }

            string message = string.Format("Are you sure you want to remove {0}?", this.lstRuleSet.SelectedItems.Count > 1 ? "these rules" : "this rule");
            DialogResult r = MessageBox.Show(message, "Remove Rules", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // The selection is copied before anything is removed, because removing items changes
            // SelectedItems while it is being enumerated.
            List<ListViewItem> itemsToRemove = new List<ListViewItem>();
            foreach (ListViewItem item in this.lstRuleSet.SelectedItems)
            {
                itemsToRemove.Add(item);
            }

            if (r == DialogResult.Yes)
            {
                foreach (ListViewItem item in itemsToRemove)
                {
                    item.Remove();
                }
            }
            this.EvaluateRuleCount();
        }

        /// <summary>
        /// Tests the rules as currently shown, including unsaved edits and check states. The button
        /// is disabled during the modal dialog, and EvaluateRuleCount decides afterwards whether it
        /// is enabled again.
        /// </summary>
        private void btnTestRules_Click(object sender, EventArgs e)
        {
            var oldButtonLabel = btnTestRules.Text;
            btnTestRules.Text = "Testing...";
            btnTestRules.Enabled = false;

            RuleSetTestResultsForm results = new RuleSetTestResultsForm();
            results.RuleSet = this.DehydrateRuleSet();
            results.ShowDialog();

            btnTestRules.Text = oldButtonLabel;
            this.EvaluateRuleCount();
        }

        /// <summary>
        /// Works only when exactly one rule is selected. On OK the edited rule replaces the old
        /// item at the same index, so the list order, and the order DehydrateRuleSet sees, is
        /// unchanged.
        /// </summary>
        private void lstRuleSet_DoubleClick(object sender, EventArgs e)
        {
            if (this.lstRuleSet.SelectedItems.Count != 1) { return; }

            ListViewItem item = this.lstRuleSet.SelectedItems[0];
            int index = item.Index;

            RuleForm rf = new RuleForm();
            rf.DataBindOptions();
            rf.Rule = item.Tag as Rule;
            if (rf.ShowDialog() == DialogResult.OK)
            {
                this.lstRuleSet.Items.Remove(item);
                this.lstRuleSet.Items.Insert(index, this.RuleToListViewItem(rf.Rule));

            }
        }

        private void lstRuleSet_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // A newly checked rule means at least one is enabled, so Test can be enabled directly.
            // An unchecked one may have been the last, so a full recount is needed.
            if (e.Item.Checked)
            {
                e.Item.ForeColor = this.ForeColor;
                this.btnTestRules.Enabled = true;
            }
            else
            {
                e.Item.ForeColor = disabledColor;
                this.EvaluateRuleCount();
            }
        }

        /// <summary>
        /// Several files can be picked at once. Each file that exists and is not already listed is
        /// added; duplicates are detected through the lower-cased key set in
        /// BlacklistToListViewItem.
        /// </summary>
        private void btnAddBlacklistFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.AutoUpgradeEnabled = true;
            ofd.CheckFileExists = true;
            ofd.InitialDirectory = Globals.Settings.RecordPath;
            ofd.Multiselect = true;
            ofd.Filter="Media Center TV (*.dvr-ms)|*.dvr-ms|All files (*.*)|*.*";
            DialogResult dr = ofd.ShowDialog();
            if (dr != DialogResult.OK) { return; }

            foreach (string f in ofd.FileNames)
            {
                if (File.Exists(f) && !this.lstBlacklist.Items.ContainsKey(f.ToLower()))
                {
                    this.lstBlacklist.Items.Add(this.BlacklistToListViewItem(f));
                }
            }
        }

        private void btnRemoveBlacklistFile_Click(object sender, EventArgs e)
        {
            if (this.lstBlacklist.SelectedItems.Count == 0) { return; }

            string message = string.Format("Are you sure you want to remove {0}?", this.lstBlacklist.SelectedItems.Count > 1 ? "these files" : "this file");
            DialogResult r = MessageBox.Show(message, "Remove Blacklisted Files", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Copied before removal, for the same reason as in btnRemoveRule_Click.
            List<ListViewItem> itemsToRemove = new List<ListViewItem>();
            foreach (ListViewItem item in this.lstBlacklist.SelectedItems)
            {
                itemsToRemove.Add(item);
            }

            if (r == DialogResult.Yes)
            {
                foreach (ListViewItem item in itemsToRemove)
                {
                    item.Remove();
                }
            }
        }

        /// <summary>
        /// Disables the whole form while the sync runs on a worker thread; SyncMetadataThreaded
        /// enables it again through Invoke.
        /// </summary>
        private void btnSyncMediaCenterCache_Click(object sender, EventArgs e)
        {
            this.syncButtonOldText = this.btnSyncMediaCenterCache.Text;
            this.btnSyncMediaCenterCache.Text = "Syncing...";
            this.Enabled = false;
            ThreadStart ts = new ThreadStart(this.SyncMetadataThreaded);
            Thread t = new Thread(ts);
            t.Start();
        }

        private void SyncMetadataThreaded()
        {
            // The flag passed is true when the button was highlighted by holding Shift (see
            // tabControl1_KeyDown). Once the sync finishes, the UI work is marshalled back to the
            // form's thread: the caption is restored, the form re-enabled and brought to the
            // foreground, and the highlight cleared.
            Utility.EnsureMediaCenterMetadataSynced(this.btnSyncMediaCenterCache.ForeColor == SystemColors.Highlight);
            this.Invoke(new MethodInvoker(delegate()
            {
                this.btnSyncMediaCenterCache.Text = this.syncButtonOldText;
                this.Enabled = true;
                TalleZa.Library.Windows.Forms.SetForegroundWindow(this.Handle);

                btnSyncMediaCenterCache.Font = new Font(btnSyncMediaCenterCache.Font, FontStyle.Regular);
                btnSyncMediaCenterCache.ForeColor = SystemColors.ControlText;
            }));
        }

        /// <summary>
        /// Holding Shift while the tab control has focus shows the sync button in bold highlight
        /// colour; this colour is what SyncMetadataThreaded checks to choose its mode.
        /// </summary>
        private void tabControl1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Shift)
            {
                btnSyncMediaCenterCache.Font = new Font(btnSyncMediaCenterCache.Font, FontStyle.Bold);
                btnSyncMediaCenterCache.ForeColor = SystemColors.Highlight;
            }
        }

        private void tabControl1_KeyUp(object sender, KeyEventArgs e)
        {
            // Only a key-up of Shift alone clears the highlight; other key releases leave it on.
            if (e.KeyData == Keys.ShiftKey)
            {
                btnSyncMediaCenterCache.Font = new Font(btnSyncMediaCenterCache.Font, FontStyle.Regular);
                btnSyncMediaCenterCache.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Starts the dialog at the parent of the shown output folder. The chosen folder is shown
        /// as is; Dehydrate decides whether it is stored.
        /// </summary>
        private void btnBrowseOutput_Click(object sender, EventArgs e)
        {
            if (this.txtOutputDirectory.Text != string.Empty)
            {
                this.folderBrowserDialog1.SelectedPath = Path.GetDirectoryName(this.txtOutputDirectory.Text);
            }

            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                txtOutputDirectory.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        

    }
}
