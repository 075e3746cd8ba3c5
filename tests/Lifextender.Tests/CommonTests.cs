/*
 * Exercises the shared library through its public API: the rules engine that decides whether a
 * recorded show is kept, the sentences rules and rule sets render to, settings persistence,
 * reading recording metadata, the fresh-show list and the text helpers. Small builders create
 * shows, rules and rule sets in memory so each assertion can be traced by hand. NewFolder gives
 * every test its own empty temporary directory and is reused by the other test classes. Tests that
 * touch disk write recordings with RecordTV.Record, mark them through DvrmsMetadataEditor and read
 * them back through TVShow.
 */
using System;
using System.Collections;
using System.IO;
using TalleZa.Library.MediaCenter;
using TalleZa.MediaCenter.Lifextender.Common;
using Xunit;

namespace Lifextender.Tests
{
    public class CommonTests
    {
        internal static string NewFolder()
        {
            // The GUID in "N" form (32 hex digits, no dashes) makes every folder name unique, so
            // no test sees another test's files.
            string dir = Path.Combine(Path.GetTempPath(), "lx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static TVShow Show(string series, int channel, int minutes)
        {
            // The file need not exist, as the missing-file case below also shows; only the
            // properties set by hand here take part in rule matching.
            TVShow show = new TVShow("none.dvr-ms");
            show.SeriesTitle = series;
            show.Channel = channel;
            // Duration is given in whole minutes, which is what Duration rules compare against
            // (see the 43 and 44 checks below).
            show.Duration = TimeSpan.FromMinutes(minutes);
            return show;
        }

        private static Rule NewRule(RuleCategoryName category, RuleCategoryOperand operand, object value)
        {
            return new Rule { CategoryKey = category, Operand = operand, Value = value };
        }

        private static RuleSet NewRuleSet(RuleSetBinary binary, RuleSetInclusion inclusion, params Rule[] rules)
        {
            RuleSet set = new RuleSet { Binary = binary, Inclusion = inclusion };
            // Because of params, a call may pass any number of rules; an empty array leaves Rules
            // empty.
            set.Rules.AddRange(rules);
            return set;
        }

        [Fact]
        public void RulesEngineAppliesAndOrIncludeIgnore()
        {
            // The lower-case "seinfeld" still matches the title "Seinfeld", so Contains ignores
            // case; the channel rule compares the number 33.
            Rule seinfeld = NewRule(RuleCategoryName.SeriesTitle, RuleCategoryOperand.Contains, "seinfeld");
            Rule channel = NewRule(RuleCategoryName.Channel, RuleCategoryOperand.Is, 33);
            TVShow both = Show("Seinfeld", 33, 30);
            TVShow titleOnly = Show("Seinfeld", 7, 30);
            TVShow neither = Show("News", 7, 30);

            // With And and Include a show is kept only when every rule matches, so titleOnly on
            // channel 7 fails.
            RuleSet includeAll = NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Include, seinfeld, channel);
            Assert.True(RulesEngine.ShouldIncludeShow(includeAll, both));
            Assert.False(RulesEngine.ShouldIncludeShow(includeAll, titleOnly));

            // With Or and Include one matching rule is enough, while neither matches no rule and
            // is dropped.
            RuleSet includeAny = NewRuleSet(RuleSetBinary.Or, RuleSetInclusion.Include, seinfeld, channel);
            Assert.True(RulesEngine.ShouldIncludeShow(includeAny, titleOnly));
            Assert.False(RulesEngine.ShouldIncludeShow(includeAny, neither));

            // Ignore inverts the combined result: with And, both is dropped because all rules
            // match, but titleOnly matches only one rule and is kept.
            RuleSet ignoreAll = NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Ignore, seinfeld, channel);
            Assert.False(RulesEngine.ShouldIncludeShow(ignoreAll, both));
            Assert.True(RulesEngine.ShouldIncludeShow(ignoreAll, titleOnly));

            // With Or and Ignore any single match drops the show, so neither is the only one kept.
            RuleSet ignoreAny = NewRuleSet(RuleSetBinary.Or, RuleSetInclusion.Ignore, seinfeld, channel);
            Assert.False(RulesEngine.ShouldIncludeShow(ignoreAny, titleOnly));
            Assert.True(RulesEngine.ShouldIncludeShow(ignoreAny, neither));
        }

