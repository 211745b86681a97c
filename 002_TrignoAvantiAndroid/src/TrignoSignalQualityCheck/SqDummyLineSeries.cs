/*
 * Holds the drawing state for one plotted line: a stroke paint colored from the shared plot
 * palette, a path, and a channel tag, all exposed through read-write properties.
 */
using System;
using System.Collections.Generic;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Global;

namespace TrignoAvantiAndroid.TrignoSignalQualityCheck
{
    public class SQdummyLineSeries
    {
        /// <summary>
        /// The constructor stores the tag and builds every drawing object, so each property has a
        /// non-null value from construction on.
        /// </summary>
        public SQdummyLineSeries(String tag)
        {
            mChannelTag = tag;

            mPaint = new Paint();

            // choose random color for this line
            Random r = new Random();
            // Each instance uses its own Random, so line colors are picked independently and two
            // series can get the same color.
            int num = r.Next(0, PlotColors.PlotColorsList.Count - 1);

            mPaint.Color = PlotColors.PlotColorsList[num];

            // The paint width is in pixels.
            mPaint.StrokeWidth = 3;


            //normally this would be FILL when its a shape.
            mPaint.SetStyle(Paint.Style.Stroke);
            // The path starts empty.
            mPath = new Path();
            mPreviousPoint = new DataPoint();
            mData = new List<DataPoint>();

            mDataBuffer = new DataPointPlotBuffer();
            mDataBufferToPlot = new List<DataPoint>();

        }

        public Path LinePath
        {
            get { return mPath; }
            set { mPath = value; }
        }

        public Paint SeriesPaint
        {
            get { return mPaint; }
            set { mPaint = value; }
        }

        public String ChannelTag
        {
            get { return mChannelTag; }
            set { mChannelTag = value; }
        }

        private Paint mPaint;
        private Path mPath;

        private List<DataPoint> mData;
        private DataPoint mPreviousPoint;
        private DataPointPlotBuffer mDataBuffer;
        private List<DataPoint> mDataBufferToPlot;

        private String mChannelTag;

    }//SQdummyLineSeries
}
