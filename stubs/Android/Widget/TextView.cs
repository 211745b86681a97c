// Stand-in for the Android host's Android.Widget text views: TextView, EditText, Button and the compound buttons.
using System;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class TextView : View
    {
        private string mText = "";
        private Android.Graphics.Color mTextColor = Android.Graphics.Color.Black;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        // A user's typing: the text is kept and TextChanged is raised.
        public string Text
        {
            get { return mText; }
            set
            {
                mText = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(mText));
            }
        }

        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        public string Hint { get; set; }

        public GravityFlags Gravity { get; set; }

        public float TextSize { get; set; }

        // The size is kept as given, in any unit.
        public void SetTextSize(ComplexUnitType unit, float size)
        {
            // The unit is ignored, while Android converts the size to pixels, so its TextSize
            // reads in pixels.
            TextSize = size;
        }

        public void SetTextColor(Android.Graphics.Color color)
        {
            mTextColor = color;
        }

        public enum BufferType
        {
            Normal
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class CheckedTextView : TextView
    {
        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class CompoundButton : Button
    {
        private bool mChecked;

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        // A click on the button toggles it, then runs the click handlers.
        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }

        // A user's tap on the button: a change of state raises CheckedChange.
        public bool Checked
        {
            get { return mChecked; }
            set
            {
                if (mChecked == value)
                {
                    return;
                }
                mChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
