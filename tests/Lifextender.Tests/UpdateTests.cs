/*
 * Tests the update prompt and the daily update check against a local feed file that WriteFeed
 * rewrites with a given version. MediaCenterTests.WithPipe supplies the service, the client and a
 * callback that records the messages the add-in receives. Modal dialogs are answered either by a
 * Windows Forms timer in DeclineWithCheckBox or by MessageBoxes.Dismiss. The second test installs
 * the Media Center add-in and removes it again afterwards, unless it was already installed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TalleZa.AutoUpdate.TalleZa.Net;
using TalleZa.MediaCenter.Lifextender;
using TalleZa.MediaCenter.Lifextender.Common;
using Xunit;

namespace Lifextender.Tests
{
    public class UpdateTests
    {
        /// <summary>The feed that run-tests.sh names in the runner's config.</summary>
        private const string Feed = "/tmp/lifextender-tests-update.xml";

        /// <summary>
        /// The running assembly's version string, written to the feed when the test needs an
        /// "already latest" answer.
        /// </summary>
        private static readonly string Current = typeof(LifextenderService).Assembly.GetName().Version.ToString();

        private static void WriteFeed(string version)
        {
            // A minimal feed holding a version, a comment and an installer path.
            File.WriteAllText(Feed, string.Format("<update><version>{0}</version><comments>Faster.</comments><installer>/tmp/none.exe</installer></update>", version));
        }

        /// <summary>Answers the update task dialog: ticks "don't auto-check" and clicks "No thanks.".</summary>
        private static void DeclineWithCheckBox(Action action)
        {
            // A Windows Forms timer ticks on the UI thread, so it keeps firing while the action
            // shows its modal dialog.
            using (Timer timer = new Timer { Interval = 50 })
            {
                // Every 50 ms the timer looks for the AutoUpdate form. It ticks every check box in
                // that form's first container, and only then clicks "No thanks.", so the box is
                // already set when the click closes the dialog.
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.Text != "Lifextender - AutoUpdate") { continue; }
                        foreach (Control control in form.Controls[0].Controls)
                        {
                            if (control is CheckBox) { ((CheckBox)control).Checked = true; }
                        }
                        foreach (Control control in form.Controls[0].Controls)
                        {
                            if (control.Text == "No thanks.") { ((Button)control).PerformClick(); return; }
                        }
                    }
                };
                timer.Start();
                action();
            }
        }

        [Fact]
        public void CheckForNewVersionPromptsOrSaysItIsTheLatest()
        {
            MediaCenterTests.WithPipe(new Settings { CheckForUpdatesDaily = true }, (lifextender, service, client, callback) =>
            {
                WriteFeed("99.0.0.0");
                Assert.True(service.IsUpdateAvailable());
                AutoUpdateResponse response = null;
                DeclineWithCheckBox(() => response = Utility.CheckForUpdateAndPromptUpdate(false));
                Assert.Equal(AutoUpdateStatus.NewVersionFound, response.UpdateStatus);
                Assert.Equal("99.0.0.0", response.VersionAvailable);
                // Ticking the check box in the dialog turned off the daily update check.
                Assert.False(Globals.Settings.CheckForUpdatesDaily);

                WriteFeed(Current);
                Assert.False(service.IsUpdateAvailable());
                // When the feed holds the current version, exactly one message box is expected,
                // and the status is NoNewVersion.
                Assert.Equal(1, MessageBoxes.Dismiss(() => response = Utility.CheckForUpdateAndPromptUpdate(false)));
                Assert.Equal(AutoUpdateStatus.NoNewVersion, response.UpdateStatus);

                // A malformed feed produces a single box captioned "Update Check Failed".
                File.WriteAllText(Feed, "not a feed");
                Assert.Equal(1, MessageBoxes.Dismiss(() => response = Utility.CheckForUpdateAndPromptUpdate(false)));
                Assert.Equal("Lifextender - Update Check Failed", MessageBoxes.LastCaption);
                // Called with true, the check is not wrapped in Dismiss; it is expected to return
                // Error without showing a box.
                Assert.Equal(AutoUpdateStatus.Error, Utility.CheckForUpdateAndPromptUpdate(true).UpdateStatus);
                Assert.False(service.IsUpdateAvailable());
            });
        }

        [Fact]
        public void DailyCheckAndUpgradeNoticeGoToTheAddIn()
        {
            // Records whether the add-in was installed before, so the finally block uninstalls it
            // only if this test installed it.
            bool wasInstalled = Functions.IsMediaCenterAddInInstalled();
            Utility.InstallMediaCenterAddIn(true);
            try
            {
                // An old LastNotifiedVersion of 0.9 makes an upgrade notice due, and the diverted
                // notifications go to the add-in.
                MediaCenterTests.WithPipe(new Settings { CheckForUpdatesDaily = true, DivertUpdateNotificationToAddIn = true, LastNotifiedVersion = "0.9" }, (lifextender, service, client, callback) =>
                {
                    WriteFeed("99.0.0.0");
                    typeof(LifextenderService).GetMethod("KickoffUpdateCheckTimer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lifextender, null);
                    // Fires the timer's elapsed handler directly with null arguments instead of
                    // waiting for the interval.
                    typeof(LifextenderService).GetMethod("updateCheckTimerElapsed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lifextender, new object[] { null, null });
                    typeof(LifextenderService).GetMethod("NotifyOfSuccessfulUpgrade", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lifextender, null);
                    // Waits for the two messages: the version notice and the upgrade notice.
                    MediaCenterTests.WaitFor(() => callback.Received.Count == 2);

                    Assert.Equal("version 99.0.0.0", callback.Received[0]);
                    Assert.StartsWith("timeout Lifextender has been", callback.Received[1]);
                    Assert.Contains("upgraded to version " + Current, callback.Received[1]);
                    Assert.Equal(Current, Globals.Settings.LastNotifiedVersion);
                    // The timer stays enabled after a check, so it is stopped here to keep it from
                    // firing after the test.
                    Assert.True(lifextender.updateCheckTimer.Enabled);
                    lifextender.updateCheckTimer.Stop();
                });
            }
            finally
            {
                if (!wasInstalled) { Utility.UninstallMediaCenterAddIn(true); }
            }
        }
    }
}
