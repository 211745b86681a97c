// Stand-in for DelsysPlot.AndroidPlot.Model.PlotModel: one plot (usually one sensor) keeping its series, its
// value range and display state. A user's change of the target ratio on the plot is ChangeTargetRatio.
using System;
using System.Collections.Generic;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;

namespace DelsysPlot.AndroidPlot.Model
{
    public partial class PlotModel
    {
        private readonly DataFormat mFormat;
        private readonly bool mTargetRatioEnabled;
        private float mStrengthMin;
        private float mStrengthMax;
        private int mStrengthSteps;

        public PlotModel(Guid id, Guid sensorID, DataFormat format, string modelName, ChartType chartMode)
        {
            ID = id;
            SensorID = sensorID;
            mFormat = format;
            ModelName = modelName;
            ChartMode = chartMode;
            SeriesDictionary = new Dictionary<Guid, IPlotDataSeries>();
            Y_Min_Default = float.NaN;
            Y_Max_Default = float.NaN;
            Y_Min_Reserved = float.NaN;
            Y_Max_Reserved = float.NaN;
        }

        /// <param name="targetRatioEnabled">whether the plot offers the target ratio to the user</param>
        public PlotModel(Guid id, Guid sensorID, DataFormat format, string modelName, ChartType chartMode, bool targetRatioEnabled)
            : this(id, sensorID, format, modelName, chartMode)
        {
            mTargetRatioEnabled = targetRatioEnabled;
        }

        /// <param name="yMin">lower end of the value axis</param>
        /// <param name="yMax">upper end of the value axis</param>
        public PlotModel(Guid id, Guid sensorID, DataFormat format, string modelName, float yMin, float yMax, ChartType chartMode, bool targetRatioEnabled)
            : this(id, sensorID, format, modelName, chartMode, targetRatioEnabled)
        {
            Y_Min_Default = yMin;
            Y_Max_Default = yMax;
        }

        public Guid ID { get; }

        public Guid SensorID { get; }

        public string ModelName { get; set; }

        public ChartType ChartMode { get; set; }

        /// <summary>
        /// The model's series by channel id.
        /// </summary>
        public Dictionary<Guid, IPlotDataSeries> SeriesDictionary { get; }

        /// <summary>
        /// True while a plot row shows this model.
        /// </summary>
        public bool IsVisible { get; set; }

        public float Y_Min_Default { get; set; }

        public float Y_Max_Default { get; set; }

        /// <summary>
        /// True when the value axis keeps the reserved range instead of the default one.
        /// </summary>
        public bool IsYReserved { get; set; }

        public float Y_Min_Reserved { get; set; }

        public float Y_Max_Reserved { get; set; }

        public event EventHandler<TargetRatioEventArgs> OnTargetRatioChange;

        public void AddSeries(Guid key, IPlotDataSeries series)
        {
            SeriesDictionary[key] = series;
        }

        public void ClearSeries()
        {
            SeriesDictionary.Clear();
        }

        /// <summary>
        /// Sets the strength scale: min to max in the given number of steps.
        /// </summary>
        public void SetStrengthStep(float min, float max, int steps)
        {
            mStrengthMin = min;
            mStrengthMax = max;
            mStrengthSteps = steps;
        }

        /// <summary>
        /// Empties every series of the model (their points and sample counts).
        /// </summary>
        public void Reset()
        {
            foreach (IPlotDataSeries series in SeriesDictionary.Values)
            {
                series.Reset();
            }
        }

        /// <summary>
        /// What a user's change of the target ratio on this plot does: OnTargetRatioChange is raised with the
        /// model's sensor id and the new ratio.
        /// </summary>
        public void ChangeTargetRatio(float ratio)
        {
            OnTargetRatioChange?.Invoke(this, new TargetRatioEventArgs(SensorID, ratio));
        }
    }
}
