/*
 * Exercises the template database and the settings file directly, without launching the app.
 * SummaryItemDB rows are saved, listed, renamed and deleted through SummaryRepository2, and
 * SaveLatestSummary must keep one row per name. A UserSettings object is written and read back
 * through AppSettingWritter and AppSettingReader on a fresh file path.
 */
using System;
using System.IO;
using System.Linq;
using TrignoAvantiAndroid.TrignoDB;
using TrignoAvantiAndroid.Util;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// The template database (SQLite SummaryDB.db3 in the app's personal folder) and the settings file.
    /// </summary>
    public class StorageTests
    {
        [Fact]
        public void TemplatesAreSavedListedRenamedAndDeleted()
        {
            // The GUID in the name keeps this row apart from rows that other tests leave in the
            // same database, since one storage root serves the whole run.
            var item = new SummaryItemDB { Name = "Squat " + Guid.NewGuid(), Content = "{\"a\":1}", CreateDateTime = DateTime.Now };
            // SaveSummary returns the number of rows written, 1, and fills in the new Id.
            Assert.Equal(1, SummaryRepository2.SaveSummary(item));
            Assert.NotEqual(0, item.Id);
            Assert.True(File.Exists(SummaryDatabase2.DatabaseFilePath));

            var stored = SummaryRepository2.GetSummarys().Single(t => t.Id == item.Id);
            Assert.Equal(item.Name, stored.Name);
            Assert.Equal("{\"a\":1}", stored.Content);

            Assert.Equal(1, SummaryRepository2.RenameSummary(stored, "Renamed " + item.Id));
            Assert.Equal("Renamed " + item.Id, SummaryRepository2.GetSummary(item.Id).Name);
            // An item that was never saved keeps Id 0, which matches no row, so the rename reports
            // 0.
            Assert.Equal(0, SummaryRepository2.RenameSummary(new SummaryItemDB { Name = "unsaved" }, "x"));

            Assert.Equal(1, SummaryRepository2.DeleteSummary(item.Id));
            // After the delete, GetSummary returns null for that Id instead of throwing.
            Assert.Null(SummaryRepository2.GetSummary(item.Id));
        }

        [Fact]
        public void LatestSummaryIsKeptAsOneRowPerName()
        {
            string name = "Latest Summary " + Guid.NewGuid();
            SummaryRepository2.SaveLatestSummary(new SummaryItemDB { Name = name, Content = "first", CreateDateTime = DateTime.Now });
            // The second save under the same name replaces the first one's content instead of
            // adding a row, and still reports 1.
            Assert.Equal(1, SummaryRepository2.SaveLatestSummary(new SummaryItemDB { Name = name, Content = "second", CreateDateTime = DateTime.Now }));

            var rows = SummaryRepository2.GetSummarys().Where(t => t.Name == name).ToList();
            Assert.Single(rows);
            Assert.Equal("second", rows[0].Content);
        }

        [Fact]
        public void SettingsRoundTripThroughTheFile()
        {
            string path = Path.Combine(TestHost.Root, "Setting-" + Guid.NewGuid() + ".json");
            // Reading a path that does not exist yet throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => new AppSettingReader(path).ReadSetting());

            var setting = new UserSettings { IsRenameEnable = false, CyclicThresholdRMS = 0.25f, language = "zh" };
            var writer = new AppSettingWritter(path);
            writer.SaveSetting(setting);
            // The writer is closed before reading, so the JSON is complete on disk.
            writer.Close();

            UserSettings read = new AppSettingReader(path).ReadSetting();
            Assert.False(read.IsRenameEnable);
            Assert.Equal(0.25f, read.CyclicThresholdRMS);
            Assert.Equal("zh", read.language);
            // The read object's _FileRecordDictionary holds three entries, although the test set
            // none.
            Assert.Equal(3, read._FileRecordDictionary.Count);
        }
    }
}
