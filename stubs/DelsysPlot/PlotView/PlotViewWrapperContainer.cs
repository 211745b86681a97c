// Stand-in for DelsysPlot.AndroidPlot.PlotView.PlotViewWrapperContainer: the plot area for a set of plot models
// (a title, a shared time axis and one row per model, up to MAX_PlotView_Num). It keeps the models, the time
// window and the title; nothing is drawn. A user's pinch or drag on the time axis is PerformAxisGesture.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;

namespace DelsysPlot.AndroidPlot.PlotView
{
    public partial class PlotViewWrapperContainer : ViewGroup
    {
        private readonly Dictionary<Guid, PlotModel> mPlotModelDictionary;
        private readonly ChartType mChartType;
        private readonly PlotterTheme mTheme;
        private readonly List<IPlotViewWrapper> mPlotViewWrappers = new List<IPlotViewWrapper>();
        private readonly float mInitialXMin;
        private readonly float mInitialXMax;
        private string mTitle;
        private float mXMin;
        private float mXMax;
        private float mCurrentPivot;

        public PlotViewWrapperContainer(Context context, Dictionary<Guid, PlotModel> inputModelDictionary, float xMin, float xMax, ChartType chartType, PlotterTheme theme) : base(context)
        {
            mPlotModelDictionary = inputModelDictionary;
            mChartType = chartType;
            mTheme = theme;
            mInitialXMin = xMin;
            mInitialXMax = xMax;
            mXMin = xMin;
            mXMax = xMax;
            mCurrentPivot = xMin;
            SensorInfoViewList = new List<SensorInfoView>();
            SourceButtonList = new List<RelativeLayout>();

            int count = 0;
            foreach (Guid key in mPlotModelDictionary.Keys)
            {
                if (count >= PlotViewWrapperContainerConstraints.MAX_PlotView_Num)
                {
                    break;
                }
                SensorInfoViewList.Add(new SensorInfoView(context, mPlotModelDictionary[key]));
                SourceButtonList.Add(new RelativeLayout(context));
                if (chartType == ChartType.Bar || chartType == ChartType.PlotAlone)
                {
                    tempPlotViewWrapper = new BarPlotViewWrapper(context, mPlotModelDictionary, key, xMin, xMax, theme);
                    mPlotViewWrappers.Add(tempPlotViewWrapper);
                }
                count++;
            }
        }

        /// <summary>
        /// Raised when the user's gesture on the time axis asks for a new window.
        /// </summary>
        public event EventHandler<OnAxisChangeEventArgs> AxisChangeEvent;

        /// <summary>
        /// One info view per shown model, in model order.
        /// </summary>
        public List<SensorInfoView> SensorInfoViewList { get; }

        /// <summary>
        /// One source button per shown model, in model order.
        /// </summary>
        public List<RelativeLayout> SourceButtonList { get; }

        /// <summary>
        /// The last bar row made (bar charts only).
        /// </summary>
        public BarPlotViewWrapper tempPlotViewWrapper;

        public void SetTitle(string title)
        {
            mTitle = title;
        }

        /// <summary>
        /// Redraws every row over the window x_min..x_max.
        /// </summary>
        public void InvalidatePlotViewWrapperWholeView(float x_min, float x_max)
        {
            mXMin = x_min;
            mXMax = x_max;
            foreach (IPlotViewWrapper wrapper in mPlotViewWrappers)
            {
                wrapper.InvalidatePlotViewWrapperWholeView(x_min, x_max);
            }
        }

        /// <summary>
        /// Redraws only the data of every row, up to currentPivot.
        /// </summary>
        public void InvalidatePlotViewWrapperOnlyData(float currentPivot)
        {
            mCurrentPivot = currentPivot;
            foreach (IPlotViewWrapper wrapper in mPlotViewWrappers)
            {
                wrapper.InvalidatePlotViewWrapperOnlyData(currentPivot);
            }
        }

        /// <summary>
        /// What a user's pinch (GestureMode.Pitch) or drag (GestureMode.Translation) on the time axis does:
        /// AxisChangeEvent is raised asking for the window xmin..xmax.
        /// </summary>
        public void PerformAxisGesture(GestureMode mode, float xmin, float xmax)
        {
            AxisChangeEvent?.Invoke(this, new OnAxisChangeEventArgs(mode, xmin, xmax));
        }
    }
}
