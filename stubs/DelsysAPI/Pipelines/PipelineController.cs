// Stand-in for the sensor SDK's DelsysAPI.Pipelines.PipelineController: the process-wide list of pipelines, one per
// data source added.
using System;
using System.Collections.Generic;
using DelsysAPI.DelsysDevices;

namespace DelsysAPI.Pipelines
{
    public partial class PipelineController
    {
        private static readonly PipelineController sInstance = new PipelineController();
        private readonly object mLock = new object();
        private readonly List<Pipeline> mPipelines = new List<Pipeline>();

        private PipelineController()
        {
        }

        public static PipelineController Instance
        {
            get { return sInstance; }
        }

        /// <summary>The pipelines, in the order their sources were added.</summary>
        public IReadOnlyList<Pipeline> PipelineIds
        {
            get
            {
                lock (mLock)
                {
                    return mPipelines.ToArray();
                }
            }
        }

        /// <summary>Builds a pipeline on a data source and adds it after the existing ones.</summary>
        public Pipeline AddPipeline(IDelsysDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            Pipeline pipeline = new Pipeline(device);
            lock (mLock)
            {
                mPipelines.Add(pipeline);
            }
            return pipeline;
        }

        /// <summary>
        /// Stops every pipeline (without raising its events) and removes them all, so that the next source added is
        /// PipelineIds[0] again (for example between two app launches in one test process).
        /// </summary>
        public void RemoveAllPipelines()
        {
            List<Pipeline> removed;
            lock (mLock)
            {
                removed = new List<Pipeline>(mPipelines);
                mPipelines.Clear();
            }
            foreach (Pipeline pipeline in removed)
            {
                pipeline.Shutdown();
            }
        }
    }
}
