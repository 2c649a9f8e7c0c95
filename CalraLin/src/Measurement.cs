/*
 * Holds one measurement and runs it. New or StartPremeasure fills the frequency pool and puts a
 * NaN level at each point. The analyzer's progress events then write levels by index, and
 * PeakSearch picks local maxima from them. StartFinalmeasure measures chosen peaks again on a
 * background worker and writes each result into the main form's peak list. Running, Percentage,
 * LastResult and LastError are shared by both measurement paths and are reported through
 * PreMeasureProgress and MeasureFinished. Save and Load write and read a sectioned text file with
 * invariant-culture numbers, and Load pushes the result to the plotter, peaks and markers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using TalteVan;
using TalteVan.SpectrumAnalyzer;

namespace CalraLin
{
    /// <summary>
    /// The frequency points of a measurement (Hz), in ascending order.
    /// </summary>
    public class FreqPool
    {
        /// <summary>
        /// Kept parallel to spectrum.Levels, so index i in both lists is the same point; New,
        /// StartPremeasure and Load always fill the two together.
        /// </summary>
        public List<double> Frequencies = new List<double>();
        public int Count { get { return Frequencies.Count; } }
        /// <summary>
        /// Throws on an empty pool, so callers need at least one frequency.
        /// </summary>
        public double GetLastFreq() { return Frequencies[Frequencies.Count - 1]; }
    }

    /// <summary>
    /// The levels at the points of the FreqPool; NaN where the scan has not reached yet.
    /// </summary>
    public class Spectrum
    {
        public List<double> Levels = new List<double>();
        public int Count { get { return Levels.Count; } }
    }

    /// <summary>
    /// A limit line as corner points; between them the level is interpolated linearly.
    /// </summary>
    public class LimitLine
    {
        public string Name = "";
        public List<double> Freqs = new List<double>();
        public List<double> Levels = new List<double>();

        /// <summary>
        /// -1111 when the frequency lies outside the line.
        /// </summary>
        public double GetLevelAtFreq(double f)
        {
            // Walks each segment between consecutive corners, and a frequency on a shared corner
            // matches the earlier segment first. Example: Freqs {150000, 500000}, Levels {66, 56}
            // and f = 325000 give 66 + (-10) * 175000 / 350000 = 61.
            for (int i = 0; i < Freqs.Count - 1; i++)
            {
                if (f >= Freqs[i] && f <= Freqs[i + 1])
                {
                    // A vertical step, with two corners at one frequency, returns the lower-index
                    // level instead of dividing by zero.
                    if (Freqs[i + 1] == Freqs[i]) return Levels[i];
                    return Levels[i] + (Levels[i + 1] - Levels[i]) * (f - Freqs[i]) / (Freqs[i + 1] - Freqs[i]);
                }
            }
            // Also returned for a line with fewer than two corners, since the loop then never
            // runs.
            return -1111.0d;
        }
    }

    /// <summary>
    /// The limit line chosen for the deltas; 0 = no limit.
    /// </summary>
    public class LimitLineSelector
    {
        /// <summary>
        /// Index into Measurement.LimitLines; Load falls back to 0 when the stored index is beyond
        /// the list.
        /// </summary>
        public int Selected = 0;
    }

    /// <summary>
    /// The setup of a measurement, as the setup dialog shows it.
    /// </summary>
    public class MeasurementSetup
    {
        [Category("Frequency")] public ulong StartFrequency { get; set; }
        [Category("Frequency")] public ulong StopFrequency { get; set; }
        [Category("Frequency")] public ulong StepFrequency { get; set; }
        [Category("Receiver")] public RBW RBW { get; set; }
        [Category("Receiver")] public Unit Unit { get; set; }
        [Category("Receiver")] public int ReferenceLevel { get; set; }
        [Category("Receiver")] public bool Preamplifier { get; set; }
        /// <summary>Measurement time per point in seconds (HMSMeasurement.MeasTime).</summary>
        [Category("Receiver")] public float MeasTime { get; set; }
        [Category("Comment")] public string Comment { get; set; }

        public MeasurementSetup()
        {
            StartFrequency = 150000;
            StopFrequency = 30000000;
            StepFrequency = 50000;
            RBW = RBW.CISPR9kHz;
            Unit = Unit.dbuV;
            ReferenceLevel = 87;
            Preamplifier = false;
            MeasTime = 0.01f;
            Comment = "";
        }

        /// <summary>
        /// A shallow copy is enough here, since every member is a number, an enum or an immutable
        /// string.
        /// </summary>
        public MeasurementSetup Clone() { return (MeasurementSetup)MemberwiseClone(); }
    }

    /// <summary>
    /// One EMC pre-measurement: setup, frequency pool, spectrum (foreground trace), background
    /// trace, detected peaks and limit lines, with the pre-measurement (scan of the analyzer) and
    /// the final measurement at the peaks, and its file.
    /// </summary>
    public class Measurement
    {
        private MainForm mainform;
        public MeasurementSetup Setup = new MeasurementSetup();
        public Detector Detector = Detector.PEAK;
        public FreqPool freqPool = new FreqPool();
        public Spectrum spectrum = new Spectrum();
        public List<double> Background_Freqs = new List<double>();
        public List<double> Background_Levels = new List<double>();
        public List<double> Peaks_Freqs = new List<double>();
        public List<double> Peaks_Levels = new List<double>();
        public LimitLineSelector LLBS1 = new LimitLineSelector();
        public List<LimitLine> LimitLines = new List<LimitLine>();
        public string Unit { get { return Setup.Unit == TalteVan.Unit.dBm ? "dBm" : "dBuV"; } }
        public bool Exists;   // a measurement was created (new or loaded)
        public bool Running;  // a pre- or final measurement runs
        /// <summary>
        /// The measurement handed to the analyzer in StartPremeasure; its Spectrum supplies the
        /// point grid.
        /// </summary>
        public HMSMeasurement DeviceMeasurement;
        /// <summary>
        /// Created anew by each StartFinalmeasure. Stop checks it to decide whether to cancel the
        /// worker or the analyzer scan.
        /// </summary>
        private BackgroundWorker finalWorker;

        public event EventHandler PreMeasureProgress;
        public event EventHandler MeasureFinished;
        /// <summary>
        /// Progress from 0 to 100 of the running measurement, set by the analyzer events or by the
        /// worker's progress.
        /// </summary>
        public float Percentage;
        public MeasurementResult LastResult;
        public MeasurementError LastError;

        public Measurement(MainForm mf)
        {
            mainform = mf;
            // index 0 is "no limit", so LimitLines[LLBS1.Selected] is a real line for Selected > 0
            LimitLines.Add(new LimitLine());
        }

        /// <summary>
        /// Empties the measurement and builds the frequency pool from the setup.
        /// </summary>
        public void New(MeasurementSetup setup)
        {
            // Cloned so that later edits to the caller's setup object do not change this
            // measurement.
            Setup = setup.Clone();
            freqPool.Frequencies.Clear();
            spectrum.Levels.Clear();
            Peaks_Freqs.Clear();
            Peaks_Levels.Clear();
            // The StepFrequency > 0 test prevents an endless loop on a zero step; the pool then
            // stays empty. Example: the defaults 150000 to 30000000 in steps of 50000 give
            // 29850000 / 50000 + 1 = 598 points.
            for (ulong f = Setup.StartFrequency; Setup.StepFrequency > 0 && f <= Setup.StopFrequency; f += Setup.StepFrequency)
            {
                freqPool.Frequencies.Add(f);
                spectrum.Levels.Add(double.NaN);
            }
            Exists = true;
        }

        #region pre-measurement
        /// <summary>
        /// Starts the scan of the analyzer with the setup and the detector. The frequency pool is
        /// taken from the analyzer's grid.
        /// </summary>
        public bool StartPremeasure(HMDevice device, double firmware)
        {
            HSpectrumanalyzer sa = device.Spectrumanalyzer;
            HMSMeasurement m = new HMSMeasurement();
            m.StartFrequency = Setup.StartFrequency;
            m.StopFrequency = Setup.StopFrequency;
            m.StepFrequency = Setup.StepFrequency;
            m.RBW = Setup.RBW;
            m.Unit = Setup.Unit;
            m.ReferenzLevel = Setup.ReferenceLevel;
            m.Preamplifier = Setup.Preamplifier;
            m.MeasTime = Setup.MeasTime;
            m.Detector = Detector;
            m.Frimwareversion = firmware;
            // StartMeasurement does not copy the instrument into the measurement
            m.Device = device.Device;
            DeviceMeasurement = m;

            // Each handler is removed before it is added, so repeated starts never subscribe
            // twice; the Ready handler removes both again.
            sa.Measurement = m;
            sa.PointsToReportProgress = 2; // every point at once, so the spectrum grows as it comes
            sa.MeasurementProgressChanged -= Sa_MeasurementProgressChanged;
            sa.MeasurementProgressReady -= Sa_MeasurementProgressReady;
            sa.MeasurementProgressChanged += Sa_MeasurementProgressChanged;
            sa.MeasurementProgressReady += Sa_MeasurementProgressReady;
            // On failure the pool, the spectrum and Running stay as they were.
            if (!sa.StartMeasurement()) return false;

            // The pool is rebuilt from m.Spectrum after the start, replacing the grid from New, so
            // that the indexes in the progress events match these lists.
            freqPool.Frequencies.Clear();
            spectrum.Levels.Clear();
            foreach (HMSpectrumPoint p in m.Spectrum)
            {
                freqPool.Frequencies.Add(p.Frequency);
                spectrum.Levels.Add(double.NaN);
            }
            Percentage = 0;
            LastError = MeasurementError.NONE;
            Running = true;
            return true;
        }

        private void Sa_MeasurementProgressChanged(object sender, MeasurementProgressChangedEventArgs e)
        {
            // CantFindFreqInMeasurement is not stored; any other error overwrites the previous
            // LastError.
            if (e.Error != MeasurementError.NONE && e.Error != MeasurementError.CantFindFreqInMeasurement) LastError = e.Error;
            // Levels are written only in the Measuring stage of an error-free event; e.Indexes and
            // e.Level are parallel arrays.
            if (e.Stage == MeasurementStage.Measuring && e.Error == MeasurementError.NONE)
            {
                for (int i = 0; i < e.Indexes.Length; i++)
                {
                    // Indexes beyond the spectrum are dropped rather than throwing.
                    if (e.Indexes[i] < spectrum.Levels.Count) spectrum.Levels[e.Indexes[i]] = e.Level[i];
                }
                Percentage = e.ProgressPercentage;
            }
            // Raised for every progress event, including ones with an error or another stage.
            if (PreMeasureProgress != null) PreMeasureProgress(this, EventArgs.Empty);
        }

        private void Sa_MeasurementProgressReady(object sender, MeasurementReadyEventArgs e)
        {
            // The cast requires the event to come from an HSpectrumanalyzer.
            HSpectrumanalyzer sa = (HSpectrumanalyzer)sender;
            sa.MeasurementProgressChanged -= Sa_MeasurementProgressChanged;
            sa.MeasurementProgressReady -= Sa_MeasurementProgressReady;
            LastResult = e.Measurement.Result;
            // Cleared before MeasureFinished is raised, so its handlers already see the
            // measurement as stopped.
            Running = false;
            if (MeasureFinished != null) MeasureFinished(this, EventArgs.Empty);
        }

        public void Stop(HMDevice device)
        {
            // A busy final worker takes priority over the analyzer scan. Cancellation is checked
            // between peaks, so the peak being measured finishes first.
            if (finalWorker != null && finalWorker.IsBusy) finalWorker.CancelAsync();
            else if (device.Spectrumanalyzer != null) device.Spectrumanalyzer.StopMeasurement();
        }
        #endregion

        #region final measurement
        /// <summary>
        /// Measures each given peak (row index, frequency) in receiver mode; each result goes to
        /// the peak list as final level.
        /// </summary>
        public bool StartFinalmeasure(HMDevice device, List<int> rows, List<double> freqs)
        {
            HSpectrumanalyzer sa = device.Spectrumanalyzer;
            finalWorker = new BackgroundWorker();
            finalWorker.WorkerReportsProgress = true;
            finalWorker.WorkerSupportsCancellation = true;
            // Per-point time in milliseconds; MeasTime 0.01 s gives 10.
            int ms = (int)(Setup.MeasTime * 1000);
            // Runs on a worker thread. It opens the analyzer IO itself, and the finally block
            // closes it even on an early return or an exception.
            finalWorker.DoWork += delegate(object s, DoWorkEventArgs e)
            {
                BackgroundWorker w = (BackgroundWorker)s;
                sa.IO.Open();
                try
                {
                    // If receiver mode cannot be set, it returns without setting Cancel, so
                    // completion reports Finished and LastError holds RMODisNotActive.
                    if (!sa.ReciverModeSetFINAL(Setup.Unit, Setup.RBW, Setup.ReferenceLevel, Setup.Preamplifier))
                    {
                        LastError = MeasurementError.RMODisNotActive;
                        return;
                    }
                    for (int i = 0; i < freqs.Count && !w.CancellationPending; i++)
                    {
                        // The frequency is cut to whole Hz by the ulong cast, and the last
                        // comma-separated field of the reply is taken as the level.
                        string reply = sa.ReciverModeGetPRE(((ulong)freqs[i]).ToString(), ms);
                        double level;
                        string[] parts = reply.Trim().Split(',');
                        // An unparseable reply is skipped, so that row gets no final level and no
                        // progress report. rows[i] must belong to freqs[i]; the row and the level
                        // travel as a double pair in UserState. Example: the third of four peaks
                        // reports 3 * 100 / 4 = 75.
                        if (double.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out level))
                            w.ReportProgress((i + 1) * 100 / freqs.Count, new double[] { rows[i], level });
                    }
                    if (w.CancellationPending) e.Cancel = true;
                }
                finally
                {
                    sa.IO.Close();
                }
            };
            // BackgroundWorker raises this handler and the completion handler through the
            // synchronization context captured by RunWorkerAsync. When started from the UI thread,
            // they can therefore touch the peak list.
            finalWorker.ProgressChanged += delegate(object s, ProgressChangedEventArgs e)
            {
                double[] r = (double[])e.UserState;
                mainform.peaklist.SetFinalItem((int)r[0], r[1]);
                Percentage = e.ProgressPercentage;
                if (PreMeasureProgress != null) PreMeasureProgress(this, EventArgs.Empty);
            };
            finalWorker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs e)
            {
                // Aborted only when DoWork set e.Cancel.
                LastResult = e.Cancelled ? MeasurementResult.Aborted : MeasurementResult.Finished;
                Running = false;
                mainform.peaklist.UpdatePlotter();
                if (MeasureFinished != null) MeasureFinished(this, EventArgs.Empty);
            };
            // Always returns true; problems of the worker show up through LastError and
            // MeasureFinished.
            LastError = MeasurementError.NONE;
            Running = true;
            finalWorker.RunWorkerAsync();
            return true;
        }
        #endregion

        #region peak search
        /// <summary>
        /// Finds up to number peaks on the spectrum: points that are the highest within width
        /// points on both sides, the highest first. Fills Peaks_Freqs and Peaks_Levels.
        /// </summary>
        public void PeakSearch(int width, int number)
        {
            Peaks_Freqs.Clear();
            Peaks_Levels.Clear();
            List<int> found = new List<int>();
            // Unmeasured NaN points are neither candidates nor rivals.
            for (int i = 0; i < spectrum.Count; i++)
            {
                double l = spectrum.Levels[i];
                if (double.IsNaN(l)) continue;
                bool max = true;
                // Compares against up to width neighbours on each side, clipped at both ends of
                // the spectrum.
                for (int j = Math.Max(0, i - width); j <= Math.Min(spectrum.Count - 1, i + width) && max; j++)
                {
                    if (j == i || double.IsNaN(spectrum.Levels[j])) continue;
                    // On a plateau of equal levels the leftmost point wins, so a flat top gives
                    // one peak. Example: levels 40, 50, 50, 45 with width 1 make index 1 a peak;
                    // index 2 is rejected because index 1 is equal and lies to its left.
                    if (spectrum.Levels[j] > l || (spectrum.Levels[j] == l && j < i)) max = false;
                }
                if (max) found.Add(i);
            }
            // Sorts by descending level. List.Sort is not stable, so peaks of equal level may come
            // out in any order.
            found.Sort(delegate(int a, int b) { return spectrum.Levels[b].CompareTo(spectrum.Levels[a]); });
            // A number of zero or less gives an empty peak list.
            for (int k = 0; k < found.Count && k < number; k++)
            {
                Peaks_Freqs.Add(freqPool.Frequencies[found[k]]);
                Peaks_Levels.Add(spectrum.Levels[found[k]]);
            }
        }
        #endregion

        #region files
        /// <summary>
        /// "R" round-trips doubles, and the invariant culture keeps '.' as the decimal point, so
        /// files read back the same under any locale. NaN is written as "NaN", which ParseInvariant
        /// accepts.
        /// </summary>
        private static string Invariant(double d) { return d.ToString("R", CultureInfo.InvariantCulture); }
        private static double ParseInvariant(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Writes a trace as "frequency;level" lines.
        /// </summary>
        public static void SaveTrace(string path, List<double> f, List<double> l)
        {
            using (StreamWriter w = new StreamWriter(path))
            {
                // l must have at least as many entries as f.
                for (int i = 0; i < f.Count; i++) w.WriteLine(Invariant(f[i]) + ";" + Invariant(l[i]));
            }
        }

        public static void LoadTrace(string path, List<double> f, List<double> l)
        {
            // Lines are parsed into temporary lists first, so a parse exception leaves f and l
            // untouched.
            List<double> nf = new List<double>(), nl = new List<double>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split(';');
                // Lines without a ';', such as empty ones, are skipped, and any extra fields are
                // ignored.
                if (p.Length < 2) continue;
                nf.Add(ParseInvariant(p[0]));
                nl.Add(ParseInvariant(p[1]));
            }
            f.Clear(); f.AddRange(nf);
            l.Clear(); l.AddRange(nl);
        }

        /// <summary>
        /// The measurement file: setup, foreground and background trace, peaks and markers.
        /// </summary>
        public void Save(string path, Peaklist peaks, Markerlist markers)
        {
            using (StreamWriter w = new StreamWriter(path))
            {
                w.WriteLine("[Setup]");
                // The ten setup fields are written in a fixed order that Load reads back by
                // position 0 to 9, so the two must stay in step.
                w.WriteLine(string.Join(";", new string[] { Setup.StartFrequency.ToString(), Setup.StopFrequency.ToString(), Setup.StepFrequency.ToString(),
                    Setup.RBW.ToString(), Setup.Unit.ToString(), Setup.ReferenceLevel.ToString(), Setup.Preamplifier.ToString(),
                    Invariant(Setup.MeasTime), Detector.ToString(), LLBS1.Selected.ToString() }));
                // The comment is kept on one line: CR is dropped and LF becomes a literal
                // backslash-n, which Load turns back into Environment.NewLine.
                w.WriteLine((Setup.Comment ?? "").Replace("\r", "").Replace("\n", "\\n"));
                w.WriteLine("[Spectrum]");
                // spectrum.Levels must be as long as the pool; unmeasured points are written as
                // NaN.
                for (int i = 0; i < freqPool.Count; i++) w.WriteLine(Invariant(freqPool.Frequencies[i]) + ";" + Invariant(spectrum.Levels[i]));
                w.WriteLine("[Background]");
                for (int i = 0; i < Background_Freqs.Count; i++) w.WriteLine(Invariant(Background_Freqs[i]) + ";" + Invariant(Background_Levels[i]));
                w.WriteLine("[Peaks]");
                foreach (Peaklist.Peak p in peaks.blPeaks)
                    w.WriteLine(string.Join(";", new string[] { p.Source.ToString(), Invariant(p.Frequency), Invariant(p.Level), Invariant(p.LevelF), Invariant(p.Delta), p.FinalMeasure.ToString(), (p.Comment ?? "").Replace(";", ",") }));
                w.WriteLine("[Markers]");
                foreach (Markerlist.Marker m in markers.blMarkers)
                    w.WriteLine(string.Join(";", new string[] { Invariant(m.frequency), m.IsRef.ToString(), (m.Comment ?? "").Replace(";", ",") }));
            }
        }

        /// <summary>
        /// Reads a measurement file into this measurement and into the peak and marker list.
        /// </summary>
        public void Load(string path, Peaklist peaks, Markerlist markers)
        {
            string[] lines = File.ReadAllLines(path);
            // The file needs at least the header, the setup values and the comment line.
            if (lines.Length < 3 || lines[0] != "[Setup]") throw new InvalidDataException(path);
            string[] s = lines[1].Split(';');
            MeasurementSetup setup = new MeasurementSetup();
            setup.StartFrequency = ulong.Parse(s[0]);
            setup.StopFrequency = ulong.Parse(s[1]);
            setup.StepFrequency = ulong.Parse(s[2]);
            setup.RBW = (RBW)Enum.Parse(typeof(RBW), s[3]);
            setup.Unit = (TalteVan.Unit)Enum.Parse(typeof(TalteVan.Unit), s[4]);
            setup.ReferenceLevel = int.Parse(s[5]);
            setup.Preamplifier = bool.Parse(s[6]);
            // Parsed invariantly to match Invariant in Save.
            setup.MeasTime = (float)ParseInvariant(s[7]);
            Detector = (Detector)Enum.Parse(typeof(Detector), s[8]);
            setup.Comment = lines[2].Replace("\\n", Environment.NewLine);
            Setup = setup;
            // A stored selector index that is too large falls back to 0, meaning no limit.
            LLBS1.Selected = int.Parse(s[9]) < LimitLines.Count ? int.Parse(s[9]) : 0;

            // The lists are cleared only after the setup line has been parsed.
            freqPool.Frequencies.Clear(); spectrum.Levels.Clear();
            Background_Freqs.Clear(); Background_Levels.Clear();
            peaks.ClearAll();
            markers.ClearAll();
            string section = "";
            List<string[]> markerLines = new List<string[]>();
            // Any line starting with '[' switches the section. Data lines before the first header
            // or in an unknown section are ignored.
            for (int i = 3; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("[")) { section = lines[i]; continue; }
                string[] p = lines[i].Split(';');
                switch (section)
                {
                    case "[Spectrum]": freqPool.Frequencies.Add(ParseInvariant(p[0])); spectrum.Levels.Add(ParseInvariant(p[1])); break;
                    case "[Background]": Background_Freqs.Add(ParseInvariant(p[0])); Background_Levels.Add(ParseInvariant(p[1])); break;
                    case "[Peaks]":
                        // The peak's index is its position in the list, taken from the count
                        // before it is added.
                        Peaklist.Peak pk = new Peaklist.Peak(int.Parse(p[0]), ParseInvariant(p[1]), ParseInvariant(p[2]), ParseInvariant(p[3]), ParseInvariant(p[4]), p[6], peaks.blPeaks.Count);
                        pk.FinalMeasure = bool.Parse(p[5]);
                        peaks.blPeaks.Add(pk);
                        break;
                    // Marker rows are only collected here; they are applied after the plotter and
                    // the peak list have been updated.
                    case "[Markers]": markerLines.Add(p); break;
                }
            }
            Exists = true;
            mainform.plotter.SetSpectrum(freqPool.Frequencies, spectrum.Levels);
            mainform.plotter.SetBackground(Background_Freqs, Background_Levels);
            peaks.UpdatePlotter();
            peaks.CalcDeltaLimits();
            peaks.SetReadonly();
            // Each marker is added and then given its comment, and SetRef takes the index of the
            // marker just added.
            foreach (string[] p in markerLines)
            {
                markers.AddAt(ParseInvariant(p[0]));
                markers.blMarkers[markers.blMarkers.Count - 1].Comment = p[2];
                if (bool.Parse(p[1])) markers.SetRef(markers.blMarkers.Count - 1);
            }
        }
        #endregion
    }
}
