/*
 * Supplies the pages of a trigger setup pager: cards that pick a trigger type, either from a row
 * of generated buttons or from a spinner, and cards that edit the trigger threshold for the chosen
 * channel. Each card reads and writes the TrignoTriggerInfo handed to its base class, so a choice
 * made on one page is seen by another page when its Update runs. Choosing a type stores the enum
 * value, tells the owning adapter that its data changed and moves on with GoNext. Threshold cards
 * convert typed text into Threshold, and their Done button closes the adapter. For the RmsAccAxis
 * channel the value shown and typed is the stored value times 1000.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using VelleRel.TrignoTrigger;
using TrignoAttribute = VelleRel.TrignoAttribute;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoAdapter;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// Threshold page of the step-by-step flow; unlike CardThreshold it refreshes the card after
    /// every edit and closes a TriggerCardStepAdapter.
    /// </summary>
    class CardStepThreshold : CardFragment
    {
        Spinner _Spinner;
        TextView _LabelTxt;
        EditText _ThresholdTxt;
        TextView _ThresholdLabel;
        Button _DoneBtn;

        public CardStepThreshold(int index, TopActivity activity, TrignoTriggerInfo ti, FragmentPagerAdapter adapter)
            : base(index, activity, ti, adapter)
        {

        }

        /// <summary>
        /// Wires the controls of card_step_threshold, then runs Update so the unit label and text
        /// match the current channel. The TextChanged handler is attached before Update sets the
        /// text, so that assignment raises the handler once with the formatted value, which it
        /// parses back into Threshold.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.card_step_threshold, container, false);

            _LabelTxt = v.FindViewById<TextView>(Resource.Id.label);
            _LabelTxt.Text = this.Resources.GetString(Resource.String.trigger_step2_label);
            _ThresholdLabel = v.FindViewById<TextView>(Resource.Id.threshold_lable);
            _ThresholdTxt = v.FindViewById<EditText>(Resource.Id.threshold_edittext);
            _ThresholdTxt.TextChanged += _ThresholdTxt_TextChanged;
            Update();

            _DoneBtn = v.FindViewById<Button>(Resource.Id.done_button);
            _DoneBtn.Click += _DoneBtn_Click;
            return v;
        }

        void _DoneBtn_Click(object sender, EventArgs e)
        {

            // The card must be hosted by a TriggerCardStepAdapter; the cast throws
            // InvalidCastException for any other adapter.
            TriggerCardStepAdapter parentAdapter = (TriggerCardStepAdapter)this._Adapter;
            parentAdapter.Close();
        }

        /// <summary>
        /// Parses the edited text and stores it as the threshold. Empty text changes nothing, and a
        /// negative number turns the text red and is not stored. Text that float.Parse rejects
        /// throws inside the try and is dropped, so Threshold keeps its previous value.
        /// </summary>
        void _ThresholdTxt_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText p_Editor = sender as EditText;
            try
            {
                if (!String.IsNullOrEmpty(p_Editor.Text.ToString()))
                {
                    float tmp = float.Parse(p_Editor.Text.ToString());
                    if (tmp < 0)
                    {
                        p_Editor.SetTextColor(Android.Graphics.Color.Red);
                    }
                    else
                    {
                        p_Editor.SetTextColor(Android.Graphics.Color.Black);
                        // RmsAccAxis values are typed 1000 times larger than they are stored:
                        // typing 250 stores 0.25, and Update multiplies by 1000 to show 250 again.
                        if (this._TrignoTriggerInfo.TriggerChannelType == TransformChannelTypes.RmsAccAxis)
                        {
                            this._TrignoTriggerInfo.Threshold = (float)tmp / 1000;
                        }
                        else
                        {
                            this._TrignoTriggerInfo.Threshold = (float)tmp;
                        }
                    }
                }


            }
            catch (Exception tex)
            {

            }

            // Runs outside the try, so the card is refreshed even when the text was empty,
            // negative or unparsable.
            UpdateCard();

        }
        /// <summary>
        /// Chooses the unit label from the attribute on the channel type: Rms gives mV, Acc gives G
        /// and Gyro gives Dps. A type carrying none of these keeps whatever label was shown before.
        /// With no channel type the label reads None and the text box is left as it is.
        /// </summary>
        public override void Update()
        {

            if (this._TrignoTriggerInfo.TriggerChannelType != null)
            {
                if (StringUtils.IsEnumContainAttribute<TrignoAttribute.RmsAttribute>(this._TrignoTriggerInfo.TriggerChannelType))
                    _ThresholdLabel.Text = "mV";
                else if (StringUtils.IsEnumContainAttribute<TrignoAttribute.AccAttribute>(this._TrignoTriggerInfo.TriggerChannelType))
                    _ThresholdLabel.Text = "G";
                else if (StringUtils.IsEnumContainAttribute<TrignoAttribute.GyroAttribute>(this._TrignoTriggerInfo.TriggerChannelType))
                    _ThresholdLabel.Text = "Dps";

                // Inverse of the scaling in the text handler: a stored 0.25 becomes 250 before
                // DoFormat2Dig formats it.
                if (this._TrignoTriggerInfo.TriggerChannelType == TransformChannelTypes.RmsAccAxis)
                {
                    _ThresholdTxt.Text = StringUtils.DoFormat2Dig(this._TrignoTriggerInfo.Threshold * 1000);
                }
                else
                {
                    _ThresholdTxt.Text = StringUtils.DoFormat2Dig(this._TrignoTriggerInfo.Threshold);
                }

            }
            else
                _ThresholdLabel.Text = "None";

        }
    }
    /// <summary>
    /// Trigger type page that shows one large button per type instead of a spinner.
    /// </summary>
    class CardStepTrigger : CardFragment
    {
        TextView _LabelTxt;
        LinearLayout _ScrollContainer;

        public CardStepTrigger(int index, TopActivity activity, TrignoTriggerInfo ti, FragmentPagerAdapter adapter)
            : base(index, activity, ti, adapter)
        {

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.card_step_trigger, container, false);
            _LabelTxt = v.FindViewById<TextView>(Resource.Id.label);
            _LabelTxt.Text = this.Resources.GetString(Resource.String.trigger_type);

            // Button captions come from StringUtils filtering TrignoTriggerType by
            // OverthresholdAttribute; each caption is later mapped back to an enum value, so the
            // captions and that lookup must agree.
            var dataSource = StringUtils.FilterStringEnumWithAttributeOf<TrignoTriggerType, TrignoAttribute.OverthresholdAttribute>().ToList();


            _ScrollContainer = v.FindViewById<LinearLayout>(Resource.Id.linearButtonContainer);


            foreach (string item in dataSource)
            {
                Button button = new Button(this._Activity);
                button.SetTextColor(Android.Graphics.Color.Rgb(69, 156, 255));
                button.SetPadding(2, 2, 2, 2);
                button.TextSize = 16;
                // Size and margins are given in pixels, so each button is 200 by 200 pixels
                // whatever the screen density.
                LinearLayout.LayoutParams buttonLayoutParams = new LinearLayout.LayoutParams(200, 200);
                buttonLayoutParams.SetMargins(5, 5, 5, 5);
                button.LayoutParameters = buttonLayoutParams;
                button.SetBackgroundResource(Resource.Drawable.OrangeBtnBg);
                // The caption is also kept in Tag, which the click handler reads to recover the
                // type from the sender.
                button.Tag = item;
                button.Click += Btn_Click;
                button.Text = item;
                _ScrollContainer.AddView(button);

            }


            return v;
        }

        /// <summary>
        /// Stores the clicked type in the shared trigger info, tells the owning adapter its data
        /// changed, refreshes this card and then advances to the next page.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e)
        {
            Button p_Clicked = sender as Button;
            TrignoTriggerType targetType = StringUtils.GetEnumValueFromDescription<TrignoTriggerType>(p_Clicked.Tag.ToString());
            this._TrignoTriggerInfo.TriggerType = targetType;

            this._Adapter.NotifyDataSetChanged();
            UpdateCard();

            GoNext();
        }

        /// <summary>
        /// Nothing to refresh: the buttons do not depend on the trigger info.
        /// </summary>
        public override void Update()
        {
        }
    }

    /// <summary>
    /// Threshold editor for the non-step flow, with the same parsing and scaling as
    /// CardStepThreshold; edits do not call UpdateCard, and Done closes a TriggerCardAdapter.
    /// </summary>
    class CardThreshold : CardFragment
    {
        Spinner _Spinner;
        TextView _LabelTxt;
        EditText _ThresholdTxt;
        TextView _ThresholdLabel;
        Button _DoneBtn;

        public CardThreshold(int index, TopActivity activity, TrignoTriggerInfo ti, FragmentPagerAdapter adapter)
            : base(index, activity, ti, adapter)
        {

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.card_step_threshold, container, false);

            _LabelTxt = v.FindViewById<TextView>(Resource.Id.label);
            _LabelTxt.Text = this.Resources.GetString(Resource.String.trigger_step2_label);
            _ThresholdLabel = v.FindViewById<TextView>(Resource.Id.threshold_lable);
            _ThresholdTxt = v.FindViewById<EditText>(Resource.Id.threshold_edittext);
            _ThresholdTxt.TextChanged += _ThresholdTxt_TextChanged;


            Update();

            _DoneBtn = v.FindViewById<Button>(Resource.Id.done_button);
            _DoneBtn.Click += _DoneBtn_Click;
            return v;
        }

        void _DoneBtn_Click(object sender, EventArgs e)
        {

            // Requires a TriggerCardAdapter host; any other adapter type makes the cast throw.
            TriggerCardAdapter parentAdapter = (TriggerCardAdapter)this._Adapter;
            parentAdapter.Close();
        }

        /// <summary>
        /// A parse failure is swallowed and leaves Threshold unchanged; negative input only turns
        /// the text red.
        /// </summary>
        void _ThresholdTxt_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText p_Editor = sender as EditText;
            try
            {
                if (!String.IsNullOrEmpty(p_Editor.Text.ToString()))
                {
                    float tmp = float.Parse(p_Editor.Text.ToString());
                    if (tmp < 0)
                    {
                        p_Editor.SetTextColor(Android.Graphics.Color.Red);
                    }
                    else
                    {
                        p_Editor.SetTextColor(Android.Graphics.Color.Black);
                        // Same RmsAccAxis scaling: a typed 1500 is stored as 1.5.
                        if (this._TrignoTriggerInfo.TriggerChannelType == TransformChannelTypes.RmsAccAxis)
                        {
                            this._TrignoTriggerInfo.Threshold = (float)tmp / 1000;
                        }
                        else
                        {
                            this._TrignoTriggerInfo.Threshold = (float)tmp;
                        }
                    }
                }


            }
            catch (Exception tex)
            {

            }
        }
        /// <summary>
        /// Same label and text logic as CardStepThreshold.Update; because the handler is attached
        /// first, setting the text here parses it back into Threshold.
        /// </summary>
        public override void Update()
        {

            if (this._TrignoTriggerInfo.TriggerChannelType != null)
            {
                if (StringUtils.IsEnumContainAttribute<TrignoAttribute.RmsAttribute>(this._TrignoTriggerInfo.TriggerChannelType))
                    _ThresholdLabel.Text = "mV";
                else if (StringUtils.IsEnumContainAttribute<TrignoAttribute.AccAttribute>(this._TrignoTriggerInfo.TriggerChannelType))
                    _ThresholdLabel.Text = "G";
                else if (StringUtils.IsEnumContainAttribute<TrignoAttribute.GyroAttribute>(this._TrignoTriggerInfo.TriggerChannelType))
                    _ThresholdLabel.Text = "Dps";

                if (this._TrignoTriggerInfo.TriggerChannelType == TransformChannelTypes.RmsAccAxis)
                {
                    _ThresholdTxt.Text = StringUtils.DoFormat2Dig(this._TrignoTriggerInfo.Threshold * 1000);
                }
                else
                {
                    _ThresholdTxt.Text = StringUtils.DoFormat2Dig(this._TrignoTriggerInfo.Threshold);
                }

            }
            else
                _ThresholdLabel.Text = "None";
        }
    }

    /// <summary>
    /// Spinner-based trigger type page; _TriggerType holds the local choice, with null meaning
    /// None.
    /// </summary>
    public class CardTrigger : CardFragment
    {
        Spinner _Spinner;
        TextView _LabelTxt;
        TrignoTriggerType? _TriggerType = null;

        public CardTrigger(int index, TopActivity activity, TrignoTriggerInfo ti, FragmentPagerAdapter adapter)
            : base(index, activity, ti, adapter)
        {

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.card_fragment, container, false);
            _LabelTxt = v.FindViewById<TextView>(Resource.Id.label);
            _Spinner = v.FindViewById<Spinner>(Resource.Id.spinner1);
            _LabelTxt.Text = this.Resources.GetString(Resource.String.trigger_type);

            _Spinner.ItemSelected += _Spinner_ItemSelected;
            // Holds the same captions as the CardStepTrigger buttons, shifted by one because None
            // takes index 0.
            var dataSource = StringUtils.FilterStringEnumWithAttributeOf<TrignoTriggerType, TrignoAttribute.OverthresholdAttribute>().ToList();
            //We can also select None
            dataSource.Insert(0, "None");
            var adapter = new ArrayAdapter<String>(_Activity, Android.Resource.Layout.SimpleSpinnerItem, dataSource);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _Spinner.Adapter = adapter;
            return v;
        }

        private void _Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner p_Spinner = sender as Spinner;
            // Choosing None clears only the local field and does not advance; any TriggerType
            // already stored in the shared trigger info stays as it was.
            if (e.Position == 0)
            {
                _TriggerType = null;

            }
            else
            {
                // Maps the displayed description back to the enum value, stores it both locally
                // and in the shared trigger info, then moves to the next page.
                TrignoTriggerType targetType = StringUtils.GetEnumValueFromDescription<TrignoTriggerType>((String)p_Spinner.SelectedItem);
                _TriggerType = targetType;
                this._TrignoTriggerInfo.TriggerType = targetType;
                GoNext();
            }
            // Runs for None as well, so the adapter is told its data changed on every selection.
            this._Adapter.NotifyDataSetChanged();

        }

        public override void Update()
        {
        }
    }
    /// <summary>
    /// ViewPager subclass with only the Context constructor, so it is built in code rather than
    /// inflated from XML.
    /// </summary>
    public class CardViewPager : ViewPager
    {
        public CardViewPager(Context context)
            : base(context)
        {
        }
    }
}
