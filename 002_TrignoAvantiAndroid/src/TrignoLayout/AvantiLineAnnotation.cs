/*
 * Chart and range-navigator subclasses rewrite the text they draw. Datetime labels and tooltips
 * are parsed back to DateTime and shown as the elapsed TimeSpan since a stored offset, and a
 * numeric annotation label is shown to two decimals. CardChannel is a wizard card whose spinner
 * lists trigger channel names chosen by the trigger type. Picking a channel writes it into the
 * shared TrignoTriggerInfo, advances the pager and notifies the adapter, while a flag makes the
 * next Update skip one spinner rebuild.
 */
using Android.Graphics;
using Android.Util;
using Com.Syncfusion.Charts;
using DelsysAPI.Components.TrignoBT;
using Java.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;
using Point = Android.Graphics.Point;

using static Android.Views.View;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Com.Syncfusion.Rangenavigator;
using VelleRel.TrignoTrigger;

namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// Vertical line annotation whose axis label shows the time elapsed since the offset given at
    /// construction, instead of the clock time.
    /// </summary>
    public class AvantiDatetimeLineAnnotation : VerticalLineAnnotation
    {
        DateTime _OffsetDateTime;
        public AvantiDatetimeLineAnnotation(DateTime offset):base()
        {
            _OffsetDateTime = offset;
            // Labels arrive in this 12-hour format with no date or AM/PM part, and DrawAxisLabel
            // parses them back.
            this.AxisLabelStyle.LabelFormat = "hh:mm:ss";
        }
        protected override void DrawAxisLabel(Canvas context, string label, double pointX, double pointY)
        {
            DateTime current;
            // A time-only label parses to that time on the current date; if parsing fails, current
            // stays DateTime.MinValue and the difference below becomes a large negative span.
            DateTime.TryParse(label, out current);
            // Example: label 10:05:30 with an offset of 10:00:00 on the same date gives 00:05:30.
            TimeSpan ts = current - _OffsetDateTime;
            // TimeSpan.ToString uses the constant [-][d.]hh:mm:ss[.fffffff] form, so spans over a
            // day gain a day prefix and negative spans a minus sign.
            var formatted = ts.ToString();
            base.DrawAxisLabel(context, formatted, pointX, pointY);
        }
    }
    /// <summary>
    /// Date-time range navigator whose left and right tooltips show the elapsed time since an
    /// offset set through SetOffsetDateTime, rather than the clock time.
    /// </summary>
    public class AvantiDateTimeRangeNavigator : SfDateTimeRangeNavigator
    {
        /// <summary>
        /// Until SetOffsetDateTime is called this is default(DateTime), which is DateTime.MinValue.
        /// </summary>
        DateTime _OffsetDateTime;
        public AvantiDateTimeRangeNavigator(Android.Content.Context context): base(context) { }
        public AvantiDateTimeRangeNavigator(Android.Content.Context context, IAttributeSet attribute): base(context, attribute) { }
        public AvantiDateTimeRangeNavigator(Android.Content.Context context, IAttributeSet attribute, int defaultStyle): base(context, attribute, defaultStyle) { }
        /// <summary>
        /// Tooltips are relative to the intended start only after this has been called.
        /// </summary>
        public void SetOffsetDateTime(DateTime dt)
        {
            _OffsetDateTime = dt;
        }
        protected override void DrawLeftTooltip(Canvas canvas, string text, float posX, float posY)
        {
            DateTime current;
            // The difference is computed even when parsing fails. Only a parsed value is passed
            // through WithinTwelveHours, so an unparsed one stays MinValue minus the offset.
            bool parsed = DateTime.TryParse(text, out current);
            TimeSpan ts = current - _OffsetDateTime;
            if (parsed)
            {
                // Tooltips use a 12-hour clock, so keep the elapsed time within one 12-hour cycle.
                ts = StringUtils.WithinTwelveHours(ts);
            }
            var formatted = ts.ToString();
            base.DrawLeftTooltip(canvas, formatted, posX, posY);
        }
        /// <summary>
        /// Applies the same conversion as DrawLeftTooltip to the right-hand tooltip.
        /// </summary>
        protected override void DrawRightTooltip(Canvas canvas, string text, float posX, float posY)
        {
            DateTime current;
            bool parsed = DateTime.TryParse(text, out current);
            TimeSpan ts = current - _OffsetDateTime;
            if (parsed)
            {
                // Tooltips use a 12-hour clock, so keep the elapsed time within one 12-hour cycle.
                ts = StringUtils.WithinTwelveHours(ts);
            }
            var formatted = ts.ToString();
            base.DrawRightTooltip(canvas, formatted, posX, posY);
        }
    }
    /// <summary>
    /// Vertical line annotation that shows a numeric axis label rounded to two decimal places.
    /// </summary>
    public class AvantiLineAnnotation : VerticalLineAnnotation
    {
        protected override void DrawAxisLabel(Canvas context, string label, double pointX, double pointY)
        {
            var slider = Convert.ToDouble(label);
            // Example: 3.14159 is drawn as "3.14" and 2 as "2.00".
            var formatted = $"{slider:0.00}";
            base.DrawAxisLabel(context, formatted, pointX, pointY);
        }
    }
    /// <summary>
    /// Wizard card for choosing the trigger channel from a spinner whose first entry, "None",
    /// clears the choice.
    /// </summary>
    class CardChannel : CardFragment
    {
        Spinner _Spinner;
        TextView _LabelTxt;

        /// <summary>
        /// When false, the next Update call skips rebuilding the spinner and sets the flag back to
        /// true. The selection handler clears it just before notifying the adapter.
        /// </summary>
        bool _ShouldRefreshFlag = true;
        public CardChannel(int index, TopActivity activity, TrignoTriggerInfo ti, Android.Support.V4.App.FragmentPagerAdapter adapter)
            :base(index, activity, ti, adapter)
        {
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.card_step_1, container, false);
            _LabelTxt = view.FindViewById<TextView>(Resource.Id.txtContent);
            _Spinner = view.FindViewById<Spinner>(Resource.Id.sp);
            _LabelTxt.Text = Resources.GetString(Resource.String.trigger_msg_channel);
            UpdateSpinner();
            return view;
        }
        void UpdateSpinner()
        {
            // Position 0 is always "None"; channel descriptions from the enum are appended after
            // it depending on the trigger type.
            var emgList = new List<string>()
            {
                "None"
            };
            var accList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, VelleRel.TrignoAttribute.AccAttribute>().ToList();
            var gyroList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, VelleRel.TrignoAttribute.GyroAttribute>().ToList();
            var finalList = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, VelleRel.TrignoAttribute.RmsAttribute>().ToList();
            // EMGWithRMS offers acc, gyro and RMS channels, RMSOnly offers acc and gyro, and
            // EMGOnly offers acc only. Any other type leaves just "None".
            switch (_TrignoTriggerInfo.TriggerType)
            {
                case TrignoTriggerType.EMGWithRMS:
                    {
                        emgList = emgList.Concat(accList).Concat(gyroList).Concat(finalList).ToList();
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
            var adapter = new ArrayAdapter(_Activity, Android.Resource.Layout.SimpleSpinnerItem, emgList);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _Spinner.Adapter = adapter;
            // A stored channel is reselected only if its description is in the current list;
            // otherwise the spinner keeps its position. When no channel is stored, "None" is
            // selected.
            if (_TrignoTriggerInfo.TriggerChannelType.HasValue)
            {
                if (emgList.Contains(StringUtils.GetDescription(_TrignoTriggerInfo.TriggerChannelType)))
                {
                    var index = emgList.IndexOf(StringUtils.GetDescription(_TrignoTriggerInfo.TriggerChannelType));
                    _Spinner.SetSelection(index);
                }
            }
            else
            {
                _Spinner.SetSelection(0);
            }
            // Removing before adding keeps exactly one subscription, even though UpdateSpinner
            // runs on every refresh.
            _Spinner.ItemSelected -= _Spinner_ItemSelected;
            _Spinner.ItemSelected += _Spinner_ItemSelected;
        }
        void _Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = sender as Spinner;
            // "None" clears the channel and does not advance. Any other entry maps its description
            // back to the enum value and moves to the next card.
            if (e.Position == 0)
            {
                _TrignoTriggerInfo.TriggerChannelType = null;
            }
            else
            {
                var selectedValue = (string)spinner.SelectedItem;
                var type = StringUtils.GetEnumValueFromDescription<TransformChannelTypes>(selectedValue);
                _TrignoTriggerInfo.TriggerChannelType = type;
                GoNext();
            }
            _ShouldRefreshFlag = false;
            _Adapter.NotifyDataSetChanged();
        }
        /// <summary>
        /// Rebuilds the spinner unless a selection has just cleared the flag; in either case the
        /// flag is re-armed for the next call.
        /// </summary>
        public override void Update()
        {
            if(_ShouldRefreshFlag)
            {
                UpdateSpinner();
            }
            _ShouldRefreshFlag = true;
        }
    }
}
