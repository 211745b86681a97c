// Stand-in for the recording-file library's Shpf.ShpfFile: writes and reads a recording (header, channel
// parameters, data frames) in a simple binary format of its own, described below.
//
// Format (little-endian, System.IO.BinaryWriter encoding; strings are length-prefixed UTF-8, null stored as "\0"):
//   magic     4 bytes "SHPF", int32 format version (1)
//   header    int32 processor type, int32 data source, int32 channel count, int32 values per frame,
//             int32 total frames (-1 until FinishWrite patches it)
//   params    int32 count, then per channel: int32 index, double gain, double center counts, double lsb,
//             double offset, int32 client port, int32 reference channel, double range min, double range max,
//             double sample rate, double max sample rate, double channel skip, int32 averaging width,
//             int32 first average set, bool armed, bool imported, int32 lve parent, double frequency,
//             int32 channel width, string name, string unit, string capture hardware, int32 channel type,
//             int32 data type, string start trigger, string stop trigger, string start time
//   frames    each frame is "values per frame" float32 values, in channel order (channel widths back to back)
// A file whose frame count was never patched (not finished) is read up to its last whole frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Shpf.Exceptions;
using Shpf.Global;

namespace Shpf
{
    public partial class ShpfFile
    {
        private static readonly byte[] Magic = new byte[] { (byte)'S', (byte)'H', (byte)'P', (byte)'F' };
        private const int FormatVersion = 1;
        private const string NullMark = "\0";

        private readonly object mLock = new object();
        private Stream mStream;
        private BinaryWriter mWriter;
        private BinaryReader mReader;
        private ShpfHeader mHeader;
        private List<ShpfChannelParameter> mParameters;
        private long mFrameCountPosition = -1;
        private long mDataStart = -1;
        private int mFramesWritten;
        private int mFramesRead;
        private int mTotalFrames;
        private bool mFinished;

        /// <summary>A file to be read: call LoadShpfFile next.</summary>
        public ShpfFile()
        {
        }

        /// <summary>A file to be written to the given (writable) stream.</summary>
        public ShpfFile(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            mStream = stream;
            mWriter = new BinaryWriter(stream, Encoding.UTF8, true);
        }

        /// <summary>Frames in the file (when reading), or frames written so far (when writing).</summary>
        public int TotalFrames
        {
            get
            {
                lock (mLock)
                {
                    return mWriter != null ? mFramesWritten : mTotalFrames;
                }
            }
        }

        public void WriteHeader(ShpfHeader header)
        {
            if (header == null)
            {
                throw new ArgumentNullException("header");
            }
            lock (mLock)
            {
                RequireWriter();
                if (mHeader != null)
                {
                    throw new ShpfException("Shpf header already written");
                }
                mWriter.Write(Magic);
                mWriter.Write(FormatVersion);
                mWriter.Write((int)header.ProcessorType);
                mWriter.Write((int)header.DataSource);
                mWriter.Write(header.ChannelNum);
                mWriter.Write(header.SampleNumPerFrame);
                mFrameCountPosition = mStream.CanSeek ? mStream.Position : -1;
                mWriter.Write(-1);
                mHeader = header;
            }
        }

        public void WriteParameterList(List<ShpfChannelParameter> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            lock (mLock)
            {
                RequireWriter();
                if (mHeader == null)
                {
                    throw new ShpfException("Shpf header must be written before the parameter list");
                }
                if (mParameters != null)
                {
                    throw new ShpfException("Shpf parameter list already written");
                }
                mWriter.Write(parameters.Count);
                foreach (ShpfChannelParameter p in parameters)
                {
                    WriteParameter(p);
                }
                mWriter.Flush();
                mParameters = new List<ShpfChannelParameter>(parameters);
            }
        }