        [Fact]
        public void RulesEngineComparesStringsAndNumbers()
        {
            TVShow show = Show("The Office", 7, 44);
            // Is and IsNot ignore case: "the office" equals "The Office", so IsNot "THE OFFICE" is
            // false.
            Assert.True(RulesEngine.ShouldIncludeShow(NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Include, NewRule(RuleCategoryName.SeriesTitle, RuleCategoryOperand.Is, "the office")), show));
            Assert.False(RulesEngine.ShouldIncludeShow(NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Include, NewRule(RuleCategoryName.SeriesTitle, RuleCategoryOperand.IsNot, "THE OFFICE")), show));
            Assert.True(RulesEngine.ShouldIncludeShow(NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Include, NewRule(RuleCategoryName.SeriesTitle, RuleCategoryOperand.DoesNotContain, "news")), show));
            // With a 44-minute duration, greater than 43 holds but less than 44 does not, so both
            // bounds are strict.
            Assert.True(RulesEngine.ShouldIncludeShow(NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Include, NewRule(RuleCategoryName.Duration, RuleCategoryOperand.IsGreaterThan, 43)), show));
            Assert.False(RulesEngine.ShouldIncludeShow(NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Include, NewRule(RuleCategoryName.Duration, RuleCategoryOperand.IsLessThan, 44)), show));
            // Channel 7 is not 8, so the numeric IsNot rule keeps the show.
            Assert.True(RulesEngine.ShouldIncludeShow(NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Include, NewRule(RuleCategoryName.Channel, RuleCategoryOperand.IsNot, 8)), show));
            // a show with no value for a string category never matches
            show.EpisodeTitle = null;
            // IsNot is the telling case, since a null title is not "x" and yet the rule still
            // fails.
            Assert.False(RulesEngine.ShouldIncludeShow(NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Include, NewRule(RuleCategoryName.EpisodeTitle, RuleCategoryOperand.IsNot, "x")), show));
        }

        [Fact]
        public void RuleAndRuleSetTexts()
        {
            Rule title = NewRule(RuleCategoryName.SeriesTitle, RuleCategoryOperand.Is, "Seinfeld");
            Rule minutes = NewRule(RuleCategoryName.Duration, RuleCategoryOperand.IsGreaterThan, 1);
            Rule disabled = NewRule(RuleCategoryName.Channel, RuleCategoryOperand.Is, 33);
            // A disabled rule stays in the set but is left out of the set's sentence below.
            disabled.Enabled = false;

            Assert.Equal("series title is \"Seinfeld\"", title.ToString());
            // The value 1 gives the singular "minute"; 30 in OptionsTests gives "minutes".
            Assert.Equal("duration is greater than 1 minute", minutes.ToString());
            // Or renders as "any" and joins rule texts with "or"; And renders as "all", and a
            // single rule needs no joiner.
            Assert.Equal("Ignore any TV shows where the series title is \"Seinfeld\" or the duration is greater than 1 minute",
                NewRuleSet(RuleSetBinary.Or, RuleSetInclusion.Ignore, title, minutes, disabled).ToString());
            Assert.Equal("Include all TV shows where the channel is 33", NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Include, NewRule(RuleCategoryName.Channel, RuleCategoryOperand.Is, 33)).ToString());
        }

        [Fact]
        public void SettingsSaveThenLoadKeepsValues()
        {
            Settings settings = new Settings();
            // A real folder is used so the saved record path names an existing directory.
            string record = NewFolder();
            settings.RecordPath = record;
            settings.DiscardOption = DiscardOptionType.Move;
            settings.SleepAfterCompletion = SleepMode.Hibernate;
            settings.ScanType = AutoScanMode.FileWatcher;
            settings.TotalMinutesRemoved = 1234;
            settings.Blacklist.Add("a.dvr-ms");
            settings.RuleSet = NewRuleSet(RuleSetBinary.Or, RuleSetInclusion.Ignore, NewRule(RuleCategoryName.Channel, RuleCategoryOperand.IsLessThan, 5));
            // Settings.Load is called only inside this using block, while the SettingsFile built
            // from these settings is in scope.
            using (new SettingsFile(settings))
            {
                Settings loaded = Settings.Load();
                Assert.Equal(record, loaded.RecordPath);
                Assert.Equal(DiscardOptionType.Move, loaded.DiscardOption);
                Assert.Equal(SleepMode.Hibernate, loaded.SleepAfterCompletion);
                Assert.Equal(AutoScanMode.FileWatcher, loaded.ScanType);
                Assert.Equal(1234, loaded.TotalMinutesRemoved);
                Assert.Contains("a.dvr-ms", loaded.Blacklist);
                // Rule sets are compared by their sentence, which covers binary, inclusion,
                // category, operand and value at once.
                Assert.Equal(settings.RuleSet.ToString(), loaded.RuleSet.ToString());
                // Assert.Equal on an object value checks that the integer 5 comes back as an int
                // and not as text, so its numeric type survives the round trip.
                Assert.Equal(5, loaded.RuleSet.Rules[0].Value);
            }
        }

        [Fact]
        public void TVShowLoadsRecordingMetadata()
        {
            string dir = NewFolder();
            DateTime start = new DateTime(2026, 3, 4, 20, 0, 0);
            // The numbers in the segment list add up to 44, the duration checked below.
            string file = StandIn.RecordTV.Record(dir, "The Office", "E-Mail Surveillance", "Jim spies.", 7, "20P,4C,20P", start);

            TVShow show = new TVShow(file);
            Assert.False(show.ErrorOnLoad);
            Assert.Equal("The Office", show.SeriesTitle);
            // TitlePrint joins the series and episode titles with " - ".
            Assert.Equal("The Office - E-Mail Surveillance", show.TitlePrint);
            Assert.Equal(7, show.Channel);
            Assert.Equal(44, show.DurationMinutes);
            Assert.Equal(start, show.StartTime);
            Assert.False(show.UnCommercialized);
            // A freshly written recording carries no commercial marks, so both properties read as
            // their defaults.
            Assert.Equal(TimeSpan.Zero, show.CommercialLength);

            Hashtable marks = new Hashtable();
            marks["UnCommercialized"] = true;
            // CommercialLength is stored as ticks; 4 minutes of ticks reads back as 4 in
            // CommercialLengthMinutes.
            marks["CommercialLength"] = TimeSpan.FromMinutes(4).Ticks;
            // The using block ends the editor before the file is loaded again.
            using (DvrmsMetadataEditor editor = new DvrmsMetadataEditor(file)) { editor.SetAttributes(marks); }
            show = new TVShow(file);
            Assert.True(show.UnCommercialized);
            Assert.Equal(4, show.CommercialLengthMinutes);
            // Setting two attributes leaves the existing series title in place.
            Assert.Equal("The Office", show.SeriesTitle);

            string broken = Path.Combine(dir, "broken.dvr-ms");
            File.WriteAllText(broken, "not a recording");
            // A file that is not a recording sets ErrorOnLoad instead of throwing.
            Assert.True(new TVShow(broken).ErrorOnLoad);

            TVShow missing = new TVShow(Path.Combine(dir, "missing.dvr-ms")) { SeriesTitle = "Taxi" };
            // For a file that does not exist, ToString(true) gives the series title that was set
            // by hand.
            Assert.Equal("Taxi", missing.ToString(true));
        }

        [Fact]
        public void FreshShowListHonoursBlacklistRulesAndProcessedShows()
        {
            string dir = NewFolder();
            // The folder ends up holding three recordings and one broken file, which the list must
            // skip without failing.
            string news = StandIn.RecordTV.Record(dir, "News", "", "Headlines.", 2, "10P", DateTime.Now);
            string office = StandIn.RecordTV.Record(dir, "The Office", "Pilot", "Office.", 7, "20P,4C,20P", DateTime.Now);
            string done = StandIn.RecordTV.Record(dir, "Lost", "Pilot", "Island.", 9, "20P", DateTime.Now);
            Hashtable marks = new Hashtable();
            marks["UnCommercialized"] = true;
            // Lost is marked as processed, so it shows up only in the last call below.
            using (DvrmsMetadataEditor editor = new DvrmsMetadataEditor(done)) { editor.SetAttributes(marks); }
            File.WriteAllText(Path.Combine(dir, "broken.dvr-ms"), "x");

            Settings settings = new Settings { RecordPath = dir };
            settings.RuleSet = NewRuleSet(RuleSetBinary.And, RuleSetInclusion.Ignore, NewRule(RuleCategoryName.SeriesTitle, RuleCategoryOperand.Is, "news"));
            settings.Blacklist.Add(office.ToLower());

            // Passing true alone yields no shows at all, although two unprocessed recordings
            // exist.
            Assert.Empty(Functions.GetFreshShowList(settings, true));
            // With all three flags false, the processed Lost recording and the broken file are
            // left out, while news and the blacklisted office both come back.
            Assert.Equal(new[] { news, office }, Functions.GetFreshShowList(settings, false, false, false).ConvertAll(s => s.FileName));
            // With the last two flags true, Lost is listed and news, which the Ignore rule names,
            // is gone.
            Assert.Equal(new[] { done, office }, Functions.GetFreshShowList(settings, false, true, true).ConvertAll(s => s.FileName));
        }

        [Fact]
        public void TextHelpers()
        {
            // Under an hour prints minutes only, exactly 60 prints hours only, and 164 splits into
            // 2 hours and 44 minutes joined by "and".
            Assert.Equal("1 minute", Functions.FormatTimeSpan(1));
            Assert.Equal("1 hour", Functions.FormatTimeSpan(60));
            Assert.Equal("2 hours and 44 minutes", Functions.FormatTimeSpan(164));
            Assert.Equal("short", Functions.SlimText("short", 64));
            // Text longer than the limit is cut to below it, not to exactly 64; shorter text comes
            // back unchanged.
            Assert.True(Functions.SlimText(new string('x', 80), 64).Length < 64);
        }
    }
}
