/*
 * Represents one recorded TV file and fills its details from the file's metadata when it is
 * constructed. The constructor opens the file with DvrmsMetadataEditor and copies named tags into
 * the properties. It records failures in ErrorOnLoad or FileInUse rather than throwing. Properties
 * marked DataMember make up the data contract used when the object is serialized. Derived
 * properties round or format the stored values for display and for RulesEngine, which reads
 * SeriesTitle, EpisodeTitle, EpisodeDescription, Channel and DurationMinutes by name.
 */
using System;
using System.IO;
using TalleZa.Library.MediaCenter;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TalleZa.MediaCenter.Lifextender.Common;
using TalleZa.Library;
using System.Runtime.Serialization;

namespace TalleZa.MediaCenter.Lifextender.Common
{
    /// <summary>
    /// Only DataMember properties are serialized; Metadata, ThumbnailPicture and the computed
    /// properties are left out.
    /// </summary>
    [DataContract]
    public class TVShow
    {
        private bool highDefinition;
        private bool unCommercialized;
        private string seriesTitle;
        private string episodeTitle;
        private string episodeDescription;
        private TimeSpan duration;
        private int channel;
        private bool protectedContent;
        private string fileName;
        private DateTime startTime;
        private string recordDateTimeString;
        private DateTime originalBroadcastDate;
        private string episodeID;
        private IDictionary metadata;
        private TimeSpan commercialLength;
        private MetaDataPicture thumbnailPicture;
        private TimeSpan originalDuration;
        private bool errorOnLoad;
        private bool fileInUse;

        [DataMember]
        public bool FileInUse
        {
            get { return fileInUse; }
            set { fileInUse = value; }
        }

        [DataMember]
        public TimeSpan OriginalDuration
        {
            get { return originalDuration; }
            set { originalDuration = value; }
        }

        [DataMember]
        public bool HighDefinition
        {
            get { return highDefinition; }
            set { highDefinition = value; }
        }

        [DataMember]
        public bool ProtectedContent
        {
            get { return protectedContent; }
            set { protectedContent = value; }
        }

        [DataMember]
        public int Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        [DataMember]
        public TimeSpan CommercialLength
        {
            get { return commercialLength; }
            set { commercialLength = value; }
        }

        /// <summary>
        /// Math.Round defaults to round-half-to-even, so 29.5 minutes gives 30 and 30.5 minutes
        /// also gives 30.
        /// </summary>
        public int CommercialLengthMinutes
        {
            get
            {
                return (int)Math.Round(CommercialLength.TotalMinutes, 0);
            }
        }

        [DataMember]
        public bool UnCommercialized
        {
            get { return unCommercialized; }
            set { unCommercialized = value; }
        }

        [DataMember]
        public string SeriesTitle
        {
            get { return seriesTitle; }
            set { seriesTitle = value; }
        }

        [DataMember]
        public string EpisodeTitle
        {
            get { return episodeTitle; }
            set { episodeTitle = value; }
        }

        [DataMember]
        public string EpisodeDescription
        {
            get { return episodeDescription; }
            set { episodeDescription = value; }
        }

        public string EpisodeDescriptionClean
        {
            // Null becomes empty. Every " No Commercials." occurrence is removed and the rest
            // trimmed, so "A plot. No Commercials." gives "A plot.".
            get { return (episodeDescription ?? string.Empty).Replace(Constants.DescriptionAppendage, string.Empty).Trim(); }
        }

        public DateTime EndTime
        {
            get
            {
                // Built from StartTime, which stays at DateTime.MinValue when the file had no
                // positive encode time.
                return StartTime.Add(Duration);
            }
        }

        [DataMember]
        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// The integer minutes that Duration rules compare against, rounded like
        /// CommercialLengthMinutes: 44 minutes 40 seconds gives 45.
        /// </summary>
        public int DurationMinutes
        {
            get { return (int)Math.Round(Duration.TotalMinutes, 0); }
        }

        [DataMember]
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string TitlePrint
        {
            get
            {
                string ret;
                if (EpisodeTitle == string.Empty)
                {
                    ret = SeriesTitle;
                }
                else
                {
                    ret = string.Format("{0} - {1}", SeriesTitle, EpisodeTitle);
                }
                return ret;
            }
        }

        [DataMember]
        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public string StartTimeString
        {
            get
            {
                // Uses an abbreviated weekday and month, a day and an hour without leading zeros,
                // and a lowercased am/pm marker, all in the current culture.
                return string.Format(
                    "{0} at {1}", 
                    startTime.ToString("ddd, MMM %d, yyyy"), 
                    startTime.ToString("%h:mm tt").ToLower());
            }
        }

        [DataMember]
        public DateTime OriginalBroadcastDate
        {
            get { return originalBroadcastDate; }
            set { originalBroadcastDate = value; }
        }

        [DataMember]
        public string EpisodeID
        {
            get { return episodeID; }
            set { episodeID = value; }
        }

        public MetaDataPicture ThumbnailPicture
        {
            get { return thumbnailPicture; }
            set { thumbnailPicture = value; }
        }

