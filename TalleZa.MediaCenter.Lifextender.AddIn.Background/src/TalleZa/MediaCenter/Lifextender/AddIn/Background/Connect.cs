/*
 * Runs as a Media Center background add-in that keeps a duplex WCF session with the Lifextender
 * service and turns the service's callbacks into on-screen toasts and dialogs. Launch loads
 * settings, makes a first connection attempt, starts a heartbeat timer and then blocks its thread
 * until Uninitialize stops the timer, disconnects the client and sets the wait event. Each
 * heartbeat tick pings the server while connected and reconnects otherwise, sharing _client and
 * _connectionEstablished with the callbacks. A completion callback stores its show in _lastShow so
 * the Yes handler of its dialog can play it, and a Yes to the update dialog becomes an ApplyUpdate
 * request.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IdentityModel.Claims;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Timers;
using TalleZa.MediaCenter.Lifextender.Common;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.Hosting;
using System.Threading;
using Timer = System.Timers.Timer;

namespace TalleZa.MediaCenter.Lifextender.AddIn.Background
{
    public sealed class Connect : IAddInEntryPoint, IAddInModule, global::ILifextenderHostedServiceCallback
    {
        /// <summary>
        /// Set only after EstablishConnection returns without throwing; cleared by a failed ping, a
        /// failed connect or ServerDisconnect, and it decides whether a heartbeat tick pings or
        /// reconnects.
        /// </summary>
        private bool _connectionEstablished = false;
        /// <summary>
        /// Timer interval in milliseconds, so ticks come every ten seconds.
        /// </summary>
        private int _heartbeatInterval = 10000;
        /// <summary>
        /// Dialog timeout used whenever autoHide is true; a false autoHide passes 0 instead.
        /// </summary>
        private int _defaultTimeout = 5;
        private Timer _heartbeatTimer;
        private AddInHost _host = null;
        private string _orbPath = null;
        /// <summary>
        /// Replaced on every connect attempt, after the previous instance is aborted.
        /// </summary>
        private LifextenderHostedServiceClient _client = null;
        /// <summary>
        /// Keeps Launch blocked until Uninitialize sets it.
        /// </summary>
        private ManualResetEvent _waitForExit = null;
        /// <summary>
        /// Elapsed is raised on thread-pool threads, so ticks can overlap when a connect takes
        /// longer than the interval.
        /// </summary>
        private readonly object _heartbeatLock = new object();

        /// <summary>
        /// Only the show from the latest completion callback is kept; the Yes handler reads it.
        /// </summary>
        private TVShow _lastShow = null;
        private Settings _settings = null;

        #region IAddInEntryPoint interface

        void IAddInEntryPoint.Launch(AddInHost host)
        {
            try
            {
                // The using disposes the event only after WaitOne returns, i.e. after Uninitialize
                // has set it.
                using (_waitForExit = new ManualResetEvent(false))
                {
                    _host = host;

                    // Setup errors are logged, but Launch still goes on to wait, so the add-in
                    // stays loaded until uninitialized.
                    try
                    {
                        _settings = Settings.Load();

                        try
                        {
                            // A failure to subscribe is ignored so the rest of startup still runs.
                            _host.MediaCenterEnvironment.TVSchedule.TVRecordStateChanged += TVSchedule_TVRecordStateChanged;
                        }
                        catch (Exception)
                        {
                        }
                        
                        // Without an install directory _orbPath stays null and ShowToast shows
                        // nothing.
                        string installDirectory = Functions.GetInstallDirectory();
                        if (!string.IsNullOrEmpty(installDirectory))
                            _orbPath = Path.Combine(installDirectory, "blue_orb.png");

                        // Passing false lets a failed first attempt toast and log; heartbeat
                        // retries pass true and stay quiet.
                        if (Functions.IsMediaCenterAddInInstalled())
                            ConnectWCFClient(false);

                        // Started after the first attempt, so the first retry comes one interval
                        // later.
                        _heartbeatTimer = new Timer() { Interval = _heartbeatInterval };
                        _heartbeatTimer.Elapsed += new ElapsedEventHandler(HeartbeatCallback);
                        _heartbeatTimer.Start();
                    }
                    catch (Exception ex)
                    {
                        Functions.LogError("Initialization Add-in", ex);
                    }

                    // Blocks here until Uninitialize sets the event.
                    _waitForExit.WaitOne();
                }

                _host = null;
            }
            catch (Exception ex)
            {
                Functions.LogError("Add-in Launch", ex);
            }
        }

        #endregion

        #region MediaCenter

        void TVSchedule_TVRecordStateChanged(object sender, TVRecordStateChangedEventArgs e)
        {
        }

        #endregion

        #region ILifextenderHostedServiceCallback interface

        public void TVShowUnCommercializeComplete(string fileName)
        {
            try
            {
                TVShow show = new TVShow(fileName);
                // Rounded to whole minutes: a length of 1 min 20 s gives 1.33, so 1 and the
                // singular "minute"; 6.6 minutes gives 7 and "minutes".
                int commercialTime = (int)Math.Round(show.CommercialLength.TotalMinutes);
                string message = string.Format("{0} is commercial free, saving you around {1} minute{2}. Watch now?", show.TitlePrint, commercialTime, commercialTime == 1 ? "" : "s");
                DialogClosedCallback callback = new DialogClosedCallback(PlayLastUnCommercializedShowDialogResult);

                // Stored before the dialog opens so the Yes handler finds this show.
                _lastShow = show;
                ShowDialogYesNo(message, 7, callback);
            }
            catch (Exception ex)
            {
                Functions.LogError("Notify uncommercialize complete", ex);
            }
        }

        void HeartbeatCallback(object sender, ElapsedEventArgs e)
        {
            // A tick that comes while the last one still pings or connects is skipped.
            if (!Monitor.TryEnter(_heartbeatLock))
                return;
            try
            {
                // Both branches end in ConnectWCFClient(true) when the server can't be reached, so
                // a lost connection is retried on every tick.
                if (_connectionEstablished)
                {
                    try
                    {
                        // A dead connection surfaces as an exception here even though the
                        // operation is one-way.
                        _client.PingServer();
                    }
                    catch (Exception) // under Mono a dead connection fails with an IOException
                    {
                        _connectionEstablished = false;
                        if (_settings.AlertNoServerConnection)
                            ShowToast("Connection lost");
                        // The "Connection lost" toast has already been shown, so the reconnect
                        // runs with fromTimeout true to stay quiet on failure.
                        ConnectWCFClient(true);
                    }
                }
                else
                {
                    ConnectWCFClient(true);
                }
            }
            finally
            {
                Monitor.Exit(_heartbeatLock);
            }
        }

        /// <summary>
        /// Builds an unsecured net.tcp endpoint at Constants.IPCAddress with an SPN identity and
        /// this instance as the callback target, then returns whether the session is up.
        /// </summary>
        bool ConnectWCFClient(bool fromTimeout)
        {
            try
            {
                InstanceContext ctx = new InstanceContext(this);
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
                Claim claim = Claim.CreateSpnClaim("Lifextender.exe");
                EndpointIdentity identity = EndpointIdentity.CreateIdentity(claim);
                EndpointAddress endPointAddress = new EndpointAddress(new Uri(Constants.IPCAddress), identity);

                // The client of a lost or failed connection is released first.
                if (_client != null)
                    _client.Abort();
                _client = new LifextenderHostedServiceClient(ctx, binding, endPointAddress);
                // This first call opens the channel, so an unreachable server throws here and the
                // flag stays false.
                _client.EstablishConnection();
                _connectionEstablished = true;

                if (_settings.AlertNoServerConnection)
                    ShowToast("Connected.");
            }
            catch (CommunicationException)
            {
                _connectionEstablished = false;
            }
            catch (Exception ex)
            {
                _connectionEstablished = false;
                Functions.LogError("Connecting WCF client", ex);
            }

            // Only the first attempt from Launch toasts and logs, so retries every ten seconds
            // don't repeat the alert.
            if (!_connectionEstablished && !fromTimeout)
            {
                if (_settings.AlertNoServerConnection)
                    ShowToast("Unable to establish connection", 1);
                Functions.LogAlert("Unable to establish connection with Lifextender");
            }

            return _connectionEstablished;
        }

        public void PingClient()
        {
            
        }

        public void ServerDisconnect()
        {
            // The next heartbeat tick sees false and reconnects.
            _connectionEstablished = false;
            if (_settings.AlertNoServerConnection)
                ShowToast("Connection lost.");
        }

        void StartLifextenderService()
        {
        }

        public void NotifyOK(string message, bool autoHide)
        {
            ShowDialogOK(message, autoHide);
        }

        public void NotifyOKTimeout(string message, int timeout)
        {
            ShowDialogOK(message, timeout);
        }

        #endregion

        #region Show Dialog

        void ShowToast(string message)
        {
            ShowToast(message, 3);
        }

        void ShowToast(string message, int timeout)
        {
            // A toast needs the orb image; if it is missing the message is dropped.
            if (!string.IsNullOrEmpty(_orbPath) && File.Exists(_orbPath))
            {
                _host.MediaCenterEnvironment.DialogNotification(message, new DialogButtons[] {}, timeout, _orbPath, new DialogClosedCallback(EmptyDelegate));
            }
        }

        void ShowDialogOK(string message, int timeout)
        {
            ShowDialogOK(message, timeout, null);
        }

        void ShowDialogOK(string message, bool autoHide)
        {
            // autoHide false maps to a timeout of 0; true maps to _defaultTimeout.
            ShowDialogOK(message, autoHide ? _defaultTimeout : 0, null);
        }

        void ShowDialogOK(string message, bool autoHide, DialogClosedCallback callback)
        {
            ShowDialogOK(message, autoHide ? _defaultTimeout : 0, callback);
        }

        void ShowDialogOK(string message, int timeout, DialogClosedCallback callback)
        {
            // A null callback is replaced by a no-op handler before the dialog call.
            callback = callback ?? new DialogClosedCallback(EmptyDelegate);
            _host.MediaCenterEnvironment.Dialog(message, "Lifextender", new DialogButtons[] { DialogButtons.Ok }, timeout, false, string.Empty, callback);
        }

        void ShowDialogYesNo(string message, bool autoHide, DialogClosedCallback callback)
        {
            ShowDialogYesNo(message, autoHide ? _defaultTimeout : 0, callback);
        }

        void ShowDialogYesNo(string message, int timeout, DialogClosedCallback callback)
        {
            _host.MediaCenterEnvironment.Dialog(message, "Lifextender", new DialogButtons[] { DialogButtons.Yes, DialogButtons.No }, timeout, false, string.Empty, callback);
        }

        #endregion

        #region IAddInModule interface

        public void Initialize(Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo)
        {
        }

        public void Uninitialize()
        {
            try
            {
                // The timer is stopped first so no tick reconnects during shutdown.
                if (_heartbeatTimer != null)
                {
                    _heartbeatTimer.Stop();
                    _heartbeatTimer.Dispose();
                }

                if (_client != null)
                {
                    try
                    {
                        // The service is told of the disconnect before the channel is closed.
                        _client.ClientDisconnect();
                        _client.Close();
                        // Cleared only after a successful close; otherwise _client stays set and
                        // is aborted below.
                        _client = null;
                    }
                    catch (CommunicationException)
                    {
                        // just swallow this exception
                    }
                    catch (Exception ex)
                    {
                        Functions.LogError("Notifying client disconnect", ex);
                    }
                    // A broken connection is released here.
                    if (_client != null)
                        _client.Abort();
                }

                // Releases Launch's WaitOne; Launch then disposes the event and clears _host.
                _waitForExit.Set();
            }
            catch (Exception ex)
            {
                Functions.LogError("Uninitialize Add-in", ex);
            }
        }

        #endregion

        #region Dialog Button Callback

        void EmptyDelegate(DialogResult dr)
        {
        }

        public void PlayLastUnCommercializedShowDialogResult(DialogResult dr)
        {
            // Any other result, such as No or the dialog timing out, does nothing.
            if (dr == DialogResult.Yes)
            {
                try
                {
                    string fileName = _lastShow.FileName;
                    _host.MediaCenterEnvironment.PlayMedia(MediaType.Video, fileName, false);
                    _host.MediaCenterEnvironment.MediaExperience.GoToFullScreen(); // switch to full screen when it starts
                }
                catch (Exception ex)
                {
                    Functions.LogError("Playing uncommercialized show", ex);
                }
            }
        }

        #endregion

        #region Version Update

        public void NotifyNewVersion(string version, bool allowUpdate)
        {
            // Without allowUpdate the user is only informed; otherwise a Yes/No dialog with a
            // timeout of 60 hands the answer to DoPerformUpdate.
            if (!allowUpdate)
            {
                ShowDialogOK(string.Format("A new version ({0}) of Lifextender is available but could not be installed via Auto Update.", version), 60);
                return;
            }
            string message = string.Format("An update ({0}) for Lifextender is available but will require a restart. Would you like to update now?", version);
            ShowDialogYesNo(message, 60, new DialogClosedCallback(DoPerformUpdate));
        }

        public void DoPerformUpdate(DialogResult dr)
        {
            if (dr != DialogResult.Yes)
                return;
            
            // A one-way request; the service carries out the update itself.
            _client.ApplyUpdate();
        }

        #endregion
    }
}