        public void WriteDataFrame(float[] frame)
        {
            if (frame == null)
            {
                throw new ArgumentNullException("frame");
            }
            lock (mLock)
            {
                RequireWriter();
                if (mParameters == null)
                {
                    throw new ShpfException("Shpf header and parameter list must be written before data frames");
                }
                if (mFinished)
                {
                    throw new ShpfException("Shpf file already finished");
                }
                if (frame.Length != mHeader.SampleNumPerFrame)
                {
                    throw new ShpfException(string.Format("Shpf frame holds {0} values, expected {1}", frame.Length, mHeader.SampleNumPerFrame));
                }
                for (int i = 0; i < frame.Length; i++)
                {
                    mWriter.Write(frame[i]);
                }
                mFramesWritten++;
            }
        }

        /// <summary>Ends writing: stores the frame count in the header and flushes. The caller closes the stream.</summary>
        public void FinishWrite()
        {
            lock (mLock)
            {
                RequireWriter();
                if (mFinished)
                {
                    return;
                }
                mFinished = true;
                if (mHeader == null)
                {
                    mWriter.Flush();
                    return;
                }
                mHeader.TotalFrames = mFramesWritten;
                mWriter.Flush();
                if (mFrameCountPosition >= 0 && mStream.CanSeek)
                {
                    long end = mStream.Position;
                    mStream.Position = mFrameCountPosition;
                    mWriter.Write(mFramesWritten);
                    mWriter.Flush();
                    mStream.Position = end;
                }
            }
        }

        /// <summary>Opens a recording for reading from the given stream (read from its current position).</summary>
        public void LoadShpfFile(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            lock (mLock)
            {
                mStream = stream;
                mWriter = null;
                mReader = new BinaryReader(stream, Encoding.UTF8, true);
                mHeader = null;
                mParameters = null;
                mFramesRead = 0;
                try
                {
                    byte[] magic = mReader.ReadBytes(Magic.Length);
                    if (magic.Length != Magic.Length || magic[0] != Magic[0] || magic[1] != Magic[1] || magic[2] != Magic[2] || magic[3] != Magic[3])
                    {
                        throw new ShpfException("Not a Shpf file");
                    }
                    int version = mReader.ReadInt32();
                    if (version != FormatVersion)
                    {
                        throw new ShpfException("Unsupported Shpf file version " + version);
                    }
                    ShpfProcessorType processor = (ShpfProcessorType)mReader.ReadInt32();
                    ShpfDataSource source = (ShpfDataSource)mReader.ReadInt32();
                    int channelNum = mReader.ReadInt32();
                    int perFrame = mReader.ReadInt32();
                    int storedFrames = mReader.ReadInt32();
                    if (channelNum < 0 || perFrame < 0)
                    {
                        throw new ShpfException("Shpf header invalid");
                    }
                    mHeader = new ShpfHeader(processor, source, channelNum, perFrame);

                    int count = mReader.ReadInt32();
                    if (count < 0)
                    {
                        throw new ShpfException("Shpf parameter list invalid");
                    }
                    mParameters = new List<ShpfChannelParameter>(count);
                    for (int i = 0; i < count; i++)
                    {
                        mParameters.Add(ReadParameter());
                    }
                    mDataStart = stream.Position;

                    int framesInData = storedFrames;
                    if (stream.CanSeek)
                    {
                        long frameBytes = (long)perFrame * sizeof(float);
                        long available = frameBytes == 0 ? 0 : (stream.Length - mDataStart) / frameBytes;
                        if (storedFrames < 0 || storedFrames > available)
                        {
                            framesInData = (int)available;
                        }
                    }
                    mTotalFrames = Math.Max(0, framesInData);
                    mHeader.TotalFrames = mTotalFrames;
                }
                catch (EndOfStreamException)
                {
                    throw new ShpfException("Shpf file truncated");
                }
            }
        }

        public ShpfHeader ReadHeader()
        {
            lock (mLock)
            {
                RequireLoaded();
                return mHeader;
            }
        }

        public List<ShpfChannelParameter> ReadParameterList()
        {
            lock (mLock)
            {
                RequireLoaded();
                return new List<ShpfChannelParameter>(mParameters);
            }
        }

