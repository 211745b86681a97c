/*
 * Builds one horizontal plot row for a single PlotModel, taken from a dictionary that is shared
 * with other rows. The left side holds the sensor info and a Y axis, and the right side holds the
 * LineAreaView; a 2-pixel black divider separates them. Axis changes raised by the line area are
 * passed on to the Y axis. The container's redraw and reset calls are forwarded to the line area.
 * SwitchModel swaps the shown model, and the IsVisible flag on each model keeps two rows from
 * showing the same one. Detaching from the window clears that flag again.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;

using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.PlotView;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Abstraction;
using Android.Content;

namespace TrignoAvantiAndroid.TrignoSignalQualityCheck
{
    public class SQLinePlotViewWrapper : LinearLayout, IPlotViewWrapper
    {
        private TextView mTextView;
        private Spinner mSpinner;
        private YAxisView mYAxisView;
        private Button mFakeOpetionButton;

        /// <summary>
        /// The dictionary key of the model currently shown; SwitchModel keeps it in step with
        /// mPlotModel.
        /// </summary>
        private Guid mKey;
        private PlotModel mPlotModel;
        private Dictionary<Guid, PlotModel> mPlotModelDictionary;

        private LineAreaView mLineAreaView;

        private LinearLayout mInfoLinearLayout;
        private LinearLayout mOptionButtonLayout;
        private LinearLayout mSubInfoLinearLayout;
        private LinearLayout mLineAreaLinearLayout;

        private Context mContext;

        /// <summary>
        /// The X range passed in most recently; SwitchModel redraws with it so a swapped model
        /// appears at the same range.
        /// </summary>
        private float X_Max;
        private float X_Min;

        private float mLastTouchX;
        private float mLastTouchY;

        private SensorInfoView mSensorInfoView;

        private Android.Graphics.Rect mLineAreaViewRect;

        public Dictionary<Guid, PlotModel> ActualModelDictionary
        {
            get
            {
                return mPlotModelDictionary;
            }
            set
            {
                this.mPlotModelDictionary = value;
            }
        }

        /// <summary>
        /// The constructor throws KeyNotFoundException before any view is built if the key is not
        /// in the dictionary. The dictionary is assigned before the lookup, and InitView runs only
        /// after mPlotModel is set, because InitView reads the model.
        /// </summary>
        public SQLinePlotViewWrapper(Context context, Dictionary<Guid, PlotModel> inputModelDictionary, Guid key, float x_min, float x_max) : base(context)
        {
            ActualModelDictionary = inputModelDictionary;

            if (ActualModelDictionary.ContainsKey(key))
            {
                mPlotModel = (PlotModel)ActualModelDictionary[key];
                mKey = key;
            }
            else
            {
                throw new KeyNotFoundException("DataModel not Found in dictionary");
            }
            InitView(context, x_min, x_max);
        }

        /// <summary>
        /// Builds the full view tree. The info side is split 3:2 between the sensor info and the Y
        /// axis (WeightSum 5). The line side holds the LineAreaView alone.
        /// </summary>
        private void InitView(Context context, float x_min, float x_max)
        {
            mContext = context;

            X_Max = x_max;
            X_Min = x_min;

            this.Orientation = Android.Widget.Orientation.Horizontal;
            this.SetBackgroundColor(this.Resources.GetColor(Resource.Color.TrignoAvantiLight));
            this.WeightSum = PlotViewWrapperContainerConstraints.Horizontal_WeightSum;

            // set basic layout
            mInfoLinearLayout = new LinearLayout(mContext);
            // A width of 0 together with a weight tells Android to size this column purely by its
            // weight within this row's WeightSum.
            LinearLayout.LayoutParams mInfoLinearLayout_Params = new LinearLayout.LayoutParams
                                                                         (0
                                                                         , LinearLayout.LayoutParams.MatchParent
                                                                         , (float)PlotViewWrapperContainerConstraints.Line_Container_Horizontal_Left_Weight
                                                                         );
            mInfoLinearLayout.LayoutParameters = mInfoLinearLayout_Params;
            // 5 equals the sub-info weight 3 plus the Y axis weight 2, so together the two
            // children fill the info column.
            mInfoLinearLayout.WeightSum = 5;
            mInfoLinearLayout.Orientation = Android.Widget.Orientation.Horizontal;

            mSubInfoLinearLayout = new LinearLayout(mContext);
            LinearLayout.LayoutParams mSubInfoLinearLayout_Params = new LinearLayout.LayoutParams
                                                                         (0
                                                                         , LinearLayout.LayoutParams.MatchParent
                                                                         , 3
                                                                         );
            mSubInfoLinearLayout_Params.SetMargins
            (
                  PlotViewWrapperContainerConstraints.PlotViewWrapper_InfoArea_Margin_Left
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_InfoArea_Margin_Top
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_LineArea_Margin_Right
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_LineArea_Margin_Bot
            );
            mSubInfoLinearLayout.LayoutParameters = mSubInfoLinearLayout_Params;
            mSubInfoLinearLayout.Orientation = Android.Widget.Orientation.Vertical;

            mLineAreaLinearLayout = new LinearLayout(mContext);
            LinearLayout.LayoutParams mLineAreaLinearLayout_Params = new LinearLayout.LayoutParams
                                                                         (0
                                                                         , LinearLayout.LayoutParams.MatchParent
                                                                         , (float)PlotViewWrapperContainerConstraints.Line_Container_Horizontal_Right_Weight
                                                                         );
            mLineAreaLinearLayout.LayoutParameters = mLineAreaLinearLayout_Params;
            mLineAreaLinearLayout.Orientation = Android.Widget.Orientation.Horizontal;

            // build the infoView
            LinearLayout.LayoutParams SensorInfoViewParams = new LinearLayout.LayoutParams
                                                                         (LinearLayout.LayoutParams.MatchParent
                                                                         , 0
                                                                         , 1
                                                                         );

            mSensorInfoView = new SensorInfoView(context, mPlotModel);
            mSensorInfoView.LayoutParameters = SensorInfoViewParams;

            // build the y_axis_view
            float Max = mPlotModel.IsYReserved ? mPlotModel.Y_Max_Reserved : mPlotModel.Y_Max_Default;
            float Min = mPlotModel.IsYReserved ? mPlotModel.Y_Min_Reserved : mPlotModel.Y_Min_Default;

            mYAxisView = new YAxisView(mContext, Max, Min, mPlotModel);

            LinearLayout.LayoutParams mYAxisViewParams = new LinearLayout.LayoutParams
                                                                         (0
                                                                         , LinearLayout.LayoutParams.MatchParent
                                                                         , 2
                                                                         );
            mYAxisViewParams.SetMargins
            (
                  PlotViewWrapperContainerConstraints.PlotViewWrapper_YAxis_Margin_Left
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_YAxis_Margin_Top
                , 0
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_YAxis_Margin_Bot
            );
            mYAxisView.SetBackgroundColor(this.Resources.GetColor(Resource.Color.TrignoAvantiGray));
            mYAxisView.LayoutParameters = mYAxisViewParams;

            View mLineDivider = new View(mContext);
            // The divider is 2 pixels wide and takes its full height from the row.
            mLineDivider.LayoutParameters = new LinearLayout.LayoutParams(2, LinearLayout.LayoutParams.MatchParent);
            mLineDivider.SetBackgroundColor(Android.Graphics.Color.Black);
            // build the LineAreaView
            LinearLayout.LayoutParams mLineAreaViewParams = new LinearLayout.LayoutParams
                                                                     (0
                                                                     , LinearLayout.LayoutParams.MatchParent
                                                                     , 4
                                                                     );
            mLineAreaViewParams.SetMargins
            (
                  PlotViewWrapperContainerConstraints.PlotViewWrapper_LineArea_Margin_Left
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_LineArea_Margin_Top
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_LineArea_Margin_Right
                , PlotViewWrapperContainerConstraints.PlotViewWrapper_LineArea_Margin_Bot

            );
            mLineAreaView = new LineAreaView(context, mPlotModel, X_Min, X_Max);
            mLineAreaView.SetBackgroundColor(this.Resources.GetColor(Resource.Color.TrignoAvantiCharcoal));
            mLineAreaView.LayoutParameters = mLineAreaViewParams;

            // add them into the container
            mSubInfoLinearLayout.AddView(mSensorInfoView);
            mInfoLinearLayout.AddView(mSubInfoLinearLayout);
            mInfoLinearLayout.AddView(mYAxisView);

            mLineAreaLinearLayout.AddView(mLineAreaView);

            this.AddView(mInfoLinearLayout);
            this.AddView(mLineDivider);
            this.AddView(mLineAreaLinearLayout);

            // Event
            mLineAreaView.OnAxisChangeEvent += MLineAreaView_mOnAxisChangeEvent;
            mLineAreaView.OnAreaSizeChangeEvent += MLineAreaView_mOnLineAreaSizeChangeEvent;
        }

        private void MFakeOpetionButton_Click(object sender, EventArgs e)
        {
            mLineAreaView.Reset();
        }

        private void MSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = sender as Spinner;

            // Position 0 is ignored. Any later item's text must parse as a Guid, otherwise
            // Guid.Parse throws FormatException.
            if (e.Position > 0)
            {
                string returnedKey = spinner.GetItemAtPosition(e.Position).ToString();

                SwitchModel((string)returnedKey);
                // and the key , get the model and assign it to the Actual Model of LineAreaView.
                // Spec :let the model not be visible then.correspondingly.

            }
        }

        /// <summary>
        /// Switches this row to another model from the shared dictionary. Selecting the current key
        /// does nothing. A model already marked visible (shown in another row) is refused with a
        /// toast. An unknown key throws KeyNotFoundException.
        /// </summary>
        private void SwitchModel(string tmpkey)
        {
            // check if exist in dictionary
            Guid key = Guid.Parse(tmpkey);

            if (ActualModelDictionary.ContainsKey(key))
            {

                // if it is the same pass
                if (key == mKey)
                {
                    return;
                }

                if (ActualModelDictionary[key].IsVisible)
                {
                    string displayText = string.Format("DataMode {0}Displayed already", key);
                    Android.Widget.Toast.MakeText(mContext, displayText, Android.Widget.ToastLength.Long).Show();
                    return;
                }

                // else , get the dataModel and switch
                // Step 1: old data mode set to invisible
                this.mKey = key;
                // The old model is marked invisible before mPlotModel is replaced. In the other
                // order the old model would stay flagged visible, and SwitchModel could never
                // select it again.
                mPlotModel.IsVisible = false;


                // Step 2: new data assig
                mPlotModel = (PlotModel)ActualModelDictionary[key];

                // Step 3 : new data model set to visible
                mPlotModel.IsVisible = true;

                // Step 4: assign and reset

                mLineAreaView.ActualModel = mPlotModel;


                // Pull mode redraws the whole line area for the new model, using the X range
                // stored in X_Min and X_Max.
                mLineAreaView.InvalidateLineAreaWholeView(X_Min, X_Max, GestureMode.Pull);

                // The info panel is switched too, so the label and the plotted line describe the
                // same model.
                mSensorInfoView.SwitchDataModel(mPlotModel);

                // Promote something for UI
                string displayText_ = string.Format("DataMode change to {0}", key);
                Android.Widget.Toast.MakeText(mContext, displayText_, Android.Widget.ToastLength.Long).Show();

            }
            else
            {
                throw new KeyNotFoundException("DataModel not Found in dictionary");
            }
        }

        /// <summary>
        /// Only logs the new size of the line area; nothing is resized here.
        /// </summary>
        private void MLineAreaView_mOnLineAreaSizeChangeEvent(object sender, OnAreaSizeChangeEventArgs e)
        {
            Console.WriteLine("plotViewWrapper received event , line area size change to {0},{1}", e.Width, e.Height);
        }

        /// <summary>
        /// Passes the line area's axis change straight to the Y axis view so its labels match what
        /// is drawn.
        /// </summary>
        private void MLineAreaView_mOnAxisChangeEvent(object sender, OnAxisChangeEventArgs e)
        {
            mYAxisView.UpdateYAxisView(e);
        }

        public void Reset()
        {
            this.mLineAreaView.Reset();
        }

        /// <summary>
        /// Stores the new X range before the redraw, so a later SwitchModel reuses it, then redraws
        /// in Init mode.
        /// </summary>
        public void InvalidatePlotViewWrapperWholeView(float x_min, float x_max)
        {
            this.X_Max = x_max;
            this.X_Min = x_min;
            mLineAreaView.InvalidateLineAreaWholeView(x_min, x_max, GestureMode.Init);
        }

        /// <summary>
        /// Redraws only the data up to the given pivot, leaving the axes and layout untouched.
        /// </summary>
        public void InvalidatePlotViewWrapperOnlyData(float currentPivot)
        {
            mLineAreaView.InvalidateLineAreaOnlyData(currentPivot);
        }

        /// <summary>
        /// Returning false tells Android this view does not scroll, so child pressed states show at
        /// once instead of after a delay.
        /// </summary>
        public override bool ShouldDelayChildPressedState()
        {
            return false;
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // not useful yet

        }
        /// <summary>
        /// Clearing IsVisible on detach frees the model, so another row's SwitchModel can pick it.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            // update the plot config to let Sensor Info display to neutral or cloase it.
            Console.WriteLine("PlotView Wrapper with key:" + this.mKey + "disappear");
            mPlotModel.IsVisible = false;
        }
    }
}
