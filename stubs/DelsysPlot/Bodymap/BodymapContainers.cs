// Stand-in for the body map containers of DelsysPlot.AndroidPlot.Bodymap: a body picture for a set of plot models
// on which sensors are placed (BodymapConfigContainer, BodymapNamingContainer), shown (BodymapPreloadContainer) or
// followed live (BodymapContainer). They keep the models and the placed sensors; nothing is drawn.
// A user's actions: PlaceSensor (touching a muscle to put a sensor there), TapSensor (tapping a placed sensor),
// RemoveSensor (taking a placed sensor off).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Model;

namespace DelsysPlot.AndroidPlot.Bodymap
{
    /// <summary>
    /// The body map on which the user places the models' sensors, taps them and takes them off.
    /// </summary>
    public partial class BodymapConfigContainer : ViewGroup
    {
        private readonly Dictionary<Guid, PlotModel> mPlotModelDictionary;
        private readonly bool mEditable;
        private readonly BodySensorImageView mBodyImage;

        public BodymapConfigContainer(Context context, Dictionary<Guid, PlotModel> inputModelDictionary, bool editable) : base(context)
        {
            mPlotModelDictionary = inputModelDictionary;
            mEditable = editable;
            mBodyImage = new BodySensorImageView(context);
        }

        public event EventHandler<ClickBodySensorEventArgs> BodySensorClickedEvent;

        public event EventHandler<BodySensorViewCreateEventArgs> SensorViewCreateEvent;

        public event EventHandler<BodySensorViewDeleteEventArgs> SensorViewDeleteEvent;

        /// <summary>
        /// Shows the placed sensor id as not selected.
        /// </summary>
        public void DeselectSensor(Guid id)
        {
            BodymapPlacements.Deselect(mBodyImage, id);
        }

        /// <summary>
        /// What a user's touch on a muscle of the body picture does while the sensor of model id is being
        /// placed: the sensor is put there and SensorViewCreateEvent is raised.
        /// </summary>
        public void PlaceSensor(Guid id, string muscleName, PointF touchPoint)
        {
            BodySensorViewCreateEventArgs args = BodymapPlacements.PlaceByUser(mBodyImage, mPlotModelDictionary, id, muscleName, touchPoint);
            SensorViewCreateEvent?.Invoke(this, args);
        }

        /// <summary>
        /// What a user's tap on the placed sensor id does: its selection toggles and BodySensorClickedEvent is
        /// raised with the new state.
        /// </summary>
        public void TapSensor(Guid id)
        {
            bool selected = BodymapPlacements.Toggle(mBodyImage, id);
            BodySensorClickedEvent?.Invoke(this, new ClickBodySensorEventArgs(id, selected));
        }

        /// <summary>
        /// What a user's removal of the placed sensor id does: it leaves the body and SensorViewDeleteEvent is
        /// raised.
        /// </summary>
        public void RemoveSensor(Guid id)
        {
            mBodyImage.Placements.Remove(id);
            SensorViewDeleteEvent?.Invoke(this, new BodySensorViewDeleteEventArgs());
        }
    }

    /// <summary>
    /// The body map showing where the sensors of a loaded template sit; the user taps them.
    /// </summary>
    public partial class BodymapPreloadContainer : ViewGroup
    {
        private readonly Dictionary<Guid, PlotModel> mPlotModelDictionary;
        private readonly bool mEditable;
        private readonly BodySensorImageView mBodyImage;

        public BodymapPreloadContainer(Context context, Dictionary<Guid, PlotModel> inputModelDictionary, bool editable) : base(context)
        {
            mPlotModelDictionary = inputModelDictionary;
            mEditable = editable;
            mBodyImage = new BodySensorImageView(context);
        }

        public event EventHandler<ClickBodySensorEventArgs> BodySensorClickedEvent;

        /// <summary>
        /// Puts the sensor of model id on the body at location (as saved before), without raising events.
        /// </summary>
        public void CreateBodySensorView(Guid id, Matrix imageMatrix, PointF location, string muscleName, int bodymapTag)
        {
            BodymapPlacements.Place(mBodyImage, mPlotModelDictionary, id, imageMatrix, location, muscleName, bodymapTag);
        }

        /// <summary>
        /// Shows the placed sensor id as not selected.
        /// </summary>
        public void DeselectSensor(Guid id)
        {
            BodymapPlacements.Deselect(mBodyImage, id);
        }

        /// <summary>
        /// What a user's tap on the placed sensor id does: its selection toggles and BodySensorClickedEvent is
        /// raised with the new state.
        /// </summary>
        public void TapSensor(Guid id)
        {
            bool selected = BodymapPlacements.Toggle(mBodyImage, id);
            BodySensorClickedEvent?.Invoke(this, new ClickBodySensorEventArgs(id, selected));
        }
    }

    /// <summary>
    /// The body map on which the user places one sensor and names its muscle.
    /// </summary>
    public partial class BodymapNamingContainer : ViewGroup
    {
        private readonly Dictionary<Guid, PlotModel> mPlotModelDictionary;
        private Guid mSelectedModel;