        /// <summary>Reads the next data frame (SampleNumPerFrame values).</summary>
        public float[] ReadDataFrame()
        {
            lock (mLock)
            {
                RequireLoaded();
                if (mFramesRead >= mTotalFrames)
                {
                    throw new ShpfException("No more Shpf data frames");
                }
                if (mStream.CanSeek)
                {
                    mStream.Position = mDataStart + (long)mFramesRead * mHeader.SampleNumPerFrame * sizeof(float);
                }
                float[] frame = new float[mHeader.SampleNumPerFrame];
                try
                {
                    for (int i = 0; i < frame.Length; i++)
                    {
                        frame[i] = mReader.ReadSingle();
                    }
                }
                catch (EndOfStreamException)
                {
                    throw new ShpfException("Shpf file truncated");
                }
                mFramesRead++;
                return frame;
            }
        }

        private void RequireWriter()
        {
            if (mWriter == null)
            {
                throw new ShpfException("Shpf file not opened for writing");
            }
        }

        private void RequireLoaded()
        {
            if (mReader == null || mHeader == null)
            {
                throw new ShpfException("Shpf file not loaded");
            }
        }

        private void WriteParameter(ShpfChannelParameter p)
        {
            mWriter.Write(p.ChannelIndex);
            mWriter.Write(p.Gain);
            mWriter.Write(p.CenterVoltageCounts);
            mWriter.Write(p.LsbAsVoltage);
            mWriter.Write(p.VoltageOffset);
            mWriter.Write(p.ActiveClientPort);
            mWriter.Write(p.ReferenceChannel);
            mWriter.Write(p.RangeMin);
            mWriter.Write(p.RangeMax);
            mWriter.Write(p.SampleRate);
            mWriter.Write(p.MaxSampleRate);
            mWriter.Write(p.ChannelSkip);
            mWriter.Write(p.AveragingWindowWidth);
            mWriter.Write(p.FirstContinuousAverageSampleSet);
            mWriter.Write(p.Armed);
            mWriter.Write(p.Imported);
            mWriter.Write(p.LveParent);
            mWriter.Write(p.Frequency);
            mWriter.Write(p.ChannelWidth);
            WriteString(p.Name);
            WriteString(p.Unit);
            WriteString(p.CaptureHardware);
            mWriter.Write((int)p.ChannelType);
            mWriter.Write((int)p.DataType);
            WriteString(p.StartTrigger);
            WriteString(p.StopTrigger);
            WriteString(p.StartTime);
        }

        private ShpfChannelParameter ReadParameter()
        {
            int channelIndex = mReader.ReadInt32();
            double gain = mReader.ReadDouble();
            double center = mReader.ReadDouble();
            double lsb = mReader.ReadDouble();
            double offset = mReader.ReadDouble();
            int port = mReader.ReadInt32();
            int reference = mReader.ReadInt32();
            double rangeMin = mReader.ReadDouble();
            double rangeMax = mReader.ReadDouble();
            double sampleRate = mReader.ReadDouble();
            double maxSampleRate = mReader.ReadDouble();
            double skip = mReader.ReadDouble();
            int averagingWidth = mReader.ReadInt32();
            int firstAverageSet = mReader.ReadInt32();
            bool armed = mReader.ReadBoolean();
            bool imported = mReader.ReadBoolean();
            int lveParent = mReader.ReadInt32();
            double frequency = mReader.ReadDouble();
            int width = mReader.ReadInt32();
            string name = ReadString();
            string unit = ReadString();
            string hardware = ReadString();
            HpfChannelType channelType = (HpfChannelType)mReader.ReadInt32();
            ChannelDataType dataType = (ChannelDataType)mReader.ReadInt32();
            string startTrigger = ReadString();
            string stopTrigger = ReadString();
            string startTime = ReadString();
            return new ShpfChannelParameter(channelIndex, gain, center, lsb, offset, port, reference, rangeMin, rangeMax,
                sampleRate, maxSampleRate, skip, averagingWidth, firstAverageSet, armed, imported, lveParent, frequency,
                width, name, unit, hardware, channelType, dataType, startTrigger, stopTrigger, startTime);
        }

        private void WriteString(string value)
        {
            mWriter.Write(value ?? NullMark);
        }

        private string ReadString()
        {
            string value = mReader.ReadString();
            return value == NullMark ? null : value;
        }
    }
}
