// Stand-in for the Android host's Android.Text: text-changed event data and the input filter and spanned-text interfaces.
using System;
using System.Collections.Generic;
using Java.Lang;

namespace Android.Text
{
    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        // The new text.
        public IEnumerable<char> Text { get; }
    }

    public partial interface ISpanned : ICharSequence
    {
    }

    public partial interface IInputFilter
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }
}
