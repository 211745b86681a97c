/*
 * Shows a dialog whose body is a ViewPager of trigger cards. TriggerCardAdapter builds the cards
 * from the hosting TopActivity's support fragment manager and the TrignoTriggerInfo given to the
 * constructor. Save raises OnSaveTriggerInfo with that same object and closes. Cancel only closes
 * and puts nothing back, so any edit made to the shared object stays. OnCreateView wires the pager
 * and the two buttons. The string helpers parse and build comma-separated KEY:value text.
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
using Android.Support.V7.App;
using Newtonsoft.Json;
using TrignoAvantiAndroid.TrignoAdapter;
using Android.Support.V4.View;
using TrignoAvantiAndroid.TrignoActivity;

namespace TrignoAvantiAndroid.TrignoLayout
{
    class TriggerCardDialog : DialogFragment
    {
        public event EventHandler<TriggerInfoEventArgs> OnSaveTriggerInfo;

        /// <summary>
        /// Typed as TopActivity because the pager adapter needs its SupportFragmentManager.
        /// </summary>
        private TopActivity _Activity;
        private string mUUID;
        private Android.Support.V4.App.Fragment mFragment;
        private static string PACKAGE_NAME;
        private TrignoTriggerInfo _TriggerInfo;
        private ViewPager _ViewPager;


        private Button _SaveBtn, _CancelBtn;

        private EditText _ThresoldTxt;

        private TextView _ThresholdUnitTxt, _TitleTextView;

        private Spinner _ChannelSpinner;
        private CheckBox _CheckBox;

        /// <summary>
        /// Android uses this when it recreates the fragment. All fields stay null, which
        /// OnCreateView detects through _Activity.
        /// </summary>
        public TriggerCardDialog()
        {
        }

        public TriggerCardDialog(TopActivity context, Android.Support.V4.App.Fragment fragment, TrignoTriggerInfo ti)
        {
            _TriggerInfo = ti;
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
            View view = inflater.Inflate(Resource.Layout.trigger_card_dialog_layout, container, false);
            var ft = this.FragmentManager;

            _ViewPager = view.FindViewById<ViewPager>(Resource.Id.advance_viewPager_pair);
            // The adapter gets the activity's support fragment manager and the very
            // TrignoTriggerInfo object that Save later reports.
            var fragViewPager = new TriggerCardAdapter(_Activity.SupportFragmentManager,_Activity,_TriggerInfo);
            _ViewPager.Adapter = fragViewPager;
            _SaveBtn = view.FindViewById<Button>(Resource.Id.save_trigger_btn);
            _CancelBtn = view.FindViewById<Button>(Resource.Id.cancel_trigger_btn);

            _SaveBtn.Click += _SaveBtn_Click;
            _CancelBtn.Click += _CancelBtn_Click;

            return view;
        }

        private void _ThresoldTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as EditText;
            try
            {
                if (!string.IsNullOrEmpty(txt.Text.ToString()))
                {
                    // float.Parse follows the current culture. Unparsable text such as "." throws
                    // and is swallowed, leaving Threshold as it was. A negative number only turns
                    // the text red.
                    float val = float.Parse(txt.Text.ToString());
                    if (val < 0)
                    {
                        txt.SetTextColor(Color.Red);
                    }
                    else
                    {
                        txt.SetTextColor(Color.Black);
                        if (_TriggerInfo.TriggerChannelType == TransformChannelTypes.Rms)
                        {
                            // RMS values are typed in mV, so typing 250 stores 0.25.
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
            this.Dismiss();

        }

        private void _SaveBtn_Click(object sender, EventArgs e)
        {
            OnSaveTriggerInfo?.Invoke(this, new TriggerInfoEventArgs(_TriggerInfo));
            this.Dismiss();

        }

        /// <summary>
        /// Maps the selected description back to a TransformChannelTypes value. A channel with none
        /// of the three attributes keeps the old unit label. Only the channel is updated; Threshold
        /// keeps the value scaled for the previous channel until the text changes again.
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

        }

        /// <summary>
        /// Builds the spinner list by trigger type. And offers ACC, gyro, then RMS channels; Or
        /// offers ACC and gyro; Current offers ACC only. Any other type throws.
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
                // Multiplies the stored RMS threshold by 1000 for display: a stored 0.25 shows as
                // 250.
                _ThresoldTxt.Text = StringUtils.DoFormat2Dig(_TriggerInfo.Threshold * 1000);
            }
            else
            {
                _ThresoldTxt.Text = StringUtils.DoFormat2Dig(_TriggerInfo.Threshold);

            }
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Has to precede base.OnActivityCreated, which attaches the content view;
            // RequestFeature is refused after that.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimation;

        }

        /// <summary>
        /// Splits at commas and takes the text after the first colon of each segment containing ACC
        /// or GYRO, ignoring case. For example, "ACC:1;2,GYRO:3" yields "1;2" and "3". A matching
        /// segment with no colon throws IndexOutOfRangeException.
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
        /// The key can match anywhere in a segment, value part included. The last matching segment
        /// wins, and null means no segment matched.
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
        /// Collects the key's value from each input, skips inputs without it and removes
        /// duplicates. For example, ["ACC:1", "ACC:1"] with "ACC" gives ["1"].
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
        /// "A:1" with "2" and "3" gives "A:1,ACC:2,GYRO:3", which ReadString turns back into "2"
        /// and "3".
        /// </summary>
        public string WriteString(string input, string accArray, string gyroArray)
        {
            string jsonString = input;
            jsonString = jsonString + ",ACC:" + accArray + ",GYRO:" + gyroArray;

            return jsonString;
        }
    }
}
