// Stand-in for the sensor SDK's DelsysAPI.Transforms: the base of the transforms a pipeline runs over collected data,
// and TransformData, the data of one output channel in a batch.
using System;
using System.Collections.Generic;
using DelsysAPI.Channels;
using DelsysAPI.Channels.Transform;

namespace DelsysAPI.Transforms
{
    /// <summary>The data of one output channel for one batch.</summary>
    public partial class TransformData
    {
        internal TransformData(Guid id, List<double> data, List<bool> isLostData)
        {
            Id = id;
            Data = data;
            IsLostData = isLostData;
        }

        /// <summary>The output channel's id (as given back by OutputConfig.MapOutputChannel).</summary>
        public Guid Id { get; private set; }

        public List<double> Data { get; private set; }

        /// <summary>One flag per sample of Data: true where the sample was lost.</summary>
        public List<bool> IsLostData { get; private set; }
    }

    /// <summary>
    /// A transform turns the samples of its input channels into the samples of its output channels, one output sample
    /// per input sample. A lost input sample reads 0 and marks the output samples it feeds as lost.
    /// </summary>
    public abstract partial class Transform
    {
        private readonly List<ChannelBase> mInputs = new List<ChannelBase>();
        private readonly List<ChannelTransform> mOutputs = new List<ChannelTransform>();
        private readonly int mNumberOfInputs;
        private readonly int mNumberOfOutputs;

        protected Transform(int numberOfInputs, int numberOfOutputs)
        {
            if (numberOfInputs < 1 || numberOfOutputs < 1)
            {
                throw new ArgumentOutOfRangeException("numberOfInputs", "A transform needs at least one input and one output");
            }
            mNumberOfInputs = numberOfInputs;
            mNumberOfOutputs = numberOfOutputs;
        }

        internal int InputCount
        {
            get { return mNumberOfInputs; }
        }

        internal int OutputCount
        {
            get { return mNumberOfOutputs; }
        }

        internal List<ChannelBase> InputChannels
        {
            get { return mInputs; }
        }

        internal List<ChannelTransform> OutputChannels
        {
            get { return mOutputs; }
        }

        /// <summary>True when output j depends on input j only (then only input j's lost samples mark output j).</summary>
        internal virtual bool IsChannelWise
        {
            get { return true; }
        }

        /// <summary>Clears what the transform remembers from earlier samples (at the start of a collection).</summary>
        internal abstract void Reset();

        /// <summary>Computes one output sample per output from one sample per input.</summary>
        internal abstract void ComputeSample(double[] inputs, double[] outputs);

        /// <summary>Runs the transform over a batch: inputs[i] are the samples of input channel i.</summary>
        internal void Process(double[][] inputs, bool[][] inputLost, out double[][] outputs, out bool[][] outputLost)
        {
            int count = int.MaxValue;
            for (int i = 0; i < inputs.Length; i++)
            {
                count = Math.Min(count, inputs[i].Length);
            }
            if (inputs.Length == 0)
            {
                count = 0;
            }
            outputs = new double[mNumberOfOutputs][];
            outputLost = new bool[mNumberOfOutputs][];
            for (int j = 0; j < mNumberOfOutputs; j++)
            {
                outputs[j] = new double[count];
                outputLost[j] = new bool[count];
            }
            double[] sampleIn = new double[inputs.Length];
            double[] sampleOut = new double[mNumberOfOutputs];
            for (int k = 0; k < count; k++)
            {
                bool anyLost = false;
                for (int i = 0; i < inputs.Length; i++)
                {
                    bool lost = inputLost[i][k];
                    anyLost |= lost;
                    sampleIn[i] = lost ? 0 : inputs[i][k];
                }
                ComputeSample(sampleIn, sampleOut);
                for (int j = 0; j < mNumberOfOutputs; j++)
                {
                    outputs[j][k] = sampleOut[j];
                    outputLost[j][k] = IsChannelWise ? (j < inputs.Length && inputLost[j][k]) : anyLost;
                }
            }
        }

        /// <summary>Sample rate of input channel i (0 when unknown).</summary>
        internal double InputRate(int index)
        {
            return index < mInputs.Count ? mInputs[index].SampleRate : 0;
        }
    }
}
