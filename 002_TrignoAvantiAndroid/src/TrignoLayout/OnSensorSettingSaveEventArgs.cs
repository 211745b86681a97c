/*
 * Event data for a saved sensor setting. It carries the sensor's index, mode and alias name, which
 * are set once by the constructor and then read through get-only properties.
 */
using Android.Views;
using Android.Widget;
using System;
using Xamarin.Forms.Platform.Android;

namespace TrignoAvantiAndroid.TrignoLayout
{
    public class OnSensorSettingSaveEventArgs : EventArgs
    {
        private int mIndex;
        private string mAliasName;
        private string mMode;

        public int Index { get => mIndex; }
        public string AliasName { get => mAliasName; }
        public string Mode { get => mMode; }

        /// <summary>
        /// The arguments come in the order index, mode, alias, which is not the order of the
        /// properties.
        /// </summary>
        public OnSensorSettingSaveEventArgs(int index, string mode, string aliasName)
        {
            this.mMode = mode;
            this.mIndex = index;
            this.mAliasName = aliasName;
        }
    }
}
