/*
 * Builds a vertical chart panel: a top row with a title and an X axis, then a middle area holding
 * one plot row for each model, up to four. Each row is a line or bar wrapper depending on the
 * model's ChartMode. The wrappers are stored by model key, and the public redraw and reset methods
 * pass each call to every wrapper and then to the X axis. Pitch and translation gestures on the X
 * axis are raised again as AxisChangeEvent. Setting IsTouchEnable to false makes the panel swallow
 * every touch.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.Content;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.PlotView;
using static Android.Widget.SeekBar;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Abstraction;

namespace TrignoAvantiAndroid.TrignoSignalQualityCheck
{
	public class SQPlotViewWrapperContainer : LinearLayout
	{
		private Context mContext;
		/// <summary>
		/// The same dictionary instance is handed to every row, so the IsVisible flags the rows set
		/// on its models are shared between them.
		/// </summary>
		private Dictionary<Guid, PlotModel> mPlotModelDictionary;

		/// <summary>
		/// Holds the wrappers under the same Guid as their model; every fan-out method walks its
		/// values.
		/// </summary>
		private Dictionary<Guid, IPlotViewWrapper> mPlotViewWrapperDictionary;

		private TextView mTitleTextView;

		private float X_Min = float.NaN;
	    private float X_Max = float.NaN;
        private float X_Range = float.NaN;

		private float X_Current = float.NaN;

        private ChartType mChartType;

		private XAxisView mXAxisView;

        private SeekBar mSeekBar;
        /// <summary>
        /// The snap size for MSeekBar_ProgressChanged: seek bar progress is forced to a multiple of
        /// 200.
        /// </summary>
        private int mSeekBarStep = 200;

        /// <summary>
        /// Raised for X axis pitch and translation gestures, with the original event args passed
        /// on.
        /// </summary>
        public event EventHandler<OnAxisChangeEventArgs> AxisChangeEvent;

        // to disable / eanble the gesture.
        private bool mIsTouchEnable = true;

        public bool IsTouchEnable 
        { 
            get { return mIsTouchEnable; }
            set { mIsTouchEnable = value; }
        }

		/// <summary>
		/// The context, dictionary and chart type are stored before InitView because InitView reads
		/// all three.
		/// </summary>
		public SQPlotViewWrapperContainer(Context context, Dictionary<Guid, PlotModel> inputModelDictionary, float min, float max, ChartType type) : base(context)
		{
            mContext = context;
			mPlotModelDictionary = inputModelDictionary;

            mChartType = type;

            InitView(min, max);
		}

        public void SetTitle(string title)
        {
            mTitleTextView.Text = title;
        }

		/// <summary>
		/// Builds the two stacked parts: the top row (title, divider, X axis) and the middle area
		/// (plot rows plus a bottom divider).
		/// </summary>
		private void InitView(float min, float max)
		{
            Console.WriteLine("Init PlotViewWrapperContainer");

            X_Min = min;
            X_Max = max;
            // For example, min 0 and max 5 give X_Range 5; X_Current starts at min.
            X_Range = max - min;
            X_Current = min;
            
			this.Orientation = Android.Widget.Orientation.Vertical;
			this.SetBackgroundColor(Android.Graphics.Color.White);
			this.WeightSum = PlotViewWrapperContainerConstraints.Vertical_WeightSum;

			mPlotViewWrapperDictionary = new Dictionary<Guid, IPlotViewWrapper>();

			// this bigger container contains 2 parts
            // up part  : (top part)line plot info ; 
            // mid part : this is created to equip mPlotViewWrapperDictionary

            // up part  
            LinearLayout upLinearLayout = new LinearLayout(mContext);
			// -1 is MatchParent for the width; a height of 0 with UP_Vertical_Weight lets the
			// weight set the row's height.
			upLinearLayout.LayoutParameters = new LinearLayout.LayoutParams(-1, 0, PlotViewWrapperContainerConstraints.UP_Vertical_Weight); // vertical weight focus
            upLinearLayout.Orientation = Orientation.Horizontal;
            upLinearLayout.WeightSum = PlotViewWrapperContainerConstraints.Horizontal_WeightSum;
            upLinearLayout.SetBackgroundColor(this.Resources.GetColor(Resource.Color.TrignoAvantiLight));

            // # because if import to visualstudio , the 'UI' cannot be found and calling ' Resource.Layout.#' will be buugy
            // so I have to draw all of the UI programmatically.

            LinearLayout upLeftLinearLayout = new LinearLayout(mContext);
            // For line panels the left and right columns use the same Line weights as
            // SQLinePlotViewWrapper, so the title and X axis line up with the info and plot
            // columns below.
            LinearLayout.LayoutParams upLeftLinearLayoutParams = new LinearLayout.LayoutParams
                                                                         (0
                                                                         , LinearLayout.LayoutParams.MatchParent
                                                                         , (float)(mChartType == ChartType.Line ? PlotViewWrapperContainerConstraints.Line_Container_Horizontal_Left_Weight : PlotViewWrapperContainerConstraints.Bar_Container_Horizontal_Left_Weight));
            upLeftLinearLayout.LayoutParameters = upLeftLinearLayoutParams;
            upLeftLinearLayout.Orientation = Android.Widget.Orientation.Horizontal;

            LinearLayout upRightLinearLayout = new LinearLayout(mContext);
            LinearLayout.LayoutParams upRightLinearLayoutParams = new LinearLayout.LayoutParams
                                                                         (0
                                                                         , LinearLayout.LayoutParams.MatchParent
                                                                         , (float)(mChartType == ChartType.Line ? PlotViewWrapperContainerConstraints.Line_Container_Horizontal_Right_Weight : PlotViewWrapperContainerConstraints.Bar_Container_Horizontal_Right_Weight));// horizontal weight focus
            upRightLinearLayout.LayoutParameters = upRightLinearLayoutParams;
            upRightLinearLayout.Orientation = Android.Widget.Orientation.Horizontal;

            // mid part
            LinearLayout midLinearLayout = new LinearLayout(mContext);
            LinearLayout.LayoutParams midLinearLayoutParams = new LinearLayout.LayoutParams
                                                        (LinearLayout.LayoutParams.MatchParent
                                                        , 0
                                                        , PlotViewWrapperContainerConstraints.Mid_PlotView_Vertical_Weight);
            midLinearLayout.LayoutParameters = midLinearLayoutParams;
            midLinearLayout.WeightSum = PlotViewWrapperContainerConstraints.Vertical_WeightSum;
            midLinearLayout.Orientation = Android.Widget.Orientation.Vertical;

            // build the Title
            mTitleTextView = new TextView(mContext);
            mTitleTextView.Text = "this is title";
            mTitleTextView.SetBackgroundColor(this.Resources.GetColor(Resource.Color.TrignoAvantiGray));
            mTitleTextView.SetTextColor(Android.Graphics.Color.Black);
            LinearLayout.LayoutParams TitleParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent
                                                                                  , LinearLayout.LayoutParams.MatchParent
                                                                                  );
            TitleParams.SetMargins(
                PlotViewWrapperContainerConstraints.PlotViewWrapper_Margin_Left
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_Margin_Top
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_Margin_Right
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_Margin_Bot);
            mTitleTextView.LayoutParameters = TitleParams; 

            // build the XAxis
            mXAxisView = new XAxisView(mContext, X_Min, X_Max);

            LinearLayout.LayoutParams mXAxisViewParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent
                                                                                  , LinearLayout.LayoutParams.MatchParent
                                                                                  );
            mXAxisViewParams.SetMargins(
                 PlotViewWrapperContainerConstraints.PlotViewWrapper_Margin_Left
               , PlotViewWrapperContainerConstraints.PlotViewWrapper_Margin_Top
               , PlotViewWrapperContainerConstraints.PlotViewWrapper_Margin_Right
               , PlotViewWrapperContainerConstraints.PlotViewWrapper_Margin_Bot);
            mXAxisView.LayoutParameters = mXAxisViewParams;
            // set XAxis event 
            mXAxisView.AxisChangeEvent += MXAxisView_AxisChangeEvent;

            View upLeftRightDivider;
            upLeftRightDivider = new View(mContext);
            upLeftRightDivider.LayoutParameters = new LinearLayout.LayoutParams(2, LinearLayout.LayoutParams.MatchParent);
            upLeftRightDivider.SetBackgroundColor(Android.Graphics.Color.Black);

            // set linearly layout
            // up part is going to contain 2 column
            upLeftLinearLayout.AddView(mTitleTextView);
            upRightLinearLayout.AddView(mXAxisView);
            upLinearLayout.AddView(upLeftLinearLayout);
            upLinearLayout.AddView(upLeftRightDivider);
            upLinearLayout.AddView(upRightLinearLayout);

            // Caps the number of rows used for sizing at MAX_PlotView_Num. For example, 6 models
            // with a cap of 4 give 4.
            int dataModelCounter = mPlotModelDictionary.Count > PlotViewWrapperContainerConstraints.MAX_PlotView_Num ? PlotViewWrapperContainerConstraints.MAX_PlotView_Num : mPlotModelDictionary.Count;


            // Each row gets an equal share of Vertical_WeightSum, which is also the middle area's
            // WeightSum, so the shares fill the middle area.
            float channelWeight = PlotViewWrapperContainerConstraints.Vertical_WeightSum / dataModelCounter ;

            int counter = 0;

            // mid part is going to contain up to 4 data views
            foreach (Guid key in mPlotModelDictionary.Keys)
            {
                // As with the other children, a height of 0 lets channelWeight alone set each
                // row's height.
                LinearLayout.LayoutParams tmpChannelParams = new LinearLayout.LayoutParams(
                          LinearLayout.LayoutParams.MatchParent
                         , 0
                         , channelWeight
                         );

                // Line models get an SQLinePlotViewWrapper and Bar models get a BarPlotViewWrapper
                // with the WideGreen theme. A model of any other type gets no view but still
                // counts toward the limit of 4.
                if (mPlotModelDictionary[key].ChartMode == ChartType.Line)
                {
                    var plotViewWrapper = new SQLinePlotViewWrapper(mContext, mPlotModelDictionary, key, X_Min, X_Max);

                    plotViewWrapper.LayoutParameters = tmpChannelParams;
                    // Keys come from a dictionary, so each Add here gets a distinct key.
                    mPlotViewWrapperDictionary.Add(key, plotViewWrapper);

                    midLinearLayout.AddView(plotViewWrapper);
                }
                else if (mPlotModelDictionary[key].ChartMode == ChartType.Bar)
                {// avoid crash because of bugs
                    var plotViewWrapper = new BarPlotViewWrapper(mContext, mPlotModelDictionary, key, X_Min, X_Max, PlotterTheme.WideGreen);

                    plotViewWrapper.LayoutParameters = tmpChannelParams;

                    mPlotViewWrapperDictionary.Add(key, plotViewWrapper);

                    midLinearLayout.AddView(plotViewWrapper);
                }

                counter++;
                // The loop stops after the fourth model, whatever its type.
                if (counter >= 4) break;
            }

            // set a buttom horizen
            View divider = new View(mContext);
            divider.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            divider.SetBackgroundColor(Android.Graphics.Color.Black);
            midLinearLayout.AddView(divider);

            // to the bigger container
            this.AddView(upLinearLayout);
            this.AddView(midLinearLayout);
		}

        /// <summary>
        /// Pitch and Translation are re-raised unchanged, and the null check makes it harmless to
        /// have no subscriber. Any other gesture mode throws an exception.
        /// </summary>
        private void MXAxisView_AxisChangeEvent(object sender, OnAxisChangeEventArgs e)
        {
            if (e.Mode == GestureMode.Pitch)
            {
                AxisChangeEvent?.Invoke(this, e);
            }
            else if (e.Mode == GestureMode.Translation)
            {
                AxisChangeEvent?.Invoke(this, e);
            }
            else
            {
                throw new Exception("Unhandled Gesture in X-Axis");
            }

        }

        /// <summary>
        /// Rounds progress to the nearest multiple of mSeekBarStep. For example, 350 gives 350/200
        /// = 1.75, which rounds to 2, giving 400. Math.Round sends midpoints to the even number, so
        /// 100 gives 0 and 300 gives 400.
        /// </summary>
        private void MSeekBar_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            float progress = e.Progress;
            var tmpProgress_ = (int)Math.Round((double)(progress / mSeekBarStep)) * mSeekBarStep;
            e.SeekBar.Progress = tmpProgress_;
        }

		/// <summary>
		/// Redraws every row for the new X range first, then the X axis, so the data and the axis
		/// labels show the same range.
		/// </summary>
		public void InvalidatePlotViewWrapperWholeView(float x_min, float x_max)
		{
            foreach (IPlotViewWrapper plotViewWrapper in this.mPlotViewWrapperDictionary.Values){
                plotViewWrapper.InvalidatePlotViewWrapperWholeView(x_min, x_max);
			}
            mXAxisView.InvalidateAxisArea(x_min, x_max);
		}

		/// <summary>
		/// Advances every row to the new pivot, then moves the X axis marker to match.
		/// </summary>
		public void InvalidatePlotViewWrapperOnlyData(float currentPivot)
		{
            foreach (IPlotViewWrapper plotViewWrapper in this.mPlotViewWrapperDictionary.Values)
            {
				plotViewWrapper.InvalidatePlotViewWrapperOnlyData(currentPivot);
			}

            mXAxisView.InvalidateCurrentPivot(currentPivot);
		}

        /// <summary>
        /// Resets every row and then the X axis.
        /// </summary>
        public void Reset()
        {
            foreach (IPlotViewWrapper plotViewWrapper in this.mPlotViewWrapperDictionary.Values)
            {
                plotViewWrapper.Reset();
            }

            mXAxisView.Reset();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // not useful yet
        }

        /// <summary>
        /// Returning true claims the whole gesture for this panel, so its plot rows stop getting
        /// touches while IsTouchEnable is false.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (mIsTouchEnable == false)
            {
                return true;
            }
            else
            {
                return base.OnInterceptTouchEvent(ev);
            }
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);
        }
	}
}
