// Stand-in for the sensor SDK's DelsysAPI.Transforms transforms the app configures: raw data, over-threshold trigger,
// impact filter and impact trigger, Butterworth low-pass filter, inclination and inclination trigger, and
// orientation (quaternion to pitch, roll and yaw). Each computes its output from its input samples.
using System;
using System.Collections.Generic;

namespace DelsysAPI.Transforms
{
    /// <summary>Passes input channel j to output channel j unchanged.</summary>
    public partial class TransformRawData : Transform
    {
        public TransformRawData(int numberOfInputs, int numberOfOutputs)
            : base(numberOfInputs, numberOfOutputs)
        {
        }

        internal override void Reset()
        {
        }

        internal override void ComputeSample(double[] inputs, double[] outputs)
        {
            for (int j = 0; j < outputs.Length; j++)
            {
                outputs[j] = j < inputs.Length ? inputs[j] : 0;
            }
        }
    }

    /// <summary>
    /// Trigger: output j is 1 while input j is above the threshold, else -1 (off is below zero). Once on, it stays on
    /// for at least minWindowInSec seconds (of input samples) even if the input drops back.
    /// </summary>
    public partial class TransformOverThreshold : Transform
    {
        private readonly double mThreshold;
        private readonly double mMinWindowInSec;
        private bool[] mOn;
        private int[] mOnSamples;

        public TransformOverThreshold(int numberOfInputs, int numberOfOutputs, double threshold, double minWindowInSec)
            : base(numberOfInputs, numberOfOutputs)
        {
            mThreshold = threshold;
            mMinWindowInSec = Math.Max(0, minWindowInSec);
        }

        internal override void Reset()
        {
            mOn = null;
            mOnSamples = null;
        }

        internal override void ComputeSample(double[] inputs, double[] outputs)
        {
            if (mOn == null || mOn.Length != outputs.Length)
            {
                mOn = new bool[outputs.Length];
                mOnSamples = new int[outputs.Length];
            }
            for (int j = 0; j < outputs.Length; j++)
            {
                double x = j < inputs.Length ? inputs[j] : 0;
                int minSamples = (int)Math.Ceiling(mMinWindowInSec * InputRate(j));
                if (x > mThreshold)
                {
                    if (!mOn[j])
                    {
                        mOn[j] = true;
                        mOnSamples[j] = 0;
                    }
                }
                else if (mOn[j] && mOnSamples[j] >= minSamples)
                {
                    mOn[j] = false;
                }
                if (mOn[j])
                {
                    mOnSamples[j]++;
                }
                outputs[j] = mOn[j] ? 1 : -1;
            }
        }
    }

    /// <summary>Impact: output j is |mean of input j's last shortWindow samples - mean of its last longWindow samples|.</summary>
    public partial class TransformImpactFilter : Transform
    {
        private readonly ImpactDetector mDetector;

        public TransformImpactFilter(int numberOfInputs, int numberOfOutputs, int shortWindow, int longWindow)
            : base(numberOfInputs, numberOfOutputs)
        {
            mDetector = new ImpactDetector(shortWindow, longWindow);
        }

        internal override void Reset()
        {
            mDetector.Reset();
        }

        internal override void ComputeSample(double[] inputs, double[] outputs)
        {
            for (int j = 0; j < outputs.Length; j++)
            {
                outputs[j] = mDetector.Next(j, j < inputs.Length ? inputs[j] : 0);
            }
        }
    }

    /// <summary>Impact trigger: output j is 1 while the impact of input j (see TransformImpactFilter) is above the threshold, else -1.</summary>
    public partial class TransformImpactOverThreshold : Transform
    {
        private readonly ImpactDetector mDetector;
        private readonly double mThreshold;

        public TransformImpactOverThreshold(int numberOfInputs, int numberOfOutputs, int shortWindow, int longWindow, double threshold)
            : base(numberOfInputs, numberOfOutputs)
        {
            mDetector = new ImpactDetector(shortWindow, longWindow);
            mThreshold = threshold;
        }

        internal override void Reset()
        {
            mDetector.Reset();
        }

        internal override void ComputeSample(double[] inputs, double[] outputs)
        {
            for (int j = 0; j < outputs.Length; j++)
            {
                outputs[j] = mDetector.Next(j, j < inputs.Length ? inputs[j] : 0) > mThreshold ? 1 : -1;
            }
        }
    }