        public BodymapNamingContainer(Context context, Dictionary<Guid, PlotModel> inputModelDictionary) : base(context)
        {
            mPlotModelDictionary = inputModelDictionary;
            BodyImage = new BodySensorImageView(context);
        }

        /// <summary>
        /// The body picture.
        /// </summary>
        public BodySensorImageView BodyImage { get; }

        /// <summary>
        /// The view id of the body picture.
        /// </summary>
        public int BodymapID
        {
            get { return BodyImage.Id; }
        }

        public event EventHandler<BodySensorViewCreateEventArgs> SensorViewCreateEvent;

        /// <summary>
        /// The model whose sensor is being placed.
        /// </summary>
        public void SetSelectedModel(Guid id)
        {
            mSelectedModel = id;
        }

        /// <summary>
        /// Puts the sensor of model id on the body at location (as saved before), without raising events.
        /// </summary>
        public void CreateBodySensorView(Guid id, Matrix imageMatrix, PointF location, string muscleName, int bodymapTag)
        {
            BodymapPlacements.Place(BodyImage, mPlotModelDictionary, id, imageMatrix, location, muscleName, bodymapTag);
        }

        /// <summary>
        /// What a user's touch on a muscle of the body picture does while the sensor of model id is being
        /// placed: the sensor is put there and SensorViewCreateEvent is raised.
        /// </summary>
        public void PlaceSensor(Guid id, string muscleName, PointF touchPoint)
        {
            BodySensorViewCreateEventArgs args = BodymapPlacements.PlaceByUser(BodyImage, mPlotModelDictionary, id, muscleName, touchPoint);
            SensorViewCreateEvent?.Invoke(this, args);
        }
    }

    /// <summary>
    /// The live body map: each model's sensor on the body, following the data up to the current time.
    /// </summary>
    public partial class BodymapContainer : ViewGroup
    {
        private readonly Dictionary<Guid, PlotModel> mPlotModelDictionary;
        private float mCurrentPivot;

        public BodymapContainer(Context context, Dictionary<Guid, PlotModel> inputModelDictionary) : base(context)
        {
            mPlotModelDictionary = inputModelDictionary;
            mFlipButton = new Button(context);
            mScrollView = new ScrollView(context);
        }

        /// <summary>
        /// The button that turns the body picture between front and back.
        /// </summary>
        public Button mFlipButton;

        /// <summary>
        /// The scrolling list of the sensors beside the picture.
        /// </summary>
        public ScrollView mScrollView;

        public void InvalidateBodymapContainer(float currentPivot)
        {
            mCurrentPivot = currentPivot;
        }
    }

    /// <summary>
    /// Placing, selecting and deselecting sensors on a body picture (shared by the containers).
    /// </summary>
    internal static partial class BodymapPlacements
    {
        public static void Place(BodySensorImageView image, Dictionary<Guid, PlotModel> models, Guid id, Matrix imageMatrix, PointF location, string muscleName, int bodymapTag)
        {
            BodySensorPlacement placement = new BodySensorPlacement();
            placement.SensorID = id;
            placement.Name = NameOf(models, id);
            placement.MuscleName = muscleName;
            placement.Location = location;
            placement.ImageMatrix = imageMatrix;
            placement.BodymapTag = bodymapTag;
            image.Placements[id] = placement;
        }

        /// <summary>
        /// Places the sensor where the user touched, on the picture now shown (its side is the map tag).
        /// </summary>
        public static BodySensorViewCreateEventArgs PlaceByUser(BodySensorImageView image, Dictionary<Guid, PlotModel> models, Guid id, string muscleName, PointF touchPoint)
        {
            Matrix matrix = new Matrix();
            matrix.Set(image.ImageMatrix);
            int tag = (int)image.GetCurrentImageID();
            Place(image, models, id, matrix, touchPoint, muscleName, tag);
            return new BodySensorViewCreateEventArgs(id, NameOf(models, id), muscleName, touchPoint, matrix, tag);
        }

        /// <summary>
        /// Toggles the selection of a placed sensor and gives the new state (false for a sensor not on the body).
        /// </summary>
        public static bool Toggle(BodySensorImageView image, Guid id)
        {
            BodySensorPlacement placement;
            if (!image.Placements.TryGetValue(id, out placement))
            {
                return false;
            }
            placement.IsSelected = !placement.IsSelected;
            return placement.IsSelected;
        }

        public static void Deselect(BodySensorImageView image, Guid id)
        {
            BodySensorPlacement placement;
            if (image.Placements.TryGetValue(id, out placement))
            {
                placement.IsSelected = false;
            }
        }

        /// <summary>
        /// The name of the model with this id (the models are keyed by their own id; the sensor id is looked up too).
        /// </summary>
        private static string NameOf(Dictionary<Guid, PlotModel> models, Guid id)
        {
            PlotModel model;
            if (models != null && models.TryGetValue(id, out model))
            {
                return model.ModelName;
            }
            if (models != null)
            {
                foreach (PlotModel candidate in models.Values)
                {
                    if (candidate.SensorID == id)
                    {
                        return candidate.ModelName;
                    }
                }
            }
            return string.Empty;
        }
    }
}
