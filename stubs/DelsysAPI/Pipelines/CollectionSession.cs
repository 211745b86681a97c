// Part of the sensor SDK stand-in: one collection run of a pipeline, on its own background thread. Each batch covers
// the same span of time for every sensor channel the transforms read, so the channels stay lined up in time: two frames
// of the channels with the longest frames, and of a channel with shorter frames the whole frames that end within the
// span (two or more; the part of a frame left over is carried to the next batch). The transforms run in the order they
// were added and each mapped output channel becomes one TransformData. Batches are raised at the pace of the frames
// (scaled by the source's TimeScale) until the pipeline stops it, an input that was given samples runs out, or the run
// time is reached.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DelsysAPI.Channels;
using DelsysAPI.Channels.BT;
using DelsysAPI.Channels.Transform;
using DelsysAPI.Transforms;

namespace DelsysAPI.Pipelines
{
    internal sealed class CollectionSession
    {
        private sealed class ChannelStream
        {
            public int Position;
            public long Frames;
            public double[] Window;
            public int WindowCount;
            public int WindowNext;
            public double WindowSum;
        }

        private readonly Pipeline mPipeline;
        private readonly List<Transform> mTransforms;
        private readonly List<ChannelTransform> mOutputs;
        private readonly List<ChannelBt> mSensorChannels;
        private readonly Dictionary<ChannelBt, ChannelStream> mStreams = new Dictionary<ChannelBt, ChannelStream>();
        private readonly double mRunTime;
        private readonly double mTimeScale;
        private readonly double mFrame;
        private readonly double mBatchSeconds;
        private readonly ManualResetEventSlim mStop = new ManualResetEventSlim(false);
        private readonly TaskCompletionSource<bool> mExited = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private Thread mThread;

        public CollectionSession(Pipeline pipeline, List<Transform> transforms, List<ChannelTransform> outputs, double runTime, double timeScale, SynchronizationContext context)
        {
            mPipeline = pipeline;
            mTransforms = transforms;
            mOutputs = outputs;
            mRunTime = runTime;
            mTimeScale = timeScale > 0 ? timeScale : 1;
            Context = context;
            mSensorChannels = transforms.SelectMany(t => t.InputChannels).OfType<ChannelBt>().Distinct().ToList();
            mFrame = mSensorChannels.Count > 0 ? mSensorChannels.Max(c => c.FrameInterval) : 0.015;
            mBatchSeconds = Pipeline.FramesPerBatch * mFrame;
            foreach (ChannelBt channel in mSensorChannels)
            {
                mStreams[channel] = new ChannelStream();
            }
        }

        /// <summary>The synchronization context Start was called on (events that end the run are raised there).</summary>
        public SynchronizationContext Context { get; private set; }

        /// <summary>Completes when the collection thread has ended.</summary>
        public Task Exited
        {
            get { return mExited.Task; }
        }

        public void Begin()
        {
            foreach (Transform transform in mTransforms)
            {
                transform.Reset();
            }
            mThread = new Thread(Run) { IsBackground = true, Name = "Collection" };
            mThread.Start();
        }

        public void RequestStop()
        {
            mStop.Set();
        }

        private void Run()
        {
            bool finished = false;
            try
            {
                Stopwatch clock = Stopwatch.StartNew();
                long batch = 0;
                double elapsed = 0;
                while (!mStop.IsSet)
                {
                    if (elapsed + mBatchSeconds > mRunTime + 1e-9)
                    {
                        finished = true;
                        break;
                    }
                    TransformData[] data = BuildBatch(batch + 1);
                    if (data == null)
                    {
                        finished = true;
                        break;
                    }
                    batch++;
                    double due = batch * mBatchSeconds / mTimeScale * 1000.0;
                    int wait = (int)Math.Max(0, Math.Round(due - clock.Elapsed.TotalMilliseconds));
                    if (mStop.Wait(wait))
                    {
                        break;
                    }
                    mPipeline.RaiseDataReady(data);
                    elapsed += mBatchSeconds;
                }
            }
            catch (Exception e)
            {
                mPipeline.WriteDebug("Collection failed: " + e);
                finished = true;
            }
            finally
            {
                if (finished && !mStop.IsSet)
                {
                    mPipeline.OnSessionFinished(this);
                }
                mExited.TrySetResult(true);
            }
        }

