// Stand-in for Com.Syncfusion.Charts.ChartColorModel and ChartColorPalette: named palettes of series colours.
using System.Collections.Generic;
using Android.Graphics;

namespace Com.Syncfusion.Charts
{
    public enum ChartColorPalette
    {
        Default,
        Metro,
        Natural
    }

    public partial class ChartColorModel
    {
        public ChartColorModel()
        {
        }

        public ChartColorModel(ChartColorPalette palette)
        {
            ColorPalette = palette;
        }

        public ChartColorPalette ColorPalette { get; set; }

        /// <summary>
        /// A new list holding the palette's colours in order (ten of each palette).
        /// </summary>
        public List<Color> GetColors(ChartColorPalette palette)
        {
            int[] rgb;
            // The stub returns fixed ten-colour tables. Any palette this switch does not name,
            // Default included, falls to the last table.
            switch (palette)
            {
                case ChartColorPalette.Metro:
                    rgb = new int[] { 0x1E88E5, 0xE53935, 0x43A047, 0xFB8C00, 0x8E24AA, 0x00ACC1, 0xFDD835, 0x6D4C41, 0xD81B60, 0x546E7A };
                    break;
                case ChartColorPalette.Natural:
                    rgb = new int[] { 0x3F7F3F, 0xC08040, 0x4F6FA0, 0xA04F4F, 0x8F8F3F, 0x5F9F9F, 0x9F6F9F, 0x7F5F3F, 0x3F5F7F, 0xAF9F6F };
                    break;
                default:
                    rgb = new int[] { 0x2196F3, 0xF44336, 0x4CAF50, 0xFF9800, 0x9C27B0, 0x009688, 0xFFC107, 0x795548, 0xE91E63, 0x607D8B };
                    break;
            }
            List<Color> colors = new List<Color>();
            foreach (int value in rgb)
            {
                colors.Add(new Color((value >> 16) & 0xFF, (value >> 8) & 0xFF, value & 0xFF));
            }
            return colors;
        }
    }
}
