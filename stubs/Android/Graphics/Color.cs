// Stand-in for the Android host's Android.Graphics.Color: an ARGB colour value with the named colours the app uses.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public partial struct Color
    {
        private readonly int mArgb;

        public Color(int argb)
        {
            mArgb = argb;
        }

        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            mArgb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff);
        }

        public int ToArgb()
        {
            return mArgb;
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(red, green, blue, alpha);
        }

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue);
        }

        // "#RRGGBB" or "#AARRGGBB".
        public static Color ParseColor(string colorString)
        {
            // Only the hex forms are read; colour names such as "red", which Android also accepts,
            // throw here.
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9))
            {
                uint value;
                if (uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                {
                    return new Color((int)(colorString.Length == 7 ? value | 0xff000000 : value));
                }
            }
            throw new ArgumentException("Unknown color: " + colorString);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X8}", mArgb);
        }

        public static Color AliceBlue
        {
            get { return new Color(unchecked((int)0xFFF0F8FF)); }
        }

        public static Color Aqua
        {
            get { return new Color(unchecked((int)0xFF00FFFF)); }
        }

        public static Color Black
        {
            get { return new Color(unchecked((int)0xFF000000)); }
        }

        public static Color Blue
        {
            get { return new Color(unchecked((int)0xFF0000FF)); }
        }

        public static Color DodgerBlue
        {
            get { return new Color(unchecked((int)0xFF1E90FF)); }
        }

        public static Color Gray
        {
            get { return new Color(unchecked((int)0xFF808080)); }
        }

        public static Color Green
        {
            get { return new Color(unchecked((int)0xFF008000)); }
        }

        public static Color LightBlue
        {
            get { return new Color(unchecked((int)0xFFADD8E6)); }
        }

        public static Color Lime
        {
            get { return new Color(unchecked((int)0xFF00FF00)); }
        }

        public static Color Orange
        {
            get { return new Color(unchecked((int)0xFFFFA500)); }
        }

        public static Color Pink
        {
            get { return new Color(unchecked((int)0xFFFFC0CB)); }
        }

        public static Color Purple
        {
            get { return new Color(unchecked((int)0xFF800080)); }
        }

        public static Color Red
        {
            get { return new Color(unchecked((int)0xFFFF0000)); }
        }

        public static Color SkyBlue
        {
            get { return new Color(unchecked((int)0xFF87CEEB)); }
        }

        public static Color Transparent
        {
            get { return new Color(0); }
        }

        public static Color White
        {
            get { return new Color(unchecked((int)0xFFFFFFFF)); }
        }

        public static Color Yellow
        {
            get { return new Color(unchecked((int)0xFFFFFF00)); }
        }
    }
}
