/*
 * Builds a Kanban column that shows a body map of the sensors selected on the first pipeline's
 * Bluetooth manager. Construction inflates a layout, empties its root, builds one RMS chart-view
 * plot model per selected component, and hands that dictionary to a naming container placed in the
 * root. UpdateColumn later draws a sensor view on the body image for each selected sensor that
 * already has an image matrix, an image location and a muscle name. Touches on the body image are
 * sent to OnTouch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.SfKanban.Android;
using Android.Content;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components;
using TrignoAvantiAndroid.TrignoSensor;
using DelsysPlot.AndroidPlot.Bodymap;
using TrignoAvantiAndroid.TrignoSummary;
using Android.Graphics;
using Android.App;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoEvent;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Global;
using DelsysAPI.Pipelines;
using TrignoAvantiAndroid.TrignoTrigger;
using VelleRel.TrignoTrigger;
using TrignoAvantiAndroid.Util;
using DelsysAPI.Utils;
using static Android.App.ActionBar;

namespace TrignoAvantiAndroid.ConfigurationFragments
{
    public class BodymapColumn : KanbanColumn, View.IOnTouchListener
    {
        BodymapNamingContainer _BodymapNamingContainer;
        RelativeLayout _RootLayout;

        /// <summary>
        /// Keyed by each model's ID; InitPlotModel builds a fresh dictionary on every call.
        /// </summary>
        Dictionary<Guid, PlotModel> mPlotModelDictionary;

        Context _Context;
        public BodymapColumn(Context context) : base(context)
        {
            _Context = context;

            InitView(context);
        }

        public void InitPlotModel()
        {
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();

            // Walks components by index. First throws if a component has no matching entry in the
            // global sensor list, and Add throws if two selected models share an ID.
            for(int x = 0; x < PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; x++)
            { 
                var item = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[x].Id));
                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[x].State == SelectionState.Selected)
                {
                    PlotModel model = new PlotModel(item.SensorID, item.SensorID, DataFormat.RMS, item.SensorName, ChartType.ChartView);
                    mPlotModelDictionary.Add(model.ID, model);
                }
            }
        }

        private void InitView(Context context)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            inflater.Inflate(Resource.Layout.onSetBodyContainer, this);

            _RootLayout = FindViewById<RelativeLayout>(Resource.Id.rootLayout);
            // Empties whatever the inflated layout put in rootLayout, so the naming container
            // added below is its only child.
            _RootLayout.RemoveAllViews();

            // Has to run before the container is built, because the container receives this
            // dictionary.
            InitPlotModel();
            _BodymapNamingContainer = new BodymapNamingContainer(context, mPlotModelDictionary);
            _BodymapNamingContainer.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            _RootLayout.AddView(_BodymapNamingContainer);
            // Touches on the body image are routed to OnTouch below.
            _BodymapNamingContainer.BodyImage.SetOnTouchListener(this);
        }

        public void UpdateColumn()
        {
            for (int x = 0; x < PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; x++) {
                var item = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[x].Id));

                // All four checks must pass. For example, a selected sensor with a muscle name but
                // a null ImageLocation gets no view on the body map.
                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[x].State == SelectionState.Selected && item.ImageMatrix != null && item.ImageLocation != null && !string.IsNullOrEmpty(item.MuscleName))
                {
                    _BodymapNamingContainer.CreateBodySensorView(item.SensorID, item.ImageMatrix, item.ImageLocation, item.MuscleName, item.BodymapTag);
                }
            }
        }     
        public bool OnTouch(View v, MotionEvent e)
        {
            // Returning true consumes the touch only when the touched view's Id equals BodymapID.
            // Any other view gets false, so its normal touch handling continues.
            if (v.Id == _BodymapNamingContainer.BodymapID)
                return true;
            return false;
        }
    }
}
