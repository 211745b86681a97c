/*
 * Opens the SQLite file as a sqlite-net connection, creates the SummaryItemDB table, and exposes
 * read, save, delete and rename calls for it. Every call takes one static lock that all instances
 * share, so calls from different threads run one at a time. An Id of 0 marks an item that has not
 * been inserted yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace TrignoAvantiAndroid.TrignoDB
{
    public class SummaryDatabase2 : SQLiteConnection
    {
        static object locker = new object();

        public static string DatabaseFilePath
        {
            // Joins the SummaryDB.db3 file name to the folder returned for SpecialFolder.Personal;
            // the path is rebuilt on each read.
            get
            {
                var sqliteFilename = "SummaryDB.db3";
                var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var path = System.IO.Path.Combine(documentsPath, sqliteFilename);
                return path;
            }
        }

        /// <summary>
        /// storeDateTimeAsTicks stores CreateDateTime as tick counts; CreateTable adds the table,
        /// or any missing columns, and leaves existing rows in place.
        /// </summary>
        public SummaryDatabase2(string path)
            : base(path, storeDateTimeAsTicks: true)
        {
            CreateTable<SummaryItemDB>();
        }

        public IEnumerable<SummaryItemDB> GetSummarys()
        {
            lock (locker)
            {
                return Table<SummaryItemDB>().Select(i => i).ToList();
            }
        }

        public SummaryItemDB GetSummary(int id)
        {
            lock (locker)
            {
                return Table<SummaryItemDB>().FirstOrDefault(x => x.Id == id);
            }
        }

        /// <summary>
        /// After an update this returns the Id. After an insert it returns sqlite-net's count of
        /// inserted rows, while the new key is written into item.Id.
        /// </summary>
        public int SaveSummary(SummaryItemDB item)
        {
            lock (locker)
            {
                if (item.Id != 0)
                {
                    Update(item);
                    return item.Id;
                }
                else
                {
                    return Insert(item);
                }
            }
        }

        /* 
         * 最新預覽概念
         * 目前裡面只要有同名的(不同日期)，那最新預覽始終只有一個
         */
        public int SaveLatestSummary(SummaryItemDB item)
        {
            lock (locker)
            {
                if (item.Id != 0)
                {
                    Update(item);
                    return item.Id;
                }
                else
                {
                    // 是否目前裡面有相同名稱(不同日期)的檔案
                    var nameExist = Table<SummaryItemDB>().Any(x => x.Name == item.Name);
                    // Example: a new item named "A" when row 3 is already "A". Row 3 gets the new
                    // content and date, the method returns the update's row count of 1, and the
                    // item's own Id stays 0.
                    if (nameExist == true)
                    {
                        // 取第一個相同名稱的 rowid 
                        var realdata = Table<SummaryItemDB>().Where(x => x.Name == item.Name).FirstOrDefault();
                        // 把資料做更改
                        realdata.Name = string.Copy(item.Name);
                        realdata.Content = string.Copy(item.Content);
                        realdata.CreateDateTime = item.CreateDateTime;
                        return Update(realdata);
                    }
                    else
                    {
                        return Insert(item);
                    }
                }
            }
        }

        public int DeleteSummary(SummaryItemDB item)
        {
            lock (locker)
            {
                return (Delete<SummaryItemDB>(item.Id));
            }
        }

        public int DeleteSummary(int id)
        {
            lock (locker)
            {
                return (Delete<SummaryItemDB>(id));
            }
        }

        /// <summary>
        /// An item with Id 0 is not in the table, so nothing changes and 0 is returned; otherwise
        /// the item object itself is renamed before the update.
        /// </summary>
        public int RenameSummary(SummaryItemDB item, string newName)
        {
            lock (locker)
            {
                if (item.Id != 0)
                {
                    item.Name = newName;
                    return (Update(item));
                }
                return 0;
            }
        }
    }
}
