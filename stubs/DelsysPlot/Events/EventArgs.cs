// Stand-in for the event arguments of DelsysPlot.AndroidPlot.Events.
using System;
using Android.Graphics;
using DelsysPlot.AndroidPlot.Global;

namespace DelsysPlot.AndroidPlot.Events
{
    /// <summary>
    /// A plot's target ratio changed for the sensor SensorID.
    /// </summary>
    public partial class TargetRatioEventArgs : EventArgs
    {
        public TargetRatioEventArgs(Guid sensorID, float ratio)
        {
            SensorID = sensorID;
            Ratio = ratio;
        }

        public Guid SensorID { get; }

        public float Ratio { get; }
    }

    /// <summary>
    /// The user's gesture on an axis asks for the window Xmin..Xmax.
    /// </summary>
    public partial class OnAxisChangeEventArgs : EventArgs
    {
        public OnAxisChangeEventArgs(GestureMode mode, float xmin, float xmax)
        {
            Mode = mode;
            Xmin = xmin;
            Xmax = xmax;
        }

        public GestureMode Mode { get; }

        public float Xmin { get; }

        public float Xmax { get; }
    }

    public partial class OnAreaSizeChangeEventArgs : EventArgs
    {
        public OnAreaSizeChangeEventArgs(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    /// <summary>
    /// A sensor was placed on the body map: which model (ID, Name), on which muscle, where it was touched,
    /// the body image's matrix at that moment and which body image (front or back) it is on.
    /// </summary>
    public partial class BodySensorViewCreateEventArgs : EventArgs
    {
        public BodySensorViewCreateEventArgs(Guid id, string name, string muscleName, PointF touchPoint, Matrix imageMatrix, int bodymapTag)
        {
            ID = id;
            Name = name;
            MuscleName = muscleName;
            TouchPoint = touchPoint;
            ImageMatrix = imageMatrix;
            BodymapTag = bodymapTag;
        }

        public Guid ID { get; }

        public string Name { get; }

        public string MuscleName { get; }

        public PointF TouchPoint { get; }

        public Matrix ImageMatrix { get; }

        public int BodymapTag { get; }
    }

    /// <summary>
    /// A sensor was taken off the body map.
    /// </summary>
    public partial class BodySensorViewDeleteEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A sensor on the body map was tapped; IsSelected is its state after the tap.
    /// </summary>
    public partial class ClickBodySensorEventArgs : EventArgs
    {
        public ClickBodySensorEventArgs(Guid sensorID, bool isSelected)
        {
            SensorID = sensorID;
            IsSelected = isSelected;
        }

        public Guid SensorID { get; }

        public bool IsSelected { get; }
    }
}
