/*
 * Defines the base for the trigger wizard's card fragments and two of its steps, all sharing one
 * TrignoTriggerInfo. The sensor card builds one button per selected sensor in the global sensor
 * list and records the chosen sensor's ID and type. The channel card uses that type to decide
 * which channel buttons to show and records the chosen channel. After a choice, cards call
 * UpdateCard and GoNext on the step adapter, passing their own index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Events;
using TrignoAvantiAndroid.TrignoSensor;
using DelsysAPI.Utils;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoAdapter;
using VelleRel.TrignoAttribute;
using VelleRel.TrignoTrigger;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// Base for wizard cards. It holds the card's position, a context, the trigger info being built
    /// and the pager adapter, and requires subclasses to implement Update.
    /// </summary>
    public abstract class CardFragment : Android.Support.V4.App.Fragment
    {
        public int _Index { get; protected set; }
        public Android.Content.Context _Activity { get; protected set; }
        public TrignoTriggerInfo _TrignoTriggerInfo { get; protected set; }
        public FragmentPagerAdapter _Adapter { get; protected set; }
        protected CardFragment(int index, Android.Content.Context activity, TrignoTriggerInfo ti, FragmentPagerAdapter adapter)
            :base()
        {
            _Index = index;
            _Activity = activity;
            _TrignoTriggerInfo = ti;
            _Adapter = adapter;
        }
        
        /// <summary>
        /// Passes this card's index to the adapter, which must be a TriggerCardStepAdapter; with
        /// any other adapter type the cast yields null and the call throws.
        /// </summary>
        protected virtual void GoNext()
        {
            var adapter = _Adapter as TriggerCardStepAdapter;
            adapter.NextCard(_Index);
        }

        /// <summary>
        /// Hands the current trigger info to the step adapter for this card's index; the same
        /// adapter-type requirement as GoNext applies.
        /// </summary>
        protected virtual void UpdateCard()
        {
            var adapter = _Adapter as TriggerCardStepAdapter;
            adapter.UpdateCard(_Index, _TrignoTriggerInfo);
        }

        abstract public void Update();
    }
    /// <summary>
    /// Wizard step that lists the selected sensors as buttons; tapping one stores that sensor in
    /// the trigger info.
    /// </summary>
    class CardStepSensor: CardFragment
    {
        TextView _LabelTxt;
        LinearLayout _ScrollContainer;

        public CardStepSensor(int index, TopActivity activity, TrignoTriggerInfo ti, Android.Support.V4.App.FragmentPagerAdapter adapter)
            :base(index, activity, ti, adapter)
        {
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.card_step_2, container, false);
            _LabelTxt = view.FindViewById<TextView>(Resource.Id.txtContent);
            _LabelTxt.Text = Resources.GetString(Resource.String.trigger_msg_sensor);

            // Only sensors flagged IsSelected in the global list get a button, in list order; with
            // none selected the card shows no buttons.
            var sensorList = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected).ToList();

            _ScrollContainer = view.FindViewById<LinearLayout>(Resource.Id.scrolllayout);
            foreach (var item in sensorList)
            {
                Button button = new Button(_Activity);
                button.SetTextColor(new Color(69, 156, 255));
                button.SetPadding(2, 2, 2, 2);
                button.TextSize = 16;
                // Buttons are a fixed 200 by 200 pixels with 5-pixel margins.
                var param = new LinearLayout.LayoutParams(200, 200);
                param.SetMargins(5, 5, 5, 5);
                button.LayoutParameters = param;
                button.SetBackgroundResource(Resource.Drawable.btnbackground);
                // The tag carries the sensor's Guid as text, so the click handler can look the
                // sensor up again.
                button.Tag = item.SensorID.ToString();
                button.Click += Btn_Click;
                // Falls back to SensorName only when AliasName is null.
                button.Text = item.AliasName ?? item.SensorName;
                _ScrollContainer.AddView(button);
            }
            return view;
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            // Guid.Parse expects the string stored in the tag when the button was built.
            var id = Guid.Parse(btn.Tag.ToString());

            // Looked up again by ID in the current global list. If no sensor matches, nothing is
            // recorded and the card does not advance.
            var sensorItem = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.SensorID == id).FirstOrDefault();
            if(sensorItem != null)
            {
                _TrignoTriggerInfo.TriggerSensorID = id;
                _TrignoTriggerInfo.SensorType = sensorItem.SensorType;
                GoNext();
            }
            // Runs whether or not a sensor was found, and after GoNext when one was.
            UpdateCard();
        }

        void _Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = sender as Spinner;
            if(e.Position == 0)
            {
                _TrignoTriggerInfo.TriggerSensorID = Guid.Empty;
            }
            else
            {
                var sensorItem = ObjectTypeHelper.Cast<SensorItem>(spinner.SelectedItem);
                _TrignoTriggerInfo.TriggerSensorID = sensorItem.SensorID;
                GoNext();
            }
        }
        public override void Update()
        {
        }
    }
    /// <summary>
    /// Wizard step that lists, as buttons, the channels that fit the chosen sensor's type code and
    /// the trigger type.
    /// </summary>
    class CardStepChannel : CardFragment
    {
        TextView _LabelTxt;
        LinearLayout _ScrollContainer;
        public CardStepChannel(int index, TopActivity activity, TrignoTriggerInfo ti, Android.Support.V4.App.FragmentPagerAdapter adapter)
            :base(index, activity, ti, adapter)
        {
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.card_step_2, container, false);
            _LabelTxt = view.FindViewById<TextView>(Resource.Id.txtContent);
            _LabelTxt.Text = Resources.GetString(Resource.String.trigger_msg_channel);
            _ScrollContainer = view.FindViewById<LinearLayout>(Resource.Id.scrolllayout);
            RefreshUI();
            return view;
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            // The tag holds the channel description, which is mapped back to the
            // TransformChannelTypes value.
            var type = StringUtils.GetEnumValueFromDescription<TransformChannelTypes>(btn.Tag.ToString());
            _TrignoTriggerInfo.TriggerChannelType = type;
            // The steps run in this order: store the channel, notify the pager, push the trigger
            // info to the adapter, then advance.
            _Adapter.NotifyDataSetChanged();
            UpdateCard();
            GoNext();
        }

        /// <summary>
        /// Clears and rebuilds the channel buttons on every call, so repeated calls never duplicate
        /// them.
        /// </summary>
        private void RefreshUI()
        {
            _ScrollContainer.RemoveAllViews();
            var emgList = new List<string>();
            var quattroList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, QuattroAttribute>().ToList();
            var doubleMiniList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, DoubleMiniAttribute>().ToList();
            var mesList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, FSRAttribute>().ToList();
            var analogAdapterList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, AnalogAdapterAttribute>().ToList();
            var accList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, AccAttribute>().ToList();
            var gyroList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, GyroAttribute>().ToList();
            var rmsList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, RmsAttribute>().ToList();
            // Takes the first global sensor whose SensorType matches the one stored by the sensor
            // card. If none matches, the list stays empty and no buttons are shown.
            var sensor = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.SensorType.Equals(_TrignoTriggerInfo.SensorType)).FirstOrDefault();
            if (sensor != null)
            {
                // The branch is chosen by the device's own type code string, not by the SensorItem
                // SensorType used for the lookup above.
                var sensorType = sensor.Sensor.Properties.SensorType;
                // For these codes, EMGWithRMS offers RMS, acc and gyro channels in that order,
                // RMSOnly offers acc and gyro, and EMGOnly offers acc only.
                if(sensorType.Equals("14") || 
                   sensorType.Equals("18") ||
                   sensorType.Equals("24") ||
                   sensorType.Equals("19"))
                {
                    switch(_TrignoTriggerInfo.TriggerType)
                    {
                        case TrignoTriggerType.EMGWithRMS:
                            {
                                emgList = emgList.Concat(rmsList).Concat(accList).Concat(gyroList).ToList();
                                break;
                            }
                        case TrignoTriggerType.RMSOnly:
                            {
                                emgList = emgList.Concat(accList).Concat(gyroList).ToList();
                                break;
                            }
                        case TrignoTriggerType.EMGOnly:
                            {
                                emgList = emgList.Concat(accList).ToList();
                                break;
                            }
                        default:
                            break;
                    }
                }
                else if (sensorType.Equals("16") || sensorType.Equals("17"))
                {
                    // For this group and those below, only EMGWithRMS yields channels, each group
                    // using the list of its own attribute. Other trigger types leave the list
                    // empty.
                    switch (_TrignoTriggerInfo.TriggerType)
                    {
                        case TrignoTriggerType.EMGWithRMS:
                            {
                                emgList = quattroList;
                                break;
                            }
                        default:
                            break;
                    }
                }
                else if(sensorType.Equals("20"))
                {
                    switch (_TrignoTriggerInfo.TriggerType)
                    {
                        case TrignoTriggerType.EMGWithRMS:
                            {
                                emgList = mesList;
                                break;
                            }
                        default:
                            break;
                    }
                }
                else if (sensorType.Equals("25"))
                {
                    switch (_TrignoTriggerInfo.TriggerType)
                    {
                        case TrignoTriggerType.EMGWithRMS:
                            {
                                emgList = analogAdapterList;
                                break;
                            }
                        default:
                            break;
                    }
                }
                else if (sensorType.Equals("27") || sensorType.Equals("28"))
                {
                    switch (_TrignoTriggerInfo.TriggerType)
                    {
                        case TrignoTriggerType.EMGWithRMS:
                            {
                                emgList = doubleMiniList;
                                break;
                            }
                        default:
                            break;
                    }
                }
                else
                {
                    // Any other type code throws, which aborts building the view.
                    throw new Exception("Not supported");
                }
            }

            foreach(var item in emgList)
            {
                Button button = new Button(_Activity);
                button.SetTextColor(new Color(69, 156, 255));
                button.SetPadding(2, 2, 2, 2);
                button.TextSize = 16;
                var param = new LinearLayout.LayoutParams(200, 200);
                param.SetMargins(5, 5, 5, 5);
                button.LayoutParameters = param;
                button.SetBackgroundResource(Resource.Drawable.btnbackground);
                // Tag and text both hold the description string that Btn_Click converts back to
                // the enum.
                button.Tag = item;
                button.Click += Btn_Click;
                button.Text = item;
                _ScrollContainer.AddView(button);
            }
        }
        /// <summary>
        /// Rebuilds the buttons so they follow changes to the chosen sensor or trigger type.
        /// </summary>
        public override void Update()
        {
            RefreshUI();
        }
    }
}
