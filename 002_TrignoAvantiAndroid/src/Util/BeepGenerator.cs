/*
 * Wraps one ToneGenerator on the music stream, created once in the constructor at the given volume
 * (default 100, the maximum), and reused by every MakeSound call.
 */
using Android.Media;

namespace TrignoAvantiAndroid.Util
{
    // BeepGenerator plays beep on the devide
    // Reference https://www.tutorialspoint.com/How-to-make-beep-sounds-in-Android
    public class BeepGenerator
    {
        private ToneGenerator toneGenerator;
        private int Volume;
        private int DurationInMilli;

        public BeepGenerator(int volume = 100, int duration = 250)
        {
            Volume = volume;
            DurationInMilli = duration;
            toneGenerator = new ToneGenerator(Stream.Music, Volume);
        }

        public void MakeSound()
        {
            // Plays the DTMF S tone for DurationInMilli milliseconds, 250 by default.
            toneGenerator.StartTone(Android.Media.Tone.DtmfS, DurationInMilli);
        }
    }
}