    /// <summary>Second-order Butterworth low-pass filter of each input at the cut-off frequency (Hz) for the input's sample rate.</summary>
    public partial class TransformButterworthLowPassFilter : Transform
    {
        private readonly double mCutoff;
        private Biquad[] mFilters;

        public TransformButterworthLowPassFilter(int numberOfInputs, int numberOfOutputs, double cutoffFrequency)
            : base(numberOfInputs, numberOfOutputs)
        {
            if (cutoffFrequency <= 0)
            {
                throw new ArgumentOutOfRangeException("cutoffFrequency");
            }
            mCutoff = cutoffFrequency;
        }

        internal override void Reset()
        {
            mFilters = null;
        }

        internal override void ComputeSample(double[] inputs, double[] outputs)
        {
            if (mFilters == null || mFilters.Length != outputs.Length)
            {
                mFilters = new Biquad[outputs.Length];
                for (int j = 0; j < outputs.Length; j++)
                {
                    mFilters[j] = Biquad.LowPass(mCutoff, InputRate(j));
                }
            }
            for (int j = 0; j < outputs.Length; j++)
            {
                outputs[j] = mFilters[j].Next(j < inputs.Length ? inputs[j] : 0);
            }
        }
    }

    /// <summary>
    /// Inclination from the three accelerometer axes (inputs X, Y, Z), each averaged over the last smoothingWindow
    /// samples: output i is the angle in degrees between axis i and the horizontal plane, asin(a_i / |a|).
    /// </summary>
    public partial class TransformInclination : Transform
    {
        private readonly InclinationMeter mMeter;

        public TransformInclination(int numberOfInputs, int numberOfOutputs, int smoothingWindow)
            : base(numberOfInputs, numberOfOutputs)
        {
            mMeter = new InclinationMeter(smoothingWindow);
        }

        internal override bool IsChannelWise
        {
            get { return false; }
        }

        internal override void Reset()
        {
            mMeter.Reset();
        }

        internal override void ComputeSample(double[] inputs, double[] outputs)
        {
            mMeter.Next(inputs, outputs);
        }
    }

    /// <summary>Inclination trigger: output i is 1 while the inclination of axis i (see TransformInclination) is above the threshold in degrees, else -1.</summary>
    public partial class TransformInclinationOverThreshold : Transform
    {
        private readonly InclinationMeter mMeter;
        private readonly double mThreshold;

        public TransformInclinationOverThreshold(int numberOfInputs, int numberOfOutputs, int smoothingWindow, double threshold)
            : base(numberOfInputs, numberOfOutputs)
        {
            mMeter = new InclinationMeter(smoothingWindow);
            mThreshold = threshold;
        }

        internal override bool IsChannelWise
        {
            get { return false; }
        }

        internal override void Reset()
        {
            mMeter.Reset();
        }

        internal override void ComputeSample(double[] inputs, double[] outputs)
        {
            mMeter.Next(inputs, outputs);
            for (int j = 0; j < outputs.Length; j++)
            {
                outputs[j] = outputs[j] > mThreshold ? 1 : -1;
            }
        }
    }

    /// <summary>Orientation: from a quaternion (inputs W, X, Y, Z) to pitch, roll and yaw in degrees (outputs 0, 1, 2).</summary>
    public partial class TransformOrientationData : Transform
    {
        public TransformOrientationData(int numberOfInputs, int numberOfOutputs)
            : base(numberOfInputs, numberOfOutputs)
        {
        }

        internal override bool IsChannelWise
        {
            get { return false; }
        }

        internal override void Reset()
        {
        }

