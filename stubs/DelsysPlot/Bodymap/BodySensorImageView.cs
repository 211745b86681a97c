// Stand-in for the body pictures of DelsysPlot.AndroidPlot.Bodymap: BodySensorImageView (a body picture, front or
// back, with the sensors placed on it) and BodyImageView (the same picture as a plain view). Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace DelsysPlot.AndroidPlot.Bodymap
{
    public partial class BodySensorImageView : View
    {
        public enum ImageID
        {
            Front,
            Back
        }

        private ImageID mCurrentImage = ImageID.Front;

        public BodySensorImageView(Context context) : base(context)
        {
            Placements = new Dictionary<Guid, BodySensorPlacement>();
            ImageMatrix = new Matrix();
        }

        /// <summary>
        /// Where the picture is (scale and offset) on screen.
        /// </summary>
        internal Matrix ImageMatrix { get; }

        /// <summary>
        /// The sensors placed on the picture, by sensor id.
        /// </summary>
        internal Dictionary<Guid, BodySensorPlacement> Placements { get; }

        public ImageID GetCurrentImageID()
        {
            return mCurrentImage;
        }

        public void ChangeImage(ImageID image)
        {
            mCurrentImage = image;
        }
    }

    public partial class BodyImageView : BodySensorImageView
    {
        public BodyImageView(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// One sensor on the body picture.
    /// </summary>
    internal partial class BodySensorPlacement
    {
        public Guid SensorID;
        public string Name;
        public string MuscleName;
        public PointF Location;
        public Matrix ImageMatrix;
        public int BodymapTag;
        public bool IsSelected;
    }
}
