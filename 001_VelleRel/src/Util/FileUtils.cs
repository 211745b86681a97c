/*
 * Thins point lists by keeping items at even spacing. When a list already has n items or fewer,
 * both methods return that same list rather than a copy.
 */
using System;
using System.Collections.Generic;

namespace VelleRel.Util
{
    /// <summary>
    /// Down-sampling of point lists for charts and cycle normalisation.
    /// </summary>
    public static class FileUtils
    {
        public static List<T> DownSampleList<T>(this List<T> list, int n)
        {
            List<T> downSampleData = new List<T>();
            if (list.Count <= n)
            {
                return list;
            }

            // The step is whole-number division, so the count kept can exceed n: 10 items with n=4
            // give a step of 2, and indexes 0, 2, 4, 6 and 8 are kept, five items.
            int data_per_times = list.Count / n;
            for (int i = 0; i < list.Count; i++)
            {
                if (downSampleData.Count == i / data_per_times)
                {
                    downSampleData.Add(list[i]);
                }

            }



            return downSampleData;
        }


        public static List<T> DownSampleListFixedSize<T>(this List<T> list, int n)
        {

            List<T> downSampleData = new List<T>();
            if (list.Count <= n)
            {
                return list;
            }

            // Gives exactly n items. For 10 items with n=4 the step is 2.5, and the indexes are 0,
            // 2, 5 and 8, since Math.Round rounds halves to even.
            float per_times = (float)list.Count / (float)n;

            for (int i = 0; i < n; i++)
            {
                downSampleData.Add(list[(int)Math.Round(per_times * i)]);
            }

            return downSampleData;
        }
    }
}
