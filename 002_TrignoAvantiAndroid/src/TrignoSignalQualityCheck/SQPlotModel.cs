/*
 * Holds a fixed default Y range of -6 to 6 and a set of series stored under integer keys.
 */
using System.Collections.Generic;

using TrignoAvantiAndroid.TrignoSignalQualityCheck;

namespace TrignoAvantiAndroid.TrignoSignalQualityCheck
{
	public class SQPlotModel
	{
        // this define the max and min value instead of automatic min/max detection
        private float m_Y_Max_Default = float.NaN;
        /// <summary>
        /// Both start as NaN and are replaced by InitModel in the constructor.
        /// </summary>
        private float m_Y_Min_Default = float.NaN;

        private Dictionary<int, SQdummyLineSeries> mSeriesDictionary = new Dictionary<int, SQdummyLineSeries>();
        public SQPlotModel()
        {
            InitModel();
        }

        private void InitModel()
        {
            this.m_Y_Max_Default = 6;
            this.m_Y_Min_Default = -6;
        }

        public Dictionary<int, SQdummyLineSeries> SeriesDictionary
        {
            get
            {
                return mSeriesDictionary;
            }
            set
            {
                mSeriesDictionary = value;
            }
        }


        /// <summary>
        /// Uses Dictionary.Add, so adding a key that is already present throws ArgumentException.
        /// </summary>
        public void AddSeries(int tmpSeriesKey, SQdummyLineSeries tmpDataSeries)
        {
            this.mSeriesDictionary.Add(tmpSeriesKey, tmpDataSeries);
        }

    }

}
