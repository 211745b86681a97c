/*
 * Lets the user edit the threshold and channel of one TrignoTriggerInfo. The object given to the
 * constructor is edited in place: typing a threshold and picking a channel both write to it at
 * once. Save hands that same object to OnSaveTriggerInfo listeners. Cancel runs a closure that
 * puts back the threshold and channel held at construction. RefreshUI fills the channel spinner by
 * trigger type and shows the current threshold. RMS thresholds carry the mV label and are stored
 * divided by 1000. The Read/Write helpers parse and build comma-separated KEY:value text.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Views;
using TrignoAvantiAndroid.TrignoEvent;
using VelleRel.TrignoTrigger;
using TrignoAttribute = VelleRel.TrignoAttribute;
using TrignoAvantiAndroid.Util;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using System.Text.RegularExpressions;
using Android.Text;

namespace TrignoAvantiAndroid.TrignoLayout
{
    class TriggerAdvanceDialog : DialogFragment
    {
        public event EventHandler<TriggerInfoEventArgs> OnSaveTriggerInfo;

        private Activity _Activity;
        private string mUUID;
        private Android.Support.V4.App.Fragment mFragment;
        private static string PACKAGE_NAME;
        private TrignoTriggerInfo _TriggerInfo;


        private Button _SaveBtn, _CancelBtn;

        private EditText _ThresoldTxt;

        private TextView _ThresholdUnitTxt, _TitleTextView;

        private Spinner _ChannelSpinner;
        private CheckBox _CheckBox;

        /// <summary>
        /// Set only by the full constructor and stays null after parameterless construction, which
        /// is why Cancel calls it null-conditionally.
        /// </summary>
        private Action _RestoreTriggerInfo;

        /// <summary>
        /// Android uses this when it recreates the fragment. Every field stays null, and
        /// OnCreateView detects that through _Activity.
        /// </summary>
        public TriggerAdvanceDialog()
        {
        }

        public TriggerAdvanceDialog(Activity context, Android.Support.V4.App.Fragment fragment, TrignoTriggerInfo ti)
        {
            _TriggerInfo = ti;
            // The original values are taken before anything edits ti, so the closure can reset the
            // caller's own object after in-place edits.
            var origThreshold = ti.Threshold;
            var origChannelType = ti.TriggerChannelType;
            _RestoreTriggerInfo = () =>
            {
                ti.Threshold = origThreshold;
                ti.TriggerChannelType = origChannelType;
            };
            _Activity = context;
            mFragment = fragment;
            PACKAGE_NAME = _Activity.PackageName;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(inflater, container, savedInstanceState);

            // Recreated by the system without its activity and trigger; close it.
            if (_Activity == null)
            {
                Dismiss();
                return null;
            }
            View view = inflater.Inflate(Resource.Layout.trigger_advance_dialog_layout, container, false);


            _TitleTextView = view.FindViewById<TextView>(Resource.Id.triggerTitle_textview);
            _ThresoldTxt = view.FindViewById<EditText>(Resource.Id.trigger_threshold_textview);
            _ThresholdUnitTxt = view.FindViewById<TextView>(Resource.Id.trigger_threshold_unit_textview);
            _CheckBox = view.FindViewById<CheckBox>(Resource.Id.enable_checkbox);
            _SaveBtn = view.FindViewById<Button>(Resource.Id.save_trigger_btn);
            _CancelBtn = view.FindViewById<Button>(Resource.Id.cancel_trigger_btn);

            _ChannelSpinner = view.FindViewById<Spinner>(Resource.Id.spinner_channel);

            // Handlers are attached before RefreshUI sets the text. That assignment fires
            // TextChanged, which parses the shown text and writes it back into the trigger info.
            _ThresoldTxt.TextChanged += _ThresoldTxt_TextChanged;
            _ChannelSpinner.ItemSelected += _ChannelSpinner_ItemSelected;
            _SaveBtn.Click += _SaveBtn_Click;
            _CancelBtn.Click += _CancelBtn_Click;

            RefreshUI();

            return view;
        }

        private void _ThresoldTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as EditText;
            try
            {
                if (!string.IsNullOrEmpty(txt.Text.ToString()))
                {
                    // float.Parse follows the current culture. Text that doesn't parse, such as a
                    // lone "-", throws, and the catch leaves Threshold unchanged. A negative
                    // number only turns the text red and is not stored.
                    float val = float.Parse(txt.Text.ToString());
                    if (val < 0)
                    {
                        txt.SetTextColor(Color.Red);
                    }
                    else
                    {
                        txt.SetTextColor(Color.Black);
                        // The scale depends on the current channel type; changing the channel
                        // re-applies the typed text with the new scale.
                        if (_TriggerInfo.TriggerChannelType == TransformChannelTypes.Rms)
                        {
                            // RMS values are typed in mV: typing 250 stores 0.25, which RefreshUI
                            // shows again as 0.25 * 1000 = 250.
                            _TriggerInfo.Threshold = (float)val / 1000;
                        }
                        else
                        {
                            _TriggerInfo.Threshold = (float)val;
                        }
                    }
                }

            }
            catch (Exception ex)
            {


            }
        }


        private void _CancelBtn_Click(object sender, EventArgs e)
        {
            _RestoreTriggerInfo?.Invoke();
            this.Dismiss();

        }

        private void _SaveBtn_Click(object sender, EventArgs e)
        {
            // The same TrignoTriggerInfo the caller passed in is edited in place; Cancel restores
            // its original threshold and channel.
            OnSaveTriggerInfo?.Invoke(this, new TriggerInfoEventArgs(_TriggerInfo));
            this.Dismiss();

        }

        /// <summary>
        /// The spinner lists enum descriptions, so the selected text is mapped back to a
        /// TransformChannelTypes value. A channel with none of the three attributes leaves the unit
        /// label unchanged.
        /// </summary>
        private void _ChannelSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = sender as Spinner;
            var str = (string)spinner.SelectedItem;
            var channel = StringUtils.GetEnumValueFromDescription<TransformChannelTypes>(str);
            if (StringUtils.IsEnumContainAttribute<TrignoAttribute.RmsAttribute>(channel))
            {
                _ThresholdUnitTxt.Text = "mV";
            }
            else if (StringUtils.IsEnumContainAttribute<TrignoAttribute.AccAttribute>(channel))
            {
                _ThresholdUnitTxt.Text = "G";
            }
            else if (StringUtils.IsEnumContainAttribute<TrignoAttribute.GyroAttribute>(channel))
            {
                _ThresholdUnitTxt.Text = "Dps";
            }

            _TriggerInfo.TriggerChannelType = channel;
            // The handler reads only its sender, so null event args are enough here.
            _ThresoldTxt_TextChanged(_ThresoldTxt, null);

        }

        /// <summary>
        /// Builds the spinner list by trigger type. And offers ACC, then gyro, then RMS channels;
        /// Or offers ACC and gyro; Current offers ACC only. Any other type throws.
        /// </summary>
        private void RefreshUI()
        {

            _TitleTextView.Text = StringUtils.GetDescription(_TriggerInfo.TriggerType);

            List<string> channelStringInfos;
            var accTypes = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, TrignoAttribute.AccAttribute>().ToList();
            var gyroTypes = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, TrignoAttribute.GyroAttribute>().ToList();
            var rmsTypes = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, TrignoAttribute.RmsAttribute>().ToList();
            switch (_TriggerInfo.TriggerType)
            {
                case TrignoTriggerType.And:
                    channelStringInfos = accTypes.Concat(gyroTypes).ToList().Concat(rmsTypes).ToList();
                    break;

                case TrignoTriggerType.Or:
                    channelStringInfos = accTypes.Concat(gyroTypes).ToList();
                    break;

                case TrignoTriggerType.Current:
                    channelStringInfos = accTypes;
                    break;

                default:
                    throw new Exception("Not supported trigger");
            }

            var adapter = new ArrayAdapter(_Activity, Android.Resource.Layout.SimpleSpinnerItem, channelStringInfos);

            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            _ChannelSpinner.Adapter = adapter;

            // IndexOf gives -1 when the current channel's description is not among the offered
            // entries.
            var accIndex = channelStringInfos.IndexOf(StringUtils.GetDescription(_TriggerInfo.TriggerChannelType));

            _ChannelSpinner.SetSelection(accIndex);

            if (_TriggerInfo.TriggerChannelType == TransformChannelTypes.Rms)
            {
                // Multiplies the stored RMS threshold by 1000 for display, undoing the division
                // done in the text handler.
                _ThresoldTxt.Text = StringUtils.DoFormat2Dig(_TriggerInfo.Threshold * 1000);
            }
            else
            {
                _ThresoldTxt.Text = StringUtils.DoFormat2Dig(_TriggerInfo.Threshold);

            }
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Has to come before base.OnActivityCreated, which attaches the content view;
            // RequestFeature is refused after that.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimation;

        }

        /// <summary>
        /// Splits at commas and takes the text after the first colon of each segment that contains
        /// ACC or GYRO, ignoring case. A later match overwrites an earlier one, so "ACC:1;2,GYRO:3"
        /// yields "1;2" and "3". A matching segment without a colon throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void ReadString(string input, out string accArray, out string gyroArray)
        {
            accArray = null;
            gyroArray = null;
            var arrays = Regex.Split(input, ",");
            foreach (var array in arrays)
            {

                if (array.IndexOf("ACC", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    accArray = Regex.Split(array, ":")[1];
                }

                if (array.IndexOf("GYRO", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    gyroArray = Regex.Split(array, ":")[1];
                }
            }
        }

        /// <summary>
        /// Matches the key as a substring anywhere in a segment, including its value part. The last
        /// matching segment wins, and null is returned when none match.
        /// </summary>
        public string ReadKeyString(string input, string key)
        {
            string value = null;
            var arrays = Regex.Split(input, ",");
            foreach (var array in arrays)
            {

                if (array.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    value = Regex.Split(array, ":")[1];
                }


            }

            return value;
        }

        /// <summary>
        /// Reads the key's value from each input, drops inputs lacking it and removes duplicates.
        /// For example, ["ACC:1", "ACC:1,GYRO:2", "X:3"] with key "ACC" gives ["1"].
        /// </summary>
        public string[] GetKeyArrays(List<string> inputList, string key)
        {
            string[] keyArrays = null;

            Func<string, string> func = x =>
             {
                 return ReadKeyString(x, key);
             };
            Func<string, bool> predicate = y =>
             {
                 return y != null;
             };
            keyArrays = inputList.Select((x) => func(x)).ToList().Where((y) => predicate(y)).ToList().Distinct().ToArray();

            return keyArrays;
        }

        /// <summary>
        /// Appends two new segments: "A:1" with "2" and "3" gives "A:1,ACC:2,GYRO:3", which
        /// ReadString reads back as "2" and "3". A null value leaves nothing after its colon.
        /// </summary>
        public string WriteString(string input, string accArray, string gyroArray)
        {
            string jsonString = input;
            jsonString = jsonString + ",ACC:" + accArray + ",GYRO:" + gyroArray;

            return jsonString;
        }
    }
}