        public IDictionary Metadata
        {
            get { return metadata; }
            set { metadata = value; }
        }

        [DataMember]
        public bool ErrorOnLoad
        {
            get { return errorOnLoad; }
            set { errorOnLoad = value; }
        }

        /// <summary>
        /// A thumbnail file named after the recording's base name, with a .jpg extension, in the
        /// shared temporary folder.
        /// </summary>
        public string ThumbnailPath
        {
            get
            {
                return Path.Combine(Settings.TemporaryPath, Path.GetFileNameWithoutExtension(FileName) + ".jpg");
            }
        }

        /// <summary>
        /// Returns early with defaults when the file is missing (only FileName is set) or locked
        /// (FileInUse is set). Callers must check file existence and both flags before relying on
        /// the other properties.
        /// </summary>
        public TVShow(string fileName)
        {
            FileName = fileName;

            if (!File.Exists(fileName)) { return; }
            if (Functions.FileInUse(fileName))
            {
                FileInUse = true;
                return;
            }

            try
            {
                // The using block disposes the editor even when reading fails.
                using (DvrmsMetadataEditor editor = new DvrmsMetadataEditor(fileName))
                {
                    try
                    {
                        // The raw attribute dictionary is kept in Metadata alongside the values
                        // copied into properties.
                        IDictionary attributes = editor.GetAttributes();
                        Metadata = attributes;

                        SeriesTitle = MetaDataTags.GetString("Title", attributes);
                        EpisodeTitle = MetaDataTags.GetString("WM/SubTitle", attributes);
                        EpisodeDescription = MetaDataTags.GetString("WM/SubTitleDescription", attributes);

                        Duration = MetaDataTags.GetTimeSpan("Duration", attributes);

                        // Thumbnail failures are ignored so that a bad picture does not mark the
                        // whole show as an error; in that case ThumbnailPicture stays null.
                        try
                        {
                            MetaDataPicture tnpic = editor.GetWMPicture();
                            if (tnpic != null)
                            {
                                ThumbnailPicture = tnpic;   
                            }
                        }
                        catch (System.Exception) { }

                        OriginalBroadcastDate = MetaDataTags.GetDateTime("WM/MediaOriginalBroadcastDateTime", attributes);
                        HighDefinition = MetaDataTags.GetBool("WM/WMRVHDContent", attributes);
                        ProtectedContent = MetaDataTags.GetBool("WM/WMRVContentProtected", attributes);
                        Channel = MetaDataTags.GetInt("WM/MediaOriginalChannel", attributes);
                        OriginalBroadcastDate = MetaDataTags.GetDateTime("WM/MediaOriginalBroadcastDateTime", attributes);
                        EpisodeID = MetaDataTags.GetString("WM/WMRVProgramID", attributes);
                        OriginalDuration = MetaDataTags.GetTimeSpan("OriginalDuration", attributes);

                        // The encode time is read as UTC ticks and converted to local time. A
                        // non-positive value leaves StartTime at DateTime.MinValue.
                        long encodeTicks = MetaDataTags.GetLong("WM/WMRVEncodeTime", attributes);
                        if (encodeTicks > 0)
                        {
                            StartTime = new DateTime(encodeTicks, DateTimeKind.Utc).ToLocalTime();
                        }

                        // CommercialLength is read only for files tagged UnCommercialized, so it
                        // stays zero otherwise.
                        UnCommercialized = MetaDataTags.GetBool("UnCommercialized", attributes);
                        if (UnCommercialized)
                        {
                            CommercialLength = MetaDataTags.GetTimeSpan("CommercialLength", attributes);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // ThreadAbortException is re-raised by the runtime at the end of each
                        // catch block. Returning here and the empty outer handler let the abort
                        // continue without setting ErrorOnLoad or logging.
                        if (ex is System.Threading.ThreadAbortException) { return; }
                        ErrorOnLoad = true;
                    }
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (System.Exception ex)
            {
                // Errors outside the inner handler, such as failures opening or disposing the
                // editor, are logged with the file name and the full exception text.
                Functions.LogError(string.Format("Error loading metadata for file: {0}\n\n{1}", fileName, ex.ToString()));          
                ErrorOnLoad = true;
            }
        }

        public override string ToString()
        {
            return ToString(false);
        }

        /// <summary>
        /// Prefers the episode title, then the description, and falls back to the series title
        /// alone. When trimDesc is true, the " No Commercials." suffix is stripped from the
        /// description first.
        /// </summary>
        public string ToString(bool trimDesc)
        {
            string desc = EpisodeDescription;
            if (trimDesc) { desc = EpisodeDescriptionClean; }

            if (!string.IsNullOrEmpty(EpisodeTitle))
            {
                return string.Format("{0} - {1}", SeriesTitle, EpisodeTitle);
            }
            else if (!string.IsNullOrEmpty(desc))
            {
                return string.Format("{0} - {1}", SeriesTitle, desc);
            }
            else
            {
                return SeriesTitle;
            }
        }
    }
}
