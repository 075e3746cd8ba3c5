/*
 * Gathers static helpers that share state only through Globals: debug-gated logging, update checks
 * and the update prompt, the Media Center add-in install and uninstall (GAC plus Media Center
 * registration), reading and rewriting Media Center recording schedule items, discarding processed
 * files, and settings and Startup-folder shortcut handling. CheckForUpdateAndPromptUpdate builds
 * on CheckForUpdate. The two add-in entry points both go through one method that undoes a failed
 * install by calling itself in uninstall mode. EnsureMediaCenterMetadataSynced runs
 * SyncMediaCenterLibraryCache once per show. RestoreDefaultSettings relies on GetMonitorPaths to
 * refill the record paths on the fresh Settings object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web.Services.Discovery;
using System.Windows.Forms;
using System.Xml;
using System.EnterpriseServices;
using System.EnterpriseServices.Internal;
using ehiProxy;
using Microsoft.MediaCenter.Hosting;
using Microsoft.SDK.Samples.VistaBridge.Library;
using Microsoft.Win32;
using TalleZa.AutoUpdate;
using TalleZa.AutoUpdate.TalleZa.Net;
using TalleZa.Library;
using TalleZa.Library.Extensions;
using TalleZa.Library.Win32;
using TalleZa.MediaCenter.Lifextender.Common;
using TalleZa.MediaCenter.Lifextender.Properties;
using Microsoft.VisualBasic.FileIO;

namespace TalleZa.MediaCenter.Lifextender
{
    internal class Utility
    {
        #region Logging
        /// <summary>
        /// Writes an Information event only when Globals.DebugMode is on; otherwise the message is
        /// dropped without any output.
        /// </summary>
        public static void LogDebug(string message)
        {
            if (!Globals.DebugMode)
            {
            	return;
            }

            Functions.LogEvent(message, EventLogEntryType.Information);
        }
        #endregion
        #region AutoUpdate features
        /// <summary>
        /// Both out values are assigned before the try, so the caller gets a usable manager and
        /// version string even when the check fails. Any exception becomes a response with
        /// UpdateStatus Error and the exception message, so this method does not throw to the
        /// caller.
        /// </summary>
        internal static AutoUpdateResponse CheckForUpdate(out AutoUpdateManager manager, out string curVersion)
        {
            // The running assembly's version is what the manager compares against, and it is also
            // shown to the user as the current version.
            curVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            manager = new AutoUpdateManager(curVersion);
            manager.AppName = "Lifextender";
            manager.Icon = Resources.plasma_medium;
            manager.ProductID = Globals.ProductID;
            manager.SupportUrl = "http://www.product-support.example/documentation.aspx";
            manager.LocalSaveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"TalleZa\Lifextender");
            manager.InstallArgs = "/S";

            AutoUpdateResponse response = null;
            try
            {
                response = manager.CheckForUpdate();
                // Stamped only after manager.CheckForUpdate returns without throwing, so a failed
                // check leaves the previous timestamp in place.
                Globals.Settings.LastUpdateCheck = DateTime.Now;

                Functions.LogEvent(string.Format("Checking for updates... {0}", response.UpdateStatus.ToString().ProperSpaceEnum().ToLower()), EventLogEntryType.Information);
            }
            catch (Exception ex)
            {
                response = new AutoUpdateResponse();
                response.UpdateStatus = AutoUpdateStatus.Error;
                response.ErrorMessage = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Returns null without checking when Globals.InProcess is set, so callers must allow a
        /// null response. The new-version notices are shown whether or not suppressMessages is set;
        /// that flag only silences the error box and the up-to-date box.
        /// </summary>
        internal static AutoUpdateResponse CheckForUpdateAndPromptUpdate(bool suppressMessages)
        {
            if (Globals.InProcess)
            {
                return null;
            }

	        string curVersion;
	        AutoUpdateManager manager;
	        AutoUpdateResponse response = CheckForUpdate(out manager, out curVersion);

	        // A failed check is reported as such; only NoNewVersion reaches the last branch.
	        if (response.UpdateStatus == AutoUpdateStatus.NewVersionFound)
	        {
	            // When the server disallows self-update, the else branch only tells the user that
	            // a version exists and offers no install.
	            if (response.AllowUserToUpdate)
	            {
	                string message = string.Format("A new version ({0}) of Lifextender is available but will require a restart.", response.VersionAvailable);
	                if (response.Comments != null)
	                {
	                    message += "\n\nNote - " + response.Comments;
	                }
	                if (!string.IsNullOrEmpty(response.UpdateNotesUrl))
	                {
	                    // The URL is wrapped in an anchor because HyperlinksEnabled is set below;
	                    // a click arrives at td_HyperlinkClick instead of opening directly.
	                    message += string.Format("\n\nFor a list of changes, visit <a href=\"{0}\">{0}</a>.", response.UpdateNotesUrl);
	                }
	                message += "\n\nWould you like to shut down Lifextender and update now?";

					// Menu items stay disabled while the modal dialog is up and are re-enabled
					// once Show returns, whichever button closed it.
					Globals.LifextenderService.ToggleEnableMenuItems(false);

	                TaskDialog td = new TaskDialog();
	                td.Caption = "Lifextender - AutoUpdate";
	                td.Instruction = "An update for Lifextender is available.";
	                td.Content = message;
	                td.MainIcon = TaskDialogStandardIcon.Information;
                    td.FooterIcon = TaskDialogStandardIcon.Information;
                    td.CheckBoxText = "Don't auto-check for new versions anymore.";
                    td.CheckBoxChecked = !Globals.Settings.CheckForUpdatesDaily;
                    td.HyperlinksEnabled = true;
                    td.Cancelable = true;
                    td.HyperlinkClick += td_HyperlinkClick;

	                TaskDialogCommandLink cmdYes = new TaskDialogCommandLink();
	                cmdYes.Instruction = "Hells yeah.";
		            cmdYes.Name = "yes";
	                cmdYes.ShowElevationIcon = true;
                    cmdYes.Default = true;
					TaskDialogCommandLink cmdNo = new TaskDialogCommandLink();
		            cmdNo.Instruction = "No thanks.";
		            cmdNo.ShowElevationIcon = false;

	                td.Controls.Add(cmdYes);
	                td.Controls.Add(cmdNo);

					// With the add-in registered, the Yes link gains a note that every Media
					// Center instance must restart before the add-in assemblies are replaced.
					if (Functions.IsMediaCenterAddInInstalled())
					{
						cmdYes.Text = "All instances of Media Center, including those hosted by extenders, will need to be restarted before the Add-in portion is updated.";
					}

		            bool yesClicked = false;
		            // Only this flag records the choice; clicking No, cancelling or closing the
		            // dialog all leave it false, and nothing is updated.
		            cmdYes.Click += delegate { yesClicked = true; };

	                TaskDialogResult result = td.Show();
					Globals.LifextenderService.ToggleEnableMenuItems(true);

		            Globals.Settings.CheckForUpdatesDaily = !result.CheckboxChecked;

					if (yesClicked)
					{
                        try
                        {
                            // Settings are saved first so the checkbox choice persists before
                            // PerformUpdate runs with the service's quit callback.
                            Globals.Settings.Save();
							manager.PerformUpdate(Globals.LifextenderService.QuitFromUpgrade);
                        }
                        catch (Exception ex)
                        {
                            // An update failure is only logged; the response is still returned
                            // with status NewVersionFound.
                            Functions.LogError("Checking for update", ex);
                        }
	                }
	            }
	            else
	            {
	                // Unlike the prompt above, Comments are appended here without the "Note -"
	                // prefix.
	                string message = string.Format("A new version ({0}) of Lifextender is available but could not be installed via Auto Update.", response.VersionAvailable);

	                if (response.Comments != null)
	                {
	                    message += "\n\n" + response.Comments;
	                }

	                MessageBox.Show(message, "Lifextender - New Version Available", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
	            }
	        }
	        else if (!suppressMessages && response.UpdateStatus == AutoUpdateStatus.Error)
	        {
	            MessageBox.Show(string.Format("Lifextender was unable to check for a new version.\n\n{0}", response.ErrorMessage), "Lifextender - Update Check Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
	        }
	        else if (!suppressMessages)
	        {
                string message = string.Format("You are using the latest version ({0}).", curVersion);

	            MessageBox.Show(message, "Lifextender - No Updates Available", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

	        return response;
        }

        private static void cmdYes_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens the clicked link only when it parses as an absolute http or https URI; any other
        /// link is ignored, and any exception from starting the browser is swallowed.
        /// </summary>
        private static void td_HyperlinkClick(object sender, TaskDialogHyperlinkClickedEventArgs e)
        {
            try
            {
                Uri link;
                if (Uri.TryCreate(e.LinkText, UriKind.Absolute, out link) &&
                    (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(link.AbsoluteUri);
                }
            }
            catch (Exception) { }
        }
        #endregion
        #region Media Center Add-In utilities

        public static bool InstallMediaCenterAddIn(bool suppressAlerts)
        {
            return ChangeMediaCenterAddInState(true, suppressAlerts);
        }

        public static bool UninstallMediaCenterAddIn(bool suppressAlerts)
        {
            return ChangeMediaCenterAddInState(false, suppressAlerts);
        }

        /// <summary>
        /// Install adds four assemblies to the GAC, confirms each one by looking up its cache name,
        /// then registers the add-in with Media Center using the embedded registration XML. Every
        /// install failure except the empty-name case calls this method with install false to undo
        /// partial work, then returns false. Uninstall attempts both the GAC removal and the Media
        /// Center unregistration even when the first fails, and returns false if either failed.
        /// Anything thrown outside the inner handlers is logged and gives false.
        /// </summary>
        private static bool ChangeMediaCenterAddInState(bool install, bool suppressAlerts)
        {
        	try
        	{
        		string exePath = Application.StartupPath;
        		string addinBackground = Path.Combine(exePath, @"Lifextender.AddIn.Background.dll");
        		string addinForeground = Path.Combine(exePath, @"Lifextender.AddIn.UI.dll");
        		string addinCommon = Path.Combine(exePath, @"Lifextender.Common.dll");
        		string libCommon = Path.Combine(exePath, @"TalleZa.Library.dll");
        		string libMediaCenter = Path.Combine(exePath, @"TalleZa.Library.MediaCenter.dll");

        		// Four paths go into the list: background add-in, add-in common, and the two
        		// library assemblies; the list drives both GacInstall and GacRemove.
        		List<string> files = new List<string>();
        		files.Add(addinBackground);
        		files.Add(addinCommon);
        		files.Add(libCommon);
        		files.Add(libMediaCenter);

                // One reader is built per call and consumed by a single RegisterApplication call;
                // the rollback call builds its own.
                XmlTextReader xReader = new XmlTextReader(new StringReader(Resources.Lifextender_AddInReg));
				XmlReader xmlReader = XmlReader.Create(xReader, new XmlReaderSettings());
				Publish publish = new Publish();

				if (install)
				{
					try
					{
						foreach (string file in files)
						{
							publish.GacInstall(file);

							string assemblyName = null;
							// An empty cache name after GacInstall means the assembly did not land
							// in the GAC, usually a permissions problem. This path returns false
							// at once without the rollback call that the catch blocks make.
							publish.GetAssemblyNameForCache(Path.GetFileName(file), out assemblyName);
							if (string.IsNullOrEmpty(assemblyName))
							{
								Functions.LogError("Unable to register {0} in the GAC".Fmt(file));

								string message = "There was a security error while attempting to register the add-in assemblies. This is likely due to User Account Control (UAC). Please re-run Lifextender as Administrator or disable UAC.";
								if (!suppressAlerts)
								{
									Functions.NotifyError(message);
								}
								return false;
							}
						}
					}
					catch (Exception ex)
					{
						Functions.LogError("Install Add-In GAC {0}", ex);

						if (!suppressAlerts)
						{
							Functions.NotifyError("There was an error registering the add-in assembly in the GAC.\rPlease see the event log for additional details.");
						}

						// Rollback runs with the same suppressAlerts value, so its own failures
						// can raise further alerts.
						ChangeMediaCenterAddInState(false, suppressAlerts);
						return false;
					}

					try
					{
						// The second argument false registers; the uninstall path below passes
						// true to the same call.
						Microsoft.MediaCenter.Hosting.ApplicationContext.RegisterApplication(xmlReader, false, true, string.Empty);
					}
					catch (UnauthorizedAccessException ex)
					{
						Functions.LogError("Security access error register MCE", ex);
						string message = "There was a security error while attempting to register the add-in with Media Center. This is likely due to User Account Control (UAC). Please re-run Lifextender as Administrator or disable UAC.";
						if (!suppressAlerts)
						{
							Functions.NotifyError(message);
						}
						
						ChangeMediaCenterAddInState(false, suppressAlerts);
						return false;
					}
					catch (Microsoft.MediaCenter.ApplicationAlreadyRegisteredException) { }
					catch (Exception ex)
					{
						Functions.LogError("Install Add-In MceReg", ex);

						if (!suppressAlerts)
						{
							Functions.NotifyError("There was an error registering the add-in with Media Center.\rPlease see the event log for additional details.");
						}

						ChangeMediaCenterAddInState(false, suppressAlerts);
						return false;
					}

					return true;
				}

				bool success = true;
				try
				{
					foreach (string file in files)
					{
						publish.GacRemove(file);
					}
				}
				catch (Exception ex)
				{
					Functions.LogError("Uninstall Add-In GAC", ex);

					if (!suppressAlerts)
					{
						Functions.NotifyError("There was an error unregistering the add-in assembly from the GAC.\rPlease see the event log for additional details.");
					}

					success = false;
				}

				try
				{
					// A failed GAC removal above does not skip this step; both are attempted and
					// their failures are combined in success.
					Microsoft.MediaCenter.Hosting.ApplicationContext.RegisterApplication(xmlReader, true, true, string.Empty);
				}
				catch (UnauthorizedAccessException ex)
				{
					Functions.LogError("Security access error unregister MCE", ex);
					if (!suppressAlerts)
					{
						string message = "There was a security error while attempting to unregister the add-in from Media Center. This is likely due to User Account Control (UAC). Please re-run Lifextender as Administrator or disable UAC.";
						Functions.NotifyError(message);
					}
					success = false;
				}
				catch (Microsoft.MediaCenter.ApplicationNotRegisteredException) { }
				catch (Exception ex)
				{
					Functions.LogError("Uninstall Add-In MceReg", ex);

					if (!suppressAlerts)
					{
						Functions.NotifyError("There was an error unregistering the add-in from Media Center.\rPlease see the event log for additional details.");
					}

					success = false;
				}

				return success;
			}
			catch (Exception ex)
			{
				Functions.LogError("Changing Add-in state", ex);
			}

			return false;
        }
        #endregion
        #region Support

        internal static string GetFileNameStorePath()
        {
            return Path.Combine(Globals.Settings.FullAnalyzingPath, "original_show_name.txt");
        }

        /// <summary>
        /// Queries the watch state of each .dvr-ms file in a fixed sample folder; the results are
        /// not used. A missing folder makes GetFiles throw, and that exception is not caught here.
        /// </summary>
        internal static void TestStuff()
        {
            string[] files = Directory.GetFiles(@"C:\Users\Public\Recorded TV\Sample Media", "*.dvr-ms");

            foreach (string file in files)
            {
                Utility.FileBeingWatched(file);
            }
        }

        /// <summary>
        /// Finds the Media Center schedule item for this file through the recording dispatcher and
        /// returns true only if it exists and is being watched. Any missing dispatcher, recording
        /// list or item, and any exception, gives false.
        /// </summary>
        internal static bool FileBeingWatched(string fileName)
        {
            try
            {
                ResourceMgr resMgr = new ResourceMgrClass();
                if (resMgr != null)
                {
                    RecordingDispatcher recDispatcher;
                    resMgr.GetRecordingDispatcher(out recDispatcher);

                    if (recDispatcher != null)
                    {
                        object myObject;
                        recDispatcher.GetRecordingML(out myObject, true);
                        if (myObject != null)
                        {
                            IRecordingML recordingML = (IRecordingML)myObject;

                            if (recordingML != null)
                            {
                                IRecordingScheduleItem recordingItem = recordingML.RecordingScheduleItems.ItemWithFileName(fileName);
                                if ((recordingItem != null) && (recordingItem.Watching))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Considers only shows whose UnCommercialized flag is set. A show that throws is logged
        /// and skipped, so one bad file does not stop the rest. The summary box is shown in every
        /// case, including when no show needed an update.
        /// </summary>
        internal static void EnsureMediaCenterMetadataSynced(bool syncAll)
        {
            int count = 0;
            List<TVShow> shows = Functions.GetFreshShowList(Globals.Settings, true, true, false);
            StringBuilder sb = new StringBuilder();
            sb.Append("The following TV shows' metadata should now be in sync w/ Media Center:\n");
            foreach (TVShow show in shows)
            {
                try
                {
                    if (show.UnCommercialized && SyncMediaCenterLibraryCache(show, syncAll))
                    {
                        sb.AppendFormat("\n{0} - {1}", show.TitlePrint, show.FileName);
                        count++;
                    }
                }
                catch (Exception ex)
                {
                    Functions.LogError("Updating media center cache options", ex);
                }
            }

            string meta;
            if (count > 0)
            {
                Functions.LogEvent(sb.ToString(), EventLogEntryType.Information);
                // Example: count 3 gives "A total of 3 shows"; count 1 drops the "s".
                meta = string.Format("A total of {0} show{1} have been updated in Media Center.\n\nThe data displayed in Media Center should now be in sync with " +
                    "the metadata in each TV shows' file.", count, count == 1 ? "" : "s");
            }
            else
            {
                meta = "Your library is already in sync with Media Center. No updates were necessary.";
            }

            MessageBox.Show(meta, "Lifextender - Sync Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        internal static bool SyncMediaCenterLibraryCache(TVShow show, bool forceUpdate)
        {
            return SyncMediaCenterLibraryCache(show, forceUpdate, 0);
        }

        /// <summary>
        /// Returns true only when a schedule item was found and rewritten. If the item for the file
        /// is not there yet, the method sleeps 5 seconds and calls itself with tries + 1. Retries
        /// happen for tries 0 through 5, so at most six sleeps (30 seconds) occur before the call
        /// at tries 6 logs an alert and returns false, a value each outer call passes back.
        /// </summary>
        internal static bool SyncMediaCenterLibraryCache(TVShow show, bool forceUpdate, int tries)
        {
            bool success = false;

            // A show without a series title is not looked up, so it is not counted as synced.
            if (string.IsNullOrEmpty(show.SeriesTitle))
            {
                return false;
            }

            try
            {
                ResourceMgr resMgr = new ResourceMgrClass();
                if (resMgr != null)
                {
                    RecordingDispatcher recDispatcher;

                    TVThumb tvThumb;
                    resMgr.GetTVThumb(out tvThumb);

                    resMgr.GetRecordingDispatcher(out recDispatcher);

                    if (recDispatcher != null)
                    {
                        object myObject;
                        recDispatcher.GetRecordingML(out myObject, true);

                        if (myObject != null)
                        {
                            IRecordingML recordingML = (IRecordingML)myObject;

                            if (recordingML != null)
                            {
                                IRecordingScheduleItem recordingScheduleItem = recordingML.RecordingScheduleItems.ItemWithFileName(show.FileName);

                                if (recordingScheduleItem != null)
                                {
                                    bool updated = false;
                                    // The appendage is trimmed to "No Commercials.", so the
                                    // suffix test needs no leading space. A description such as
                                    // "Cooking show. No Commercials." is left alone unless
                                    // forceUpdate is set.
                                    if (forceUpdate || !recordingScheduleItem.Description.EndsWith(Constants.DescriptionAppendage.Trim()))
                                    {
                                        updated = true;
                                    }
                                    // A schedule item whose end is not after its start is
                                    // rewritten even when its description already carries the
                                    // appendage.
                                    if (!updated && recordingScheduleItem.EndTime <= recordingScheduleItem.StartTime)
                                    {
                                        updated = true;
                                    }

                                    if (updated)
                                    {
                                        // The description is replaced with the show's episode
                                        // description, and the padding values are zeroed so the
                                        // stored times match the file itself.
                                        recordingScheduleItem.Description = show.EpisodeDescription;

                                        recordingScheduleItem.ActualSoftPostPadding = 0;
                                        recordingScheduleItem.ActualSoftPrePadding = 0;
                                        recordingScheduleItem.OriginalSoftPostPadding = 0;
                                        recordingScheduleItem.OriginalSoftPrePadding = 0;

                                        // Times are stored in UTC. Example: a show starting 20:00
                                        // local with a 42-minute Duration gets EndTime 20:42 local
                                        // in UTC and RunTime 42 × 60 × 10,000,000 = 25,200,000,000
                                        // ticks.
                                        recordingScheduleItem.StartTime = show.StartTime.ToUniversalTime();
                                        recordingScheduleItem.EndTime = show.StartTime.Add(show.Duration).ToUniversalTime();
                                        recordingScheduleItem.RunTime = show.Duration.Ticks;

                                        recordingScheduleItem.ExpectedDeleteDate = recordingScheduleItem.ExpectedDeleteDate;

                                        success = true;
                                    }
                                }
                                else
                                {
                                    if (tries <= 5)
                                    {
                                        Thread.Sleep(5000);
                                        success = SyncMediaCenterLibraryCache(show, forceUpdate, tries + 1);
                                    }
                                    else
                                    {
                                        Functions.LogAlert(string.Format("Unable to update Media Center Library w/ updated stats for {0}", show.FileName));
                                        success = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions.LogAlert("Unable to update Media Center cache", ex);
                success = false;
            }

            return success;
        }
        #endregion
        #region Wrappers
        /// <summary>
        /// Opens the URL through the shell's association. A Win32Exception, such as when no handler
        /// can start, is ignored silently; any other failure is shown to the user and logged.
        /// </summary>
        internal static void LaunchUrl(string url)
        {
            try
            {
                Process newProcess = new Process();
                newProcess.StartInfo = new ProcessStartInfo(url);
				newProcess.Start();
            }
            catch (Exception ex)
            {
                if (ex is System.ComponentModel.Win32Exception)
                {
                    return;
                }

                Functions.NotifyError("There was an error attempting to start your browser.");
                Functions.LogError("Launching url " + url, ex);
            }
        }

        /// <summary>
        /// With the Move option, the source is fileName but the destination name comes from
        /// show.FileName, and a missing target folder or a failed move (for example, a file of that
        /// name already there) raises FatalProcessingException to the caller. Other options recycle
        /// or delete through the VB FileSystem API, which may show its own error dialog. Failures
        /// there are logged and give false.
        /// </summary>
        internal static bool DiscardOriginalFile(string fileName, TVShow show)
        {
            try
            {
                if (Globals.Settings.DiscardOption == DiscardOptionType.Move)
                {
                	if (!System.IO.Directory.Exists(Globals.Settings.DiscardMovePath))
                	{
                		throw new FatalProcessingException("Original file discard path does not exist: {0}".Fmt(Globals.Settings.DiscardMovePath));
                	}

                	string movePath = Path.Combine(Globals.Settings.DiscardMovePath, Path.GetFileName(show.FileName));
                    try
                    {
                		System.IO.File.Move(fileName, movePath);
                		return true;
                    }
                    catch (Exception ex)
                    {
                		string specificMessage = "There was an error moving the original file to the specified directory: {0}\n\n{1}".Fmt(Globals.Settings.DiscardMovePath, ex.Message);
                        throw new FatalProcessingException(specificMessage);
                    }
                }

                // Any option other than Move and Recycle deletes permanently.
                RecycleOption recycleOption = (Globals.Settings.DiscardOption == DiscardOptionType.Recycle) ? RecycleOption.SendToRecycleBin : RecycleOption.DeletePermanently;
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(fileName, UIOption.OnlyErrorDialogs, recycleOption);

                return true;
            }
            catch (FatalProcessingException)
            {
            	// Rethrown so that the move errors above reach the caller; the general handler
            	// below would otherwise turn them into false.
            	throw;
            }
            catch (Exception ex)
            {
                Functions.LogError("Discard original file", ex);
                return false;
            }
        }

        /// <summary>
        /// Always sends the directory to the Recycle Bin with error dialogs enabled; failures are
        /// logged and not rethrown.
        /// </summary>
        internal static void RecycleOrDeleteDirectory(string directory)
        {
            try
            {
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(directory, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
            }
            catch (Exception ex)
            {
                Functions.LogError("Recycling directory", ex);
            }
        }
        #endregion
        #region Program functions
        /// <summary>
        /// TotalMinutesRemoved is the one value kept across the reset. GetMonitorPaths must run
        /// after the new Settings object is assigned, because it writes into Globals.Settings.
        /// </summary>
        internal static void RestoreDefaultSettings()
        {
            long totalRemoved = Globals.Settings.TotalMinutesRemoved;

            Globals.Settings = new Settings();
            GetMonitorPaths();

            Globals.Settings.TotalMinutesRemoved = totalRemoved;
            Globals.Settings.Save();
        }

        /// <summary>
        /// Reads Media Center's RecordPath from HKLM. It trims trailing backslashes and upper-cases
        /// the first character. If the last folder is "recorded tv" in any case, its casing is
        /// rebuilt. Example: "c:\recorded tv\" becomes "C:\recorded tv", then ProperCase and the "
        /// Tv" replacement aim for "C:\Recorded TV", with WorkingPath set to its parent "C:\". A
        /// missing key or value, or an empty path, throws inside the try; the user is told and the
        /// settings keep their previous paths.
        /// </summary>
        internal static void GetMonitorPaths()
        {
            try
            {
                string registryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Media Center\Service\Recording";
                RegistryKey mceRegistry = Registry.LocalMachine.OpenSubKey(registryPath);
                string recordPath = mceRegistry.GetValue("RecordPath").ToString();

                string recordPathFull = recordPath.TrimEnd(@"\".ToCharArray());
                recordPathFull = recordPathFull.Substring(0, 1).ToUpper() + recordPathFull.Substring(1);

                string recordDir = Path.GetFileName(recordPathFull);
                if (recordDir.ToLower() == "recorded tv")
                {
                    string driveRoot = Path.GetDirectoryName(recordPathFull);
                    recordDir = recordDir.ProperCase().Replace(" Tv", " TV");

                    recordPathFull = Path.Combine(driveRoot, recordDir);
                }

                Globals.Settings.RecordPath = recordPathFull;
                Globals.Settings.WorkingPath = Path.GetDirectoryName(Globals.Settings.RecordPath);
            }
            catch (Exception)
            {
            	Functions.NotifyError("Unable to get TV Record path from registry.");
            }
        }

        internal static string GetShortcutsPath()
        {
            // 260 characters is the Win32 MAX_PATH limit, the buffer size SHGetSpecialFolderPath
            // expects.
            StringBuilder path = new StringBuilder(260);
            Interop.SHGetSpecialFolderPath(IntPtr.Zero, path, (int)CSIDL.CSIDL_STARTUP, false);

            return Path.Combine(path.ToString(), "Lifextender.lnk");
        }

        internal static bool StartupShortcutExists()
        {
            string shortcutPath = GetShortcutsPath();

            return File.Exists(shortcutPath);
        }

        /// <summary>
        /// Creating skips a shortcut that already exists, even if it points elsewhere, and removal
        /// skips one that is absent, so repeated calls have no further effect. Any failure is
        /// logged and reported as an alert naming the shortcut path.
        /// </summary>
        internal static void ToggleStartupShortcut(bool enabled)
        {
            string shortcutPath = GetShortcutsPath();

            try
            {
                ShellShortcut newShortcut = new ShellShortcut(shortcutPath);
                if (enabled)
                {
                    if (File.Exists(shortcutPath))
                    {
                        return;
                    }

                    newShortcut.Path = Path.Combine(Application.StartupPath, "Lifextender.exe");
                    newShortcut.WorkingDirectory = Path.GetDirectoryName(newShortcut.Path);
                    newShortcut.Arguments = string.Empty;
                    newShortcut.Description = "Lifextender";
                    newShortcut.WindowStyle = ProcessWindowStyle.Normal;
                    newShortcut.Save();
                }
                else
                {
                    if (!File.Exists(shortcutPath))
                    {
                        return;
                    }

                    File.Delete(shortcutPath);
                }
            }
            catch (Exception ex)
            {
                Functions.LogAlert("Toggle startup shortcut", ex);

                string message = string.Format("There was an error {0} the Lifextender shortcut located at:\r\r{1}", enabled ? "adding" : "removing", shortcutPath);
                Functions.NotifyAlert(message);
            }
        }
        #endregion
    }
}
