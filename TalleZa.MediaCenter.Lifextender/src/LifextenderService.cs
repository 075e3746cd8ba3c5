/*
 * Runs a tray application that scans a recorded-TV folder, deletes partial and duplicate
 * recordings, and passes the remaining shows one at a time to a processor that strips their
 * commercials. Main reads the command-line flags. If another instance is already running, Main
 * either forwards a scan request to it over WCF or exits; otherwise it builds this class and calls
 * StartService, which opens the WCF host and arms the trigger chosen in settings: interval timer,
 * daily timer or file watcher. Each trigger calls ScanFiles, which claims the shared
 * Globals.InProcess flag under scanLock and runs the scan on a background thread. That thread
 * sends every tray and form change to the UI thread through progressForm.Invoke. The Options,
 * Cancel and Quit paths stop the triggers around their own work and restart them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TalleZa.MediaCenter.Lifextender.Common;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Threading;
using TalleZa.MediaCenter.Lifextender.Properties;
using TalleZa.Library.PowerManagement;
using TalleZa.Library;
using System.Globalization;
using System.ServiceModel;

namespace TalleZa.MediaCenter.Lifextender {
    public class LifextenderService {

        #region Fields
        /// <summary>
        /// One day in milliseconds. The scheduled-scan timer and the update-check timer both switch
        /// to this interval after their first, shorter tick, and their handlers compare Interval
        /// against it.
        /// </summary>
        private const long dayMilliseconds = 86400000;

        /// <summary>
        /// Does the per-show commercial work. The constructor hands it the progress form, and the
        /// Skip button sets its SkipShow flag.
        /// </summary>
        private TVShowProcessor processor;
        private ServiceHost serviceHost;
        /// <summary>
        /// The hosted WCF service instance. It raises scan requests and client events, and it sends
        /// notices to connected clients. EndWCFServiceHosting sets it to null and
        /// BeginWCFServiceHosting replaces it.
        /// </summary>
        private LifextenderHostedService service;

        /// <summary>
        /// The constructor shows this form once and then hides it, so its window handle exists.
        /// Timer, worker and helper threads call Invoke or BeginInvoke on it to get onto the UI
        /// thread.
        /// </summary>
        private ProgressForm progressForm;

        private NotifyIcon notifyIcon;
        private ContextMenu contextMenu;
        internal OptionsForm optionsForm = new OptionsForm();
        /// <summary>
        /// ToggleEnableMenuItems looks items up by these keys, so renaming a key here breaks that
        /// lookup.
        /// </summary>
        private Dictionary<string, MenuItem> menuItemHash = new Dictionary<string, MenuItem>();
        /// <summary>
        /// Rebuilt by each commercial pass. A skipped show is enqueued again at the back, so it is
        /// retried after the others.
        /// </summary>
        private Queue<TVShow> processQueue;

        private System.Timers.Timer animationTimer;
        internal System.Timers.Timer updateCheckTimer;
        /// <summary>
        /// The FirstClientConnected handler that is still waiting to deliver an update notice. It
        /// is kept so that a later check can unsubscribe it before subscribing a new one.
        /// </summary>
        private EventHandler pendingUpdateNotice;

        /// <summary>
        /// The thread of the current scan. CancelWorkingFile aborts it, joins it and clears it.
        /// </summary>
        private Thread workerThread;
        /// <summary>
        /// Guards the check-then-set of Globals.InProcess in ScanFiles, so two triggers firing
        /// together cannot both start a worker.
        /// </summary>
        private readonly object scanLock = new object();
        /// <summary>
        /// The current busy-icon frame. It runs 1 to animationSceneMax and selects the resource
        /// tray_busy_01 through tray_busy_18.
        /// </summary>
        private int animationSceneCount = 0;
        private int animationSceneMax = 18;

        private System.Timers.Timer intervalScanTimer;
        private System.Timers.Timer scheduledScanTimer;
        /// <summary>
        /// The first update check comes 20 000 ms after start. updateCheckTimerElapsed recognises
        /// this first tick by comparing Interval against this value, then switches to one day.
        /// </summary>
        private int updateCheckTimerPreInterval = 20000;

        private MediaCenterFileWatcher fileWatcher;

        /// <summary>
        /// Used by Main when a second launch talks to the running instance. ConnectWCFClient
        /// assigns it.
        /// </summary>
        private static Proxy.LifextenderHostedServiceClient serviceClient;
        /// <summary>
        /// Set by Main when -scan was given and no other instance runs. StartService runs one scan
        /// and clears it.
        /// </summary>
        private static bool scanOnStartUp = false;
        /// <summary>
        /// Set by -suspend or -hibernate. When it is not NoSleep, the machine sleeps after every
        /// scan in this process, whatever the scan mode or outcome.
        /// </summary>
        private static SleepMode doSleepAfterScan = SleepMode.NoSleep;

        /// <summary>
        /// In seconds. With scan-on-start, the interval timer's first tick comes after 2 × 1000 =
        /// 2000 ms. intervalScanTimerElapsed detects that value and then switches to the configured
        /// interval.
        /// </summary>
        private long heartbeatTimerPreInterval = 2;
        /// <summary>
        /// Created once and started again for each scan that uses the external busy process.
        /// </summary>
        private Process externalBusyProc;
        /// <summary>
        /// Counts how often the host was restarted after a fault. It starts at 0 and is never
        /// reset. Faults one to three each restart the host and raise the count to 3; the fourth
        /// fault finds 3 &gt; 2 and shows an error instead.
        /// </summary>
        private int _connectTryCount;
        #endregion Fields

        #region WinAPI
        /// <summary>
        /// Win32 ExitProcess ends the whole process at once with the given exit code.
        /// TerminateProcess uses it as the final step of Quit.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern void ExitProcess(uint uExitCode);
        #endregion WinAPI

        #region Ctor & Service Boilerplate
        /// <summary>
        /// Builds the UI pieces and wires their events. Any exception is logged and swallowed, so
        /// the object may be left partly built.
        /// </summary>
        public LifextenderService() {
            try {
                // Fixes formatting of times and numbers in messages to en-US on the UI thread. The
                // scan thread sets the same culture for itself.
                Application.CurrentCulture = new CultureInfo("en-US");
                Globals.Initialize(this);

                // Replaces the form created by the field initializer, so the OptionsForm instance
                // used later is this one.
                optionsForm = new OptionsForm();
                progressForm = new ProgressForm();
                progressForm.ShowInTaskbar = false;
                progressForm.Opacity = 0; // not sure why this is required, here, but it works now
                // The form is shown at zero opacity and hidden right away. This creates its handle
                // for later Invoke calls without anything visible appearing.
                progressForm.Show();
                progressForm.Visible = false;

                // The Skip and Cancel buttons on the progress form map to SkipButton_Click and
                // CancelButton_Click.
                progressForm.SkipButton.Click += new EventHandler(SkipButton_Click);
                progressForm.CancelButton1.Click += new EventHandler(CancelButton_Click);

                processor = new TVShowProcessor();
                processor.ProgressForm = progressForm;

                //set previous position of progress form, if applicable. center if not.
                if (Globals.Settings != null) {
                    // A saved X greater than 0 counts as a remembered placement. X = 0 or less,
                    // for example a window left on a monitor to the left of the primary one, falls
                    // back to centering.
                    if (Globals.Settings.LastPoint.X > 0) {
                        progressForm.StartPosition = FormStartPosition.Manual;
                        progressForm.Location = Globals.Settings.LastPoint;
                        progressForm.Size = Globals.Settings.LastSize;
                    } else {
                        progressForm.StartPosition = FormStartPosition.CenterScreen;
                    }
                } else {
                    progressForm.StartPosition = FormStartPosition.CenterScreen;
                }

                if (Globals.Settings == null || String.IsNullOrEmpty(Globals.Settings.RecordPath)) {
                    Utility.GetMonitorPaths();
                }

                // The tray icon stays visible for the process's lifetime. Quit hides and disposes
                // it before exiting.
                notifyIcon = new NotifyIcon();
                notifyIcon.Icon = Resources.tray_default;
                notifyIcon.Visible = true;
                contextMenu = new ContextMenu();
                notifyIcon.ContextMenu = contextMenu;

                notifyIcon.DoubleClick += new EventHandler(notifyIcon_DoubleClick);

                // The keys ScanNow, Options and Cancel are the ones ToggleEnableMenuItems
                // switches. The Div keys are separators and are only keyed so they can sit in the
                // dictionary.
                menuItemHash.Add("ScanNow", new MenuItem("Scan Media Center library", new EventHandler(ScanFiles)));
                menuItemHash.Add("Div2", new MenuItem("-"));
                menuItemHash.Add("Options", new MenuItem("Options...", new EventHandler(ShowOptionsDialog)));
                menuItemHash.Add("About", new MenuItem("About...", new EventHandler(ShowAbout)));
                menuItemHash.Add("Div3", new MenuItem("-"));
                menuItemHash.Add("EventLog", new MenuItem("View Event Log", new EventHandler(ShowEventLog)));
                menuItemHash.Add("Div1", new MenuItem("-"));
                menuItemHash.Add("Cancel", new MenuItem("Cancel", new EventHandler(CancelFromMenu)));
                menuItemHash.Add("Exit", new MenuItem("Exit", new EventHandler(QuitFromMenu)));

                // Items are added to the menu in the dictionary's enumeration order.
                foreach (MenuItem menuItem in menuItemHash.Values) {
                    contextMenu.MenuItems.Add(menuItem);
                }
                // Marks the first menu item as the default item, which a context menu draws in
                // bold.
                contextMenu.MenuItems[0].DefaultItem = true;

                // Sets the idle state: Cancel hidden, Scan and Options enabled.
                ToggleEnableMenuItems(true);

                fileWatcher = new MediaCenterFileWatcher();
                // The watcher reports finished recordings through RecordingStopped. Its events
                // stay off until BeginFileWatcher enables them.
                fileWatcher.RecordingStopped += new FileSystemEventHandler(fileWatcher_RecordingStopped);

                // Main calls StartService right after this constructor returns. The 10-second wait
                // lets the WCF host open before NotifyOfSuccessfulUpgrade, which may use the
                // hosted service, runs. As a lowest-priority background thread, it does not keep
                // the process alive.
                Thread startupNotify = new Thread(new ThreadStart(delegate() {
                    Thread.Sleep(10000);
                    NotifyOfSuccessfulUpgrade();
                }));
                startupNotify.IsBackground = true;
                startupNotify.Priority = ThreadPriority.Lowest;
                startupNotify.Start();
            } catch (Exception ex) {
                Functions.LogError("Initializing service", ex);
            }
        }
        #endregion Ctor & Service Boilerplate

        #region App Main Logic
        /// <summary>
        /// Entry point. It parses flags, defers to an already-running instance if there is one, and
        /// otherwise starts the service and the message loop.
        /// </summary>
        [STAThread] // Required to setup COM support
        static void Main(string[] args) {
            Application.EnableVisualStyles();

            bool scanOnExecute = false;

            try {
                // -unaddin, -inaddin and -scan count only as the first argument; later copies are
                // silently ignored. -debug, -suspend and -hibernate work in any position, and any
                // unknown argument ends the program. For example, "-scan -hibernate" scans and
                // then hibernates, while "-debug -scan" turns on debug logging but does not scan.
                if (args.Length > 0) {
                    int argCounter = 0;
                    foreach (string arg in args) {
                        // Lowercased first, so flags are case-insensitive.
                        switch (arg.ToLower()) {
                            case "-debug":
                                Globals.DebugMode = true;
                                Functions.LogEvent("Debug mode argument detected - event logging verbose");
                                break;
                            case "/unaddin":
                            case "-unaddin":
                                if (argCounter <= 0) {
                                    Functions.LogEvent("Add-in uninstallation argument detected");
                                    // Installs or removes the add-in and returns before any tray
                                    // UI is built. Application.Exit has no running loop to end at
                                    // this point.
                                    Utility.UninstallMediaCenterAddIn(true);
                                    Application.Exit();
                                    return;
                                }
                                break;
                            case "-inaddin":
                                if (argCounter <= 0) {
                                    Functions.LogEvent("Add-in installation argument detected");
                                    Utility.InstallMediaCenterAddIn(true);
                                    Application.Exit();
                                    return;
                                }
                                break;
                            case "-scan":
                                if (argCounter <= 0) {
                                    Functions.LogEvent("Scan argument detected");
                                    scanOnExecute = true;
                                }
                                break;
                            case "-suspend":
                                Functions.LogEvent("Suspend argument detected");
                                doSleepAfterScan = SleepMode.Suspend;
                                break;
                            case "-hibernate":
                                Functions.LogEvent("Hibernate argument detected");
                                doSleepAfterScan = SleepMode.Hibernate;
                                break;
                            default:
                                Functions.LogEvent("Lifextender invoked with an unrecognized argument - terminating");
                                MessageBox.Show("The argument supplied is not recognized. Lifextender will now exit.", "Lifextender", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                Application.Exit();
                                return;
                        }
                        argCounter++;
                    }
                }

                // Another instance owns the tray, so this process only relays a request or warns,
                // then exits.
                if (Functions.IsLifextenderServiceRunning()) {
                    Utility.LogDebug("Lifextender already running");

                    StringBuilder log = new StringBuilder();
                    // Only -scan is forwarded. A -suspend or -hibernate given here sets the static
                    // in this short-lived process and has no effect on the running instance.
                    if (scanOnExecute) {
                        log.AppendLine("Command line scan triggered");
                        log.AppendLine();
                        log.Append("Attempting to communicate with running instance... ");

                        // The proxy object is the callback target for the duplex channel that
                        // ConnectWCFClient opens.
                        LifextenderServiceProxy proxy = new LifextenderServiceProxy();
                        if (ConnectWCFClient(proxy)) {
                            log.AppendLine("connected");

                            Thread.Sleep(1000);

                            log.Append("Sending scan request... ");
                            // CommandLine is the mode the scan is reported under. On the hosting
                            // side, ScanFileSystemRequest is handled by passing e.ScanType to
                            // ScanFiles, which ignores the request if a scan is already running.
                            serviceClient.ScanMediaLibrary(AutoScanMode.CommandLine);
                            log.AppendLine("complete");

                            log.Append("Disconnecting from running instance... ");
                            // Tells the host this client is leaving before the channel is closed.
                            serviceClient.ClientDisconnect();
                            serviceClient.Close();
                            log.AppendLine("complete");
                        } else {
                            log.Append("unable to connect");
                        }

                        Functions.LogEvent(log.ToString());
                    } else {
                        MessageBox.Show("Lifextender is already running.", "Lifextender", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    Application.Exit();
                    return;
                }

                // Carried into StartService, which runs the scan once the service is up.
                if (scanOnExecute) {
                    scanOnStartUp = true;
                }

                LifextenderService service = new LifextenderService();
                // StartService runs on this thread before the message loop starts. Its
                // startup-scan pause of 2 seconds and any record-path dialog therefore happen
                // first.
                service.StartService(null, null);

                // A message loop with no main form. The process ends through Quit, which calls
                // ExitProcess.
                Application.Run();
            } catch (Exception ex) {
                Functions.LogError("Main", ex);
            }
        }

        /// <summary>
        /// The address, security and SPN identity must match what BeginWCFServiceHosting
        /// hosts. The result is stored in the static serviceClient. Every failure is logged and
        /// returns false; nothing is thrown.
        /// </summary>
        private static bool ConnectWCFClient(Proxy.ILifextenderHostedServiceCallback context) {
            bool result = false;
            try {
                // Wraps the callback object so the service can call back into this process over
                // the same channel.
                InstanceContext instanceContext = new InstanceContext(context);
                // SecurityMode.None and the SPN identity below have to match
                // BeginWCFServiceHosting for the handshake to succeed.
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
                System.IdentityModel.Claims.Claim mySpn = System.IdentityModel.Claims.Claim.CreateSpnClaim("Lifextender.exe");
                System.ServiceModel.EndpointIdentity servicePrincipalName = System.ServiceModel.EndpointIdentity.CreateIdentity(mySpn);
                EndpointAddress serviceEndpoint = new EndpointAddress(new Uri(Constants.IPCAddress), servicePrincipalName);

                serviceClient = new Proxy.LifextenderHostedServiceClient(instanceContext, binding, serviceEndpoint);

                Utility.LogDebug("Attempting to establish connection with Lifextender instance host");
                // The first real call over the channel, so an unreachable or refusing host fails
                // here and goes to the catch blocks.
                serviceClient.EstablishConnection();

                result = true;
            } catch (CommunicationException cex) {
                Utility.LogDebug(String.Format("Connection failed - {0}", cex));
                result = false;
            } catch (Exception ex) {
                Utility.LogDebug(String.Format("Connection failed - {0}", ex));
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The menu's Exit item. It goes through the same prompt and cleanup as every other quit.
        /// </summary>
        internal void QuitFromMenu(object sender, EventArgs e) {
            Quit();
        }

        /// <summary>
        /// Invoke blocks the caller until Quit runs on the UI thread. Quit ends the process, so a
        /// completed quit never returns to the caller.
        /// </summary>
        internal void QuitFromUpgrade() {
            Functions.LogEvent("Quitting Lifextender due to upgrade");
            // ApplyUpdate calls this on the pipe's thread; the tray icon is removed on the UI thread.
            progressForm.Invoke(new MethodInvoker(Quit));
        }

        /// <summary>
        /// Asks for confirmation only while a scan is running; answering No keeps the program
        /// running. Answering Yes cancels the scan first, which aborts the worker and restores
        /// half-processed files. Then timers and host are stopped, files are restored again, the
        /// icon is removed, settings are saved and the process exits.
        /// </summary>
        internal void Quit() {
            if (Globals.InProcess) {
                DialogResult dr = MessageBox.Show("Lifextender is currently doing stuff.\r\rAre you sure you want to exit?", "Lifextender", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No) {
                    return;
                }
                CancelCommercialProcessing();
            }
            StopService(null, null);

            TVShowProcessor.RestorePartiallyProcessedFiles();

            // The icon is removed explicitly because ExitProcess skips the normal shutdown that
            // would take it out of the tray.
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
            Globals.Settings.Save();
            TerminateProcess();
        }

        /// <summary>
        /// Exit code 0. Nothing after this call runs.
        /// </summary>
        internal static void TerminateProcess() {
            ExitProcess(0);
        }

        /// <summary>
        /// Safe to call again: StopService first drops any old timers and host. If the record path
        /// is missing and the user cancels the Options dialog, EnsureRecordPathExists(true) quits
        /// the process, and nothing below runs.
        /// </summary>
        internal void StartService(object sender, EventArgs e) {
            StopService(null, null);

            if (!EnsureRecordPathExists(true)) { return; }

            BeginWCFServiceHosting();

            // Puts back any files left half-processed by an earlier run before a new scan can
            // touch them.
            TVShowProcessor.RestorePartiallyProcessedFiles();

            // Passing true gives the interval timer a 2-second first tick, so interval mode scans
            // soon after startup.
            BeginIntervalScanHeartbeat(true);
            BeginScheduledScanHeartbeat();

            BeginFileWatcher();

            KickoffUpdateCheckTimer();

            // The -scan request is used once and cleared. The scan itself runs on the worker
            // thread that ScanFiles starts.
            if (scanOnStartUp) {
                Thread.Sleep(2000);
                scanOnStartUp = false;
                ScanFiles(AutoScanMode.CommandLine);
            }
        }

        /// <summary>
        /// Stops both timers and the WCF host. The file watcher is left as it is; EndFileWatcher
        /// handles it separately.
        /// </summary>
        protected void StopService(object sender, EventArgs e) {
            EndScheduleScanHeartbeat();
            EndIntervalScanHeartbeat();
            EndWCFServiceHosting();
        }
        #endregion App Main Logic

        #region ScanTypes
        #region File Watcher
        /// <summary>
        /// Does nothing unless the scan type is FileWatcher. A bad path or a watcher error is
        /// logged rather than thrown, and the watcher then stays off.
        /// </summary>
        private void BeginFileWatcher() {
            // begin auto-scan-on-file-detect if we're set up for it
            if (Globals.Settings.ScanType != AutoScanMode.FileWatcher) { return; }

            try {
                // The record path may have changed in Options since the watcher was made.
                fileWatcher.Path = Globals.Settings.RecordPath;
                fileWatcher.EnableRaisingEvents = true;
            } catch (Exception ex) {
                Functions.LogError("Beginning file-watcher", ex);
            }
        }

        /// <summary>
        /// Arrives on the watcher's thread. A recording that ends during a scan is not queued; it
        /// is picked up by the next scan.
        /// </summary>
        private void fileWatcher_RecordingStopped(object sender, FileSystemEventArgs e) {
            if (Globals.InProcess) { return; }
            ScanFiles(AutoScanMode.FileWatcher);
        }

        /// <summary>
        /// Only disables events. The same watcher object is reused by the next BeginFileWatcher.
        /// </summary>
        private void EndFileWatcher() {
            if (fileWatcher == null) { return; }
            fileWatcher.EnableRaisingEvents = false;
        }
        #endregion File Watcher

        #region Scheduled Scan
        /// <summary>
        /// Arms a timer for the next occurrence of the configured hour and minute. It creates a new
        /// timer each time, so callers end any earlier timer first, as StartService and
        /// ShowOptionsDialog do.
        /// </summary>
        protected void BeginScheduledScanHeartbeat() {
            // begin auto-scan if we're set up for it
            if (Globals.Settings.ScanType != AutoScanMode.Scheduled) { return; }

            try {
                DateTime now = DateTime.Now;
                DateTime next = new DateTime(now.Year, now.Month, now.Day, Globals.Settings.ScheduledScanStartTime.Hour, Globals.Settings.ScheduledScanStartTime.Minute, 0);
                // If today's start time has already passed, the target moves to tomorrow. Example:
                // start 02:30, now 23:10:20, so the target is 02:30 tomorrow.
                if (DateTime.Now > next) {
                    next = next.AddDays(1);
                }
                TimeSpan timeTillScanStart = next.Subtract(DateTime.Now);
                // Continuing the example: 3 h 19 m 40 s is 11 980 s, plus 1 gives 11 981 s, an
                // interval of 11 981 000 ms. The extra second makes the tick land just after the
                // target minute begins.
                long seconds = (long)Math.Round(timeTillScanStart.TotalSeconds, 0) + 1;

                scheduledScanTimer = new System.Timers.Timer();
                scheduledScanTimer.Interval = seconds * 1000;
                scheduledScanTimer.Elapsed += new System.Timers.ElapsedEventHandler(scheduledScanTimerElapsed);

                scheduledScanTimer.Enabled = true;
                scheduledScanTimer.Start();
            } catch (Exception ex) {
                Functions.LogError("Beginning scheduled-scan heartbeat", ex);
            }
        }

        /// <summary>
        /// A tick that arrives during a scan is dropped without starting one.
        /// </summary>
        protected void scheduledScanTimerElapsed(object sender, EventArgs e) {
            if (Globals.InProcess) { return; }

            // re-setup for the next day
            if (scheduledScanTimer.Interval != dayMilliseconds) {
                // After the first tick, the interval becomes one day. Setting Interval on a
                // running timer restarts its count, and AutoReset stays on, so later scans fire 24
                // hours apart.
                scheduledScanTimer.Interval = dayMilliseconds;
            }

            ScanFiles(AutoScanMode.Scheduled);
        }

        protected void EndScheduleScanHeartbeat() {
            // End disposes the timer and sets it to null, so Pause and Resume do nothing until it
            // is begun again.
            if (scheduledScanTimer == null) { return; }

            try {
                scheduledScanTimer.Stop();
                scheduledScanTimer.Dispose();
                scheduledScanTimer = null;
            } catch (Exception ex) {
                Functions.LogError("Ending sceduled-scan heartbeat", ex);
            }
        }

        /// <summary>
        /// Stops ticking but keeps the timer and its interval for ResumeScheduleScanHeartbeat.
        /// </summary>
        protected void PauseScheduleScanHeartbeat() {
            if (scheduledScanTimer == null) { return; }

            scheduledScanTimer.Enabled = false;
            scheduledScanTimer.Stop();
        }

        protected void ResumeScheduleScanHeartbeat() {
            if (scheduledScanTimer == null) { return; }
            // Returns early if the timer is already running, so calling Resume twice does not
            // restart its count.
            if (scheduledScanTimer.Enabled == true) { return; }

            scheduledScanTimer.Enabled = true;
            scheduledScanTimer.Start();
        }
        #endregion Scheduled Scan

        #region Interval Scan
        /// <summary>
        /// Does nothing unless the scan type is Interval. Example with ScanIntervalSeconds = 3600:
        /// scanOnStart true gives a first tick at 2000 ms, then 3 600 000 ms; false gives 3 600 000
        /// ms from the start.
        /// </summary>
        protected void BeginIntervalScanHeartbeat(bool scanOnStart) {
            // begin auto-scan if we're set up for it
            if (Globals.Settings.ScanType != AutoScanMode.Interval) { return; }

            try {
                intervalScanTimer = new System.Timers.Timer();
                intervalScanTimer.Interval = scanOnStart ? heartbeatTimerPreInterval * 1000 : Globals.Settings.ScanIntervalSeconds * 1000;
                intervalScanTimer.Elapsed += new System.Timers.ElapsedEventHandler(intervalScanTimerElapsed);

                intervalScanTimer.Enabled = true;
                intervalScanTimer.Start();
            } catch (Exception ex) {
                Functions.LogError("Beginning auto-scan heartbeat", ex);
            }
        }

        private void intervalScanTimerElapsed(object sender, System.Timers.ElapsedEventArgs e) {
            // Recognises the 2-second startup tick and moves the timer to the configured interval.
            // The timer keeps AutoReset, so it keeps repeating at that interval.
            if (intervalScanTimer.Interval == heartbeatTimerPreInterval * 1000) {
                intervalScanTimer.Interval = Globals.Settings.ScanIntervalSeconds * 1000;
            }

            // There is no InProcess check here, because ScanFiles itself returns when a scan is
            // already running.
            ScanFiles(AutoScanMode.Interval);
        }

        protected void EndIntervalScanHeartbeat() {
            // Disposes the timer and sets it to null, so a later Begin builds a fresh one.
            if (intervalScanTimer == null) { return; }

            try {
                intervalScanTimer.Stop();
                intervalScanTimer.Dispose();
                intervalScanTimer = null;
            } catch (Exception ex) {
                Functions.LogError("Ending auto-scan heartbeat", ex);
            }
        }

        /// <summary>
        /// Keeps the timer and its interval, so ResumeAutoScanHeartbeat can continue with the same
        /// cycle.
        /// </summary>
        protected void PauseAutoScanHeartbeat() {
            if (intervalScanTimer == null) { return; }

            intervalScanTimer.Enabled = false;
            intervalScanTimer.Stop();
        }

        protected void ResumeAutoScanHeartbeat() {
            if (intervalScanTimer == null) { return; }
            if (intervalScanTimer.Enabled == true) { return; }

            intervalScanTimer.Enabled = true;
            intervalScanTimer.Start();
        }
        #endregion Interval Scan
        #endregion ScanTypes

        #region Processing Status Event Handlers
        /// <summary>
        /// Acts only during a scan: it brings the progress form to the front, or shows it if the
        /// user had hidden it.
        /// </summary>
        protected void notifyIcon_DoubleClick(object sender, EventArgs e) {
            if (Globals.InProcess == false) { return; }

            if (progressForm.Visible) {
                TalleZa.Library.Windows.Forms.SetForegroundWindow(progressForm.Handle);
            } else {
                progressForm.Show();
            }
        }

        /// <summary>
        /// Kills the external tool processes so the current show's processing stops, then sets the
        /// flag. The resulting ShowSkippedException is handled in ParseForUnCommercializing, which
        /// puts the show back at the end of the queue.
        /// </summary>
        private void SkipButton_Click(object sender, EventArgs e) {
            KillExternalProcs();
            processor.SkipShow = true;
        }

        /// <summary>
        /// The menu's Cancel item and the form's Cancel button both go through
        /// CancelCommercialProcessing, so they behave the same.
        /// </summary>
        private void CancelFromMenu(object sender, EventArgs e) {
            CancelCommercialProcessing();
        }

        private void CancelButton_Click(object sender, EventArgs e) {
            CancelCommercialProcessing();
        }
        #endregion Processing Status Event Handlers

        #region WCF Service
        /// <summary>
        /// Hosts the given service object on a TCP endpoint at Constants.IPCAddress, plus a
        /// metadata endpoint at Constants.IPCMexAddress. The events are wired before Open, so
        /// requests arriving right after opening find handlers. A failure is logged, and the host
        /// is then left unopened.
        /// </summary>
        protected void BeginWCFServiceHosting() {
            try {
                service = new LifextenderHostedService();
                service.ScanFileSystemRequest += new ScanFileSystemEventHandler(service_ScanFileSystemRequest);
                service.ClientConnected += new EventHandler(service_ClientConnected);
                service.ClientDisconnected += new EventHandler(service_ClientDisconnected);

                serviceHost = new ServiceHost(service);
                serviceHost.Faulted += new EventHandler(serviceHost_Faulted);

                // WCF constructs a clientside proxy by looking at the metadata
                // so let's add it at runtime
                System.ServiceModel.Description.ServiceMetadataBehavior metadata = new System.ServiceModel.Description.ServiceMetadataBehavior();
                // Without the metadata behaviour, the metadata-exchange endpoint added below would
                // have nothing to serve.
                serviceHost.Description.Behaviors.Add(metadata);

                // add the pipe endpoint (TCP on this machine, see Constants.IPCAddress)
                NetTcpBinding pipe = new NetTcpBinding(SecurityMode.None);
                // The binding, with SecurityMode.None, and the address must match what
                // ConnectWCFClient builds on the client side.
                System.ServiceModel.Description.ServiceEndpoint endPoint = serviceHost.AddServiceEndpoint(typeof(ILifextenderHostedService), pipe, Constants.IPCAddress);
                // Explicit listens on exactly the given address instead of a generated unique one,
                // which clients connecting to the fixed address depend on.
                endPoint.ListenUriMode = System.ServiceModel.Description.ListenUriMode.Explicit;
                endPoint.Name = "ServiceEndpoint";

                // add a mex endpoint so we can make use of WCF from any platform
                System.ServiceModel.Channels.Binding mexPipeBinding = System.ServiceModel.Description.MetadataExchangeBindings.CreateMexTcpBinding();
                serviceHost.AddServiceEndpoint(typeof(System.ServiceModel.Description.IMetadataExchange), mexPipeBinding, Constants.IPCMexAddress);

                serviceHost.Open();
            } catch (Exception ex) {
                Functions.LogError("Begin WCF Hosting", ex);
            }
        }

        /// <summary>
        /// Runs on whatever thread raised the fault. It waits 3 seconds, closes the old host and
        /// opens a new one. It gives up with a message box once _connectTryCount is past 2.
        /// </summary>
        void serviceHost_Faulted(object sender, EventArgs e) {
            if (_connectTryCount > 2) {
                MessageBox.Show("Unable to start service host.", "Lifextender", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            _connectTryCount++;

            Thread.Sleep(3000);
            EndWCFServiceHosting();
            BeginWCFServiceHosting();
        }

        /// <summary>
        /// Invoke is synchronous, so the balloon is set up before this method continues. Outside
        /// Mono, each call then starts a thread that waits for the 5-second balloon time and asks
        /// the UI thread to hide and re-show the icon.
        /// </summary>
        internal void ShowBalloonTooltip(string title, string description) {
            progressForm.Invoke(new MethodInvoker(delegate {
                notifyIcon.BalloonTipText = description;
                notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
                notifyIcon.BalloonTipTitle = title;
                notifyIcon.ShowBalloonTip(5000);
            }));

            // because repeated calls to this method causes exceptions to
            // be reported on terminate call, we force a redraw to clear
            // this condition.
            // Under Mono, hiding and showing the icon (even on the UI thread) has the tray dock it
            // again, which the tray now and then loses; there the balloon closes by itself.
            if (Type.GetType("Mono.Runtime") != null) { return; }
            // A separate thread is used so the caller does not wait 5 seconds. BeginInvoke does
            // not block this thread on the UI thread.
            ThreadStart redraw = new ThreadStart(delegate() {
                Thread.Sleep(5000);
                if (notifyIcon != null) {
                    try {
                        // The icon's window belongs to the UI thread.
                        progressForm.BeginInvoke(new MethodInvoker(delegate {
                            notifyIcon.Visible = false;
                            notifyIcon.Visible = true;
                        }));
                    } catch (Exception) { }
                }
            });
            Thread redrawThread = new Thread(redraw);
            redrawThread.Start();
        }

        protected void service_ClientDisconnected(object sender, EventArgs e) {
            bool isPlural = Globals.ClientCount == 1;
            string msg = String.Format("There {2} {0} client{1} connected.", Globals.ClientCount, isPlural ? string.Empty : "s", isPlural ? "is" : "are");
        }

        protected void service_ClientConnected(object sender, EventArgs e) {
            bool isPlural = Globals.ClientCount == 1;
            string msg = String.Format("There {2} {0} client{1} connected.", Globals.ClientCount, isPlural ? string.Empty : "s", isPlural ? "is" : "are");
        }

        /// <summary>
        /// Tells connected clients the host is going away, then allows Close one second to finish.
        /// Any exception is ignored, so a faulted host still counts as ended.
        /// </summary>
        protected void EndWCFServiceHosting() {
            if (serviceHost != null) {
                try {
                    service.NotifyDisconnect();
                    serviceHost.Close(new TimeSpan(0, 0, 1));
                    service = null;
                } catch (Exception) { }
            }
        }
        #endregion WCF Service

        #region Misc Methods
        /// <summary>
        /// The mode requested by the client is passed through unchanged, and it decides, for
        /// example, whether a scheduled-scan sleep applies.
        /// </summary>
        protected void service_ScanFileSystemRequest(object sender, ScanFileSystemEventArgs e) {
            Functions.LogEvent("Scan request received - initiating scan");
            ScanFiles(e.ScanType);
        }

        /// <summary>
        /// Loops through the Options dialog until the record path exists or the user gives up. OK
        /// re-checks recursively. Cancel returns false, after Quit when quitOnFail is set. If the
        /// Options window is already open, ShowOptionsDialog returns None, which also takes the
        /// failure branch.
        /// </summary>
        private bool EnsureRecordPathExists(bool quitOnFail) {
            if (Directory.Exists(Globals.Settings.RecordPath)) {
                return true;
            }

            string msg = String.Format("Lifextender can't locate the TV Record path [{0}]\r\rPlease specify the path where Media Center records TV to.", Globals.Settings.RecordPath);
            Functions.LogEvent(msg, EventLogEntryType.Error);
            Functions.NotifyError(msg);

            if (ShowOptionsDialog(true) == DialogResult.OK) {
                return EnsureRecordPathExists(quitOnFail);
            } else {
                if (quitOnFail) {
                    Quit();
                }
                return false;
            }
        }

        /// <summary>
        /// Kills at most one process for each of the three tool names, the first one found. All
        /// three checks share a single try, so an exception on an earlier name skips the later
        /// kills.
        /// </summary>
        private void KillExternalProcs() {
            try {
                Process[] processes = Process.GetProcessesByName("comskip");
                if (processes.Length > 0) {
                    processes[0].Kill();
                }

                processes = Process.GetProcessesByName("ShowAnalyzer");
                if (processes.Length > 0) {
                    processes[0].Kill();
                }

                processes = Process.GetProcessesByName("dvrcut");
                if (processes.Length > 0) {
                    processes[0].Kill();
                }
            }
            catch (Exception ex) {
                Functions.LogError("Killing external procs", ex);
            }
        }

        /// <summary>
        /// Opens the system event viewer with the /c:Lifextender argument. A launch failure is
        /// ignored.
        /// </summary>
        private void ShowEventLog(object sender, EventArgs e) {
            try {
                Process p = new Process();
                p.StartInfo = new ProcessStartInfo();
                p.StartInfo.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "eventvwr");
                p.StartInfo.Arguments = "/c:Lifextender";
                p.Start();
            } catch (Exception) { }
        }

        /// <summary>
        /// Modal, so the tray's message loop waits here until the About box closes.
        /// </summary>
        private void ShowAbout(object sender, EventArgs e) {
            AboutForm ab = new AboutForm();
            ab.ShowDialog();
        }

        /// <summary>
        /// Must run on the UI thread; BeginScan calls it inside Invoke. It creates a new 100 ms
        /// timer for each scan, and StopAnimateIcon disposes it.
        /// </summary>
        private void StartAnimateIcon() {
            animationTimer = new System.Timers.Timer();
            animationTimer.Interval = 100;
            // The icon is drawn on the UI thread; under Mono it must also be changed there.
            animationTimer.SynchronizingObject = progressForm;
            // With SynchronizingObject set, each Elapsed call is marshalled onto the form's thread
            // instead of the thread pool.
            animationTimer.Elapsed += new System.Timers.ElapsedEventHandler(animationTimerElapsed);

            // Frame 01 shows at once. The first tick repeats frame 1, then the frames advance.
            notifyIcon.Icon = Resources.tray_busy_01;

            animationSceneCount = 1;
            animationTimer.Start();
        }

        /// <summary>
        /// The tray icon, its balloon and its menu belong to the UI thread. Under Mono, changed
        /// from the scan's thread, the icon is repainted while its image is replaced (the process
        /// ends) or it leaves the tray; so the scan changes them through the progress form.
        /// </summary>
        private void SetTrayText(string text) {
            progressForm.Invoke(new MethodInvoker(delegate { notifyIcon.Text = text; }));
        }

        /// <summary>
        /// Runs inside EndScan's Invoke, on the UI thread. It puts the idle icon back.
        /// </summary>
        private void StopAnimateIcon() {
            animationTimer.Stop();
            animationTimer.Dispose();
            notifyIcon.Icon = Resources.tray_default;
        }

        /// <summary>
        /// Builds the resource name with a leading zero for one-digit numbers. Count 7 gives
        /// "tray_busy_07" and count 12 gives "tray_busy_12". After 18 the count wraps to 1. Any
        /// error is ignored, so a bad frame only skips one tick.
        /// </summary>
        private void animationTimerElapsed(object sender, System.Timers.ElapsedEventArgs e) {
            try {
                string resourceKey = String.Format("tray_busy_{1}{0}", animationSceneCount, animationSceneCount.ToString().Length > 1 ? "" : "0");
                notifyIcon.Icon = Resources.ResourceManager.GetObject(resourceKey) as System.Drawing.Icon;

                animationSceneCount++;
                if (animationSceneCount > animationSceneMax) { animationSceneCount = 1; }
            } catch (Exception) { }
        }

        /// <summary>
        /// Runs on the worker thread. ScanFiles has already set InProcess, and setting it again
        /// here is harmless. The busy process and the sleep delay are started before the UI is
        /// switched to its busy state.
        /// </summary>
        private void BeginScan(AutoScanMode scanMode) {
            Functions.LogEvent(string.Format("Begin library scan - triggered by {0}", scanMode.ToString().ToLower()));

            WaitableTimer.DelaySleep();
            if (Globals.Settings.StartExternalProcessWhenScanning) {
                StartExternalBusyProcess();
            }

            Globals.InProcess = true;
            // The icon timer and menu items belong to the UI thread, so both changes are made
            // there.
            progressForm.Invoke(new MethodInvoker(delegate {
                StartAnimateIcon();
                ToggleEnableMenuItems(false);
            }));
        }

        /// <summary>
        /// Undoes BeginScan. The flag is cleared first, so new triggers are accepted again. Sleep
        /// is allowed again last, after the busy process has ended.
        /// </summary>
        private void EndScan() {
            Globals.InProcess = false;
            // CancelCommercialProcessing calls this on the UI thread, where Invoke runs the
            // delegate directly.
            progressForm.Invoke(new MethodInvoker(delegate {
                ToggleEnableMenuItems(true);
                StopAnimateIcon();
            }));

            if (Globals.Settings.StartExternalProcessWhenScanning) {
                EndExternalBusyProcess();
            }

            WaitableTimer.AllowSleep();
            Functions.LogEvent("End library scan");
        }

        /// <summary>
        /// The Process object is built on first use and then started again with the same StartInfo
        /// for each scan. A missing executable or a start failure is logged, and the scan goes on
        /// without it.
        /// </summary>
        private void StartExternalBusyProcess() {
            try {
                string path = System.IO.Path.Combine(Application.StartupPath, "Lifextender.IsBusy.exe");

                Functions.LogEvent(string.Format("Starting external busy process - {0}", path));

                if (externalBusyProc == null) {
                    externalBusyProc = new Process();

                    ProcessStartInfo psi = new ProcessStartInfo(path);
                    // set up the process to run hidden and lower priority
                    psi.CreateNoWindow = true;
                    psi.UseShellExecute = true;
                    psi.WindowStyle = ProcessWindowStyle.Hidden;

                    externalBusyProc.StartInfo = psi;
                }

                externalBusyProc.Start();
                // The priority can only be set once the process exists, so it is lowered right
                // after Start.
                externalBusyProc.PriorityClass = ProcessPriorityClass.BelowNormal;

            } catch (Exception ex) {
                Functions.LogError("Unable to start Lifextender.IsBusy.exe", ex);
            }
        }

        private void EndExternalBusyProcess() {
            Functions.LogEvent("Ending external busy process");
            try {
                // Does nothing if the process was never started or has already exited.
                if (externalBusyProc == null || externalBusyProc.HasExited) { return; }

                externalBusyProc.Kill();
            } catch (Exception ex) {
                Functions.LogError("Unable to terminate Lifextender.IsBusy.exe", ex);
            }
        }

        /// <summary>
        /// true is the idle state: Cancel hidden, Scan and Options usable. false is the busy state,
        /// used during scans and while Options is open.
        /// </summary>
        internal void ToggleEnableMenuItems(bool enabled) {
            menuItemHash["Cancel"].Visible = !enabled;
            menuItemHash["ScanNow"].Enabled = enabled;
            menuItemHash["Options"].Enabled = enabled;
        }

        /// <summary>
        /// The menu's Scan item, treated as a manual scan.
        /// </summary>
        private void ScanFiles(object sender, EventArgs e) {
            ScanFiles(AutoScanMode.Manual);
        }

        private void ScanFiles(AutoScanMode scanMode) {
            ScanFiles(null, scanMode);
        }

        /// <summary>
        /// Starts one scan on a background thread. A null shows list means the library is read
        /// fresh on the worker.
        /// </summary>
        private void ScanFiles(List<TVShow> shows, AutoScanMode scanMode) {
            // This early check avoids the record-path dialog while a scan is already running. The
            // locked check below is the one that decides.
            if (Globals.InProcess) { return; }

            // If the path is missing and the user cancels, Quit ends the process here, so no scan
            // starts.
            EnsureRecordPathExists(true);

            // The flag is taken before the worker starts, so a request arriving at the same
            // moment finds the scan running.
            lock (scanLock) {
                if (Globals.InProcess) { return; }
                Globals.InProcess = true;
            }

            ThreadStart scanDirMethod = new ThreadStart(delegate() {
                // New threads do not take the UI thread's culture, so it is set again for the
                // messages built on this thread.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                BeginScan(scanMode);

                if (shows == null) {
                    shows = Functions.GetFreshShowList(Globals.Settings, true);
                }

                // The commercial pass runs only if the duplicate and partial cleanup reported no
                // fatal error.
                bool noError = ParseForDupesAndPartials(shows);
                if (noError) {
                    noError = ParseForUnCommercializing(shows);
                }

                if (!noError) {
                    // there was an error - inform the user by making the user
                    // aware that something bad happened.
                    SetTrayText("The last scan attempt was unsuccessful.");
                }

                // Clears the flag and ends the busy process before any sleep below, so the machine
                // is not held awake by them.
                EndScan();

                // See if we're supposed to perform a post-scan sleep
                bool doSleep = false;
                // The settings-based sleep needs an error-free Scheduled scan. The -suspend or
                // -hibernate flag overrides it for any mode and outcome. For example, a run
                // started with -hibernate hibernates even after a failed manual scan.
                SleepMode sleepMode = SleepMode.NoSleep;

                // if scheduled scan
                if (noError && scanMode == AutoScanMode.Scheduled && Globals.Settings.SleepAfterCompletion != SleepMode.NoSleep) {
                    doSleep = true;
                    sleepMode = Globals.Settings.SleepAfterCompletion;
                }

                // startup was invoked with -suspend or -hibernate
                if (doSleepAfterScan != SleepMode.NoSleep) {
                    doSleep = true;
                    sleepMode = doSleepAfterScan;
                }

                // perform sleeping if we're supposed to
                if (doSleep) {
                    // SetSuspendState is called with force = false and wake events left enabled,
                    // so a scheduled wake can still bring the machine back.
                    switch (sleepMode) {
                        case SleepMode.Hibernate:
                            Functions.LogEvent("Scan complete - putting maching into hibernated state");
                            Application.SetSuspendState(PowerState.Hibernate, false, false);
                            break;
                        case SleepMode.Suspend:
                            Functions.LogEvent("Scan complete - putting maching into suspended state");
                            Application.SetSuspendState(PowerState.Suspend, false, false);
                            break;
                        default:
                            break;
                    }
                }
            });

            // Lowest priority keeps the UI responsive. As a background thread, it does not keep
            // the process alive after ExitProcess.
            workerThread = new Thread(scanDirMethod);
            workerThread.IsBackground = true;
            workerThread.Priority = ThreadPriority.Lowest;
            workerThread.Start();
        }

        /// <summary>
        /// Returns false without processing if any of the three external tools is already running.
        /// ScanFiles treats that as a failed scan. Otherwise it queues every show passed in,
        /// announces the count and processes the queue. It stops early on permission, disk-space or
        /// fatal errors, and blacklists a show after any other error.
        /// </summary>
        private bool ParseForUnCommercializing(List<TVShow> shows) {
            bool errored = false;

            // The same three process names that KillExternalProcs stops. A copy started outside
            // this program blocks the pass.
            if (System.Diagnostics.Process.GetProcessesByName("comskip").Length > 0
                    || System.Diagnostics.Process.GetProcessesByName("ShowAnalyzer").Length > 0
                    || System.Diagnostics.Process.GetProcessesByName("dvrcut").Length > 0) {
                progressForm.Invoke(new MethodInvoker(delegate { notifyIcon.ShowBalloonTip(5000, "External Processes Running...", "Either Comskip, ShowAnalyzer or DVRCut is currently running.", ToolTipIcon.Warning); }));
                return false;
            }

            processQueue = new Queue<TVShow>();

            // A snapshot of the running total. The pass's savings are the difference at the end:
            // 1200 minutes before and 1290 after gives 90.
            long currentTotalComMin = Globals.Settings.TotalMinutesRemoved;
            SetTrayText(Functions.SlimText("Scanning library for TV shows with commercials...", 64));
            foreach (TVShow show in shows) {
                processQueue.Enqueue(show);
            }

            // The count is the number of shows handed in. For example, 1 gives "1 show w/
            // commercials found." and 3 gives "3 shows w/ commercials found.".
            string notify = processQueue.Count == 0 ? "Your library is commercial free." : string.Format("{0} show{1} w/ commercials found.", processQueue.Count, processQueue.Count != 1 ? "s" : string.Empty);
            string title = "Media Center library scan complete";
            string message = string.Empty;
            string detail = string.Format("{1} Last scanned at {0}.", DateTime.Now.ToShortTimeString().ToLower(), notify);

            SetTrayText(Functions.SlimText(detail, 64));

            if (processQueue.Count > 0) {
                message = notify + " Please wait while your life is extended...";
            } else {
                message = "Your library is commercial free.";
            }
            ShowBalloonTooltip(title, message);

            progressForm.Invoke(
                    new MethodInvoker(delegate {
                        // The progress form's total is set on its own thread before the first show
                        // is processed.
                        progressForm.TotalFiles = processQueue.Count;
                    })
            );

            try {
                int cleanedShowCount = 0;
                while (processQueue.Count > 0) {
                    TVShow show = processQueue.Dequeue();
                    try {
                        SetTrayText(Functions.SlimText(string.Format("UnCommercializing {0}...", show.TitlePrint), 64));
                        TVShowProcessingResult result = processor.ProcessShow(show);

                        // if the result was successful and we're set to announce each
                        // unCommercialize completion, then raise the event...
                        if (result == TVShowProcessingResult.Successful || result == TVShowProcessingResult.TooShort) {
                            cleanedShowCount++;
                            // Clients are told only when the setting is on and the add-in is
                            // installed.
                            if (Globals.Settings.AlertAfterUnCommercialize && Functions.IsMediaCenterAddInInstalled()) {
                                service.NotifyTVShowUnCommercializeComplete(show);
                            }
                        }
                    } catch (ShowSkippedException skip) {
                        // Clears the flag so the next show is not skipped as well, puts back any
                        // half-processed files, takes the skipped attempt off the progress count
                        // and requeues the show at the end.
                        processor.SkipShow = false;
                        TVShowProcessor.RestorePartiallyProcessedFiles();
                        progressForm.CountProcessed--;
                        processQueue.Enqueue(skip.SkippedShow);
                    } catch (System.UnauthorizedAccessException ex) {
                        // A permission failure ends the whole pass, and the finally block restores
                        // files.
                        string msg = string.Format("Lifextender was unable to create the working directory [{0}]. Please ensure you have read & write permissions.", Globals.Settings.FullWorkingPath);
                        Functions.NotifyError(msg);
                        Functions.LogEvent(ex.Message, EventLogEntryType.Error);
                        errored = true;
                        break;
                    } catch (SpaceUnavailableException ex) {
                        // {0} is the drive, {1} a line break, {2} the show, and {3} and {4} the
                        // needed and available sizes.
                        string msg = @"Your working directory drive ({0}) does not have enough available free space. It takes space to extend life.";
                        msg += @"{1}{1}Show being processed: {2}{1}Space needed: {3}{1}Space available: {4}";

                        service.SendMessage("You have run out of room to process shows. Please make room or change your working directory.", false);
                        msg = string.Format(msg, ex.DriveLetter, Environment.NewLine, show.ToString(), Strings.GetFileSize(ex.Needed), Strings.GetFileSize(ex.Available));
                        Functions.LogEvent(msg, EventLogEntryType.Error);
                        Functions.NotifyError(msg);
                        errored = true;
                        break;
                    } catch (FatalProcessingException ex) {
                        // A fatal error stops the queue. Shows not yet processed stay in
                        // processQueue until the next pass rebuilds it.
                        string msg = "There was a fatal error processing one of your shows and Lifextender would rather not continue.";
                        msg += "\n\n" + ex.Message;

                        service.SendMessage("An error occurred processing one of you shows. Please see the event log.", false);
                        Functions.LogEvent(msg, EventLogEntryType.Error);
                        Functions.NotifyError(msg);
                        errored = true;
                        break;
                    } catch (ThreadAbortException) {
                        // allow me to exit.
                    } catch (Exception ex) {
                        // Any other error restores the files, blacklists the show by file name and
                        // saves settings at once. The loop then moves on to the next show.
                        TVShowProcessor.RestorePartiallyProcessedFiles();

                        string msg = "The following file encountered an error while uncommercializing.{0}{1}{0}This file has been blacklisted and restored to it's original location. Details of the error to follow:{0}{0}{2}";
                        msg = string.Format(msg, Environment.NewLine, show.FileName, ex.ToString());

                        Globals.Settings.Blacklist.Add(show.FileName);
                        Globals.Settings.Save();

                        Functions.LogEvent(msg, EventLogEntryType.Error);
                    }
                }
                // Runs after the queue is empty. A summary replaces the tray text only when
                // nothing failed and at least one show was cleaned; otherwise the earlier text
                // stays.
                progressForm.Invoke(
                        new MethodInvoker(delegate {
                            progressForm.HideSelf();
                            if (!errored && cleanedShowCount > 0) {
                                long minRemoved = Globals.Settings.TotalMinutesRemoved - currentTotalComMin;
                                string timespan = Functions.FormatTimeSpan(minRemoved);
                                string msg = String.Format("{0} show{1} processed, extending your life by {2}.", cleanedShowCount, cleanedShowCount == 1 ? string.Empty : "s", timespan);
                                notifyIcon.Text = Functions.SlimText(msg, 64);
                            }
                        })
                );
            } catch (Exception ex) {
                // A ShowSkippedException that reaches this point is not logged; any other error
                // is.
                if (!(ex is ShowSkippedException)) {
                    Functions.LogError("Parsing for commercials", ex);
                }
            } finally {
                // On a stopping error, half-processed files are put back before returning.
                if (errored) {
                    TVShowProcessor.RestorePartiallyProcessedFiles();
                }
            }
            return !errored;
        }

        /// <summary>
        /// Runs on the UI thread, from the menu, the form's button or Quit. It does nothing when no
        /// scan is running. EndScan in the finally block resets the flag, menus and icon even if
        /// cancelling throws.
        /// </summary>
        protected void CancelCommercialProcessing() {
            if (!Globals.InProcess) { return; }

            try {
                if (progressForm != null) {
                    progressForm.HideSelf();
                    notifyIcon.Text = "Uncommercializing cancelled";
                }

                CancelWorkingFile();
            } catch (Exception ex) {
                Functions.LogAlert("Cancelling commercial thread outer", ex);
            } finally {
                Functions.LogEvent("Library scan cancelled");
                EndScan();
            }
        }

        /// <summary>
        /// Aborting raises ThreadAbortException in the worker. Catch blocks there cannot stop it,
        /// so the worker unwinds without reaching its own EndScan. Join waits for that before the
        /// tools are killed and files are restored. The 1-second pause comes after the tools are
        /// killed and before files are restored.
        /// </summary>
        private void CancelWorkingFile() {
            if (workerThread != null && workerThread.IsAlive) {
                workerThread.Abort();
            }
            workerThread.Join();
            workerThread = null;

            KillExternalProcs();
            Thread.Sleep(1000);
            TVShowProcessor.RestorePartiallyProcessedFiles();
        }

        /// <summary>
        /// Deletes partial recordings and then duplicate recordings, and reports whether a fatal
        /// error occurred. When protection of already-processed shows is off, the full library list
        /// replaces the given list for these steps.
        /// </summary>
        private bool ParseForDupesAndPartials(List<TVShow> shows) {
            List<TVShow> allShows = null;
            // The full list is loaded whenever RemoveDuplicates is on, so RemoveDuplicates never
            // receives null.
            if (!Globals.Settings.ProtectUnCommercialized || Globals.Settings.RemoveDuplicates) {
                Functions.LogEvent("Parsing all media content in library again for duplicates");
                allShows = Functions.GetFreshShowList(Globals.Settings, true, true, true);
                if (!Globals.Settings.ProtectUnCommercialized) {
                    shows = allShows;
                }
            }

            bool noErrors = true;

            // A fatal error in the partials step skips the duplicates step.
            if (noErrors && Globals.Settings.RemovePartials) {
                noErrors = RemovePartials(shows);
            }

            if (noErrors && Globals.Settings.RemoveDuplicates) {
                noErrors = RemoveDuplicates(allShows);

                // Removing duplicates deletes files, so entries whose files are gone are dropped
                // from the list before the commercial pass.
                List<TVShow> missingList = new List<TVShow>();
                foreach (TVShow s in shows) {
                    if (!File.Exists(s.FileName)) {
                        missingList.Add(s);
                    }
                }
                foreach (TVShow s in missingList) {
                    shows.Remove(s);
                }
            }
            return noErrors;
        }

        /// <summary>
        /// Deletes every show at or below the partial threshold and removes it from the list in the
        /// finally block, even if an error occurs. A fatal error stops the deleting and returns
        /// false. A show whose file is already gone is still taken off the list.
        /// </summary>
        private bool RemovePartials(List<TVShow> shows) {
            bool wasEx = false;
            List<TVShow> removeList = new List<TVShow>();

            try {
                StringBuilder sb = new StringBuilder();
                bool removedSomething = false;

                List<TVShow> removedShows = new List<TVShow>();
                long checkDuration;
                bool shouldRemove;
                foreach (TVShow show in shows) {
                    // An already-processed show is shorter than its recording, so its original
                    // length is used. If that is unknown, 10 minutes are added. Example with a
                    // 5-minute threshold: a processed 3-minute show with no original length counts
                    // as 13 minutes and is kept, while a 4-minute raw recording is removed.
                    checkDuration = show.Duration.Ticks;
                    if (show.UnCommercialized) {
                        if (show.OriginalDuration.Ticks > 0) {
                            checkDuration = show.OriginalDuration.Ticks;
                        } else {
                            checkDuration = show.Duration.Add(TimeSpan.FromMinutes(10)).Ticks;
                        }
                    }

                    // Equal to the threshold counts as partial, because the test is <=.
                    shouldRemove = (checkDuration <= Globals.Settings.PartialThresholdTicks);
                    if (shouldRemove) {
                        removedShows.Add(show);
                    }
                }

                sb.AppendLine("These partial TV shows have been removed:");

                if (removedShows.Count > 0) {
                    sb.AppendLine();
                    foreach (TVShow show in removedShows) {
                        // The show is added to removeList before the file check, so entries whose
                        // files are already gone also leave the list.
                        removeList.Add(show);
                        try {
                            if (File.Exists(show.FileName)) {
                                // undo what we might have done to the file to make this one remain
                                Utility.DiscardOriginalFile(show.FileName, show);

                                removedSomething = true;
                                sb.AppendLine(string.Format("{0} at {1} minutes recorded on {2}", show.ToString(), show.DurationMinutes, show.StartTimeString));
                            }
                        } catch (FatalProcessingException ex) {
                            string msg = "There was a fatal error processing one of your shows and Lifextender would rather not continue. ";
                            msg += ex.Message;

                            service.SendMessage("An error occurred processing one of you shows. Please see the event log.", false);
                            Functions.LogEvent(msg, EventLogEntryType.Error);
                            Functions.NotifyError(msg);
                            wasEx = true;
                            break;
                        } catch (Exception ex) {
                            Functions.LogError("Removing partials recursive", ex);
                        }
                    }
                } else {
                    sb.AppendLine("None found");
                }

                // The log is written only when a file was actually deleted.
                if (removedSomething) {
                    Functions.LogEvent(sb.ToString());
                }
            } catch (Exception ex) {
                Functions.LogError("Removing partials", ex);
            } finally {
                // This effectively filters out the files that we dealt with and should otherwise be just fed
                // into the TVRecordCache.
                foreach (TVShow show in removeList) {
                    shows.Remove(show);
                }
            }
            return !wasEx;
        }

        /// <summary>
        /// Groups the full library by an episode key. In each group of two or more, it keeps one
        /// recording and deletes the files of the rest. A fatal error stops all groups and returns
        /// false; other per-file errors are logged and skipped.
        /// </summary>
        private bool RemoveDuplicates(List<TVShow> allShows) {
            bool wasEx = false;
            List<TVShow> removeList = new List<TVShow>();

            try {
                Dictionary<string, List<TVShow>> dupesHashList = new Dictionary<string, List<TVShow>>();

                StringBuilder sb = new StringBuilder();
                Dictionary<string, List<TVShow>> hash = new Dictionary<string, List<TVShow>>();
                foreach (TVShow show in allShows) {
                    // Key priority: an EpisodeID wins outright; otherwise the cleaned description,
                    // or the episode title, plus " @ " and the broadcast date when one is known.
                    // With a date and an empty text key, the series title is used before the date
                    // is added. Example: no ID, no description, title "Pilot", no date gives
                    // "pilot".
                    string hashKey = null;
                    if (!string.IsNullOrEmpty(show.EpisodeDescription)) {
                        hashKey = show.EpisodeDescriptionClean.ToLower().Trim();
                    } else {
                        hashKey = show.EpisodeTitle.ToLower().Trim();
                    }

                    if (show.OriginalBroadcastDate != DateTime.MinValue) {
                        if (hashKey == String.Empty) { hashKey = show.SeriesTitle; }
                        hashKey = string.Format("{0} @ {1}", hashKey, show.OriginalBroadcastDate.ToString()).ToLower();
                    }

                    if (!string.IsNullOrEmpty(show.EpisodeID)) {
                        hashKey = show.EpisodeID.ToLower();
                    }

                    // Shows whose key ends up empty are never grouped, so they are never treated
                    // as duplicates.
                    if (!string.IsNullOrEmpty(hashKey)) {
                        if (!hash.ContainsKey(hashKey)) {
                            hash.Add(hashKey, new List<TVShow>());
                        }
                        hash[hashKey].Add(show);
                    }
                }

                List<TVShow> dupeList;
                // Only keys shared by more than one recording become duplicate groups.
                foreach (string key in hash.Keys) {
                    dupeList = hash[key];
                    if (dupeList.Count > 1) {
                        dupesHashList.Add(key, dupeList);
                    }
                }

                List<TVShow> removedShows;
                List<TVShow> largestList;
                TVShow largest;
                long largestDuration;
                bool shouldProcess;

                bool removedSomething = false;
                sb.AppendLine("These duplicate TV shows have been removed:");

                // compare lists and remove shows
                if (dupesHashList.Count > 0) {
                    sb.AppendLine();
                    foreach (string hashKey in dupesHashList.Keys) {
                        removedShows = new List<TVShow>();
                        largestList = dupesHashList[hashKey];
                        largest = null;
                        largestDuration = 0;
                        // Picks the keeper by walking the group in order. The longest Duration
                        // wins; with protection on, a processed show always qualifies, and once
                        // the keeper is processed it is not replaced. Example with protection: A
                        // 30 min raw, B 25 min processed, C 60 min raw gives keeper B, and A and C
                        // are deleted. Without protection C is kept.
                        foreach (TVShow show in largestList) {
                            shouldProcess = (show.Duration.Ticks > largestDuration);
                            if (Globals.Settings.ProtectUnCommercialized) {
                                shouldProcess = show.UnCommercialized ? true : shouldProcess;
                            }

                            if (shouldProcess) {
                                // Only trigger this if there was no previous largest because uncommercializing can change the persisted
                                // value of the length of the show in the database...
                                if (largest == null || (!largest.UnCommercialized)) {
                                    largest = show;
                                    largestDuration = show.Duration.Ticks;
                                }
                            }
                            removedShows.Add(show);
                        }
                        // Every show in the group was added above, so removing the keeper leaves
                        // exactly the ones to delete.
                        removedShows.Remove(largest);

                        foreach (TVShow show in removedShows) {
                            try {
                                // if we want to protect any candidates already proper uncommericalized..
                                if (Globals.Settings.ProtectUnCommercialized && show.UnCommercialized) {
                                    continue;
                                }

                                // With protection on, processed shows in the group are skipped
                                // above even when they are not the keeper.
                                if (File.Exists(show.FileName)) {
                                    // undo what we might have done to the file to make this one remain
                                    Utility.DiscardOriginalFile(show.FileName, show);

                                    removedSomething = true;
                                    sb.AppendLine(string.Format("{0} at {1} minutes recorded on {2}", show.ToString(), show.DurationMinutes, show.StartTimeString));
                                }
                            } catch (FatalProcessingException ex) {
                                string msg = "There was a fatal error processing one of your shows and Lifextender would rather not continue.";
                                msg += ex.Message;

                                service.SendMessage("An error occurred processing one of you shows. Please see the event log.", false);
                                Functions.LogEvent(msg, EventLogEntryType.Error);
                                Functions.NotifyError(msg);
                                wasEx = true;
                                break;
                            } catch (Exception ex) {
                                Functions.LogError("Removing dupes recursive", ex);
                            }
                        }

                        // The fatal break above only leaves the inner loop, so this second break
                        // stops the remaining groups as well.
                        if (wasEx) {
                            break;
                        }
                    }
                }

                if (removedSomething) {
                    Functions.LogEvent(sb.ToString());
                }
            } catch (Exception ex) {
                Functions.LogError("Removing dupes", ex);
            }
            return !wasEx;
        }

        /// <summary>
        /// The menu's Options item, opened without focusing the record-path field.
        /// </summary>
        protected void ShowOptionsDialog(object sender, EventArgs e) {
            ShowOptionsDialog(false);
        }

        /// <summary>
        /// Returns None without doing anything if the dialog is already open. Otherwise it stops
        /// every scan trigger while the user edits, remembers which one was active and shows the
        /// dialog modally. On OK it saves and starts the trigger for the new scan type; on Cancel
        /// it restarts the old one.
        /// </summary>
        private DialogResult ShowOptionsDialog(bool forRecordTVPath) {
            if (optionsForm.Visible) { return DialogResult.None; }

            //save existing values
            EndIntervalScanHeartbeat();
            // Both timers are ended, not paused, so new ones with freshly computed intervals are
            // built afterwards.
            EndScheduleScanHeartbeat();
            EndFileWatcher();

            bool hadIntervalScan = Globals.Settings.ScanType == AutoScanMode.Interval;
            bool hadScheduledScan = Globals.Settings.ScanType == AutoScanMode.Scheduled;
            bool hadFileSystemMonitor = Globals.Settings.ScanType == AutoScanMode.FileWatcher;

            optionsForm.Hydrate();
            if (forRecordTVPath) {
                // Used when EnsureRecordPathExists opened the dialog because the record path was
                // missing.
                optionsForm.FocusValidTVRecordPath();
            }
            // Scan and Options are disabled while the dialog is open, so no scan starts behind it.
            ToggleEnableMenuItems(false);

            DialogResult dr = optionsForm.ShowDialog();
            if (dr == DialogResult.OK) {
                optionsForm.Dehydrate();
                Globals.Settings.Save();

                // Scheduled mode is rebuilt from the saved start time, so a changed time takes
                // effect at once.
                if (hadScheduledScan) {
                    if (Globals.Settings.ScanType == AutoScanMode.Scheduled) {
                        BeginScheduledScanHeartbeat();
                    } else {
                        EndScheduleScanHeartbeat();
                    }
                } else {
                    if (Globals.Settings.ScanType == AutoScanMode.Scheduled) {
                        BeginScheduledScanHeartbeat();
                    }
                }

                if (hadIntervalScan) {
                    if (Globals.Settings.ScanType == AutoScanMode.Interval) {
                        BeginIntervalScanHeartbeat(false);
                    } else {
                        EndIntervalScanHeartbeat();
                    }
                } else {
                    // Switching to interval mode asks whether to scan now. Yes gives a first tick
                    // after 2 seconds; No waits a full interval.
                    if (Globals.Settings.ScanType == AutoScanMode.Interval) {
                        DialogResult res = MessageBox.Show("Would you like to scan your library right now?", "Lifextender", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        BeginIntervalScanHeartbeat(res == DialogResult.Yes);
                    }
                }

                // The watcher is restarted with the saved record path, or switched off.
                if (Globals.Settings.ScanType == AutoScanMode.FileWatcher) {
                    BeginFileWatcher();
                } else {
                    EndFileWatcher();
                }
            } else {
                // Cancel restores whichever trigger was active before, with fresh timers.
                if (hadIntervalScan) { BeginIntervalScanHeartbeat(false); }
                if (hadScheduledScan) { BeginScheduledScanHeartbeat(); }
                if (hadFileSystemMonitor) { BeginFileWatcher(); }
            }

            ToggleEnableMenuItems(true);
            return dr;
        }

        /// <summary>
        /// The first check runs 20 seconds after start. updateCheckTimerElapsed then switches to
        /// daily checks.
        /// </summary>
        private void KickoffUpdateCheckTimer() {
            updateCheckTimer = new System.Timers.Timer();
            updateCheckTimer.Interval = updateCheckTimerPreInterval;
            updateCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(updateCheckTimerElapsed);
            updateCheckTimer.Start();
        }

        /// <summary>
        /// A tick during a scan returns before Stop, so the timer, still at 20 s with AutoReset,
        /// tries again 20 seconds later. Otherwise the timer is stopped while checking and
        /// restarted in finally. A pending add-in notice takes over the restart.
        /// </summary>
        private void updateCheckTimerElapsed(object sender, System.Timers.ElapsedEventArgs e) {
            if (Globals.InProcess) { return; }

            bool callbackStarted = true;
            updateCheckTimer.Stop(); // stop here
            // Leaves the 20-second first interval for one day. Later ticks already use the day
            // value.
            if (updateCheckTimer.Interval == updateCheckTimerPreInterval) {
                updateCheckTimer.Interval = dayMilliseconds;
            }

            try {
                // Returning here still runs the finally block, so the timer restarts even with
                // checks turned off.
                if (!Globals.Settings.CheckForUpdatesDaily) { return; }

                // Update news goes to add-in clients when the setting asks for it and the add-in
                // is installed. Otherwise Utility shows its own update prompt.
                if (Globals.Settings.DivertUpdateNotificationToAddIn && Functions.IsMediaCenterAddInInstalled()) {
                    TalleZa.AutoUpdate.AutoUpdateManager aum = null;
                    string downloadUrl = null;
                    TalleZa.AutoUpdate.TalleZa.Net.AutoUpdateResponse response = Utility.CheckForUpdate(out aum, out downloadUrl);

                    if (response.UpdateStatus == TalleZa.AutoUpdate.TalleZa.Net.AutoUpdateStatus.NewVersionFound) {
                        service.RefreshCallbackList();
                        // With no clients connected, the notice waits for the first client to
                        // connect, and that handler restarts the timer. Until then callbackStarted
                        // = false keeps the finally block from restarting it.
                        if (service.CallbackList.Count == 0) {
                            // callbacks not connected yet - wait until they connect to send notification
                            callbackStarted = false;
                            // A later check replaces a notice that is still waiting.
                            service.FirstClientConnected -= pendingUpdateNotice;
                            pendingUpdateNotice = delegate(object o, EventArgs arg) {
                                service.NotifyUpdateAvailable(response.VersionAvailable, response.AllowUserToUpdate);
                                updateCheckTimer.Start();
                            };
                            service.FirstClientConnected += pendingUpdateNotice;
                        } else {
                            service.NotifyUpdateAvailable(response.VersionAvailable, response.AllowUserToUpdate);
                        }
                    }
                } else {
                    Utility.CheckForUpdateAndPromptUpdate(true);
                }
                Globals.Settings.Save();
            } catch (Exception ex) {
                Functions.LogError("AutoUpdate timer callback", ex);
            } finally {
                if (callbackStarted) {
                    updateCheckTimer.Start();
                }
            }
        }

        /// <summary>
        /// Runs on the startup thread 10 seconds after launch. On the very first run it only
        /// records the current version. After that, a newer assembly version than the one last
        /// recorded triggers a balloon and, if the add-in is installed, a client notice; the new
        /// version is then saved.
        /// </summary>
        private void NotifyOfSuccessfulUpgrade() {
            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            if (string.IsNullOrEmpty(Globals.Settings.LastNotifiedVersion)) {
                // first time going through this business - reset existing to current
                Globals.Settings.LastNotifiedVersion = version;
                Globals.Settings.Save();
                return;
            }

            // CompareVersionNumbers has to return 1 for this to proceed. Any other result,
            // including equal versions, stops here.
            if (TalleZa.AutoUpdate.AutoUpdateManager.CompareVersionNumbers(version, Globals.Settings.LastNotifiedVersion) != 1) { return; }

            string message = string.Format("Lifextender has been upgraded from v{0} to v{1}", Globals.Settings.LastNotifiedVersion, version);
            ShowBalloonTooltip("Lifextender has been upgraded", message);

            // Client notices are sent only when the add-in is installed.
            if (Functions.IsMediaCenterAddInInstalled()) {
                service.NotifyVersionUpgrade(version);
            }

            // Saved after notifying, so the same upgrade is not announced again at the next start.
            Globals.Settings.LastNotifiedVersion = version;
            Globals.Settings.Save();
        }
        #endregion Misc Methods
    }
}
