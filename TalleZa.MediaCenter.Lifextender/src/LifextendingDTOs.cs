using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using TalleZa.MediaCenter.Lifextender.Common;

namespace TalleZa.MediaCenter.Lifextender {
    /// <summary>
    /// Exception thrown when Lifextender is not able to continue processing
    /// a recording.
    /// </summary>
    class FatalProcessingException : Exception {
        /// <summary>
        /// Creates a new instance of the FatalProcessingException class.
        /// </summary>
        /// <param name="msg">Exception details.</param>
        public FatalProcessingException(string msg) : base(msg) { }
    }

    /// <summary>
    /// Exception thrown when Lifextender does not have enough free space
    /// available to continue processing a recording.
    /// </summary>
    class SpaceUnavailableException : Exception {
        /// <summary>
        /// Additional space, in bytes, needed to continue processing.
        /// </summary>
        public long Needed;
        /// <summary>
        /// Space, in bytes, that is available.
        /// </summary>
        public long Available;
        /// <summary>
        /// Drive letter of the drive that lacks space.
        /// </summary>
        public string DriveLetter;
    }

    /// <summary>
    /// Exception thrown when Lifextender skips a show set to be series recorded.
    /// </summary>
    class ShowSkippedException : Exception {
        /// <summary>
        /// The skipped show.
        /// </summary>
        public TVShow SkippedShow;

        /// <summary>
        /// Creates a new instance of the ShowSkippedException class.
        /// </summary>
        /// <param name="show">The skipped show.</param>
        public ShowSkippedException(TVShow show) {
            SkippedShow = show;
        }
    }

    /// <summary>
    /// Exception thrown when the commercial duration is too short.
    /// </summary>
    class CommercialDurationTooShort : Exception {
        /// <summary>
        /// Show having short commercial duration
        /// </summary>
        public TVShow Show;

        /// <summary>
        /// Duration of detected commercials, in seconds.
        /// </summary>
        public int CommercialDurationSeconds;

        /// <summary>
        /// Creates a new instance of the CommercialDurationTooShort class.
        /// </summary>
        /// <param name="show">The affected show</param>
        /// <param name="comLen">Length of the commercial portion.</param>
        public CommercialDurationTooShort(TVShow show, int comLen) {
            Show = show;
            CommercialDurationSeconds = comLen;
        }
    }

    /// <summary>
    /// Monitors the specified path for .dvr-ms files that have stopped being written to.
    /// </summary>
    class MediaCenterFileWatcher : FileSystemWatcher {

        /// <summary>
        /// Notification sent when it is concluded that a recording has stopped.
        /// </summary>
        public event FileSystemEventHandler RecordingStopped;

        /// <summary>
        /// Time of the latest write to each recording. Stores file information for handling by
        /// the timer.
        /// </summary>
        private Dictionary<string, DateTime> pending = new Dictionary<string, DateTime>();

        /// <summary>
        /// Patience threshold before considering a file done. Default is 5 seconds.
        /// </summary>
        private int patienceThreshold = 5000;

        /// <summary>
        /// Critical time handler.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer();

        /// <summary>
        /// Creates a new instance of the MediaCenterFileWatcher class.
        /// </summary>
        public MediaCenterFileWatcher() {
            Changed += new FileSystemEventHandler(MediaCenterFileWatcher_Changed);
            // BeginFileWatcher sets the path, so a record path that is missing at start or
            // changed in Options is followed.
            // Watching only LastWrite means the timer is restarted only when file content is
            // written.
            NotifyFilter = NotifyFilters.LastWrite;
            Filter = "*.dvr-ms";
            IncludeSubdirectories = false;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);

            // A recording counts as finished only after 5000 ms with no write to it.
            timer.Interval = patienceThreshold;
        }

        /// <summary>
        /// Fires when a file is changed.
        /// </summary>
        private void MediaCenterFileWatcher_Changed(object sender, FileSystemEventArgs e) {
            // Each recording keeps its own latest write, so two recordings written at once are
            // both checked.
            lock (pending) {
                pending[e.FullPath] = DateTime.Now;
            }
            // Start leaves a running countdown as it is, so writes to one recording do not hold
            // back the check of another.
            timer.Start();
        }

        /// <summary>
        /// Fires when the critical time has passed.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            // Stopping first makes the check run once per quiet period instead of repeating every
            // interval.
            timer.Stop();

            // Only recordings with no write for the patience threshold are checked; the others
            // wait for a later tick. Taking them out here lets a newer write put them back.
            List<string> quiet = new List<string>();
            lock (pending) {
                foreach (KeyValuePair<string, DateTime> write in pending) {
                    if (DateTime.Now.Subtract(write.Value).TotalMilliseconds >= patienceThreshold) quiet.Add(write.Key);
                }
                foreach (string path in quiet) pending.Remove(path);
            }

            foreach (string path in quiet) {
                FileSystemEventArgs fe = new FileSystemEventArgs(WatcherChangeTypes.Changed, System.IO.Path.GetDirectoryName(path), System.IO.Path.GetFileName(path));
                if (!File.Exists(fe.FullPath)) continue;
                // A file still held open is checked again at the next tick.
                if (Common.Functions.FileInUse(fe.FullPath)) {
                    lock (pending) { if (!pending.ContainsKey(path)) pending[path] = DateTime.MinValue; }
                    continue;
                }

                TVShow show = new TVShow(fe.FullPath);
                if (show.ErrorOnLoad) continue;

                // If EndTime is 20:00:00, a check at 20:01:30 gives 90 seconds and the file is
                // announced. At 20:03:00 it gives 180 and the file is not.
                TimeSpan tsDown = DateTime.Now.Subtract(show.EndTime);

                // Abs lets an end time up to 120 seconds before or after now pass.
                double secondsDown = Math.Abs(tsDown.TotalSeconds);
                if (secondsDown > 120) continue;

                // This runs on a thread-pool thread, so handlers that touch Windows Forms controls
                // must marshal to the UI thread.
                if (RecordingStopped != null) {
                    RecordingStopped(this, fe);
                }
            }

            // The timer runs on while a recording waits.
            lock (pending) {
                if (pending.Count > 0) timer.Start();
            }
        }
    }

    /// <summary>
    /// Every callback is empty, so notifications from the service are accepted and ignored.
    /// </summary>
    class LifextenderServiceProxy : Proxy.ILifextenderHostedServiceCallback {

        #region ILifextenderHostedServiceCallback Members

        public LifextenderServiceProxy() {

        }

        public void TVShowUnCommercializeComplete(string fileName) {

        }

        public void NotifyOK(string message, bool autoHide) {

        }

        public void NotifyOKTimeout(string message, int timeout) {

        }

        public void PingClient() {

        }

        public void NotifyNewVersion(string version, bool allowUpdate) {
        }

        public void ServerDisconnect() {
        }

        #endregion
    }

    /// <summary>
    /// Event handler data for a ScanQueueChanged event.
    /// </summary>
    public class ScanFileSystemEventArgs : EventArgs {
        /// <summary>
        /// Local storage for the Queue.
        /// </summary>
        private List<TVShow> queue;

        /// <summary>
        /// Local storage for scan mode.
        /// </summary>
        private Common.AutoScanMode scanMode;


        /// <summary>
        /// Gets or sets the Queue.
        /// </summary>
        public List<TVShow> Queue {
            get { return queue; }
            set { queue = value; }
        }

        /// <summary>
        /// Gets or sets the mode in which the scanner was called.
        /// </summary>
        public Common.AutoScanMode ScanType {
            get { return scanMode; }
            set { scanMode = value; }
        }

    }
}
