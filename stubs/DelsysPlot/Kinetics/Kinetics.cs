// Stand-in for the kinetics views of DelsysPlot.AndroidPlot.Kinetics: KineticsPieView, a gauge for one plot model.
// It keeps its model and time window; nothing is drawn.
using Android.Content;
using Android.Views;
using DelsysPlot.AndroidPlot.Model;

namespace DelsysPlot.AndroidPlot.Kinetics
{
    public partial interface IKineticsView
    {
        /// <summary>
        /// Redraws only the data, up to currentPivot.
        /// </summary>
        void InvalidateDataOnly(float currentPivot);
    }

    public partial class KineticsPieView : View, IKineticsView
    {
        private readonly PlotModel mPlotModel;
        private float mXMin;
        private float mXMax;
        private float mCurrentPivot;

        public KineticsPieView(Context context, PlotModel model, float xMin, float xMax) : base(context)
        {
            mPlotModel = model;
            mXMin = xMin;
            mXMax = xMax;
            mCurrentPivot = xMin;
        }

        public void InvalidateDataOnly(float currentPivot)
        {
            mCurrentPivot = currentPivot;
        }
    }
}
