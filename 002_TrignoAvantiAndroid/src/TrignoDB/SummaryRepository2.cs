/*
 * Gives static access to one SummaryDatabase2 instance, which the static constructor opens on
 * first use of the class. Each static method forwards to the matching database call. If opening
 * the database throws, the type initializer fails and every later call on this class throws too.
 */
using System.Collections.Generic;
using SQLite;

namespace TrignoAvantiAndroid.TrignoDB
{
    public class SummaryRepository2
    {
        SummaryDatabase2 db;

        protected static SummaryRepository2 me;
        static SummaryRepository2()
        {
            me = new SummaryRepository2(); //创建一个SummaryRepository2自身实例
        }

        /// <summary>
        /// Protected, so only this class and its subclasses can create instances; the static field
        /// holds the one that is used.
        /// </summary>
        protected SummaryRepository2()
        {
            db = new SummaryDatabase2(SummaryDatabase2.DatabaseFilePath);
        }

        public static SummaryItemDB GetSummary(int id)
        {
            return me.db.GetSummary(id);
        }

        public static IEnumerable<SummaryItemDB> GetSummarys()
        {
            return me.db.GetSummarys();
        }

        public static int SaveSummary(SummaryItemDB item)
        {
            return me.db.SaveSummary(item);
        }

        // 最新預覽功能專用
        public static int SaveLatestSummary(SummaryItemDB item)
        {
            return me.db.SaveLatestSummary(item);
        }

        public static int DeleteSummary(SummaryItemDB item)
        {           
            return me.db.DeleteSummary(item);
        }

        public static int DeleteSummary(int id)
        {
            return me.db.DeleteSummary(id);
        }

        public static int RenameSummary(SummaryItemDB item, string NewFileName)
        {
            return me.db.RenameSummary(item, NewFileName);
        }
    }
}
