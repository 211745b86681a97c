// Stand-in for the Android host's Android.Widget ProgressBar and SeekBar: they keep their progress; a SeekBar
// raises ProgressChanged when its progress changes.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class ProgressBar : View
    {
        private int mProgress;

        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Indeterminate { get; set; }

        public int Progress
        {
            get { return mProgress; }
            set
            {
                if (value == mProgress)
                {
                    return;
                }
                // Any value is kept, with no maximum, while Android holds the progress between its
                // minimum and maximum.
                mProgress = value;
                OnProgressChanged(value);
            }
        }

        internal virtual void OnProgressChanged(int progress)
        {
        }
    }

    public partial class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context)
        {
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        internal override void OnProgressChanged(int progress)
        {
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, progress));
        }

        public partial class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress)
            {
                SeekBar = seekBar;
                Progress = progress;
            }

            public SeekBar SeekBar { get; }

            public int Progress { get; }
        }
    }
}
