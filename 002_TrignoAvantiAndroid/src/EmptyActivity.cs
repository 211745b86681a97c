/*
 * Shows a dialog-mode color picker, filled from ColorInfo, as the whole content of the activity,
 * sized to sixty percent of the screen height. The activity is also a touch listener that lets a
 * view be dragged around the screen with its edges clamped to 0 and to screenWidth and
 * screenHeight. CreateIndicator registers that listener on the busy indicator it builds. A click
 * handler pushes an EmptyFrag into config_container through a fragment transaction kept on the
 * back stack.
 */
using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Widget;
using Android.Support.V7.App;
using Android;
using Android.Content;
using Com.Syncfusion.SfPicker;
using Android.Views;
using System;
using Com.Syncfusion.Sfbusyindicator;
using Android.Support.V7.Widget;

namespace TrignoAvantiAndroid
{
    [Activity(Label = "EmptyActivity")]
    public class EmptyActivity : Activity, View.IOnTouchListener
    {
        private Button _StartBtn;
        private RelativeLayout _Container;
        private LinearLayout _Layout1;
        private SfBusyIndicator _Indicator;
        private Button dragAbleBt;
        private ImageView imgV1;

        /// <summary>
        /// Right and bottom limits in pixels that OnTouch clamps a dragged view against; the left
        /// and top limits are 0.
        /// </summary>
        private int screenWidth;
        private int screenHeight;
        /// <summary>
        /// Raw screen coordinates of the previous touch event, so each Move shifts the view by the
        /// distance since the last event rather than since the first touch.
        /// </summary>
        private int lastX;
        private int lastY;


        protected override void OnCreate(Bundle savedInstanceState)
        {
           
                base.OnCreate(savedInstanceState);
                // Create your application here
                SfPicker _SfPicker = new SfPicker(this);
                base.OnCreate(savedInstanceState);
                ColorInfo info = new ColorInfo();
                _SfPicker.BackgroundColor = Color.White;
            _SfPicker.HeaderText = "PICK A COLOR";
            _SfPicker.ShowHeader = true;
            _SfPicker.ItemsSource = info.Colors;
            _SfPicker.ColumnHeaderText = "COLORS";
            _SfPicker.ShowColumnHeader = true;
            _SfPicker.ShowFooter= true;
            _SfPicker.PickerMode = PickerMode.Dialog;
            float pott = Resources.DisplayMetrics.HeightPixels;
            // The height is 60% of the display's pixel height, truncated to int: a 1920-pixel-tall
            // screen gives a 1152-pixel picker. The width matches the parent.
            _SfPicker.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)(pott*0.6));
            SetContentView(_SfPicker);
        }

        /// <summary>
        /// Down records the start point, and each Move shifts the view's four edges by the raw
        /// delta and then clamps them. Raw coordinates are screen-relative, so they do not change
        /// as the view itself moves.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            switch(e.Action)
            {
                case MotionEventActions.Down:
                    {
                        lastX = (int)e.RawX;
                        lastY = (int)e.RawY;
                        break;
                    }
                case MotionEventActions.Move:
                    {
                        int dx = (int)e.RawX - lastX;
                        int dy = (int)e.RawY - lastY;
                        int left = v.Left + dx;
                        int right = v.Right + dx;
                        int top = v.Top + dy;
                        int bottom = v.Bottom + dy;

                        // Each clamp rebuilds the opposite edge from Width or Height so the size
                        // stays the same. For example, a 200-wide view at left 10 moved by dx -30
                        // gets left -20, which is clamped to left 0 and right 200.
                        if (left<0)
                        {
                            left = 0;
                            right = left + v.Width;
                        }
                        if(right>screenWidth)
                        {
                            right = screenWidth;
                            left = right - v.Width;
                        }

                        if(top<0)
                        {
                            top = 0;
                            bottom = top + v.Height;
                        }
                        if(bottom>screenHeight)
                        {
                            bottom = screenHeight;
                            top = bottom - v.Height;
                        }

                        v.Layout(left, top, right, bottom);

                        // Updated after the move so the next Move measures its delta from this
                        // event.
                        lastX = (int)e.RawX;
                        lastY = (int)e.RawY;

                        v.PostInvalidate();
                        break;
                    }
            }
            // The event is consumed only for the view whose Id is 100; returning false lets the
            // view's own touch handling run as well.
            if(v.Id==100)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a busy indicator that is animating from the start (IsBusy true), using the
        /// Building animation on a transparent background. This activity is its touch listener, so
        /// it can be dragged through OnTouch.
        /// </summary>
        private SfBusyIndicator CreateIndicator(Context con)
        {
           
            SfBusyIndicator indicator = new SfBusyIndicator(con);
            indicator.IsBusy = true;
            indicator.TextColor = Color.ParseColor("#ED8F3C");
            indicator.AnimationType = Com.Syncfusion.Sfbusyindicator.Enums.AnimationTypes.Building;
            indicator.SetBackgroundColor(Color.Transparent);
            indicator.Duration = 600;
            indicator.TextSize = 60;
            indicator.Title = "";
            indicator.SetOnTouchListener(this);
            
            return indicator;
        }


        /// <summary>
        /// Adds a new EmptyFrag to config_container under the tag sss. AddToBackStack(null) means
        /// Back removes the fragment again.
        /// </summary>
        private void _StartBtn_Click(object sender, System.EventArgs e)
        {
            EmptyFrag _newFrag = new EmptyFrag();
            var _Transaction = FragmentManager.BeginTransaction();
            _Transaction.Add(Resource.Id.config_container, _newFrag, "sss").AddToBackStack(null);
            _Transaction.Commit();
        }
    }
}
