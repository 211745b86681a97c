// Stand-in for the Android host's Android.Graphics drawing types: Paint, Canvas, Bitmap, Path, Matrix, Point, PointF,
// Rect and Typeface. They keep what they are given; drawing is a renderer's job, so Canvas draws nothing.
using System;

namespace Android.Graphics
{
    public partial class Paint : Java.Lang.Object
    {
        private Style mStyle;

        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        public void SetStyle(Style style)
        {
            mStyle = style;
        }

        public enum Style
        {
            Stroke = 1
        }
    }

    public partial class Canvas : Java.Lang.Object
    {
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }
    }

    public partial class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            // Only the size is taken and src's pixels are not copied, unlike Android, which scales
            // them into the new bitmap.
            return new Bitmap(dstWidth, dstHeight);
        }
    }

    public partial class Path : Java.Lang.Object
    {
    }

    // A 3x3 matrix, kept as its nine values in row-major order.
    public partial class Matrix : Java.Lang.Object
    {
        private readonly float[] mValues = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        public void GetValues(float[] values)
        {
            Array.Copy(mValues, values, 9);
        }

        public void SetValues(float[] values)
        {
            Array.Copy(values, mValues, 9);
        }

        public void Set(Matrix src)
        {
            src.GetValues(mValues);
        }
    }

    public partial class Point : Java.Lang.Object
    {
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }

    public partial class PointF : Java.Lang.Object
    {
        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public void Set(PointF p)
        {
            X = p.X;
            Y = p.Y;
        }
    }

    public partial class Rect : Java.Lang.Object
    {
    }

    public enum TypefaceStyle
    {
        Bold = 1
    }

    public partial class Typeface : Java.Lang.Object
    {
        private Typeface(string familyName, TypefaceStyle style)
        {
            mFamilyName = familyName;
            mStyle = style;
        }

        private readonly string mFamilyName;
        private readonly TypefaceStyle mStyle;

        public static Typeface Create(string familyName, TypefaceStyle style)
        {
            return new Typeface(familyName, style);
        }
    }
}