        // The given batch (counted from 1), or null when an input that was given samples has run out.
        private TransformData[] BuildBatch(long batch)
        {
            Dictionary<Guid, double[]> values = new Dictionary<Guid, double[]>();
            Dictionary<Guid, bool[]> lost = new Dictionary<Guid, bool[]>();
            foreach (ChannelBt channel in mSensorChannels)
            {
                double[] block;
                bool[] blockLost;
                ChannelStream stream = mStreams[channel];
                long frames = (long)Math.Floor(batch * Pipeline.FramesPerBatch * (mFrame / channel.FrameInterval) + 1e-9);
                if (!ReadSensorChannel(channel, (int)(frames - stream.Frames) * channel.SamplesPerFrame, out block, out blockLost))
                {
                    return null;
                }
                stream.Frames = frames;
                values[channel.Id] = block;
                lost[channel.Id] = blockLost;
            }
            foreach (Transform transform in mTransforms)
            {
                double[][] inputs = new double[transform.InputChannels.Count][];
                bool[][] inputLost = new bool[transform.InputChannels.Count][];
                for (int i = 0; i < inputs.Length; i++)
                {
                    Guid id = transform.InputChannels[i].Id;
                    inputs[i] = values[id];
                    inputLost[i] = lost[id];
                }
                double[][] outputs;
                bool[][] outputLost;
                transform.Process(inputs, inputLost, out outputs, out outputLost);
                for (int j = 0; j < transform.OutputChannels.Count; j++)
                {
                    values[transform.OutputChannels[j].Id] = outputs[j];
                    lost[transform.OutputChannels[j].Id] = outputLost[j];
                }
            }
            TransformData[] data = new TransformData[mOutputs.Count];
            for (int i = 0; i < mOutputs.Count; i++)
            {
                Guid id = mOutputs[i].Id;
                data[i] = new TransformData(id, new List<double>(values[id]), new List<bool>(lost[id]));
            }
            return data;
        }

        // The next count samples of a sensor channel: its input's samples, or their moving RMS for an RMS channel.
        private bool ReadSensorChannel(ChannelBt channel, int count, out double[] block, out bool[] blockLost)
        {
            block = new double[count];
            blockLost = new bool[count];
            ChannelStream stream = mStreams[channel];
            IList<double> samples = channel.Owner.Signals != null ? channel.Owner.Signals.GetSamples(channel.Input) : null;
            if (samples != null && stream.Position + count > samples.Count)
            {
                return false;
            }
            if (channel.IsRms && stream.Window == null)
            {
                stream.Window = new double[Math.Max(1, channel.RmsWindow)];
            }
            for (int k = 0; k < count; k++)
            {
                double x = samples != null ? samples[stream.Position + k] : 0;
                bool isLost = double.IsNaN(x);
                if (isLost)
                {
                    x = 0;
                }
                if (channel.IsRms)
                {
                    double square = x * x;
                    if (stream.WindowCount == stream.Window.Length)
                    {
                        stream.WindowSum -= stream.Window[stream.WindowNext];
                    }
                    else
                    {
                        stream.WindowCount++;
                    }
                    stream.Window[stream.WindowNext] = square;
                    stream.WindowSum += square;
                    stream.WindowNext = (stream.WindowNext + 1) % stream.Window.Length;
                    x = Math.Sqrt(Math.Max(0, stream.WindowSum) / stream.WindowCount);
                }
                block[k] = x;
                blockLost[k] = isLost;
            }
            stream.Position += count;
            return true;
        }
    }
}
