/*
 * Uncommercializes one recording at a time and puts back a recording left half processed.
 * ProcessShow first writes the recording's path to the file-name store and moves the recording
 * into the analyzing folder. DetectCommercials then runs a detector and reads its edit list.
 * ProcessShow turns the commercials into kept ranges for dvrcut, CopyMetadata marks the cut file,
 * and the cut file moves to the output folder. The store is deleted once the recording is back or
 * the cut file has moved, and RestorePartiallyProcessedFiles uses the store to move a stranded
 * recording back. Skipping is polled through SkipShow by Step and RunTool, and both throw
 * ShowSkippedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TalleZa.Library.MediaCenter;
using TalleZa.MediaCenter.Lifextender.Common;

namespace TalleZa.MediaCenter.Lifextender
{
    internal enum TVShowProcessingResult
    {
        Successful,
        /// <summary>
        /// Fewer than MinimumCommercialSeconds of commercials were found, so the recording goes
        /// back under its own name, marked but uncut.
        /// </summary>
        TooShort,
        /// <summary>
        /// Returned before the processed count is raised or anything is moved.
        /// </summary>
        FileMissing
    }

    /// <summary>
    /// Uncommercializes one recording: it is moved into the analyzing folder (its name noted so
    /// that it can be put back), its commercials are found by Comskip or ShowAnalyzer, dvrcut
    /// writes the programme parts into the working folder, the metadata is carried over and
    /// marked, the new file goes to the output folder and the original is discarded.
    /// </summary>
    internal class TVShowProcessor
    {
        /// <summary>
        /// Commercials shorter than this in all are left in, and the show is only marked.
        /// </summary>
        private const int MinimumCommercialSeconds = 60;

        /// <summary>
        /// The attributes that are carried over when not all metadata is kept.
        /// </summary>
        private static readonly string[] EssentialAttributes = {
            "Title", "WM/SubTitle", "WM/SubTitleDescription", "WM/MediaOriginalChannel", "WM/MediaOriginalBroadcastDateTime",
            "WM/WMRVEncodeTime", "WM/WMRVProgramID", "WM/WMRVHDContent", "WM/WMRVContentProtected"
        };

        /// <summary>
        /// Set from outside while a show runs. Step checks it before each stage and RunTool checks
        /// it after each tool exits. This class clears it only after a show succeeds.
        /// </summary>
        public bool SkipShow;
        /// <summary>
        /// Must be set before ProcessShow is called, which updates its count, visibility and
        /// progress.
        /// </summary>
        public ProgressForm ProgressForm;

        public TVShowProcessingResult ProcessShow(TVShow show)
        {
            Settings settings = Globals.Settings;
            if (!File.Exists(show.FileName)) { return TVShowProcessingResult.FileMissing; }

            ProgressForm.CountProcessed++;
            if (settings.ShowTVShowInfoDialog)
            {
                // Invoke runs Show on the thread that owns the form.
                ProgressForm.Invoke(new MethodInvoker(delegate { ProgressForm.Show(); }));
            }
            Step(show, "Preparing...", 0);

            Directory.CreateDirectory(settings.FullWorkingPath);
            Directory.CreateDirectory(settings.FullAnalyzingPath);
            // The working drive must have room for a copy as large as the recording.
            CheckFreeSpace(show);

            string fileName = Path.GetFileName(show.FileName);
            string analyzingFile = Path.Combine(settings.FullAnalyzingPath, fileName);
            // The path is stored before the move, so a run that dies after the move still leaves
            // RestorePartiallyProcessedFiles the name to move the file back to.
            File.WriteAllText(Utility.GetFileNameStorePath(), show.FileName);
            File.Move(show.FileName, analyzingFile);

            Step(show, "Detecting commercials...", 10);
            List<double[]> commercials;
            double commercialSeconds;
            try
            {
                commercials = DetectCommercials(show, analyzingFile, out commercialSeconds);
            }
            catch (CommercialDurationTooShort ex)
            {
                Functions.LogEvent(string.Format("{0} has only {1} seconds of commercials - left as it is", show.FileName, ex.CommercialDurationSeconds));
                // The uncut recording gets the same three marks as a cut one, and only then is it
                // moved back and the store deleted.
                Hashtable marks = new Hashtable();
                marks["UnCommercialized"] = true;
                marks["CommercialLength"] = TimeSpan.FromSeconds(ex.CommercialDurationSeconds).Ticks;
                marks["OriginalDuration"] = OriginalDuration(show).Ticks;
                using (DvrmsMetadataEditor editor = new DvrmsMetadataEditor(analyzingFile))
                {
                    editor.SetAttributes(marks);
                }
                File.Move(analyzingFile, show.FileName);
                File.Delete(Utility.GetFileNameStorePath());
                return TVShowProcessingResult.TooShort;
            }

            Step(show, "Removing commercials...", 50);
            string workingFile = Path.Combine(settings.FullWorkingPath, fileName);
            StringBuilder args = new StringBuilder(string.Format("\"{0}\" \"{1}\"", analyzingFile, workingFile));
            // The kept ranges are pairs of seconds between commercials, in invariant culture so
            // decimals use a dot. A 2640 s show with commercials 0–120 and 1200–1440 gives " 120
            // 1200 1440 2640". A commercial at the very start adds no range, and neither does one
            // that starts at or before the end of the one before it.
            double start = 0;
            foreach (double[] commercial in commercials)
            {
                if (commercial[0] > start) { args.AppendFormat(CultureInfo.InvariantCulture, " {0} {1}", start, commercial[0]); }
                start = commercial[1];
            }
            if (start < show.Duration.TotalSeconds) { args.AppendFormat(CultureInfo.InvariantCulture, " {0} {1}", start, show.Duration.TotalSeconds); }
            RunTool(show, Path.Combine(Application.StartupPath, "dvrcut.exe"), args.ToString());

            Step(show, "Copying metadata...", 80);
            // commercialSeconds is the summed edit-list spans, and CopyMetadata takes it off
            // Duration.
            CopyMetadata(show, workingFile, TimeSpan.FromSeconds(commercialSeconds));

            Step(show, "Finishing...", 90);
            // An empty OutputPath puts the cut file back into the record folder.
            string outputPath = string.IsNullOrEmpty(settings.OutputPath) ? settings.RecordPath : settings.OutputPath;
            string destination = Path.Combine(outputPath, fileName);
            // The store is deleted only after the cut file has left the working folder. Until
            // then, a restart can still move the original back.
            File.Move(workingFile, destination);
            File.Delete(Utility.GetFileNameStorePath());
            Utility.DiscardOriginalFile(analyzingFile, show);
            // This deletes every file in the working folder, including the edit list and detector
            // output.
            ClearWorkingFiles();

            // Math.Round rounds halves to even, so 270 s gives 4.5 minutes, which is added as 4.
            long minutes = (long)Math.Round(commercialSeconds / 60);
            settings.TotalMinutesRemoved += minutes;
            settings.Save();
            Functions.LogEvent(string.Format("{0} uncommercialized - {1} removed", show.TitlePrint, Functions.FormatTimeSpan(minutes)));

            // The caller's TVShow now points at the cut file.
            show.FileName = destination;
            // The show is finished: a Skip pressed by now comes too late for it, and is not
            // carried over to the next show.
            SkipShow = false;
            ProgressForm.ShowProgress(show, "Done.", 100);
            return TVShowProcessingResult.Successful;
        }

        /// <summary>
        /// The exception leaves the store and any moved file as they are, for
        /// RestorePartiallyProcessedFiles to put back.
        /// </summary>
        private void Step(TVShow show, string step, int percent)
        {
            if (SkipShow) { throw new ShowSkippedException(show); }
            ProgressForm.ShowProgress(show, step, percent);
        }

        /// <summary>
        /// A positive OriginalDuration wins over Duration, so a value set once is carried forward
        /// unchanged. Zero ticks count as unset.
        /// </summary>
        private static TimeSpan OriginalDuration(TVShow show)
        {
            return show.OriginalDuration.Ticks > 0 ? show.OriginalDuration : show.Duration;
        }

        private static void CheckFreeSpace(TVShow show)
        {
            // Only the drive holding the working folder is checked. With a 3 GB recording and 1 GB
            // free, Needed is 2 GB.
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Globals.Settings.FullWorkingPath)));
            long needed = new FileInfo(show.FileName).Length;
            if (drive.AvailableFreeSpace < needed)
            {
                SpaceUnavailableException ex = new SpaceUnavailableException();
                ex.Needed = needed - drive.AvailableFreeSpace;
                ex.Available = drive.AvailableFreeSpace;
                ex.DriveLetter = drive.Name;
                throw ex;
            }
        }

        /// <summary>
        /// Runs the detector set in the options; it writes an edit list (start and end second of
        /// each commercial a line) beside the working files. Returns the commercials in order.
        /// </summary>
        private List<double[]> DetectCommercials(TVShow show, string file, out double commercialSeconds)
        {
            string workingPath = Globals.Settings.FullWorkingPath;
            // Any mode other than ShowAnalyzer runs Comskip.
            if (Globals.Settings.DetectionMode == CommercialDetectionMode.ShowAnalyzer)
            {
                // When GetShowAnalyzerPath gives null, the bare file name is used, and RunTool
                // resolves it against the current directory.
                RunTool(show, Path.Combine(Functions.GetShowAnalyzerPath() ?? string.Empty, "ShowAnalyzer.exe"), string.Format("\"{0}\" \"{1}\"", file, workingPath));
            }
            else
            {
                string ini = Path.Combine(Application.StartupPath, "comskip.ini");
                RunTool(show, Path.Combine(Application.StartupPath, "comskip.exe"), string.Format("--ini=\"{0}\" \"{1}\" \"{2}\"", ini, file, workingPath));
            }

            // The edit list is named after the recording, so "News.dvr-ms" is read back as
            // News.edl in the working folder.
            string edl = Path.Combine(workingPath, Path.GetFileNameWithoutExtension(file) + ".edl");
            if (!File.Exists(edl))
            {
                throw new ApplicationException("Commercial detection wrote no edit list: " + edl);
            }

            List<double[]> commercials = new List<double[]>();
            commercialSeconds = 0;
            foreach (string line in File.ReadAllLines(edl))
            {
                // Lines with fewer than two fields, such as blank ones, are skipped, and extra
                // fields are ignored. A field that is not a number throws FormatException.
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2) { continue; }
                double[] commercial = { double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture) };
                commercials.Add(commercial);
                commercialSeconds += commercial[1] - commercial[0];
            }
            // Sorting by start is needed because ProcessShow builds the kept ranges in a single
            // forward walk.
            commercials.Sort(delegate(double[] a, double[] b) { return a[0].CompareTo(b[0]); });

            if (commercialSeconds < MinimumCommercialSeconds)
            {
                // The total is rounded for the exception, so 45.6 s is reported as 46.
                throw new CommercialDurationTooShort(show, (int)Math.Round(commercialSeconds));
            }
            return commercials;
        }

        /// <summary>
        /// Waits for the tool with no timeout. A skip pressed meanwhile takes effect only once the
        /// tool ends. A missing program throws FatalProcessingException, and a non-zero exit code
        /// throws ApplicationException.
        /// </summary>
        private void RunTool(TVShow show, string path, string arguments)
        {
            if (!File.Exists(path))
            {
                throw new FatalProcessingException(string.Format("{0} could not be found.", path));
            }
            Utility.LogDebug(string.Format("Running {0} {1}", path, arguments));

            using (Process process = new Process())
            {
                process.StartInfo = new ProcessStartInfo(path, arguments);
                // CreateNoWindow only applies when UseShellExecute is false.
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.Start();
                process.WaitForExit();

                if (SkipShow) { throw new ShowSkippedException(show); }
                if (process.ExitCode != 0)
                {
                    throw new ApplicationException(string.Format("{0} ended with exit code {1}.", Path.GetFileName(path), process.ExitCode));
                }
            }
        }

        /// <summary>
        /// With KeepAllMetadata, everything except WM/Picture is copied. Otherwise only the
        /// EssentialAttributes that the show has are copied. WM/Picture comes back only through
        /// ForceMergeThumbnail.
        /// </summary>
        private static void CopyMetadata(TVShow show, string file, TimeSpan commercialLength)
        {
            Settings settings = Globals.Settings;
            Hashtable attributes = new Hashtable();
            if (settings.KeepAllMetadata)
            {
                foreach (DictionaryEntry entry in show.Metadata)
                {
                    attributes[entry.Key] = entry.Value;
                }
                attributes.Remove("WM/Picture");
            }
            else
            {
                foreach (string name in EssentialAttributes)
                {
                    if (show.Metadata.Contains(name)) { attributes[name] = show.Metadata[name]; }
                }
            }
            if (settings.ForceMergeThumbnail && show.ThumbnailPicture != null)
            {
                attributes["WM/Picture"] = show.ThumbnailPicture;
            }

            TimeSpan originalDuration = OriginalDuration(show);
            attributes["UnCommercialized"] = true;
            attributes["CommercialLength"] = commercialLength.Ticks;
            attributes["OriginalDuration"] = originalDuration.Ticks;
            // A 44-minute show with 240 s of commercials is given a Duration of 40 minutes, in
            // ticks.
            attributes["Duration"] = (show.Duration - commercialLength).Ticks;
            // The description is always replaced, whether or not it was kept above.
            attributes["WM/SubTitleDescription"] = show.EpisodeDescriptionClean + Constants.DescriptionAppendage;

            using (DvrmsMetadataEditor editor = new DvrmsMetadataEditor(file))
            {
                editor.SetAttributes(attributes);
            }
        }

        /// <summary>
        /// Only files are deleted, not subfolders. A missing folder is not an error.
        /// </summary>
        private static void ClearWorkingFiles()
        {
            string workingPath = Globals.Settings.FullWorkingPath;
            if (!Directory.Exists(workingPath)) { return; }
            foreach (string file in Directory.GetFiles(workingPath))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Puts a recording that was being processed back under its noted name and clears the
        /// working files.
        /// </summary>
        public static void RestorePartiallyProcessedFiles()
        {
            // Every error is logged and swallowed, so the caller carries on. The recording is
            // moved back only if its analyzing copy exists and its old name is free. The store is
            // deleted in either case.
            try
            {
                string store = Utility.GetFileNameStorePath();
                if (File.Exists(store))
                {
                    // Trim drops any line ending around the stored path.
                    string original = File.ReadAllText(store).Trim();
                    string analyzing = Path.Combine(Globals.Settings.FullAnalyzingPath, Path.GetFileName(original));
                    if (File.Exists(analyzing) && !File.Exists(original))
                    {
                        File.Move(analyzing, original);
                        Functions.LogEvent(string.Format("Restored partially processed file {0}", original));
                    }
                    File.Delete(store);
                }
                ClearWorkingFiles();
            }
            catch (Exception ex)
            {
                Functions.LogError("Restoring partially processed files", ex);
            }
        }
    }
}
