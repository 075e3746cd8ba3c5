/*
 * Holds the application's user settings and their defaults, and persists them as an XML file under
 * the common application data folder. GetSavePath builds the file path and creates both the
 * settings folder and the shared temporary folder. Save and Load go through the library XML
 * serializer, and Load falls back to a fresh instance when no file exists. Read-only properties
 * derive values from stored ones: tick and second counts, and the full working and analyzing
 * folder paths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace TalleZa.MediaCenter.Lifextender.Common
{
    [Serializable()]
    public class Settings
    {
        # region Private members

        /// <summary>
        /// Minutes; PartialThresholdTicks converts this value to ticks.
        /// </summary>
        private int partialThreshold = 24;
        /// <summary>
        /// Minutes; ScanIntervalSeconds derives the seconds from this value.
        /// </summary>
        private int scanIntervalMinutes = 30;
        /// <summary>
        /// Starts at (-1, -1) rather than the empty point, while LastSize has no initializer and
        /// starts as Size.Empty.
        /// </summary>
        private Point lastPoint = new Point(-1, -1);
        private bool showTVShowInfoDialog = true;
        private bool protectUnCommercialized = true;
        private bool alertAfterUnCommercialize = true;
        private bool alertUnCommercialize = true;
        private bool scanLibraryAfterRecording = true;
        private bool alertNoServerConnection = true;
        private bool sendAnonymousStats = true;
        /// <summary>
        /// Blacklist and ruleSet start as empty instances on a new object, so a fresh Settings can
        /// be added to without a null check.
        /// </summary>
        private List<string> blacklist = new List<string>();
        private RuleSet ruleSet = new RuleSet();
        private bool forceMergeThumbnail = false;
        /// <summary>
        /// Fields without initializers start at their type default: false, null, zero,
        /// DateTime.MinValue or the enum member with value 0.
        /// </summary>
        private AutoScanMode scanMode;
        private DateTime scheduledScanStartTime;
        private string lastNotifiedVersion;
        private bool checkForUpdatesDaily;
        private bool divertUpdateNotificationToAddIn = false;
        private string recordPath;
        private string workingPath;
        private bool removePartials;
        private bool removeDuplicates;
        private DiscardOptionType discardOption;
        private Size lastSize;
        private long totalMinutesRemoved;
        private bool remoteStartLifextender = false;
        private DateTime lastUpdateCheck;
        private bool keepAllMetadata;
        private string discardMovePath;
        private string outputPath;
        private SleepMode sleepAfterCompletion;
        private CommercialDetectionMode detectionMode;
        private bool startExternalProcessWhenScanning;

        #endregion

        #region Public properties

        public SleepMode SleepAfterCompletion
        {
            get { return sleepAfterCompletion; }
            set { sleepAfterCompletion = value; }
        }
        
        public string OutputPath
        {
            get { return outputPath; }
            set { outputPath = value; }
        }


        public CommercialDetectionMode DetectionMode
        {
            get { return detectionMode; }
            set { detectionMode = value; }
        }


        public string DiscardMovePath
        {
            get { return discardMovePath; }
            set { discardMovePath = value; }
        }


        public bool KeepAllMetadata
        {
            get { return keepAllMetadata; }
            set { keepAllMetadata = value; }
        }


        public RuleSet RuleSet
        {
            get { return ruleSet; }
            set { ruleSet = value; }
        }


        public AutoScanMode ScanType
        {
            get { return scanMode; }
            set { scanMode = value; }
        }


        public DateTime ScheduledScanStartTime
        {
            get { return scheduledScanStartTime; }
            set { scheduledScanStartTime = value; }
        }

        public bool ForceMergeThumbnail
        {
            get { return forceMergeThumbnail; }
            set { forceMergeThumbnail = value; }
        }

        public List<string> Blacklist
        {
            get { return blacklist; }
            set { blacklist = value; }
        }

        public bool SendAnonymousStats
        {
            get { return sendAnonymousStats; }
            set { sendAnonymousStats = value; }
        }


        public bool AlertNoServerConnection
        {
            get { return alertNoServerConnection; }
            set { alertNoServerConnection = value; }
        }


        public string LastNotifiedVersion
        {
            get { return lastNotifiedVersion; }
            set { lastNotifiedVersion = value; }
        }

        public DateTime LastUpdateCheck
        {
            get { return lastUpdateCheck; }
            set { lastUpdateCheck = value; }
        }

        public bool CheckForUpdatesDaily
        {
            get { return checkForUpdatesDaily; }
            set { checkForUpdatesDaily = value; }
        }

        public bool DivertUpdateNotificationToAddIn
        {
            get { return divertUpdateNotificationToAddIn; }
            set { divertUpdateNotificationToAddIn = value; }
        }

        public bool RemoteStartLifextender
        {
            get { return remoteStartLifextender; }
            set { remoteStartLifextender = value; }
        }

        public bool AlertUnCommercialize
        {
            get { return alertUnCommercialize; }
            set { alertUnCommercialize = value; }
        }


        public bool AlertAfterUnCommercialize
        {
            get { return alertAfterUnCommercialize; }
            set { alertAfterUnCommercialize = value; }
        }


        public bool ScanLibraryAfterRecording
        {
            get { return scanLibraryAfterRecording; }
            set { scanLibraryAfterRecording = value; }
        }

        public bool ProtectUnCommercialized
        {
            get { return protectUnCommercialized; }
            set { protectUnCommercialized = value; }
        }

        public long TotalMinutesRemoved
        {
            get { return totalMinutesRemoved; }
            set { totalMinutesRemoved = value; }
        }

        public bool ShowTVShowInfoDialog
        {
            get { return showTVShowInfoDialog; }
            set { showTVShowInfoDialog = value; }
        }

        public DiscardOptionType DiscardOption
        {
            get { return discardOption; }
            set { discardOption = value; }
        }

        public bool RemovePartials
        {
            get { return removePartials; }
            set { removePartials = value; }
        }

        public Point LastPoint
        {
            get { return lastPoint; }
            set { lastPoint = value; }
        }

        public Size LastSize
        {
            get { return lastSize; }
            set { lastSize = value; }
        }

        public string RecordPath
        {
            get { return recordPath; }
            set { recordPath = value; }
        }

        public int PartialThreshold
        {
            get { return partialThreshold; }
            set { partialThreshold = value; }
        }

        /// <summary>
        /// TimeSpan(0, minutes, 0) holds minutes × 60 × 10,000,000 ticks, so the default of 24
        /// minutes gives 14,400,000,000 ticks.
        /// </summary>
        public long PartialThresholdTicks
        {
            get { return (new TimeSpan(0, PartialThreshold, 0)).Ticks; }
        }

        public bool RemoveDuplicates
        {
            get { return removeDuplicates; }
            set { removeDuplicates = value; }
        }

        public long ScanIntervalSeconds
        {
            get
            {
                // The default of 30 minutes gives 1800 seconds.
                return ScanIntervalMinutes * 60;
            }
        }


        public int ScanIntervalMinutes
        {
            get { return scanIntervalMinutes; }
            set { scanIntervalMinutes = value; }
        }

        public string WorkingPath
        {
            get { return workingPath; }
            set { workingPath = value; }
        }

        public string FullWorkingPath
        {
            get
            {
                // Null when no working path is set; otherwise the fixed working folder name is
                // appended, so "D:\Work" gives "D:\Work\Lifextender Working Bin".
                return WorkingPath == null ? null : Path.Combine(WorkingPath, Constants.WorkingDirName);
            }
        }

        public string FullAnalyzingPath
        {
            get
            {
                // Places the analyzing folder beside the recording folder rather than inside it.
                // GetDirectoryName drops the last segment, so "D:\Recorded TV" gives
                // "D:\Lifextender Analyzing Bin".
                return RecordPath == null ? null : Path.Combine(Path.GetDirectoryName(RecordPath), Constants.AnalyzingDirName);
            }
        }

        public bool StartExternalProcessWhenScanning
        {
            get { return startExternalProcessWhenScanning; }
            set { startExternalProcessWhenScanning = value; }
        }

        # endregion

        /// <summary>
        /// Any failure while creating the folders, such as missing rights, is swallowed and the
        /// path is returned anyway, so the problem only shows up when the file is later written or
        /// read.
        /// </summary>
        public static string GetSavePath()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TalleZa\\Lifextender");
            string ret = Path.Combine(dir, "settings.cfg");
            try
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // TemporaryPath is created here too, so anything that calls GetSavePath, including
                // Save, Load and GetSavePathDirectory, makes sure the thumbnail folder exists.
                if (!Directory.Exists(TemporaryPath))
                {
                    Directory.CreateDirectory(TemporaryPath);
                }
            }
            catch (Exception)
            { }

            return ret;
        }

        /// <summary>
        /// Lies under the same root as the settings file, and TVShow.ThumbnailPath builds thumbnail
        /// file paths inside it.
        /// </summary>
        public static string TemporaryPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TalleZa\\Lifextender\\TemporaryFiles");
            }
        }

        /// <summary>
        /// Goes through GetSavePath, so it also triggers the folder creation.
        /// </summary>
        public static string GetSavePathDirectory()
        {
            return Path.GetDirectoryName(Settings.GetSavePath());
        }

        /// <summary>
        /// Resolving the path first also creates the folders before the write. Errors are logged
        /// rather than thrown, so callers cannot tell whether the settings were written.
        /// </summary>
        public void Save()
        {
            string path = Settings.GetSavePath();
            try
            {
                TalleZa.Library.Xml.Serialize(this, path);
            }
            catch (Exception ex)
            {
                Functions.LogError(string.Format("Saving settings to {0}", path), ex);
            }
        }

        /// <summary>
        /// A missing file yields all defaults. A present file is deserialized with no try/catch
        /// here, so any exception from reading it reaches the caller.
        /// </summary>
        public static Settings Load()
        {
            string path = Settings.GetSavePath();
            if (!File.Exists(path)) { return new Settings(); }

            return TalleZa.Library.Xml.Deserialize<Settings>(path);
        }
    }
}
