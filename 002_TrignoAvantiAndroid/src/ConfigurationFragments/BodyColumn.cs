/*
 * Shows a body-map image inside a kanban column, with a button that flips the image between its
 * front and back views. InitView builds everything once from the constructor: it inflates a layout
 * into the column, replaces the root layout's children with the image and the button, and attaches
 * the touch handler. The click handler and the touch handler then work only with those two views.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Syncfusion.SfKanban.Android;
using Android.Graphics;

using Java.Util;
using Android.Util;
using DelsysPlot.AndroidPlot.Bodymap;

namespace TrignoAvantiAndroid.ConfigurationFragments
{
    public class BodyColumn : KanbanColumn, View.IOnTouchListener
    {
        private BodyImageView _BodymapImageView;
        private RelativeLayout _RootLayout;
        private Button _FlipButton;
        private Context _Context;
        public BodyColumn(Context context)
            : base(context)
        {
            _Context = context;
            InitView(context);
        }

        private void InitView(Context context)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            // Inflating with this column as the root attaches the layout's views to the column, so
            // FindViewById on the next line can find the root layout.
            inflater.Inflate(Resource.Layout.schedule_subject_preparation_configuration_body, this);
            _RootLayout = FindViewById<RelativeLayout>(Resource.Id.Body_RootLayout);
            _BodymapImageView = new BodyImageView(context);
            _BodymapImageView.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // OnTouch recognises the image only by this id, so the two values must stay equal.
            _BodymapImageView.Id = 888;


            _FlipButton = new Button(context);
            _FlipButton.SetBackgroundResource(Resource.Drawable.switch_icon_n);
            RelativeLayout.LayoutParams _FlipBTNParams = new RelativeLayout.LayoutParams(200, 200);
            _FlipBTNParams.AddRule(LayoutRules.AlignParentRight);
            _FlipBTNParams.AddRule(LayoutRules.AlignParentTop);
            _FlipButton.LayoutParameters= _FlipBTNParams;
            _FlipButton.Click += MFlipButton_Click;


            // Clearing first removes whatever children the inflated layout defined. The image is
            // added before the button so the button draws on top of it.
            _RootLayout.RemoveAllViews();
            _RootLayout.AddView(_BodymapImageView);
            _RootLayout.AddView(_FlipButton);

            _BodymapImageView.SetOnTouchListener(this);
        }


        private void MFlipButton_Click(object sender, EventArgs e)
        {
            var button = sender as Button;
            // Front switches to Back with the switch_icon_r icon, and any other current image
            // switches to Front with switch_icon_n, so the icon always matches the side shown.
            if (_BodymapImageView.GetCurrentImageID() == BodySensorImageView.ImageID.Front)
            {
                _BodymapImageView.ChangeImage(BodySensorImageView.ImageID.Back);
                button.SetBackgroundResource(Resource.Drawable.switch_icon_r);
            }
            else
            {
                _BodymapImageView.ChangeImage(BodySensorImageView.ImageID.Front);
                button.SetBackgroundResource(Resource.Drawable.switch_icon_n);
            }


        }

        public bool OnTouch(View v, MotionEvent e)
        {
           // Returning true marks the event as handled, but only for the body image. Touches on
           // any other view are left unhandled.
           if (v.Id == 888)
           { 
            return true;
           }
            return false;

        }

    }



}
