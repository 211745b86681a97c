// Stand-in for the parts of a plot row in DelsysPlot.AndroidPlot.PlotView: BarPlotViewWrapper (a bar row),
// SensorInfoView (the model's name and state), XAxisView and YAxisView (the axes) and LineAreaView (the trace).
// They keep their model and window; nothing is drawn. A user's gesture on an axis or on the trace is
// PerformAxisGesture.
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
    public partial class BarPlotViewWrapper : ViewGroup, IPlotViewWrapper
    {
        private readonly Dictionary<Guid, PlotModel> mPlotModelDictionary;
        private readonly PlotterTheme mTheme;
        private PlotModel mPlotModel;
        private float mXMin;
        private float mXMax;
        private float mCurrentPivot;

        /// <summary>
        /// The key must be in the dictionary.
        /// </summary>
        public BarPlotViewWrapper(Context context, Dictionary<Guid, PlotModel> inputModelDictionary, Guid key, float xMin, float xMax, PlotterTheme theme) : base(context)
        {
            mPlotModelDictionary = inputModelDictionary;
            mPlotModel = inputModelDictionary[key];
            mTheme = theme;
            mXMin = xMin;
            mXMax = xMax;
            mCurrentPivot = xMin;
            mDownLinearLayout = new LinearLayout(context);
        }

        /// <summary>
        /// The lower part of the row, under the bars.
        /// </summary>
        public LinearLayout mDownLinearLayout;

        public void InvalidatePlotViewWrapperWholeView(float x_min, float x_max)
        {
            mXMin = x_min;
            mXMax = x_max;
        }

        public void InvalidatePlotViewWrapperOnlyData(float currentPivot)
        {
            mCurrentPivot = currentPivot;
        }

        public void Reset()
        {
            mCurrentPivot = mXMin;
        }
    }

    public partial class SensorInfoView : View
    {
        private PlotModel mPlotModel;

        public SensorInfoView(Context context, PlotModel model) : base(context)
        {
            mPlotModel = model;
        }

        /// <summary>
        /// Shows another model from now on.
        /// </summary>
        public void SwitchDataModel(PlotModel model)
        {
            mPlotModel = model;
        }
    }

    public partial class XAxisView : View
    {
        private readonly float mInitialMin;
        private readonly float mInitialMax;
        private float mMin;
        private float mMax;
        private float mCurrentPivot;

        public XAxisView(Context context, float min, float max) : base(context)
        {
            mInitialMin = min;
            mInitialMax = max;
            mMin = min;
            mMax = max;
            mCurrentPivot = min;
        }

        /// <summary>
        /// Raised when the user's gesture on the axis asks for a new window.
        /// </summary>
        public event EventHandler<OnAxisChangeEventArgs> AxisChangeEvent;

        public void InvalidateAxisArea(float min, float max)
        {
            mMin = min;
            mMax = max;
        }

        public void InvalidateCurrentPivot(float currentPivot)
        {
            mCurrentPivot = currentPivot;
        }

        /// <summary>
        /// Back to the window the axis was made with.
        /// </summary>
        public void Reset()
        {
            mMin = mInitialMin;
            mMax = mInitialMax;
            mCurrentPivot = mInitialMin;
        }

        /// <summary>
        /// What a user's pinch (GestureMode.Pitch) or drag (GestureMode.Translation) on the axis does:
        /// AxisChangeEvent is raised asking for the window xmin..xmax.
        /// </summary>
        public void PerformAxisGesture(GestureMode mode, float xmin, float xmax)
        {
            AxisChangeEvent?.Invoke(this, new OnAxisChangeEventArgs(mode, xmin, xmax));
        }
    }

    public partial class YAxisView : View
    {
        private readonly PlotModel mPlotModel;
        private float mMax;
        private float mMin;
        private OnAxisChangeEventArgs mLastChange;

        public YAxisView(Context context, float max, float min, PlotModel model) : base(context)
        {
            mMax = max;
            mMin = min;
            mPlotModel = model;
        }

        /// <summary>
        /// Follows a change of the trace's axes.
        /// </summary>
        public void UpdateYAxisView(OnAxisChangeEventArgs e)
        {
            mLastChange = e;
        }
    }

    public partial class LineAreaView : View
    {
        private readonly float mInitialXMin;
        private readonly float mInitialXMax;
        private float mXMin;
        private float mXMax;
        private float mCurrentPivot;
        private GestureMode mLastMode;

        public LineAreaView(Context context, PlotModel model, float xMin, float xMax) : base(context)
        {
            ActualModel = model;
            mInitialXMin = xMin;
            mInitialXMax = xMax;
            mXMin = xMin;
            mXMax = xMax;
            mCurrentPivot = xMin;
        }

        /// <summary>
        /// The model whose series the area shows.
        /// </summary>
        public PlotModel ActualModel { get; set; }

        /// <summary>
        /// Raised when the user's gesture on the trace changes its axes.
        /// </summary>
        public event EventHandler<OnAxisChangeEventArgs> OnAxisChangeEvent;

        /// <summary>
        /// Raised when the area gets a new size.
        /// </summary>
        public event EventHandler<OnAreaSizeChangeEventArgs> OnAreaSizeChangeEvent;

        public void InvalidateLineAreaWholeView(float xMin, float xMax, GestureMode mode)
        {
            mXMin = xMin;
            mXMax = xMax;
            mLastMode = mode;
        }

        public void InvalidateLineAreaOnlyData(float currentPivot)
        {
            mCurrentPivot = currentPivot;
        }

        /// <summary>
        /// Back to the window the area was made with.
        /// </summary>
        public void Reset()
        {
            mXMin = mInitialXMin;
            mXMax = mInitialXMax;
            mCurrentPivot = mInitialXMin;
        }

        /// <summary>
        /// What a user's pinch or drag on the trace does: OnAxisChangeEvent is raised with the new window.
        /// </summary>
        public void PerformAxisGesture(GestureMode mode, float xmin, float xmax)
        {
            OnAxisChangeEvent?.Invoke(this, new OnAxisChangeEventArgs(mode, xmin, xmax));
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            OnAreaSizeChangeEvent?.Invoke(this, new OnAreaSizeChangeEventArgs(w, h));
        }
    }
}
