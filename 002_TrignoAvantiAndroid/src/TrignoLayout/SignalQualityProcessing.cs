/*
 * Splits a stream of samples into short blocks and scores their quality as running values: SNR,
 * LineScore, ClippingScore and MotionArtifactScore. AppendSamples maps time-stamped sample arrays
 * onto a sample clock and feeds Append. Append collects samples until one block is full, then
 * calls CompleteCurrentBuffer. That method measures the block, builds an SQBuffer from its
 * spectrum and sorts it into one of several lists. It then ages and prunes the lists, and
 * EstimatesUpdate recomputes decay-weighted averages from them. Those averages feed both the
 * scores and SignalBaseline's sorting of the next block, so results depend on the order blocks
 * arrive in.
 */
using System;
using System.Collections.Generic;
using VelleRel;
using TrignoAvantiAndroid.TrignoSignalQualityCheck;
using System.Linq;
using System.Collections.Concurrent;
using System.Numerics;

namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// Holds the threshold settings and the per-channel processor type.
    /// </summary>
    public class SignalQualityProcessing
    {
        /// <summary>
        /// Public mutable settings shared by every caller; the processor below does not read them.
        /// </summary>
        public static float ClippingThreshold = 0.2f;
        public static float MotionArtifactThreshold = 0.2f;
        public static float NoiseBaselineThreshold = 0.00002f;
        public static float LineNoiseThreshold = 4;

        /// <summary>
        /// Keeps one sample channel's block state, sorted block lists and running scores; one
        /// instance per channel at the sample rate given to the constructor.
        /// </summary>
        public class SQProcessor
        {
            /// <summary>
            /// Static, so one lock guards the sample lists of every processor instance, not just
            /// this one.
            /// </summary>
            private static object _syncLock = new object();
            /// <summary>
            /// A block is classed as line noise when its 45–65 band fraction exceeds LINE_NOISE_MAX
            /// or its summed harmonic fraction exceeds LINE_NOISE_TRIGNO_MAX; both are fractions of
            /// total spectral energy.
            /// </summary>
            public static double LINE_NOISE_MAX = 0.4;
            public static double LINE_NOISE_TRIGNO_MAX = 0.5;
            /// <summary>
            /// Block length as a fraction of the sample rate: at fs = 2000, a block closes after
            /// 0.125 * 2000 = 250 samples.
            /// </summary>
            public static double BUFFER_SIZE = 0.125;
            /// <summary>
            /// The sorting result stored on each SQBuffer; SignalBaseline's return codes 0, 1 and 2
            /// map to Baseline, Signal and MotionArtifact.
            /// </summary>
            public enum EBufferType
            {
                Signal,
                Baseline,
                LineNoise,
                Clipped,
                MotionArtifact,
                Indeterminate
            }
            
            /// <summary>
            /// Decay-weighted averages copied from EstimatesUpdate; they keep their last value
            /// while their list is empty and are fed back into SignalBaseline for the next block.
            /// </summary>
            public float baseline_acrms;
            public float baseline_peakFreq;
            public float baseline_medFreq;

            public float signal_acrms;
            public float signal_peakFreq;
            public float signal_medFreq;

            public float history_acrms;
            public float motion_peakFreq;
            public float motion_medFreq;
            public int baselineCount;
            public int signalCount;
            public int motionCount;
            public int historyCount;

            /// <summary>
            /// Outputs recomputed at the end of every completed block; Flush does not reset them.
            /// </summary>
            public float SNR = 0;
            public float LineScore = 0;
            public float ClippingScore = 0;
            public float MotionArtifactScore = 0; 

            /// <summary>
            /// Sample clock position reached so far; AppendSamples moves it forward and Flush
            /// resets it to zero.
            /// </summary>
            public SampleTime mCurrentTime = SampleTime.Zero;
            /// <summary>
            /// Samples of the block still being filled; guarded by _syncLock and cleared once a
            /// block completes.
            /// </summary>
            public List<float> currentBuffer = new List<float>();
            /// <summary>
            /// historyBuffers holds Baseline and Signal blocks by reference, so the same SQBuffer
            /// object can also sit in baselineBuffers or signalBuffers and share one decay value.
            /// </summary>
            public List<SQBuffer> historyBuffers = new List<SQBuffer>();
            public List<SQBuffer> signalBuffers = new List<SQBuffer> ();
            public List<SQBuffer> baselineBuffers = new List<SQBuffer>();
            public List<SQBuffer> lineNoiseBuffers = new List<SQBuffer>();
            public List<SQBuffer> motionArtifactBuffers = new List<SQBuffer>();

            public double RangeMin = -5.5;
            public double RangeMax = 5.5;

            public double Fs;
            private bool isVisible;
            
            /// <summary>
            /// One completed block: its amplitude measures, spectral peak and median locations,
            /// line-noise fractions and a decay weight used for weighted averages.
            /// </summary>
            public class SQBuffer {
                public const double LINE_AMPL_CUTOFF = 0.00000000000001;
                /// <summary>
                /// Starts at 1 and is multiplied by 0.7 each time it is aged, so older blocks count
                /// less in every weighted average.
                /// </summary>
                public double decay;
                /// <summary>
                /// line_level is the 45–65 band share of spectral energy, line_level_Trigno the
                /// summed share around multiples of 75, and line_level_tot the value used for
                /// LineScore.
                /// </summary>
                public double line_level;
                public double line_level_Trigno;
                public double line_level_tot;  
                public float ac_rms;
                public float pkpk;
                public SampleTime timestamp;
                public EBufferType bufferType;
                public double fs; 
                
                /// <summary>
                /// Values taken as df times a spectrum bin index, not raw indexes.
                /// </summary>
                public double spectrumPeakLoc, spectrumMedLoc; 
                
                /// <summary>
                /// The sorting starts as Indeterminate and becomes LineNoise only when the spectrum
                /// test below says so; CompleteCurrentBuffer decides all other types later.
                /// </summary>
                public SQBuffer(float[] data, float ac_rms, float pkpk, SampleTime timestamp, double fs, Boolean isTrigno) {
                    this.ac_rms = ac_rms; 
                    this.pkpk = pkpk; 
                    this.timestamp = timestamp;
                    this.fs = fs;
                    bufferType = EBufferType.Indeterminate; 
                    
                    double spectrumPeakLoc, spectrumMedLoc;
                    // Widens the samples to double for the spectrum code.
                    double[] DataArray = new double[data.Length];
                    for (int i = 0; i < data.Length; i++) {
                        DataArray[i] = data[i];
                    }                     
                    CalculateHarmonicsCharacteristics(DataArray, fs, out line_level, out line_level_Trigno, out line_level_tot, out spectrumPeakLoc, out spectrumMedLoc, isTrigno);                     
                    this.spectrumPeakLoc = spectrumPeakLoc;
                    this.spectrumMedLoc = spectrumMedLoc;
                    decay = 1;
                    // Both tests run whatever isTrigno is; isTrigno only changes line_level_tot.
                    if (line_level > LINE_NOISE_MAX || line_level_Trigno > LINE_NOISE_TRIGNO_MAX)
                        bufferType = SQProcessor.EBufferType.LineNoise;                     
                }

                /// <summary>
                /// Measures line-noise shares and the spectrum's peak and median locations for one
                /// block of samples.
                /// </summary>
                public static void CalculateHarmonicsCharacteristics(double[] data, double Fs, out double line_level, out double line_level_Trigno, out double line_level_tot, out double spectrumPeak, out double spectrumMed, Boolean isTrigno) {
                    double dataSum = 0; 
                    for (int i = 0; i < data.Length; i++) {
                        dataSum += data[i];                     
                    }
                    // Subtracts the mean first, so a DC offset does not put its energy into bin 0.
                    double dataMean = dataSum / data.Length; 
                    double[] dataZeroMean = new double[data.Count()];
                    for (int i = 0; i < data.Count(); i++) {
                        dataZeroMean[i] = data[i] - dataMean; 
                    }
                    // A one-sided spectrum of N/2 bins; energy is the sum of all its bins, used as
                    // the denominator of every share below.
                    double[] y_spd = AutoPowerSpectrum(dataZeroMean, Fs);
                    double energy = y_spd.Sum(); 
                    
                    double df = 7.99139388351007; 
                    // With this df, line_start = round(45 / 7.991) = round(5.63) = 6 and line_end
                    // = round(65 / 7.991) = round(8.13) = 8, so bins 6 and 7 form the line band.
                    int line_start = (int)Math.Round((45 / df)); 
                    int line_end = (int)Math.Round((65 / df));
                    double el = 0, el_Trigno = 0;
                    for (int i = line_start; i < line_end; i++) {
                        el += y_spd[i];                      
                    }
                    line_level = el / energy; 
                    // Adds the bins around 75, 150 … 900; for j = 1 the range is round(70 / df) =
                    // 9 up to round(80 / df) = 10, so only bin 9 is counted.
                    for (int j = 1; j < 13; j++) {
                        int idx = 75 * j;
                        for (int i = (int)Math.Round((idx - 5) / df); i < (int)Math.Round((idx + 5) / df); i++) {
                            // Skips the last bin and anything past the spectrum's end, so high
                            // harmonics of short spectra are left out.
                            if (i < (y_spd.Length - 1)) {
                                el_Trigno += y_spd[i];
                            }
                        }
                    }
                    line_level_Trigno = el_Trigno / energy;
                    
                    // For a Trigno block the larger of the two shares is reported; otherwise only
                    // the 45–65 band share counts.
                    if (isTrigno) {
                        line_level_tot = Math.Max(line_level_Trigno, line_level);
                    } else {
                        line_level_tot = line_level;
                    }                        

                    // When the line band dominates, its energy is removed from the total so the
                    // median is taken against the rest of the spectrum.
                    if (el / energy > LINE_NOISE_MAX)
                        energy -= el;

                    double spectrum_peak_holder = 0;
                    double spectrum_med_holder = 0;
                    // Half of the remaining energy is the target for the median location.
                    double spectum_med = energy / 2;
                    spectrumPeak = 0;
                    spectrumMed = 0;
                    // Example with bins [1, 2, 3, 4] and no line-band exclusion: the peak is bin
                    // 3, so spectrumPeak ≈ 3 * 7.99 = 23.97; the running sum reaches 1, 3 and then
                    // 6, passing the half-energy of 5 at bin 2, so spectrumMed ≈ 2 * 7.99 = 15.98.
                    for (int i = 0; i < y_spd.Length; i++) {
                        var ysp = y_spd[i]; 
                        // Line-band bins are left out of both the peak and the median only when
                        // that band's share is above LINE_NOISE_MAX, matching the energy reduction
                        // above.
                        if (i >= (int)Math.Round((45 / df)) && i < (int)Math.Round((65 / df)) && line_level > LINE_NOISE_MAX) { 
                        } else {
                            // Uses >=, so when several bins tie, the highest tied bin wins.
                            if (ysp >= spectrum_peak_holder) {
                                spectrum_peak_holder = ysp;
                                spectrumPeak = df * i;
                            }
                            // Keeps adding bins while the running sum is at or below half the
                            // energy; the last bin added gives the median location.
                            if (spectrum_med_holder <= spectum_med) {
                                spectrum_med_holder += ysp;
                                spectrumMed = df * i;
                            }                             
                        }
                    }   
                }

                /// <summary>
                /// Returns a one-sided power spectrum of length N / 2 built with a direct DFT,
                /// which costs N * N complex operations per block.
                /// </summary>
                public static double[] AutoPowerSpectrum(double[] data, double fs)
                {
                    int N = data.Length;
                    double[] hanning = new double[N];
                    for (int i = 0; i < N; i++)
                    {
                        hanning[i] = 1.5 * data[i] * 0.5 * (1 - Math.Cos(2 * Math.PI * i / (N - 1)));                         
                    }
                    // Direct DFT: bin i adds up data[j] * e^(-2πi·j·i/N) over all samples.
                    Complex[] fft = new Complex[N];
                    var expConst = -2.0f * Math.PI / N;
                    for (int i = 0; i < N; i++)
                    {
                        fft[i] = new Complex(); 
                        for (int j = 0; j < N; j++)
                        {
                            fft[i] += data[j] * Complex.FromPolarCoordinates(1, expConst * j * i);                         
                        }
                    }
                    double[] y_spd = new double[N]; 
                    for (int i = 0; i < N; i++)
                    {
                        // Power per bin, scaled by N squared.
                        y_spd[i] = (Math.Pow(fft[i].Real, 2) + Math.Pow(fft[i].Imaginary, 2)) / (N * N);                     
                    }
                    // Keeps only the first half of the bins; bin 0 is copied unchanged.
                    double[] y_att = new double[N / 2];
                    y_att[0] = y_spd[0];
                    for (int i = 1; i < N / 2; i++)
                    {
                        // Doubles bins 1 to N/2 − 1 to fold in the energy of their mirrored
                        // negative-frequency bins.
                        y_att[i] = y_spd[i] * 2;                     
                    }
                    for (int i = 1; i < N / 2; i++)
                    {
                        // These bins are then divided by 1.5; bin 0 is not.
                        y_att[i] = y_att[i] / 1.5;                     
                    }                     
                    return y_att;
                }


            }
			/// <summary>
			/// Fs is the rate Append is given and the unit for the 5 * Fs age limit in
			/// CompleteCurrentBuffer.
			/// </summary>
			public SQProcessor(double fs)
			{
				Fs = fs;
			}

			/// <summary>
			/// Returns true when at least one block was completed during this call; values[k] is
			/// taken as the sample at time t1 + k.
			/// </summary>
			public Boolean AppendSamples(float[] values, SampleTime t1, SampleTime t2)
			{
				// A range that ends before the current clock is ignored.
				if (t2 < mCurrentTime)
					return false;
				if (values != null)
				{

                    try {
                        var retval = false;

                        // Walks the clock from the current position up to t2 and skips times
                        // before t1, so overlapping or late-starting arrays only add their new
                        // samples.
                        for (var t = mCurrentTime; t < t2; t += SampleTime.One)
                        {
                            if ((long)(t - t1) >= 0)
                            {
                                // Append is evaluated before the ||, so every sample of this call
                                // is appended even after a block has completed. mCurrentTime
                                // advances to t2.
                                retval = Append(values[(long)(t - t1)], Fs) || retval;
                            }
                        }

                        // Advanced only after the loop, so every block completed in this call is
                        // stamped with the clock value from the start of the call.
                        mCurrentTime = t2;

                        return retval;

                    } catch (Exception) {
                        // Any exception, such as values being shorter than t2 − t1, drops the rest
                        // of this call and returns false without moving the clock.
                        return false;
                    }
                
				}
				return false;
			}

            /// <summary>
            /// Adds one sample and returns true only when that sample completes a block.
            /// </summary>
            public Boolean Append(float p, double fs) {
                lock (_syncLock) {
                    currentBuffer.Add(p);
                }                                 
                // With fs = 1000 the block closes at 125 samples; a fractional limit such as 0.125
                // * 1001 = 125.125 closes at 126.
                if (currentBuffer.Count >= BUFFER_SIZE * fs) {
                    // Works on a copy, so the sorting runs on a fixed snapshot while the live list
                    // is cleared afterwards under the shared lock.
                    var tmpList = currentBuffer.ToList(); 
                    lock (this) {
                        CompleteCurrentBuffer(fs, tmpList);
                        lock (_syncLock) {
                            currentBuffer.Clear();
                        }
                    }
                    return true;
                }

                return false;
            }
            
            /// <summary>
            /// Measures one finished block, sorts it into a list, ages every list, then recomputes
            /// the averages and the four scores.
            /// </summary>
            public void CompleteCurrentBuffer(double Fs, List<float> list)
            {
                if (list.Count == 0)
                    return;

                float rms, avg, min, max, ac_rms;
                float[] cb;
                lock (this) {
                    cb = new float[list.Count];
                    list.CopyTo(cb);                    
                }

                // Only min, max and ac_rms are used from these results.
                FastSignalCharacteristics(cb, cb.Length, false, out rms, out avg, out min, out max, out ac_rms);
                // A completely flat block is dropped without changing any state.
                if (min == max)
                    return;
                Console.WriteLine("ac_rms :{0}", ac_rms); 
                // A block with almost no AC content counts as no signal and resets the whole
                // processor through Flush.
                if (ac_rms <= 0.0000005)
                {
                    Flush();
                    return;
                }                

                var isboardn = false;
                var isTrigno = false;
                
                // Stamped with mCurrentTime, which is the clock value at the start of the current
                // AppendSamples call.
                SQBuffer currentSignal = new SQBuffer(cb, ac_rms, max - min, mCurrentTime, Fs, isTrigno);
                // Line-noise blocks go only to lineNoiseBuffers; they are not sorted further and
                // do not feed the baseline or signal averages.
                if (currentSignal.bufferType == EBufferType.LineNoise || isboardn) {
                    if (isboardn) {
                        currentSignal.bufferType = EBufferType.Clipped;
                    }
                    lineNoiseBuffers.Add(currentSignal);
                }

                if (currentSignal.bufferType != EBufferType.LineNoise && !isboardn) {
                    // Sorts the block against the averages left by the previous block; on the
                    // first blocks all counts are zero.
                    int bufferType = SignalBaseline(currentSignal.line_level, currentSignal.spectrumPeakLoc, currentSignal.spectrumMedLoc, ac_rms, baseline_acrms, signal_acrms,
                        baseline_peakFreq, signal_peakFreq, motion_peakFreq, baseline_medFreq, signal_medFreq, motion_medFreq, baselineCount, signalCount, motionCount);
                    if (bufferType == 0) {
                        currentSignal.bufferType = SQProcessor.EBufferType.Baseline;
                        // Earlier blocks of the same kind are aged before the new block joins at
                        // decay 1.
                        for (int i = 0; i < baselineBuffers.Count; i++) {
                            baselineBuffers[i].decay *= 0.7;
                        }
                        baselineBuffers.Add(currentSignal);
                        historyBuffers.Add(currentSignal);                         
                    } else if (bufferType == 1) {
                        currentSignal.bufferType = SQProcessor.EBufferType.Signal;
                        for (int i = 0; i < signalBuffers.Count; i++) {
                            signalBuffers[i].decay *= 0.7;
                        }
                        signalBuffers.Add(currentSignal);
                        historyBuffers.Add(currentSignal);                                      
                    } else if (bufferType == 2) {
                        currentSignal.bufferType = EBufferType.MotionArtifact;
                        motionArtifactBuffers.Add(currentSignal);
                    } else { 
                        currentSignal.bufferType = EBufferType.Indeterminate;
                    }

                    // Keeps at most 40 blocks in each of these lists by removing the oldest.
                    if (baselineBuffers.Count > 40) {
                        baselineBuffers.RemoveAt(0);                      
                    }                    
                    if (signalBuffers.Count > 40) {
                        signalBuffers.RemoveAt(0);                     
                    }
                }
                
                

                // Runs backwards so RemoveAt does not skip entries; blocks older than 5 * Fs clock
                // ticks are removed and the rest are aged again.
                for (int i = historyBuffers.Count - 1; i >= 0; i--) {
                    if ((double)(mCurrentTime - historyBuffers[i].timestamp) > (5 * Fs)) {
                        historyBuffers.RemoveAt(i);                      
                    } else {
                        // A Baseline or Signal block added just above is also aged here, and since
                        // it is the same object as in its own list, its decay there changes too.
                        historyBuffers[i].decay *= 0.7;
                    }
                }

                for (int i = lineNoiseBuffers.Count - 1; i >= 0; i--) {
                    if ((double)(mCurrentTime - lineNoiseBuffers[i].timestamp) > (5 * Fs)) {
                        lineNoiseBuffers.RemoveAt(i);                         
                    } else {
                        lineNoiseBuffers[i].decay *= 0.7;
                    }
                }

                for (int i = motionArtifactBuffers.Count - 1; i >= 0; i--) {
                    if ((double)(mCurrentTime - motionArtifactBuffers[i].timestamp) > (5 * Fs)) {
                        motionArtifactBuffers.RemoveAt(i);                        
                    } else {
                        motionArtifactBuffers[i].decay *= 0.7;
                    }
                }

                int signalCountlocal, baselineCountlocal, motionCountLocal, historyCountlocal;

                signalCountlocal = 0;
                baselineCountlocal = 0;
                motionCountLocal = 0;
                historyCountlocal = 0;
                float baseline_acrmsLocal = 0, signal_acrmsLocal = 0, history_acrmsLocal = 0, baseline_peakFreqLocal = 0,
                    signal_peakFreqLocal = 0, motion_peakFreqLocal = 0, baseline_medFreqLocal = 0, signal_medFreqLocal = 0,
                    motion_medFreqLocal = 0;

                // Recomputes every average into locals; the fields below are overwritten only when
                // their list is non-empty, so the last values carry forward.
                EstimatesUpdate(out baseline_acrmsLocal, out signal_acrmsLocal, out history_acrmsLocal, out baseline_peakFreqLocal,
                    out signal_peakFreqLocal, out motion_peakFreqLocal, out baseline_medFreqLocal, out signal_medFreqLocal, out motion_medFreqLocal,
                    out baselineCountlocal, out signalCountlocal, out motionCountLocal, out historyCountlocal);

                baselineCount = baselineCountlocal;
                signalCount = signalCountlocal;
                historyCount = historyCountlocal;
                motionCount = motionCountLocal;

                if (baselineCount > 0) {
                    baseline_acrms = baseline_acrmsLocal;
                    baseline_peakFreq = baseline_peakFreqLocal;
                    baseline_medFreq = baseline_medFreqLocal;
                }
                   
                if (signalCount > 0) {
                    signal_acrms = signal_acrmsLocal;
                    signal_peakFreq = signal_peakFreqLocal;
                    signal_medFreq = signal_medFreqLocal;                    
                }
                if (historyCount > 0) {
                    history_acrms = history_acrmsLocal;
                }
                
                if (motionCount > 0) {                    
                    motion_peakFreq = motion_peakFreqLocal;
                    motion_medFreq = motion_medFreqLocal;
                }

                // SNR is zero until a baseline exists; for example, a history average of 0.02
                // against a baseline of 0.005 gives SNR = 4.
                if (baselineCount == 0) {
                    SNR = 0;
                } else {
                    SNR = (float)history_acrms / baseline_acrms;
                }

                double LinelClockholder = 0d;
                // LineScore is 10 times the decay-weighted mean of line_level from history blocks
                // and line_level_tot from LineNoise blocks; one history block with line_level 0.1
                // gives 1.0.
                if (historyBuffers.Count != 0 || lineNoiseBuffers.Count != 0) {
                    if (lineNoiseBuffers.Count == 0) {
                        LinelClockholder = 10 * historyBuffers.Sum(x => x.line_level * x.decay) / historyBuffers.Sum(x => x.decay);                        
                    } else if (historyBuffers.Count == 0) {
                        LinelClockholder = 10 * lineNoiseBuffers.Where(x => x.bufferType == EBufferType.LineNoise).Sum(x => x.line_level_tot * x.decay) / lineNoiseBuffers.Where(x => x.bufferType == EBufferType.LineNoise).Sum(x => x.decay);                        
                    } else {
                        LinelClockholder = 10 * (historyBuffers.Sum(x => x.line_level * x.decay) + lineNoiseBuffers.Where(x => x.bufferType == EBufferType.LineNoise).Sum(x => x.line_level_tot * x.decay)) / 
                            (historyBuffers.Sum(x => x.decay) + lineNoiseBuffers.Where(x => x.bufferType == EBufferType.LineNoise).Sum(x => x.decay));  
                    }                    
                }

                // Clamped to 0..10, so any weighted line share of 1.0 or more scores 10.
                LineScore = (float)SQUtilities.Clamp<double>(LinelClockholder, 0, 10);

                double clippingtmpholder = 0d;
                if (lineNoiseBuffers.Count > 0) {
                    // Every Clipped block's decay is worth 100 points; a single fresh Clipped
                    // block already reaches the 10 cap.
                    clippingtmpholder = 100 * lineNoiseBuffers.Where(x => x.bufferType == EBufferType.Clipped).Sum(x => x.decay);                     
                }
                ClippingScore = (float)SQUtilities.Clamp(clippingtmpholder, 0, 10);

                double motiontmpholder = 0d; 
                // Motion is scored only once more than five motion blocks are held; for example,
                // decays summing to 0.05 give 100 * 0.05 = 5.
                if (motionCount > 5) {
                    motiontmpholder = 100 * motionArtifactBuffers.Sum(x => x.decay);                    
                }

                MotionArtifactScore = (float)SQUtilities.Clamp(motiontmpholder, 0, 10);
           }

            /// <summary>
            /// One pass computes rms, mean, min, max and ac_rms; ac_rms is the population standard
            /// deviation from Welford's running update.
            /// </summary>
            void FastSignalCharacteristics(float[] pfData, int dataLength, Boolean boolean, out float rms, out float avg, out float min, out float max, out float ac_rms)
            {
                float M = 0, M2 = 0, sum = 0, sum_sq = 0;
                // n is 1-based, so the update formulas divide by the count of samples seen so far.
                int n = 1;
                max = Single.MinValue;
                min = Single.MaxValue; 
                while (n <= dataLength) {
				    float x = pfData[n - 1];
				    if (n == 1) {
					    M2 = 0;
					    M = x;
				    } else {
					    // For [1, 3]: the first sample sets M = 1, M2 = 0; the second gives M2 = 1
					    // * 2 * 2 / 2 = 2 and M = 2, so ac_rms = sqrt(2 / 2) = 1 and rms = sqrt(10
					    // / 2) ≈ 2.24.
					    M2 = M2 + ((n - 1) * (x - M) * (x - M) / n);
					    M = M + ((x - M) / n);
				    } 
				    sum += x;
				    sum_sq += x * x;
				    max = (max > x ? max : x);
				    min = (min < x ? min : x);
				    n++;
			    }
			    // A zero dataLength would divide by zero here; CompleteCurrentBuffer returns on an
			    // empty list before calling this method.
			    rms = (float)Math.Sqrt(sum_sq / dataLength);
			    avg = sum / dataLength;
			    ac_rms = (float)Math.Sqrt(M2 / dataLength);
            }
            
		    /// <summary>
		    /// Resets the clock, the open block, every list and every average, but keeps SNR and
		    /// the four scores at their last values.
		    /// </summary>
		    public void Flush()
            {

                Console.WriteLine("flush called...");
				lock (this)
				{
					mCurrentTime = SampleTime.Zero;
                    lock (_syncLock) {
					    // Replaces the list rather than clearing it, so a snapshot already taken
					    // by Append is not affected.
					    currentBuffer = new List<float>();
                    }
					signal_acrms = 0;
					baseline_acrms = 0;
					history_acrms = 0;
					signalCount = 0;
					baselineCount = 0;
					historyCount = 0;
					motionCount = 0;
					signal_peakFreq = 0;
					baseline_peakFreq = 0;
					motion_peakFreq = 0;
					signal_medFreq = 0;
					baseline_medFreq = 0;
					motion_medFreq = 0;
					baselineBuffers = new List<SQBuffer>();
					signalBuffers = new List<SQBuffer>();
					motionArtifactBuffers = new List<SQBuffer>();
					historyBuffers = new List<SQBuffer>();
					lineNoiseBuffers = new List<SQBuffer>();
				}
			}
 
            /// <summary>
            /// Counts each list and returns decay-weighted means: the sum of value times decay,
            /// divided by the sum of decay.
            /// </summary>
            public void EstimatesUpdate(out float outBaseline_acrms, out float outSignal_acrms, out float outHistory_acrms, out float outBaseline_peakFreq,
               out float outSignal_peakFreq, out float outMotion_peakFreq, out float outBaseline_medFreq, out float outSignal_medFreq, out float outMotion_medFreq,
                out int outBaselineCount, out int outSignalCount, out int outMotionCount, out int outHistoryCount){
                outSignalCount = outBaselineCount = outMotionCount = outHistoryCount = 0;
                outBaseline_acrms = outSignal_acrms = outHistory_acrms = 0;
                outBaseline_peakFreq = outSignal_peakFreq = outMotion_peakFreq = 0;
                outBaseline_medFreq = outSignal_medFreq = outMotion_medFreq = 0;

                // Takes a snapshot of each list so the sums below run over a fixed set of blocks.
                ConcurrentBag<SQBuffer> baselineBuffersLocal = new ConcurrentBag<SQBuffer>();
                ConcurrentBag<SQBuffer> signalBuffersLocal = new ConcurrentBag<SQBuffer>();
                ConcurrentBag<SQBuffer> historyBuffersLocal = new ConcurrentBag<SQBuffer>();
                ConcurrentBag<SQBuffer> motionArtifactBuffersLocal = new ConcurrentBag<SQBuffer>(); 

                for (int i = 0; i < baselineBuffers.Count; i++) {
                    baselineBuffersLocal.Add(baselineBuffers[i]);                                         
                }
                for (int i = 0; i < signalBuffers.Count; i++) {
                    signalBuffersLocal.Add(signalBuffers[i]);                                        
                }
                for (int i = 0; i < historyBuffers.Count; i++) {
                    historyBuffersLocal.Add(historyBuffers[i]);                                         
                }
                for (int i = 0; i < motionArtifactBuffers.Count; i++) {
                    motionArtifactBuffersLocal.Add(motionArtifactBuffers[i]);                                         
                }

                outSignalCount = signalBuffersLocal.Count;
                outBaselineCount = baselineBuffersLocal.Count;
                outMotionCount = motionArtifactBuffersLocal.Count;
                outHistoryCount = historyBuffersLocal.Count;
                if (outBaselineCount > 0) {                    
                    // Example: baseline blocks with ac_rms 1.0 at decay 0.49 and 2.0 at decay 0.7
                    // give (0.49 + 1.4) / 1.19 ≈ 1.59.
                    double tmp1 = baselineBuffersLocal.Sum(x => x.ac_rms * x.decay);
                    double tmp2 = baselineBuffersLocal.Sum(x => x.decay);
                    outBaseline_acrms = (float)(baselineBuffersLocal.Sum(x => x.ac_rms * x.decay) / baselineBuffersLocal.Sum(x => x.decay));
                    outBaseline_peakFreq = (float)(baselineBuffersLocal.Sum(x => x.spectrumPeakLoc * x.decay) / baselineBuffersLocal.Sum(x => x.decay));
                    outBaseline_medFreq = (float)(baselineBuffersLocal.Sum(x => x.spectrumMedLoc * x.decay) / baselineBuffersLocal.Sum(x => x.decay));
                }

                // Signal
                if (outSignalCount > 0) {                    
                    outSignal_acrms = (float)(signalBuffersLocal.Sum(x => x.ac_rms * x.decay) / signalBuffersLocal.Sum(x => x.decay));
                    outSignal_peakFreq = (float)(signalBuffersLocal.Sum(x => x.spectrumPeakLoc * x.decay) / signalBuffersLocal.Sum(x => x.decay));
                    outSignal_medFreq = (float)(signalBuffersLocal.Sum(x => x.spectrumMedLoc * x.decay) / signalBuffersLocal.Sum(x => x.decay));
                }

                // Motion
                if (outMotionCount > 0) {                    
                    outMotion_peakFreq = (float)(motionArtifactBuffersLocal.Sum(x => x.spectrumPeakLoc * x.decay) / motionArtifactBuffersLocal.Sum(x => x.decay));
                    outMotion_medFreq = (float)(motionArtifactBuffersLocal.Sum(x => x.spectrumMedLoc * x.decay) / motionArtifactBuffersLocal.Sum(x => x.decay));
                }

                // History
                if(outHistoryCount > 0) {                    
                    outHistory_acrms = (float)(historyBuffersLocal.Sum(x => x.ac_rms * x.decay) / historyBuffersLocal.Sum(x => x.decay));
                }                
            }

            /// <summary>
            /// Returns 0 for baseline, 1 for signal or 2 for motion artifact, judged by the block's
            /// rms and spectrum location against the current averages.
            /// </summary>
            public int SignalBaseline(double lineLev, double peakLoc, double medLoc, float bufferRms, float bas_acrms, float sig_acrms, float bas_peakFreq,
                float sig_peakFreq, float mot_peakFreq, float bas_medFreq, float sig_medFreq, float mot_medFreq, int basC, int sigC, int motC) {
                // A block whose peak or median location is 10 or below is baseline only if its rms
                // is within 20% of the baseline; otherwise it is motion, which always happens
                // while no baseline exists.
                if (peakLoc > 10 && medLoc > 10) {
                    // Anything quieter than the baseline average is baseline.
                    if (basC > 0 && bufferRms < bas_acrms) {
                        return 0;
                    } else {
                        // Louder than the signal average: motion when both its median and its peak
                        // are closer to the motion averages than to the signal averages; otherwise
                        // signal.
                        if (sigC > 0 && bufferRms > sig_acrms) {
                            if (sigC > 0 && motC > 0 && Math.Abs(medLoc - mot_medFreq) < Math.Abs(medLoc - sig_medFreq)
                                && Math.Abs(peakLoc - mot_peakFreq) < Math.Abs(peakLoc - sig_peakFreq)) {
                                return 2;
                            } else {
                                return 1;                                
                            }
                        } else {
                            // Between the two levels with a median above 50, the block is signal
                            // unless it is close to the baseline level. Example: the very first
                            // block, with peak 80 and median 90 and no counts yet, returns 1.
                            if (medLoc > 50) {
                                // Baseline when the rms is within 20% of the baseline and both the
                                // median and the peak are nearer the baseline averages than the
                                // signal averages.
                                if (sigC > 0 && basC > 0 && sigC > 0 && basC > 0 && Math.Abs(bufferRms - bas_acrms) / bas_acrms <= 0.2 && Math.Abs(medLoc - sig_medFreq) > Math.Abs(medLoc - bas_medFreq)
                                    && Math.Abs(peakLoc - sig_peakFreq) > Math.Abs(peakLoc - bas_peakFreq)) {
                                    return 0;
                                } else if (basC > 0 && Math.Abs(bufferRms - bas_acrms) / bas_acrms <= 0.05) {
                                    return 0;
                                } else {
                                    return 1;                                    
                                }
                            } else {
                                // With a median of 50 or below: signal when both the median and
                                // the peak sit nearer the signal averages, or when the rms is at
                                // least 20% off the baseline; otherwise baseline, which includes
                                // every case with no baseline yet.
                                if (sigC > 0 && basC > 0 && Math.Abs(medLoc - sig_medFreq) < Math.Abs(medLoc - bas_medFreq) && Math.Abs(peakLoc - sig_peakFreq) < Math.Abs(peakLoc - bas_peakFreq)) {
                                    return 1;
                                } else if (basC > 0 && Math.Abs(bufferRms - bas_acrms) / bas_acrms >= 0.2) {
                                    return 1;
                                } else {
                                    return 0;                                    
                                }                                
                            }                                                         
                        }
                    }
                } else {
                    // The relative rms test divides by the baseline average, so it is evaluated
                    // only once a baseline count exists.
                    if (basC > 0 && Math.Abs(bufferRms - bas_acrms) / bas_acrms <= 0.2) {
                        return 0;
                    } else {
                        return 2;
                    }
                }
            }


        }

    }
}
