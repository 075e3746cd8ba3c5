/*
 * Tests the options window, the rule editor, the rule test window, and utility actions such as
 * restoring defaults, logging and the startup shortcut. Private controls and methods of the forms
 * are reached by reflection through Field and Call. ChangedSettings builds settings that differ
 * from the defaults in nearly every field and are backed by real folders. A round trip through the
 * form can therefore be compared as serialized XML. Validation and dialogs run on the test thread,
 * and MessageBoxes.Dismiss closes and counts each box they show.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using StandIn;
using TalleZa.MediaCenter.Lifextender;
using TalleZa.MediaCenter.Lifextender.Common;
using Xunit;

namespace Lifextender.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// Only non-public instance fields are found; with a wrong name GetField returns null and
        /// the cast line throws.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static object Call(object o, string name, params object[] args)
        {
            // Invoke wraps any exception thrown by the method in a TargetInvocationException.
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        private static Settings ChangedSettings()
        {
            string dir = CommonTests.NewFolder();
            // The record, move and output folders are created under the unique folder so that the
            // paths point to existing directories.
            Directory.CreateDirectory(Path.Combine(dir, "Recorded TV"));
            Directory.CreateDirectory(Path.Combine(dir, "moved"));
            Directory.CreateDirectory(Path.Combine(dir, "out"));
            string blacklisted = Path.Combine(dir, "Recorded TV", "bad.dvr-ms");
            // A real file backs the blacklist entry.
            File.WriteAllText(blacklisted, "x");
            // Only the time of day of ScheduledScanStartTime is used by the tests; 07:05 is the
            // text the validation test restores.
            Settings settings = new Settings
            {
                RecordPath = Path.Combine(dir, "Recorded TV"),
                WorkingPath = dir,
                DiscardOption = DiscardOptionType.Move,
                DiscardMovePath = Path.Combine(dir, "moved"),
                OutputPath = Path.Combine(dir, "out"),
                ShowTVShowInfoDialog = false,
                RemovePartials = true,
                RemoveDuplicates = true,
                PartialThreshold = 30,
                ScanIntervalMinutes = 45,
                AlertAfterUnCommercialize = false,
                CheckForUpdatesDaily = true,
                DivertUpdateNotificationToAddIn = true,
                AlertNoServerConnection = false,
                SendAnonymousStats = false,
                KeepAllMetadata = true,
                ForceMergeThumbnail = true,
                SleepAfterCompletion = SleepMode.Hibernate,
                ScanType = AutoScanMode.Scheduled,
                ScheduledScanStartTime = new DateTime(1, 1, 1, 7, 5, 0)
            };
            settings.Blacklist.Add(blacklisted);
            settings.RuleSet = new RuleSet { Binary = RuleSetBinary.Or, Inclusion = RuleSetInclusion.Ignore };
            settings.RuleSet.Rules.Add(new Rule { CategoryKey = RuleCategoryName.SeriesTitle, Operand = RuleCategoryOperand.Contains, Value = "news" });
            // A disabled rule checks that Enabled survives the round trip.
            settings.RuleSet.Rules.Add(new Rule { CategoryKey = RuleCategoryName.Duration, Operand = RuleCategoryOperand.IsLessThan, Value = 20, Enabled = false });
            return settings;
        }

        private static string Xml(Settings settings)
        {
            StringWriter writer = new StringWriter();
            // XmlSerializer writes every public read/write member, so comparing the two strings
            // catches any setting the form fails to carry.
            new System.Xml.Serialization.XmlSerializer(typeof(Settings)).Serialize(writer, settings);
            return writer.ToString();
        }

        [Fact]
        public void OptionsHydrateThenDehydrateKeepsEverySetting()
        {
            Settings changed = ChangedSettings();
            Globals.Settings = changed;
            OptionsForm form = new OptionsForm();
            // Hydrate fills the controls from Globals.Settings. Globals.Settings is then replaced
            // by defaults before Dehydrate writes the controls back, so any value the form does
            // not carry shows up as a default.
            form.Hydrate();

            Globals.Settings = new Settings();
            form.Dehydrate();

            Assert.Equal(Xml(changed), Xml(Globals.Settings));
        }

        [Fact]
        public void OptionsValidationRefusesEachBadEntry()
        {
            Globals.Settings = ChangedSettings();
            OptionsForm form = new OptionsForm();
            form.Hydrate();
            // ValidateForm is private and is invoked by reflection; it accepts the settings as
            // loaded.
            Func<bool> validate = () => (bool)Call(form, "ValidateForm");
            Assert.True(validate());

            TextBox record = Field<TextBox>(form, "txtRecordPath");
            TextBox working = Field<TextBox>(form, "txtWorkingDirectory");
            LinkLabel move = Field<LinkLabel>(form, "lnkMoveOriginalPath");
            MaskedTextBox time = Field<MaskedTextBox>(form, "txtScheduledTime");
            // Each bad entry must raise exactly one message box and give false; the mend step
            // restores the control so that only one fault is tested at a time.
            Action<Action, Action> refused = (breakIt, mendIt) =>
            {
                breakIt();
                bool result = true;
                Assert.Equal(1, MessageBoxes.Dismiss(() => result = validate()));
                Assert.False(result);
                mendIt();
            };

            string goodRecord = record.Text;
            refused(() => record.Text = goodRecord + "-missing", () => record.Text = goodRecord);
            object goodMove = move.Tag;
            // Clearing the Tag of the move-path link is refused, so validation reads the move path
            // from the Tag.
            refused(() => move.Tag = null, () => move.Tag = goodMove);
            string goodWorking = working.Text;
            // The working path is pointed at a child folder of a parent that does not exist.
            refused(() => working.Text = Path.Combine(goodWorking + "-missing", "Lifextender Working Bin"), () => working.Text = goodWorking);
            // "25:70" is not a valid time of day; "07:05" restores the saved time.
            refused(() => time.Text = "25:70", () => time.Text = "07:05");
            Assert.True(validate());
        }

        [Fact]
        public void RuleFormBuildsTheRuleTheListShows()
        {
            Globals.Settings = new Settings();
            RuleForm rule = new RuleForm();
            rule.DataBindOptions();
            rule.Show();
            rule.ddlCategory.SelectedItem = RulesEngine.Categories[RuleCategoryName.SeriesTitle];
            // Index 3 of the operand list gives "does not contain", as the expected text below
            // shows.
            rule.ddlOperand.SelectedIndex = 3;
            // The quoted "soup" below shows that the spaces around the value are trimmed.
            rule.txtValue.Text = " soup ";

            ListViewItem item = new OptionsForm().RuleToListViewItem(rule.Rule);
            Assert.Equal("series title does not contain \"soup\"", item.Text);
            // A new rule comes out enabled, so its list item is checked.
            Assert.True(item.Checked);

            // Assigning Rule loads it into the form, and reading it back keeps the operand, the
            // value and the disabled state.
            rule.Rule = new Rule { CategoryKey = RuleCategoryName.Duration, Operand = RuleCategoryOperand.IsGreaterThan, Value = 30, Enabled = false };
            Assert.Equal("duration is greater than 30 minutes", rule.Rule.ToString());
            Assert.False(rule.Rule.Enabled);

            // For a duration, an empty value and non-numeric text are each refused with one
            // message box, and DialogResult stays None.
            foreach (string bad in new[] { "", "thirty" })
            {
                rule.txtValue.Text = bad;
                Assert.Equal(1, MessageBoxes.Dismiss(() => rule.btnOK.PerformClick()));
                Assert.Equal(DialogResult.None, rule.DialogResult);
            }
            // 31 is accepted and sets DialogResult to OK.
            rule.txtValue.Text = "31";
            rule.btnOK.PerformClick();
            Assert.Equal(DialogResult.OK, rule.DialogResult);
            rule.Close();
        }

        [Fact]
        public void RuleTestWindowCountsIncludedAndIgnoredShows()
        {
            Globals.Settings = ChangedSettings();
            string record = Globals.Settings.RecordPath;
            DateTime start = new DateTime(2026, 3, 4, 20, 0, 0);
            RecordTV.Record(record, "News", "", "Headlines.", 2, "10P", start);
            RecordTV.Record(record, "Evening News", "", "More.", 2, "10P", start);
            RecordTV.Record(record, "Seinfeld", "The Soup", "Soup.", 4, "30P", start);

            RuleSet ruleSet = new RuleSet { Inclusion = RuleSetInclusion.Ignore };
            ruleSet.Rules.Add(new Rule { CategoryKey = RuleCategoryName.SeriesTitle, Operand = RuleCategoryOperand.Contains, Value = "news" });
            RuleSetTestResultsForm results = new RuleSetTestResultsForm();
            results.Show();
            // Assigning RuleSet starts the count; the loop polls the label while it still reads
            // "calculating", for up to 200 × 20 ms.
            results.RuleSet = ruleSet;
            Label included = Field<Label>(results, "lblTotalIncluded");
            Label ignored = Field<Label>(results, "lblTotalIgnored");
            for (int i = 0; i < 200 && included.Text.Contains("calculating"); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            // Two of the three titles contain "news" and are ignored, Seinfeld is included, and
            // the blacklisted file counts in neither total.
            Assert.Equal("1 included show", included.Text.Trim());
            Assert.Equal("2 ignored shows", ignored.Text.Trim());
            // The result tree has two top-level nodes.
            Assert.Equal(2, Field<TreeView>(results, "trvResults").Nodes.Count);
            results.Close();
            // Shows that finish loading after the window closed are dropped.
            Call(results, "DataBindThreaded");

            // Test rules on an empty library: the results come before the window is shown.
            Globals.Settings = new Settings { RecordPath = CommonTests.NewFolder() };
            OptionsForm options = new OptionsForm();
            options.Hydrate();
            string counted = null;
            // The timer ticks while the click handler runs; once the results window's count is in,
            // it records the label and closes that window.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        Label label = form is RuleSetTestResultsForm ? Field<Label>(form, "lblTotalIncluded") : null;
                        if (label != null && !label.Text.Contains("calculating")) { counted = label.Text.Trim(); form.Close(); return; }
                    }
                };
                timer.Start();
                Call(options, "btnTestRules_Click", null, EventArgs.Empty);
            }
            // An empty record folder gives zero, with the plural form used for 0.
            Assert.Equal("0 included shows", counted);
        }

        [Fact]
        public void RestoreDefaultSettingsKeepsTheMinutesTotal()
        {
            // RestoreDefaultSettings and Settings.Load run only inside this SettingsFile scope.
            using (new SettingsFile(null))
            {
                Globals.Settings = ChangedSettings();
                Globals.Settings.TotalMinutesRemoved = 321;
                // Any message boxes the restore shows are closed by Dismiss.
                MessageBoxes.Dismiss(Utility.RestoreDefaultSettings);

                Assert.Equal(321, Globals.Settings.TotalMinutesRemoved);
                // Every other setting returns to its default; the record and working paths are
                // taken from the restored settings themselves.
                Assert.Equal(Xml(new Settings { TotalMinutesRemoved = 321, RecordPath = Globals.Settings.RecordPath, WorkingPath = Globals.Settings.WorkingPath }), Xml(Globals.Settings));
                // Loading from disk shows that the kept total was also saved.
                Assert.Equal(321, Settings.Load().TotalMinutesRemoved);
            }
        }

        [Fact]
        public void EventsAndDebugDetailGoToTheLifextenderLog()
        {
            // A fresh GUID tag picks this run's entries out of a log that may hold older ones.
            string tag = Guid.NewGuid().ToString();
            Functions.LogError("error " + tag, new InvalidOperationException("boom"));
            Globals.DebugMode = false;
            // With DebugMode off this message is not logged, so only two tagged entries are
            // expected.
            Utility.LogDebug("quiet " + tag);
            Globals.DebugMode = true;
            Utility.LogDebug("detail " + tag);
            Globals.DebugMode = false;

            System.Collections.Generic.List<EventLogEntry> entries = new System.Collections.Generic.List<EventLogEntry>();
            // Entries are read in log order, so the error comes first and the debug detail second.
            foreach (EventLogEntry entry in new EventLog("Lifextender").Entries)
            {
                if (entry.Message.Contains(tag)) { entries.Add(entry); }
            }
            Assert.Equal(2, entries.Count);
            Assert.Equal(EventLogEntryType.Error, entries[0].EntryType);
            Assert.Contains("boom", entries[0].Message);
            Assert.StartsWith("detail", entries[1].Message);
        }

        [Fact]
        public void StartupShortcutIsAddedAndRemoved()
        {
            // XDG_CONFIG_HOME is pointed at a fresh folder, so the shortcut is created where the
            // test can inspect it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", CommonTests.NewFolder());
            Utility.ToggleStartupShortcut(true);
            Assert.True(Utility.StartupShortcutExists());
            // The shortcut file names Lifextender.exe.
            Assert.Contains("Lifextender.exe", File.ReadAllText(Utility.GetShortcutsPath()));
            Utility.ToggleStartupShortcut(false);
            Assert.False(Utility.StartupShortcutExists());
        }
    }
}
