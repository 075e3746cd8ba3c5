/*
 * Runs one shared WCF duplex service object that lets connected clients fetch the show list,
 * request media scans and check for or apply updates, and pushes notifications back to them.
 * Clients register through EstablishConnection, which stores their callback channels in a list
 * guarded by _callbackLock. Every outbound message goes through IterateExecuteClients, which calls
 * each channel on a snapshot and drops any channel that throws. Pinging through
 * RefreshCallbackList is how dead clients get pruned, and the surviving count is copied to
 * Globals.ClientCount. Scan requests are not carried out here; they are raised as an event for the
 * host to handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Windows.Forms;
using Microsoft.MediaCenter.AddIn;
using TalleZa.AutoUpdate;
using TalleZa.MediaCenter.Lifextender.Common;

namespace TalleZa.MediaCenter.Lifextender
{
    /// <summary>
    /// With InstanceContextMode.Single, one object serves every client and call, so the cached show
    /// list, the callback list and the events are shared across all sessions.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public sealed class LifextenderHostedService : ILifextenderHostedService
    {
        #region Private Fields (2) 

        /// <summary>
        /// Filled on the first GetDirtyShows call and never cleared in this class, so every later
        /// call returns the same list.
        /// </summary>
        private List<TVShow> _dirtyShows = null;
        private List<ILifextenderHostedServiceCallback> _callbackList = new List<ILifextenderHostedServiceCallback>();
        // Service calls and the refresh threads change the list at the same time.
        private readonly object _callbackLock = new object();

        #endregion Private Fields 

        #region Public Events (4) 

        public event ScanFileSystemEventHandler ScanFileSystemRequest = null;

        public event EventHandler ClientConnected = null;
        public event EventHandler FirstClientConnected = null;
        public event EventHandler ClientDisconnected = null;

        #endregion Public Events 

        #region Public Properties (1) 

        /// <summary>
        /// Hands out the live list itself rather than a snapshot, and a caller can swap it for
        /// another list; code that reads it here, such as the Count check in NotifyVersionUpgrade,
        /// does so outside _callbackLock.
        /// </summary>
        public List<ILifextenderHostedServiceCallback> CallbackList
        {
            get { return _callbackList; }
            set { _callbackList = value; }
        }
        #endregion Public Properties 

        #region Delegates and Events (1) 

        // Delegates (1) 

        private delegate void ClientCallDelegate(ILifextenderHostedServiceCallback callback);

        #endregion Delegates and Events 


        #region Public Methods (12) 

        /// <summary>
        /// Returns a new empty list on every call; this class keeps no processing queue.
        /// </summary>
        public List<TVShow> GetProcessingQueue()
        {
            return new List<TVShow>();
        }

        public FileProcessingStat GetCurrentProcessingStats()
        {
            return new FileProcessingStat();
        }

        /// <summary>
        /// Builds the list once, and at that time writes a thumbnail for any show whose thumbnail
        /// file does not exist yet.
        /// </summary>
        public List<TVShow> GetDirtyShows()
        {
            if (_dirtyShows == null)
            {
                _dirtyShows = Functions.GetFreshShowList(Globals.Settings, true);

                foreach (TVShow show in _dirtyShows)
                {
                    if (!File.Exists(show.ThumbnailPath))
                    {
                        PersistThumbnailToDisk(show);
                    }
                }
            }
            return _dirtyShows;
        }

        /// <summary>
        /// Copies a 144x109 region of the stored picture, starting at pixel (28,47), into a new
        /// 32bpp ARGB bitmap. Source columns 28 to 171 and rows 47 to 155 land at 0 to 143 and 0 to
        /// 108. Any exception is swallowed and no file is written, and because the show list is
        /// cached, this instance does not try that show again.
        /// </summary>
        private void PersistThumbnailToDisk(TVShow show)
        {
            if (show.ThumbnailPicture != null && show.ThumbnailPicture.Picture != null)
            {
                try
                {
                    int newWidth = 144;
                    int newHeight = 109;

                    using (Bitmap newBitmap = new Bitmap(newWidth, newHeight, PixelFormat.Format32bppArgb))
                    using (Graphics g = Graphics.FromImage(newBitmap))
                    {
                        Rectangle storedArea = new Rectangle(0, 0, newWidth, newHeight);
                        Rectangle imageArea = new Rectangle(28, 47, newWidth, newHeight);

                        g.DrawImage(show.ThumbnailPicture.Picture, storedArea, imageArea, GraphicsUnit.Pixel);

                        // Checked again just before saving so that a thumbnail file that already
                        // exists is never overwritten.
                        if (!File.Exists(show.ThumbnailPath))
                        {
                            newBitmap.Save(show.ThumbnailPath);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Has an empty body; a client can call it just to find out whether the channel still
        /// answers.
        /// </summary>
        public void PingServer()
        {
        }

        /// <summary>
        /// The manager and version returned by the check are discarded; only a NewVersionFound
        /// status gives true.
        /// </summary>
        public bool IsUpdateAvailable()
        {
            AutoUpdateManager mgr = null;
            string newVersion = null;
            
            TalleZa.AutoUpdate.TalleZa.Net.AutoUpdateResponse update = Utility.CheckForUpdate(out mgr, out newVersion);
            if (update.UpdateStatus == TalleZa.AutoUpdate.TalleZa.Net.AutoUpdateStatus.NewVersionFound) return true;

            return false;
        }

        public void ApplyUpdate()
        {
            try
            {
                AutoUpdateManager mgr = null;
                string newVersion = null;

                TalleZa.AutoUpdate.TalleZa.Net.AutoUpdateResponse update = Utility.CheckForUpdate(out mgr, out newVersion);
                if (update.UpdateStatus == TalleZa.AutoUpdate.TalleZa.Net.AutoUpdateStatus.NewVersionFound)
                {
                    // The update is handed QuitFromUpgrade on the global service as its close-down
                    // callback. Any failure in the check or the update is logged and not passed
                    // back to the client.
                    mgr.PerformUpdate(new AutoUpdateCloseDown(Globals.LifextenderService.QuitFromUpgrade));
                }
            }
            catch (Exception ex)
            {
                Functions.LogError("Applying update", ex);
            }
        }

        public void ScanMediaLibrary(AutoScanMode scanMode)
        {
            ScanMediaLibrary(null, scanMode);
        }

        /// <summary>
        /// Queue may be null when called through the overload above. If no handler is attached to
        /// ScanFileSystemRequest, the request is silently dropped.
        /// </summary>
        public void ScanMediaLibrary(List<TVShow> queue, AutoScanMode scanMode)
        {
            if (ScanFileSystemRequest != null)
            {
                ScanFileSystemEventArgs args = new ScanFileSystemEventArgs();
                args.ScanType = scanMode;
                args.Queue = queue;
                ScanFileSystemRequest(this, args);
            }
        }

        public void EstablishConnection()
        {
            // GetCallbackChannel needs an active WCF operation context, so this only works when a
            // duplex client calls it as a service operation.
            ILifextenderHostedServiceCallback channel = OperationContext.Current.GetCallbackChannel<ILifextenderHostedServiceCallback>();

            bool added;
            // The check and the add run under one lock, so two clients connecting at once cannot
            // register the same channel twice. A repeat registration raises no events.
            lock (_callbackLock)
            {
                added = !_callbackList.Contains(channel);
                if (added) { _callbackList.Add(channel); }
            }
            if (added)
            {
                // Pings the clients first so that dead channels are removed before ClientConnected
                // listeners look at the count.
                RefreshCallbackList();

                if (ClientConnected != null) ClientConnected(this, new EventArgs());

                // Waits five seconds, raises FirstClientConnected once, then clears it. Every new
                // client starts one of these threads, but later threads find the event null, so
                // each handler runs only once. NotifyVersionUpgrade relies on this to send a
                // deferred message.
                ThreadStart ts = new ThreadStart(delegate
                {
                    Thread.Sleep(5000);
                    if (FirstClientConnected != null) FirstClientConnected(this, new EventArgs());
                    FirstClientConnected = null;
                });
                Thread thread = new Thread(ts) { IsBackground = true };
                thread.Start();
            }
        }

        public void ClientDisconnect()
        {
            // Does not remove the caller's channel directly. It waits one second, lets the ping
            // drop the channel once it fails, and then raises ClientConnected so that listeners
            // pick up the new count.
            ThreadStart ts = new ThreadStart(delegate
            {
                Thread.Sleep(1000);
                RefreshCallbackList();
                if (ClientConnected != null) ClientConnected(this, new EventArgs());
            });
            //Thread
            Thread thread = new Thread(ts)
            {
                IsBackground = true,
                Priority = ThreadPriority.Lowest
            };
            thread.Start();
        }

        internal void SendMessage(string message, bool autoHide)
        {
            // Each internal notifier wraps a single callback call in a delegate and sends it to
            // every client through IterateExecuteClients.
            ClientCallDelegate del = delegate(ILifextenderHostedServiceCallback cb)
            {
                cb.NotifyOK(message, autoHide);
            };

            IterateExecuteClients("SendMessage", del);
        }

        internal void NotifyUpdateAvailable(string version, bool allowUpdate)
        {
            ClientCallDelegate del = delegate(ILifextenderHostedServiceCallback cb)
            {
                cb.NotifyNewVersion(version, allowUpdate);
            };

            IterateExecuteClients("NotifyUpdateAvailable", del);
        }

        internal void NotifyDisconnect()
        {
            ClientCallDelegate del = delegate(ILifextenderHostedServiceCallback cb)
            {
                cb.ServerDisconnect();
            };

            IterateExecuteClients("NotifyDisconnect", del);
        }

        internal void NotifyTVShowUnCommercializeComplete(TVShow show)
        {
            ClientCallDelegate del = delegate(ILifextenderHostedServiceCallback cb)
            {
                cb.TVShowUnCommercializeComplete(show.FileName);
            };

            IterateExecuteClients("NotifyTVShowUnCommercializeComplete", del);
        }

        internal void NotifyVersionUpgrade(string newVersion)
        {
            RefreshCallbackList();
            // When no client is connected, the message is attached to FirstClientConnected and
            // sent about five seconds after the next client registers, with a timeout value of 5.
            // When clients are present, the longer message goes out at once with a value of 20.
            if (CallbackList.Count == 0)
            {
                FirstClientConnected += new EventHandler(delegate(object sender, EventArgs e)
                {
                    ClientCallDelegate del = delegate(ILifextenderHostedServiceCallback cb)
                    {
                        cb.NotifyOKTimeout(string.Format("Lifextender has been upgraded to version {0}.", newVersion), 5);
                    };
                    IterateExecuteClients("NotifyVersionUpgrade", del);
                });
            }
            else
            {
                ClientCallDelegate del = delegate(ILifextenderHostedServiceCallback cb)
                {
                    cb.NotifyOKTimeout(string.Format("Lifextender has been successfully upgraded to version {0}.  Media Center will need to be restarted before the add-in portion is updated.", newVersion), 20);
                };

                IterateExecuteClients("NotifyVersionUpgrade", del);
            }
        }

        internal void RefreshCallbackList()
        {
            // Any client whose ping throws is removed by IterateExecuteClients, so this call is
            // how stale channels are cleared.
            ClientCallDelegate del = delegate(ILifextenderHostedServiceCallback cb)
            {
                cb.PingClient();
            };

            IterateExecuteClients("Ping", del);
        }

        #endregion Public Methods 

        #region Private Methods (1) 

        /// <summary>
        /// Works on a snapshot copy, so removing a failed channel during the loop cannot break the
        /// enumeration. A channel that throws is removed by reference and the loop carries on.
        /// Failures outside the per-client calls are logged under methodName. The finally block
        /// always publishes the remaining count, reading the list outside the lock.
        /// </summary>
        private void IterateExecuteClients(string methodName, ClientCallDelegate method)
        {
            try
            {
                //Iterate Clients (a copy, since other threads change the list meanwhile)
                ILifextenderHostedServiceCallback[] callbacks;
                lock (_callbackLock) { callbacks = _callbackList.ToArray(); }
                foreach (ILifextenderHostedServiceCallback callback in callbacks)
                {
                    try
                    {
                        method(callback);
                    }
                    catch (Exception)
                    {
                        //Remove
                        lock (_callbackLock) { _callbackList.RemoveAll(delegate(ILifextenderHostedServiceCallback c) { return ReferenceEquals(c, callback); }); }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions.LogError(string.Format("Invoking {0}", methodName), ex);
            }
            finally
            {
                Globals.ClientCount = _callbackList.Count;
            }
        }

        #endregion Private Methods 
    }
}
