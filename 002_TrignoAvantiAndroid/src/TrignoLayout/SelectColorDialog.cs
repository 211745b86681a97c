/*
 * Shows a dialog with a scrolling color picker whose entries are color names. OnCreateView puts
 * the picker built by CreateSfPicker into the layout's root. Each selection change looks up the
 * chosen name through PickerHelper.GetColor and tints the selected item text with that color. OK
 * and Cancel both only dismiss the dialog. The window title feature and animation are set in
 * OnActivityCreated.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using TrignoAvantiAndroid.TrignoEvent;
using DelsysAPI.Components.TrignoBT;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoActivity;
using Android.Views;
using Android.Graphics;
using System.Collections.Generic;
using Com.Syncfusion.SfPicker;

namespace TrignoAvantiAndroid.TrignoLayout
{
    class SelectColorDialog : DialogFragment
    {
        public event EventHandler<OnSensorBodymapSettingSaveEventArgs> OnSaveSetting;

        private Button mSaveSettingButton, mCancelSettingButton;
        private Activity mMainActivity;
        /// <summary>
        /// Static, so all instances share it, and each constructor call overwrites it with the
        /// given activity's package name.
        /// </summary>
        private static string PACKAGE_NAME;
        private SensorTrignoBt mComponent;
        private SensorItem mSensorItem;
        private int mIndex;

        public SelectColorDialog(Activity context, SensorTrignoBt component, SensorItem item, int index)
        {
            mComponent = component;
            mMainActivity = context;
            PACKAGE_NAME = mMainActivity.PackageName;
            mSensorItem = item;
            mIndex = index;
        }

        LinearLayout _RootLayout = null;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.selectcolor_layout, container, false);

            _RootLayout = view.FindViewById<LinearLayout>(Resource.Id.selectColor_root_layout);
            // Clears any children the inflated layout declares, so the picker built in code is the
            // root's only child.
            _RootLayout.RemoveAllViews();
            _RootLayout.AddView(CreateSfPicker(mMainActivity));
            return view;
        }

        SfPicker _SfPicker = null;
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Must come before base.OnActivityCreated, which attaches the content view to the
            // dialog; Android rejects RequestFeature once content has been added.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimation;

        }
        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        /// <summary>
        /// Wraps the picker in a vertical, centered LinearLayout. The picker takes full width and
        /// 60% of the screen height, so a display 1920 px tall gives (int)(1920 * 0.6) = 1152 px.
        /// </summary>
        public View CreateSfPicker(Context con)
        {
            float height = con.Resources.DisplayMetrics.HeightPixels;
            var ll = new LinearLayout(con);
            ll.Orientation = Orientation.Vertical;
            _SfPicker = new SfPicker(con);
            _SfPicker.ShowHeader = true;
            var data = new List<String>();
            data.Add("Yellow");
            data.Add("Green");
            data.Add("Orange");
            data.Add("Lime");
            data.Add("LightBlue");
            data.Add("Pink");
            data.Add("SkyBlue");
            data.Add("Red");
            data.Add("Aqua");

            _SfPicker.ItemsSource = data;
            _SfPicker.LayoutParameters = new ViewGroup.LayoutParams(LinearLayout.LayoutParams.MatchParent, (int)(height * 0.6));
            _SfPicker.PickerMode = PickerMode.Default;
            _SfPicker.ShowFooter = true;
            _SfPicker.ShowColumnHeader = false;
            _SfPicker.UnSelectedItemTextColor = Color.Black;

            // Index 7 of the list above is "Red", so the picker opens with Red selected.
            _SfPicker.SelectedIndex = 7;

            var scale = con.Resources.DisplayMetrics.Density;

            ll.SetGravity(GravityFlags.Center);
            ll.AddView(_SfPicker);


            string title = "PICK A COLOR";

            _SfPicker.ShowHeader = true;
            _SfPicker.HeaderText = title;
            _SfPicker.BorderColor = Color.Gray;
            _SfPicker.ColumnHeaderText = "COLOR";

            _SfPicker.CancelButtonClicked += _SfPicker_CancelButtonClicked;
            _SfPicker.OkButtonClicked += _SfPicker_OkButtonClicked;

            // Each new value's text goes through PickerHelper.GetColor, so every entry in data
            // needs a key in that map or the lookup throws. The 0.4 alpha is applied to the whole
            // picker on every change and is not reset here.
            _SfPicker.OnSelectionChanged += (s, e) =>
            {
                Color c = PickerHelper.GetColor(e.NewValue.ToString());
                _SfPicker.SelectedItemTextcolor = c;
                _SfPicker.Alpha = .4f;
            };

            return ll;
        }

        private void _SfPicker_OkButtonClicked(object sender, SelectionChangedEventArgs e)
        {
            this.Dismiss();
        }

        private void _SfPicker_CancelButtonClicked(object sender, SelectionChangedEventArgs e)
        {
            this.Dismiss();
        }
    }

    /// <summary>
    /// GetColor clears and refills the static map on every call, so it always holds the same ten
    /// entries: the nine picker names plus White.
    /// </summary>
    public static class PickerHelper
    {
        private static Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public static Color GetColor(object color)
        {

            colors.Clear();
            colors.Add("Yellow", Color.Yellow);
            colors.Add("Green", Color.Green);
            colors.Add("Orange", Color.Orange);
            colors.Add("Lime", Color.Lime);
            colors.Add("LightBlue", Color.LightBlue);
            colors.Add("Pink", Color.Pink);
            colors.Add("SkyBlue", Color.SkyBlue);
            colors.Add("White", Color.White);
            colors.Add("Red", Color.Red);
            colors.Add("Aqua", Color.Aqua);
            // The lookup uses the argument's ToString and is case-sensitive. A name outside the
            // ten keys throws KeyNotFoundException, and a null argument fails before the lookup.
            return colors[color.ToString()];
        }


    }
}
