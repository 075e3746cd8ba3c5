/*
 * Drives the Media Center side of the program: the WCF pipe between the Lifextender service and
 * the add-in, the add-in's dialogs, installing the add-in and syncing Media Center's recording
 * entries. WithPipe starts the service's hosting by reflection on its non-public methods. It
 * connects a duplex client whose Callback records every message sent to it and tears the hosting
 * down in a finally block. Environment replaces Media Center's UI by recording each dialog, toast
 * and play request as a string, and keeps dialog callbacks so a test can answer them. Replies
 * arrive on other threads, so WaitFor polls a condition while pumping Windows messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.Hosting;
using StandIn;
using TalleZa.MediaCenter.Lifextender;
using TalleZa.MediaCenter.Lifextender.AddIn.Background;
using TalleZa.MediaCenter.Lifextender.Common;
using Xunit;
using DialogResult = Microsoft.MediaCenter.DialogResult;

namespace Lifextender.Tests
{
    public class MediaCenterTests
    {
        /// <summary>
        /// A fixed local start time, so StartTime comparisons, including the UTC one in the sync
        /// test, have a known value.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 4, 20, 0, 0);

        /// <summary>The add-in's side of the pipe, keeping what Lifextender sends.</summary>
        internal class Callback : ILifextenderHostedServiceCallback
        {
            /// <summary>
            /// Callbacks arrive on WCF threads, so every add takes a lock on the list; tests read
            /// Count while polling.
            /// </summary>
            public readonly List<string> Received = new List<string>();
            public void TVShowUnCommercializeComplete(string fileName) { lock (Received) Received.Add("complete " + fileName); }
            public void NotifyOK(string message, bool autoHide) { lock (Received) Received.Add("ok " + message); }
            public void NotifyOKTimeout(string message, int timeout) { lock (Received) Received.Add("timeout " + message); }
            /// <summary>
            /// Pings are not recorded, so they never change the counts tests wait for.
            /// </summary>
            public void PingClient() { }
            public void NotifyNewVersion(string version, bool allowUpdate) { lock (Received) Received.Add("version " + version); }
            public void ServerDisconnect() { lock (Received) Received.Add("disconnect"); }
        }

        /// <summary>A Media Center that keeps the add-in's dialogs and plays.</summary>
        private class Environment : MediaCenterEnvironment, IDisposable
        {
            public readonly List<string> Shown = new List<string>();
            /// <summary>
            /// Only modal dialogs add a callback, so Callbacks[0] answers the first dialog, while
            /// Shown also holds toasts and play requests.
            /// </summary>
            public readonly List<DialogClosedCallback> Callbacks = new List<DialogClosedCallback>();
            private readonly Experience experience = new Experience();
            /// <summary>
            /// Every read returns a new, empty schedule.
            /// </summary>
            public override TVSchedule TVSchedule { get { return new TVSchedule(); } }
            public override MediaExperience MediaExperience { get { return experience; } }
            public override void Dialog(string text, string caption, IEnumerable<DialogButtons> buttons, int timeout, bool isModal, string imagePath, DialogClosedCallback callback)
            {
                // Each entry is the buttons joined by "/", a space and the text, for example
                // "Yes/No Wings - Pilot ...".
                Shown.Add(string.Join("/", buttons) + " " + text);
                Callbacks.Add(callback);
            }
            public override void DialogNotification(string text, IEnumerable<DialogButtons> buttons, int timeout, string imagePath, DialogClosedCallback callback) { Shown.Add("toast " + text); }
            public override bool PlayMedia(MediaType mediaType, object media, bool addToQueue) { Shown.Add("play " + media); return true; }
            private class Experience : MediaExperience { public override void GoToFullScreen() { } }
            public void Dispose() { }
        }

        /// <summary>
        /// Polls up to 250 times, 20 ms apart (about five seconds in all), pumping messages between
        /// tries; on timeout it returns quietly, so callers assert the condition afterwards.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 250 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Starts Lifextender with the settings, hosts its pipe service as it does at start and
        /// connects a client with the add-in's generated contract.
        /// </summary>
        internal static void WithPipe(Settings settings, Action<LifextenderService, LifextenderHostedService, LifextenderHostedServiceClient, Callback> body)
        {
            // The info dialog setting is turned off before the settings file is written, so the
            // service reads it as off.
            settings.ShowTVShowInfoDialog = false;
            // Without a record path Lifextender reads Media Center's registry key, or shows a box.
            settings.RecordPath = settings.RecordPath ?? CommonTests.NewFolder();
            // Filled only when unset, with the service assembly's own version.
            settings.LastNotifiedVersion = settings.LastNotifiedVersion ?? typeof(LifextenderService).Assembly.GetName().Version.ToString();
            using (new SettingsFile(settings))
            {
                LifextenderService lifextender = new LifextenderService();
                // Hosting is started by reflection because the method is non-public; the hosted
                // service object is then read from the private field "service".
                typeof(LifextenderService).GetMethod("BeginWCFServiceHosting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lifextender, null);
                LifextenderHostedService service = (LifextenderHostedService)typeof(LifextenderService).GetField("service", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lifextender);
                Callback callback = new Callback();
                // A duplex client with no transport security on the program's IPC address; the
                // InstanceContext routes the server's calls to callback.
                LifextenderHostedServiceClient client = new LifextenderHostedServiceClient(new InstanceContext(callback), new NetTcpBinding(SecurityMode.None), new EndpointAddress(Constants.IPCAddress));
                try
                {
                    // The body runs only after the server counts exactly one client.
                    client.EstablishConnection();
                    WaitFor(() => Globals.ClientCount == 1);
                    Assert.Equal(1, Globals.ClientCount);
                    body(lifextender, service, client, callback);
                }
                finally
                {
                    // Abort does not block on a faulted channel, and hosting is ended even when
                    // the body throws.
                    client.Abort();
                    typeof(LifextenderService).GetMethod("EndWCFServiceHosting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lifextender, null);
                }
            }
        }

        [Fact]
        public void PipeServiceTalksWithItsClientsOverLoopback()
        {
            string dir = CommonTests.NewFolder();
            string file = RecordTV.Record(dir, "Taxi", "Pilot", "Cab.", 3, "15P,4C,15P", Start);
            WithPipe(new Settings { RecordPath = dir, WorkingPath = dir }, (lifextender, service, client, callback) =>
            {
                client.PingServer();
                // SendMessage arrives as NotifyOK and the completion as
                // TVShowUnCommercializeComplete, in that order, as the assertion on Received
                // shows.
                service.SendMessage("You have run out of room.", false);
                service.NotifyTVShowUnCommercializeComplete(new TVShow(file));
                WaitFor(() => callback.Received.Count == 2);
                Assert.Equal(new[] { "ok You have run out of room.", "complete " + file }, callback.Received);

                // After the scan request the test waits until the file's metadata reads as
                // UnCommercialized, then until Globals.InProcess clears, so hosting ends only
                // after the job.
                client.ScanMediaLibrary(AutoScanMode.MediaCenterAddIn);
                WaitFor(() => new TVShow(file).UnCommercialized);
                Assert.True(new TVShow(file).UnCommercialized);
                WaitFor(() => !Globals.InProcess);

                // After the client announces its disconnect and aborts, the server's client count
                // must fall back to zero.
                client.ClientDisconnect();
                client.Abort();
                WaitFor(() => Globals.ClientCount == 0);
                Assert.Equal(0, Globals.ClientCount);
            });
        }

        [Fact]
        public void AddInOffersToPlayAFinishedShowAndShowsMessages()
        {
            string dir = CommonTests.NewFolder();
            string file = RecordTV.Record(dir, "Wings", "Pilot", "Plane.", 3, "15P,4C,15P", Start);
            // Server-connection alerts are turned off in the settings file in scope while the
            // add-in runs.
            using (new SettingsFile(new Settings { AlertNoServerConnection = false }))
            {
                Environment environment = new Environment();
                Connect connect = new Connect();
                ((IAddInModule)connect).Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
                // Launch runs on its own thread because it returns only after Uninitialize, as the
                // Join below shows; the half-second sleep gives it time to start.
                Thread launch = new Thread(() => ((IAddInEntryPoint)connect).Launch(new AddInHost(environment)));
                launch.Start();
                Thread.Sleep(500);

                connect.TVShowUnCommercializeComplete(file);
                // No commercial length was written to this recording, so the saving reads 0
                // minutes.
                Assert.Equal("Yes/No Wings - Pilot is commercial free, saving you around 0 minutes. Watch now?", environment.Shown[0]);
                // Answering No plays nothing, so Shown keeps one entry; answering Yes then adds
                // the play request for the file.
                environment.Callbacks[0](DialogResult.No);
                Assert.Single(environment.Shown);
                environment.Callbacks[0](DialogResult.Yes);
                Assert.Equal("play " + file, environment.Shown[1]);

                connect.NotifyOK("An error occurred.", true);
                Assert.Equal("Ok An error occurred.", environment.Shown[2]);

                // Uninitialize must let Launch return; Join waits up to five seconds.
                connect.Uninitialize();
                Assert.True(launch.Join(5000));
            }
        }

        [Fact]
        public void AddInInstallsAndUninstalls()
        {
            // Remembered so that the finally block reinstalls the add-in on a machine that had it.
            bool wasInstalled = Functions.IsMediaCenterAddInInstalled();
            try
            {
                Assert.True(Utility.InstallMediaCenterAddIn(true));
                Assert.True(Functions.IsMediaCenterAddInInstalled());
                // Installing places the background add-in assembly in the directory named by
                // Publish.CacheDirectory, and uninstalling removes it.
                Assert.True(File.Exists(Path.Combine(System.EnterpriseServices.Internal.Publish.CacheDirectory, "Lifextender.AddIn.Background.dll")));

                Assert.True(Utility.UninstallMediaCenterAddIn(true));
                Assert.False(Functions.IsMediaCenterAddInInstalled());
                Assert.False(File.Exists(Path.Combine(System.EnterpriseServices.Internal.Publish.CacheDirectory, "Lifextender.AddIn.Background.dll")));
            }
            finally
            {
                if (wasInstalled) { Utility.InstallMediaCenterAddIn(true); }
            }
        }

        [Fact]
        public void SyncRewritesMediaCenterEntriesOfProcessedShows()
        {
            string dir = CommonTests.NewFolder();
            // Only this recording is marked as processed below; its description, runtime and start
            // time are what the sync must write.
            string processed = RecordTV.Record(dir, "Cheers", "Pilot", "Bar. No Commercials.", 3, "30P", Start);
            RecordTV.Record(dir, "Taxi", "Pilot", "Cab.", 3, "30P", Start);
            System.Collections.Hashtable marks = new System.Collections.Hashtable();
            marks["UnCommercialized"] = true;
            using (TalleZa.Library.MediaCenter.DvrmsMetadataEditor editor = new TalleZa.Library.MediaCenter.DvrmsMetadataEditor(processed)) { editor.SetAttributes(marks); }
            // The sync reads the record path from Globals.Settings.
            Globals.Settings = new Settings { RecordPath = dir };

            // Syncing shows exactly one message box, which Dismiss closes.
            Assert.Equal(1, MessageBoxes.Dismiss(() => Utility.EnsureMediaCenterMetadataSynced(false)));
            ehiProxy.IRecordingScheduleItem item = new ehiProxy.RecordingScheduleItems().ItemWithFileName(processed);
            Assert.Equal("Bar. No Commercials.", item.Description);
            Assert.Equal(TimeSpan.FromMinutes(30).Ticks, item.RunTime);
            // Media Center's entry holds the start time in UTC.
            Assert.Equal(Start.ToUniversalTime(), item.StartTime);

            // With false as the second argument the call returns false, and with true it returns
            // true.
            Assert.False(Utility.SyncMediaCenterLibraryCache(new TVShow(processed), false));
            Assert.True(Utility.SyncMediaCenterLibraryCache(new TVShow(processed), true));
        }
    }
}
