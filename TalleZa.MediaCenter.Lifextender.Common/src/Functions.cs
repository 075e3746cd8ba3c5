using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TalleZa.MediaCenter.Lifextender.Common
{
    public class Functions
    {
        private const string EventSource = "Lifextender";
        private const string AddInClassName = "TalleZa.MediaCenter.Lifextender.AddIn.Background.Connect";
        private const string EntryPointsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Media Center\Extensibility\Entry Points";
        private const string ShowAnalyzerKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ShowAnalyzer";

        #region Logging

        public static void LogEvent(string message)
        {
            LogEvent(message, EventLogEntryType.Information);
        }

        public static void LogEvent(string message, EventLogEntryType type)
        {
            try
            {
                if (!EventLog.SourceExists(EventSource))
                {
                    EventLog.CreateEventSource(EventSource, EventSource);
                }
                EventLog.WriteEntry(EventSource, message, type);
            }
            catch (Exception) { }
        }

        public static void LogError(string message)
        {
            LogEvent(message, EventLogEntryType.Error);
        }

        public static void LogError(string message, Exception ex)
        {
            LogEvent(string.Format("{0}\n\n{1}", message, ex), EventLogEntryType.Error);
        }

        public static void LogAlert(string message)
        {
            LogEvent(message, EventLogEntryType.Warning);
        }

        public static void LogAlert(string message, Exception ex)
        {
            LogEvent(string.Format("{0}\n\n{1}", message, ex), EventLogEntryType.Warning);
        }

        public static void NotifyError(string message)
        {
            MessageBox.Show(message, "Lifextender", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void NotifyAlert(string message)
        {
            MessageBox.Show(message, "Lifextender", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        #endregion

        #region Text

        /// <summary>
        /// Cuts the text so that it stays under maxLength characters (a tray icon's text must be
        /// shorter than 64), ending a cut text with "...".
        /// </summary>
        public static string SlimText(string text, int maxLength)
        {
            if (text == null || text.Length < maxLength) { return text; }
            return text.Substring(0, maxLength - 4) + "...";
        }

        /// <summary>
        /// 1 gives "1 minute", 60 gives "1 hour", 164 gives "2 hours and 44 minutes".
        /// </summary>
        public static string FormatTimeSpan(long minutes)
        {
            long hours = minutes / 60;
            long rest = minutes % 60;
            string hourText = string.Format("{0} hour{1}", hours, hours == 1 ? "" : "s");
            string minuteText = string.Format("{0} minute{1}", rest, rest == 1 ? "" : "s");

            if (hours == 0) { return minuteText; }
            if (rest == 0) { return hourText; }
            return hourText + " and " + minuteText;
        }

        #endregion

        #region Files

        public static bool FileInUse(string fileName)
        {
            try
            {
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
        }

        public static List<TVShow> GetFreshShowList(Settings settings, bool excludeBlacklisted)
        {
            return GetFreshShowList(settings, excludeBlacklisted, false, true);
        }

        /// <summary>
        /// The .dvr-ms recordings in the record folder. Files in use and files whose metadata
        /// failed to load are always left out.
        /// </summary>
        /// <param name="excludeBlacklisted">leave out the files on the blacklist</param>
        /// <param name="includeUnCommercialized">keep the shows that are already uncommercialized</param>
        /// <param name="applyRuleSet">leave out the shows that the rule set ignores</param>
        public static List<TVShow> GetFreshShowList(Settings settings, bool excludeBlacklisted, bool includeUnCommercialized, bool applyRuleSet)
        {
            List<TVShow> shows = new List<TVShow>();
            if (string.IsNullOrEmpty(settings.RecordPath) || !Directory.Exists(settings.RecordPath)) { return shows; }

            string[] files = Directory.GetFiles(settings.RecordPath, "*.dvr-ms");
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                if (excludeBlacklisted && settings.Blacklist.Exists(b => string.Equals(b, file, StringComparison.OrdinalIgnoreCase))) { continue; }

                TVShow show = new TVShow(file);
                if (show.FileInUse || show.ErrorOnLoad) { continue; }
                if (!includeUnCommercialized && show.UnCommercialized) { continue; }
                if (applyRuleSet && settings.RuleSet.EnabledRules.Count > 0 && !RulesEngine.ShouldIncludeShow(settings.RuleSet, show)) { continue; }

                shows.Add(show);
            }
            return shows;
        }

        #endregion

        #region Installation

        /// <summary>
        /// Named mutexes and process names are not shared between processes under Mono, so a
        /// file beside the settings holds the id of the running Lifextender. The first start
        /// claims it.
        /// </summary>
        public static bool IsLifextenderServiceRunning()
        {
            string pidFile = Path.Combine(Settings.GetSavePathDirectory(), "Lifextender.pid");
            int self = Process.GetCurrentProcess().Id;
            try
            {
                int pid;
                if (File.Exists(pidFile) && int.TryParse(File.ReadAllText(pidFile).Trim(), out pid) && pid != self)
                {
                    try
                    {
                        if (!Process.GetProcessById(pid).HasExited) { return true; }
                    }
                    catch (ArgumentException) { }
                }
                File.WriteAllText(pidFile, self.ToString());
            }
            catch (Exception ex)
            {
                LogError("Checking for a running Lifextender", ex);
            }
            return false;
        }

        /// <summary>
        /// Media Center keeps one key for each registered entry point, naming the add-in class.
        /// </summary>
        public static bool IsMediaCenterAddInInstalled()
        {
            try
            {
                using (RegistryKey entryPoints = Registry.LocalMachine.OpenSubKey(EntryPointsKey))
                {
                    if (entryPoints == null) { return false; }
                    foreach (string name in entryPoints.GetSubKeyNames())
                    {
                        using (RegistryKey entryPoint = entryPoints.OpenSubKey(name))
                        {
                            string addIn = entryPoint == null ? null : entryPoint.GetValue("AddIn") as string;
                            if (addIn != null && addIn.StartsWith(AddInClassName + ",")) { return true; }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError("Reading the Media Center add-in registration", ex);
            }
            return false;
        }

        public static bool IsShowAnalyzerInstalled()
        {
            string path = GetShowAnalyzerPath();
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        /// <summary>
        /// The folder that ShowAnalyzer's installer records in its uninstall entry.
        /// </summary>
        public static string GetShowAnalyzerPath()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ShowAnalyzerKey))
                {
                    return key == null ? null : key.GetValue("InstallLocation") as string;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The folder holding Lifextender.exe: beside this library, or else the one that the
        /// Windows "App Paths" entry of Lifextender.exe records (the add-in's copy of this library
        /// is loaded from the GAC inside Media Center).
        /// </summary>
        public static string GetInstallDirectory()
        {
            string dir = Path.GetDirectoryName(typeof(Functions).Assembly.Location);
            if (File.Exists(Path.Combine(dir, "Lifextender.exe"))) { return dir; }

            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Lifextender.exe"))
                {
                    return key == null ? null : key.GetValue("Path") as string;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