        internal override void ComputeSample(double[] inputs, double[] outputs)
        {
            double w = inputs.Length > 0 ? inputs[0] : 1;
            double x = inputs.Length > 1 ? inputs[1] : 0;
            double y = inputs.Length > 2 ? inputs[2] : 0;
            double z = inputs.Length > 3 ? inputs[3] : 0;
            double norm = Math.Sqrt(w * w + x * x + y * y + z * z);
            if (norm > 0)
            {
                w /= norm;
                x /= norm;
                y /= norm;
                z /= norm;
            }
            else
            {
                w = 1;
            }
            double sinPitch = Math.Max(-1, Math.Min(1, 2 * (w * y - z * x)));
            double pitch = Math.Asin(sinPitch);
            double roll = Math.Atan2(2 * (w * x + y * z), 1 - 2 * (x * x + y * y));
            double yaw = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (y * y + z * z));
            double[] angles = { pitch, roll, yaw };
            for (int j = 0; j < outputs.Length; j++)
            {
                outputs[j] = j < 3 ? angles[j] * 180.0 / Math.PI : 0;
            }
        }
    }

    /// <summary>Moving averages over a short and a long window per channel; the impact is their absolute difference.</summary>
    internal sealed class ImpactDetector
    {
        private readonly int mShort;
        private readonly int mLong;
        private readonly Dictionary<int, MovingAverage[]> mChannels = new Dictionary<int, MovingAverage[]>();

        public ImpactDetector(int shortWindow, int longWindow)
        {
            mShort = Math.Max(1, shortWindow);
            mLong = Math.Max(1, longWindow);
        }

        public void Reset()
        {
            mChannels.Clear();
        }

        public double Next(int channel, double x)
        {
            MovingAverage[] averages;
            if (!mChannels.TryGetValue(channel, out averages))
            {
                averages = new[] { new MovingAverage(mShort), new MovingAverage(mLong) };
                mChannels[channel] = averages;
            }
            return Math.Abs(averages[0].Next(x) - averages[1].Next(x));
        }
    }

    /// <summary>Inclination of three accelerometer axes, each smoothed by a moving average.</summary>
    internal sealed class InclinationMeter
    {
        private readonly int mWindow;
        private MovingAverage[] mAxes;

        public InclinationMeter(int window)
        {
            mWindow = Math.Max(1, window);
        }

        public void Reset()
        {
            mAxes = null;
        }

        public void Next(double[] inputs, double[] outputs)
        {
            if (mAxes == null)
            {
                mAxes = new[] { new MovingAverage(mWindow), new MovingAverage(mWindow), new MovingAverage(mWindow) };
            }
            double[] a = new double[3];
            for (int i = 0; i < 3; i++)
            {
                a[i] = mAxes[i].Next(i < inputs.Length ? inputs[i] : 0);
            }
            double magnitude = Math.Sqrt(a[0] * a[0] + a[1] * a[1] + a[2] * a[2]);
            for (int j = 0; j < outputs.Length; j++)
            {
                outputs[j] = (j < 3 && magnitude > 0) ? Math.Asin(Math.Max(-1, Math.Min(1, a[j] / magnitude))) * 180.0 / Math.PI : 0;
            }
        }
    }

    /// <summary>Mean of the last n samples (of all samples so far while fewer than n).</summary>
    internal sealed class MovingAverage
    {
        private readonly double[] mBuffer;
        private int mCount;
        private int mNext;
        private double mSum;

        public MovingAverage(int window)
        {
            mBuffer = new double[Math.Max(1, window)];
        }

        public double Next(double x)
        {
            if (mCount == mBuffer.Length)
            {
                mSum -= mBuffer[mNext];
            }
            else
            {
                mCount++;
            }
            mBuffer[mNext] = x;
            mSum += x;
            mNext = (mNext + 1) % mBuffer.Length;
            return mSum / mCount;
        }
    }

    /// <summary>A second-order IIR section (Butterworth low-pass by the bilinear transform).</summary>
    internal sealed class Biquad
    {
        private readonly double mB0, mB1, mB2, mA1, mA2;
        private readonly bool mPass;
        private double mX1, mX2, mY1, mY2;
        private bool mStarted;

        private Biquad(double b0, double b1, double b2, double a1, double a2, bool pass)
        {
            mB0 = b0;
            mB1 = b1;
            mB2 = b2;
            mA1 = a1;
            mA2 = a2;
            mPass = pass;
        }

        public static Biquad LowPass(double cutoff, double sampleRate)
        {
            if (sampleRate <= 0 || cutoff >= sampleRate / 2)
            {
                return new Biquad(1, 0, 0, 0, 0, true);
            }
            double k = Math.Tan(Math.PI * cutoff / sampleRate);
            double q = 1 / Math.Sqrt(2);
            double norm = 1 / (1 + k / q + k * k);
            double b0 = k * k * norm;
            return new Biquad(b0, 2 * b0, b0, 2 * (k * k - 1) * norm, (1 - k / q + k * k) * norm, false);
        }

        public double Next(double x)
        {
            if (mPass)
            {
                return x;
            }
            if (!mStarted)
            {
                // Start from rest at the first sample, so a constant input passes unchanged.
                mX1 = mX2 = mY1 = mY2 = x;
                mStarted = true;
            }
            double y = mB0 * x + mB1 * mX1 + mB2 * mX2 - mA1 * mY1 - mA2 * mY2;
            mX2 = mX1;
            mX1 = x;
            mY2 = mY1;
            mY1 = y;
            return y;
        }
    }
}
