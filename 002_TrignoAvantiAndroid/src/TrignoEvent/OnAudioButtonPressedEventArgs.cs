/*
 * Event data holding a position and an audio on/off flag, fixed at construction because both
 * setters are private.
 */
using System;

namespace TrignoAvantiAndroid.TrignoEvent
{
    public class OnAudioButtonPressedEventArgs: EventArgs
    {
        public int Position { get; private set; }

        public bool IsAudioOn { get; private set; }

        public OnAudioButtonPressedEventArgs(int position, bool isAudioOn)
        {
            Position = position;
            IsAudioOn = isAudioOn;
        }
    }
}
