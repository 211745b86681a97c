/*
 * Holds one point as an X value of any type together with numeric fields. In the code here, X is a
 * DateTime, elapsed seconds or a channel name. Each constructor fills only its own fields, so the
 * fields it does not set stay 0. For example, the two-argument form leaves High, Low, Open, Close,
 * Volume and Size at 0.
 */
namespace TrignoAvantiAndroid.TrignoSummary
{
    public class SummaryDataPoint
    {
        public SummaryDataPoint(object xVal, double yVal)
        {
            this.XValue = xVal;
            this.YValue = yVal;
        }

        /// <summary>
        /// The three-argument form copies high into both YValue and High, and low into both Size
        /// and Low. For example, (x, 9, 3) gives Y 9, High 9, Size 3 and Low 3.
        /// </summary>
        public SummaryDataPoint(object xVal, double high, double low)
        {
            this.XValue = xVal;
            this.YValue = this.High = high;
            this.Size = this.Low = low;
        }

        public SummaryDataPoint(object xVal, double open, double high, double low, double close)
        {
            this.XValue = xVal;
            this.Open = open;
            this.High = high;
            this.Low = low;
            this.Close = close;
        }

        public SummaryDataPoint(object xVal, double open, double high, double low, double close, double volume)
        {
            this.XValue = xVal;
            this.Open = open;
            this.High = high;
            this.Low = low;
            this.Close = close;
            this.Volume = volume;
        }

        #region Properties

        public object XValue { get; set; }

        public double YValue { get; set; }

        public double Size { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double Open { get; set; }

        public double Close { get; set; }

        public double Volume { get; set; }

        #endregion
    }
}
