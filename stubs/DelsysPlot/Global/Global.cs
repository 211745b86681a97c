// Stand-in for DelsysPlot.AndroidPlot.Global: the shared time line (GlobalPlotDataBase), the plot colours and the
// layout weights and margins of plot containers.
using System.Collections.Generic;
using Android.Graphics;

namespace DelsysPlot.AndroidPlot.Global
{
    /// <summary>
    /// The time line every live plot starts with: a 10 second window from 0.
    /// </summary>
    public partial class GlobalPlotDataBase
    {
        private static readonly GlobalPlotDataBase sInstance = new GlobalPlotDataBase();

        private GlobalPlotDataBase()
        {
            X_TimeLine_Min = 0f;
            X_TimeLine_Max = 10f;
            X_TimeLine_Range = 10f;
            X_TimeLine_Current = 0f;
        }

        public static GlobalPlotDataBase Instance
        {
            get { return sInstance; }
        }

        public float X_TimeLine_Min { get; }

        public float X_TimeLine_Max { get; }

        public float X_TimeLine_Range { get; }

        public float X_TimeLine_Current { get; }
    }

    /// <summary>
    /// Line colours: PlotColorsList for dark backgrounds, LightPlotColorsList for light ones.
    /// </summary>
    public static partial class PlotColors
    {
        public static readonly List<Color> PlotColorsList = new List<Color>
        {
            new Color(0, 200, 255),
            new Color(255, 210, 0),
            new Color(120, 230, 90),
            new Color(255, 110, 110),
            new Color(200, 140, 255),
            new Color(255, 160, 60),
            new Color(80, 255, 210),
            new Color(255, 120, 220)
        };

        public static readonly List<Color> LightPlotColorsList = new List<Color>
        {
            new Color(0, 90, 180),
            new Color(190, 60, 0),
            new Color(20, 130, 40),
            new Color(170, 0, 60),
            new Color(100, 40, 170),
            new Color(150, 110, 0),
            new Color(0, 120, 120),
            new Color(90, 90, 90)
        };
    }

    /// <summary>
    /// Weights and margins (pixels) of a plot container: a header row over up to MAX_PlotView_Num plot rows, each
    /// row an info column on the left and the plot on the right.
    /// </summary>
    public static partial class PlotViewWrapperContainerConstraints
    {
        public const int MAX_PlotView_Num = 4;

        public const float Vertical_WeightSum = 4f;
        public const float UP_Vertical_Weight = 0.4f;
        public const float Mid_PlotView_Vertical_Weight = 3.6f;

        public const float Horizontal_WeightSum = 5f;
        public const float Line_Container_Horizontal_Left_Weight = 1f;
        public const float Line_Container_Horizontal_Right_Weight = 4f;
        public const float Bar_Container_Horizontal_Left_Weight = 1f;
        public const float Bar_Container_Horizontal_Right_Weight = 4f;

        public const int PlotViewWrapper_Margin_Left = 4;
        public const int PlotViewWrapper_Margin_Top = 4;
        public const int PlotViewWrapper_Margin_Right = 4;
        public const int PlotViewWrapper_Margin_Bot = 4;

        public const int PlotViewWrapper_InfoArea_Margin_Left = 4;
        public const int PlotViewWrapper_InfoArea_Margin_Top = 4;

        public const int PlotViewWrapper_YAxis_Margin_Left = 2;
        public const int PlotViewWrapper_YAxis_Margin_Top = 4;
        public const int PlotViewWrapper_YAxis_Margin_Bot = 4;

        public const int PlotViewWrapper_LineArea_Margin_Left = 2;
        public const int PlotViewWrapper_LineArea_Margin_Top = 4;
        public const int PlotViewWrapper_LineArea_Margin_Right = 4;
        public const int PlotViewWrapper_LineArea_Margin_Bot = 4;
    }
}
