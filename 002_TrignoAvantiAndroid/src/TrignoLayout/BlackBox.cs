/*
 * Feeds successive blocks of double samples into a signal-quality processor created for the given
 * sample rate. A running counter stamps each block with its sample-index range, so blocks must
 * arrive in order.
 */
using System.Collections.Generic;
using System.Linq;
using TrignoAvantiAndroid.TrignoSignalQualityCheck;

namespace TrignoAvantiAndroid.TrignoLayout
{
    public class BlackBox
    {
        // constructor
        public BlackBox(double fs)
        {
            Fs = fs;
            sqstuff1 = new SignalQualityProcessing.SQProcessor(fs);
        }

        public double BUFFER_SIZE = 0.125; // in seconds

        public SignalQualityProcessing.SQProcessor sqstuff1;

        public double Fs;
        private int mIntermediateSampleCount;
        public int BufferSize;

        private object _syncLock = new object();

        private SubsystemDataBuffer buf = new SubsystemDataBuffer();

        public List<float> copy = new List<float>();

        
        public void PreCompleteCurrentBuffer(List<double> bufferlist)
        {
            buf.InTime = mIntermediateSampleCount;
            buf.OutTime = buf.InTime + bufferlist.Count;
            // Advancing the counter keeps the ranges contiguous: a first block of 10 samples spans
            // 0 to 10, and a following block of 5 spans 10 to 15.
            mIntermediateSampleCount = buf.OutTime;

            var temp = bufferlist.ToList<double>();
            // Each value is narrowed to a single-precision float before being appended.
            var temp2 = temp.ConvertAll<float>(x => (float)x).ToArray();
            sqstuff1.AppendSamples(temp2,
                new SampleTime(buf.InTime),
                new SampleTime(buf.OutTime));
        }

        /// <summary>
        /// One reused instance holds the start and end sample indices of the latest block.
        /// </summary>
        public class SubsystemDataBuffer
        {
            public float[] Data;
            public int InTime;
            public int OutTime;
        }
    }
}
