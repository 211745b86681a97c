/*
 * Point types handed to charts: a plain X/Y pair, a pie point that raises PropertyChanged when its
 * YValue is set, and a point with high and low bounds around its value. XValue is object, so one
 * type can carry a DateTime, a number of seconds or a channel name.
 */
using System;
using System.ComponentModel;

namespace VelleRel.TrignoSummary
{
    public class SummaryDataPoint
    {
        public object XValue
        {
            get;
            set;
        }

        public double YValue
        {
            get;
            set;
        }

        public SummaryDataPoint(object xVal, double yVal)
        {
            XValue = xVal;
            YValue = yVal;
        }
    }

    public class PieDataPoint : INotifyPropertyChanged
    {
        private double yValue;
        public object XValue
        {
            get;
            set;

        }
        public double YValue
        {
            get
            {
                return yValue;
            }
            set
            {
                yValue = value;
                // Fires on every set, including the one in the constructor, when no handler can be
                // attached yet; XValue changes raise nothing.
                NotifyPropertyChanged("YValue");
            }
        }

        public PieDataPoint(object xVal, double yval)
        {
            XValue = xVal;
            YValue = yval;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // The event field is null while nobody subscribes.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }

    public class SummaryDeviationPoint
    {
        
        public object XValue { get; set; }
        public double YValue { get; set; }
        public double High { get; set; }
        public double Low { get; set; }

        public SummaryDeviationPoint(object xVal, double yVal, double high, double low)
        {
            XValue = xVal;
            YValue = yVal;
            High = high;
            Low = low;
        }
    }


}
