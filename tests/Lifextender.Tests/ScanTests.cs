/*
 * Runs the recording processor and the service's scan paths against a throwaway library folder,
 * using recordings built by RecordTV.Record from segment strings such as "20P,4C,10P". Every test
 * assigns the shared static Globals.Settings, and most wrap their work in SettingsFile so the
 * saved settings file is put back afterwards. The service's private members (workerThread,
 * fileWatcher, BeginFileWatcher, ScanFiles) are reached through reflection. WaitForScan then
 * blocks until the background scan thread ends, pumping the Windows Forms message loop while it
 * waits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using StandIn;
using TalleZa.Library.MediaCenter;
using TalleZa.MediaCenter.Lifextender;
using TalleZa.MediaCenter.Lifextender.Common;
using Xunit;

namespace Lifextender.Tests
{
    public class ScanTests
    {
        /// <summary>
        /// Fixed start time given to the recordings; the tests check that StartTime comes back
        /// unchanged.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 4, 20, 0, 0);

        /// <summary>
        /// Builds a fresh folder with a "Recorded TV" subfolder as RecordPath and the folder itself
        /// as WorkingPath. Originals are deleted by default and both dialogs are off.
        /// LastNotifiedVersion is set to the running assembly's version, the value
        /// NotifyOfSuccessfulUpgrade stores once it has announced an upgrade.
        /// </summary>
        private static Settings NewLibrary()
        {
            string dir = CommonTests.NewFolder();
            string record = Path.Combine(dir, "Recorded TV");
            Directory.CreateDirectory(record);
            return new Settings
            {
                RecordPath = record,
                WorkingPath = dir,
                DiscardOption = DiscardOptionType.Delete,
                ShowTVShowInfoDialog = false,
                AlertAfterUnCommercialize = false,
                LastNotifiedVersion = typeof(LifextenderService).Assembly.GetName().Version.ToString()
            };
        }

        private static TVShowProcessor NewProcessor()
        {
            // The processor gets a real ProgressForm; one test hooks its lblStep label to react to
            // the step being shown.
            return new TVShowProcessor { ProgressForm = new ProgressForm() };
        }

        private static void WaitForScan(LifextenderService service)
        {
            // Reads the private worker thread and polls it every 20 ms, calling
            // Application.DoEvents between polls so queued window messages are handled while the
            // scan runs.
            Thread worker = (Thread)typeof(LifextenderService).GetField("workerThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
            while (worker.IsAlive)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Writes a single metadata attribute into the recording; the using block disposes the
        /// editor once the attribute is set.
        /// </summary>
        private static void AddAttribute(string file, string name, object value)
        {
            Hashtable attributes = new Hashtable();
            attributes[name] = value;
            using (DvrmsMetadataEditor editor = new DvrmsMetadataEditor(file)) { editor.SetAttributes(attributes); }
        }

        [Fact]
        public void ProcessShowCutsTheCommercialsAndMarksTheNewFile()
        {
            using (new SettingsFile(null))
            {
                Globals.Settings = NewLibrary();
                string output = CommonTests.NewFolder();
                Globals.Settings.OutputPath = output;
                // Segments 20P,4C,10P,3C,7P add up to 37 programme minutes and 7 commercial
                // minutes, 44 in all, which the duration asserts below check.
                string file = RecordTV.Record(Globals.Settings.RecordPath, "The Office", "Pilot", "Jim and Pam.", 7, "20P,4C,10P,3C,7P", Start);
                AddAttribute(file, "WM/Genre", "Comedy");

                // OutputPath is set, so the cut file is written there under the same file name,
                // and the Delete discard option removes the original.
                Assert.Equal(TVShowProcessingResult.Successful, NewProcessor().ProcessShow(new TVShow(file)));

                Assert.False(File.Exists(file));
                string cutFile = Path.Combine(output, Path.GetFileName(file));
                TVShow cut = new TVShow(cutFile);
                Assert.True(cut.UnCommercialized);
                Assert.Equal(7, cut.CommercialLengthMinutes);
                Assert.Equal(37, cut.DurationMinutes);
                Assert.Equal(TimeSpan.FromMinutes(44), cut.OriginalDuration);
                // The processed description gets " No Commercials." appended to the original text.
                Assert.Equal("Jim and Pam. No Commercials.", cut.EpisodeDescription);
                Assert.Equal("The Office - Pilot", cut.TitlePrint);
                Assert.Equal(Start, cut.StartTime);
                // KeepAllMetadata is left off here, so the added genre attribute is dropped; the
                // next test checks the opposite case.
                Assert.False(cut.Metadata.Contains("WM/Genre"));
                Assert.Equal(7, Globals.Settings.TotalMinutesRemoved);

                byte[] header, body;
                RecordingBody.Read(cutFile, out header, out body);
                // The body holds 60 bytes per remaining minute, so 37 minutes give 2220 bytes, and
                // no commercial byte 'C' may remain.
                Assert.Equal(37 * 60, body.Length);
                Assert.DoesNotContain((byte)'C', body);
                // After a successful run, neither the working folder nor the analyzing folder may
                // hold leftover files.
                Assert.Empty(Directory.GetFiles(Globals.Settings.FullWorkingPath));
                Assert.Empty(Directory.GetFiles(Globals.Settings.FullAnalyzingPath));
            }
        }

        [Fact]
        public void ProcessShowKeepsAllMetadataAndMovesTheOriginalWhenSet()
        {
            using (new SettingsFile(null))
            {
                Globals.Settings = NewLibrary();
                Globals.Settings.KeepAllMetadata = true;
                // With Move and no OutputPath, the cut file takes the original's place and the
                // original goes to DiscardMovePath.
                Globals.Settings.DiscardOption = DiscardOptionType.Move;
                Globals.Settings.DiscardMovePath = CommonTests.NewFolder();
                string file = RecordTV.Record(Globals.Settings.RecordPath, "Cheers", "Pilot", "Bar.", 3, "15P,4C,15P", Start);
                AddAttribute(file, "WM/Genre", "Comedy");

                Assert.Equal(TVShowProcessingResult.Successful, NewProcessor().ProcessShow(new TVShow(file)));

                TVShow cut = new TVShow(file);
                Assert.True(cut.UnCommercialized);
                Assert.Equal("Comedy", cut.Metadata["WM/Genre"]);
                // The moved original is unmarked and keeps its full 15+4+15 = 34 minutes.
                TVShow original = new TVShow(Path.Combine(Globals.Settings.DiscardMovePath, Path.GetFileName(file)));
                Assert.False(original.UnCommercialized);
                Assert.Equal(34, original.DurationMinutes);
            }
        }

        [Fact]
        public void ProcessShowWithTooFewCommercialsOnlyMarksTheShow()
        {
            using (new SettingsFile(null))
            {
                Globals.Settings = NewLibrary();
                // A single "20P" segment has no commercials, so the result is TooShort. The show
                // is still marked, its length and description are kept, and no minutes are counted
                // as removed.
                string file = RecordTV.Record(Globals.Settings.RecordPath, "Lost", "Pilot", "Island.", 9, "20P", Start);

                Assert.Equal(TVShowProcessingResult.TooShort, NewProcessor().ProcessShow(new TVShow(file)));

                TVShow show = new TVShow(file);
                Assert.True(show.UnCommercialized);
                Assert.Equal(20, show.DurationMinutes);
                Assert.Equal("Island.", show.EpisodeDescription);
                Assert.Equal(0, Globals.Settings.TotalMinutesRemoved);
            }
        }

        [Fact]
        public void SkipRaisesUntilTheShowIsFinishedAndRestoreBringsBackAHalfProcessedRecording()
        {
            Globals.Settings = NewLibrary();
            string file = RecordTV.Record(Globals.Settings.RecordPath, "Taxi", "Pilot", "Cab.", 3, "15P,4C,15P", Start);
            TVShow show = new TVShow(file);
            TVShowProcessor processor = NewProcessor();
            // With SkipShow set, ProcessShow throws ShowSkippedException, and the exception
            // carries the same TVShow instance.
            processor.SkipShow = true;
            Assert.Same(show, Assert.Throws<ShowSkippedException>(() => processor.ProcessShow(show)).SkippedShow);

            // Recreates the state of an interrupted run: the file-name store holds the original
            // path, the recording sits in the analyzing folder, and a stray edl file is left in
            // the working folder.
            Directory.CreateDirectory(Globals.Settings.FullAnalyzingPath);
            Directory.CreateDirectory(Globals.Settings.FullWorkingPath);
            File.WriteAllText(Utility.GetFileNameStorePath(), file);
            File.Move(file, Path.Combine(Globals.Settings.FullAnalyzingPath, Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(Globals.Settings.FullWorkingPath, "part.edl"), "1 2 0");

            // Restoring moves the recording back to its stored path, deletes the store file and
            // empties the working folder.
            TVShowProcessor.RestorePartiallyProcessedFiles();

            Assert.True(File.Exists(file));
            Assert.False(File.Exists(Utility.GetFileNameStorePath()));
            Assert.Empty(Directory.GetFiles(Globals.Settings.FullWorkingPath));

            // Skip pressed during the last step, when the new file is in place, leaves the show finished.
            processor.SkipShow = false;
            // Sets SkipShow as soon as the step label reads "Finishing..."; the |= keeps the flag
            // set once it has been raised.
            processor.ProgressForm.lblStep.TextChanged += delegate { processor.SkipShow |= processor.ProgressForm.lblStep.Text == "Finishing..."; };
            using (new SettingsFile(null))
            {
                Assert.Equal(TVShowProcessingResult.Successful, processor.ProcessShow(new TVShow(file)));
                Assert.True(new TVShow(file).UnCommercialized);
                // A skip pressed at that step still gives Successful, and the processor has
                // cleared the flag again.
                Assert.False(processor.SkipShow);
            }
        }

        [Fact]
        public void DiscardToAMissingFolderIsFatal()
        {
            Globals.Settings = NewLibrary();
            Globals.Settings.DiscardOption = DiscardOptionType.Move;
            // DiscardMovePath points at a folder that does not exist.
            Globals.Settings.DiscardMovePath = Path.Combine(Globals.Settings.WorkingPath, "missing");
            string file = RecordTV.Record(Globals.Settings.RecordPath, "Taxi", "Pilot", "Cab.", 3, "15P", Start);

            // The discard throws FatalProcessingException and leaves the recording where it was.
            Assert.Throws<FatalProcessingException>(() => Utility.DiscardOriginalFile(file, new TVShow(file)));
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void FileWatcherAnnouncesARecordingThatStopsWhileAnotherIsWritten()
        {
            Settings settings = NewLibrary();
            string record = settings.RecordPath;
            // The record folder is missing when the service is made, and given in Options later.
            settings.RecordPath = Path.Combine(settings.WorkingPath, "missing");
            settings.ScanType = AutoScanMode.FileWatcher;
            List<string> stopped = new List<string>();
            using (new SettingsFile(settings))
            {
                LifextenderService service = new LifextenderService();
                Globals.Settings.RecordPath = record;
                // Starts the watcher through reflection once the folder exists, then reads back
                // the watcher instance so the test can subscribe to it.
                typeof(LifextenderService).GetMethod("BeginFileWatcher", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                MediaCenterFileWatcher watcher = (MediaCenterFileWatcher)typeof(LifextenderService).GetField("fileWatcher", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
                // The list is locked both here and at the assert, because the event can be raised
                // off the test thread.
                watcher.RecordingStopped += (o, e) => { lock (stopped) stopped.Add(e.FullPath); };
                string finished = RecordTV.Record(record, "Taxi", "Pilot", "Cab.", 3, "1P", DateTime.MinValue);
                string other = Path.Combine(record, "Other.dvr-ms");
                // The recorder still holds the finished recording for a while, and the other one
                // goes on being written.
                using (new FileStream(finished, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // Holds an exclusive lock on the finished recording for 14 × 500 ms = 7 s
                    // while the other file keeps growing.
                    for (int i = 0; i < 14; i++) { File.AppendAllText(other, "P"); Thread.Sleep(500); }
                }
                // After the lock is released, the other file keeps growing for up to 30 × 500 ms =
                // 15 s, or until the first announcement arrives.
                for (int i = 0; i < 30 && stopped.Count == 0; i++) { File.AppendAllText(other, "P"); Thread.Sleep(500); }

                // Exactly one announcement is expected, for the finished recording; the file still
                // being written must never be reported.
                lock (stopped) { Assert.Equal(new[] { finished }, stopped); }
                // The announcement started a scan.
                WaitForScan(service);
            }
        }

        [Fact]
        public void LibraryScanRemovesPartialsAndDuplicatesAndBlacklistsAFailingFile()
        {
            Settings settings = NewLibrary();
            settings.RemovePartials = true;
            settings.RemoveDuplicates = true;
            string record = settings.RecordPath;
            // A short recording with an empty episode title, which RemovePartials is expected to
            // delete.
            string partial = RecordTV.Record(record, "News", "", "Headlines.", 2, "10P", Start);
            string shortCopy = RecordTV.Record(record, "Seinfeld", "The Soup", "Kramer's soup.", 4, "12P,3C,12P,3C", Start);
            // Same show and episode as shortCopy, but with an extra 2P segment: 32 minutes against
            // 30. The longer copy is the one kept and processed, and its 3+3 = 6 commercial
            // minutes are removed.
            string longCopy = RecordTV.Record(record, "Seinfeld", "The Soup", "Kramer's soup.", 4, "12P,3C,12P,3C,2P", Start.AddDays(1));
            string broken = RecordTV.Record(record, "Frasier", "Pilot", "Radio.", 5, "15P,4C,15P", Start);
            byte[] header, body;
            RecordingBody.Read(broken, out header, out body);
            // Rewrites the file with only its header and no body, so processing it fails.
            File.WriteAllBytes(broken, header);

            using (new SettingsFile(settings))
            {
                LifextenderService service = new LifextenderService();
                // Selects the ScanFiles overload by its parameter types and runs a manual scan
                // with a null show list.
                typeof(LifextenderService).GetMethod("ScanFiles", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(List<TVShow>), typeof(AutoScanMode) }, null)
                    .Invoke(service, new object[] { null, AutoScanMode.Manual });
                WaitForScan(service);

                Assert.False(File.Exists(partial));
                Assert.False(File.Exists(shortCopy));
                TVShow kept = new TVShow(longCopy);
                Assert.True(kept.UnCommercialized, "the longer copy is uncommercialized");
                Assert.Equal(6, kept.CommercialLengthMinutes);
                Assert.True(File.Exists(broken), "the failing file is restored");
                // The failing file is put back in place and added to the blacklist.
                Assert.Contains(broken, Globals.Settings.Blacklist);
                // Only the 6 minutes cut from the longer copy are counted in the total.
                Assert.Equal(6, Globals.Settings.TotalMinutesRemoved);
                Assert.False(Globals.InProcess);
            }
        }
    }
}
