/*
 * Holds the settings of one spectrum sweep and a grid of points that the measured levels are
 * written into. SpectrumApply builds the grid from start, stop and step, capped by a maximum that
 * depends on the device type, the firmware version and an option flag. Results are then stored by
 * frequency, which is turned back into a grid index, and each point records whether it has
 * received a level. After start, stop, step, device or firmware change, SpectrumApply has to run
 * again, or the frequency-to-index lookups will work on the old grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalteVan.SpectrumAnalyzer
{
    public class HMSMeasurement
    {
        private Unit _Unit;
        private RBW _RBW;
        private int _ReferenzLevel;
        private Boolean _Preamplifier;
        private float _MeasTime;
        private Detector _Detector;
        private UInt64 _StartFrequency;
        private UInt64 _StopFrequency;
        private UInt64 _StepFrequency;
        private DateTime _StartTime;
        /// <summary>
        /// Zero ticks means the sweep has not stopped yet: DurationTime falls back to the current
        /// time until a later stop time is set.
        /// </summary>
        private DateTime _StopTime = new DateTime(0);
        private HMSpectrumPoint[] _spectrum;
        private MeasurementResult _result;
        private double _Frimwareversion;
        private BriviNor.DeviceType _Device;

        public Unit Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }

        public RBW RBW
        {
            get { return _RBW; }
            set { _RBW = value; }
        }

        public int ReferenzLevel
        {
            get { return _ReferenzLevel; }
            set { _ReferenzLevel = value; }
        }

        public Boolean Preamplifier
        {
            get { return _Preamplifier; }
            set { _Preamplifier = value; }
        }

        public float MeasTime
        {
            get { return _MeasTime; }
            set { _MeasTime = value; }
        }

        public Detector Detector
        {
            get { return _Detector; }
            set { _Detector = value; }
        }

        public UInt64 StartFrequency
        {
            get { return _StartFrequency; }
            set { _StartFrequency = value; }
        }

        public UInt64 StopFrequency
        {
            get { return _StopFrequency; }
            set { _StopFrequency = value; }
        }

        public UInt64 StepFrequency
        {
            get { return _StepFrequency; }
            set { _StepFrequency = value; }
        }

        public Double Frimwareversion
        {
            get { return _Frimwareversion; }
            set { _Frimwareversion = value; }
        }

        public DateTime StartTime
        {
            get { return _StartTime; }
            set {   try
                    {
                    _StartTime = value;
                    }
                    catch
                    {
                        _StartTime = new DateTime(DateTime.MinValue.Ticks);  
                     }
                }
        }

        /// <summary>
        /// Elapsed time is returned as a DateTime whose tick count is the duration.
        /// </summary>
        public DateTime DurationTime
        {
            get 
                {
                    try
                    {
                        if (_StopTime.Ticks > _StartTime.Ticks)
                        {
                            return new DateTime(_StopTime.Ticks - _StartTime.Ticks);
                        }
                        else
                        {
                            // If no stop time later than the start exists, the sweep counts as
                            // still running, so the time is measured up to now.
                            return new DateTime(DateTime.Now.Ticks - _StartTime.Ticks);
                        }
                    }
                    catch (Exception)
                    {
                        // A start time later than now gives negative ticks, which the DateTime
                        // constructor rejects; that case ends up here.
                        return new DateTime(DateTime.MinValue.Ticks);
                    }
                }
        }

        public DateTime StopTime
        {
             get { return _StopTime; }
            set {
                try
                {
                    _StopTime = value;
                }
                catch
                {
                    _StartTime = new DateTime(DateTime.MinValue.Ticks);
                }
            }
        }

        /// <summary>
        /// Returns the array itself, so level writes through this property change the stored points
        /// in place.
        /// </summary>
        public HMSpectrumPoint[] Spectrum 
        {
            get { return _spectrum; }
        }

        /// <summary>
        /// Returns false and keeps the previous grid when the device type is not one of the five
        /// handled below.
        /// </summary>
        public Boolean SpectrumApply(Boolean Option3G)
        {
            List<HMSpectrumPoint> newSpectrum = new List<HMSpectrumPoint>();
            UInt64 t = _StartFrequency;
            UInt64 max_f = 0;

            const UInt64 MAX_SPAN_3000 = 3000000000;
            const UInt64 MAX_SPAN_1000 = 1000000000;

            const UInt64 MAX_SPAN_1600 = 1600000000;

            UInt64 BIT_MAX = MAX_SPAN_1000;

            // From firmware above 2.021, HMS1010 and HMS1000 are allowed up to 1600000000 instead
            // of 1000000000.
            if (_Frimwareversion > 2.021 && (this.Device == BriviNor.DeviceType.HMS1010 ||
                                             this.Device == BriviNor.DeviceType.HMS1000))
            {
                BIT_MAX = MAX_SPAN_1600;
            }

            switch (Device)
            {
                case BriviNor.DeviceType.HMS3010:
                    max_f = MAX_SPAN_3000;
                    break;
                case BriviNor.DeviceType.HMS3000:
                    max_f = MAX_SPAN_3000;
                    break;
                case BriviNor.DeviceType.HMS1010:
                    max_f = BIT_MAX;
                    break;
                case BriviNor.DeviceType.HMS1000:
                    max_f = BIT_MAX;
                    break;
                case BriviNor.DeviceType.HMS:
                    max_f = MAX_SPAN_1600;
                    if (Option3G == true)
                        max_f = MAX_SPAN_3000;
                    break;
                default:
                    max_f = 0;
                    return false;
            }

            // The grid holds start plus multiples of step while both limits are still above t. The
            // point added after the loop is the first step at or past the stop frequency, or the
            // cap itself if the cap was reached first. With the constructor defaults (100000,
            // 3000000, 60000, cap 1000000000) this gives 49 points up to 2980000, plus 3040000,
            // for 50 in all.
            while (t < _StopFrequency && t < max_f)
            {
                newSpectrum.Add(new HMSpectrumPoint(t));
                t += _StepFrequency;
            }
            if (t < max_f)
                newSpectrum.Add(new HMSpectrumPoint(t));
            else
                newSpectrum.Add(new HMSpectrumPoint(max_f));

            _spectrum = newSpectrum.ToArray();
            return true;
        }

        public MeasurementResult Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public BriviNor.DeviceType Device
        {
            get
            {
                return _Device;
            }

            set
            {
                _Device = value;
            }
        }

        public HMSMeasurement()
        {
            _Unit = Unit.dBm;
            _Detector = Detector.PEAK;
            _MeasTime = 100;
            _Preamplifier = false;
            _RBW = RBW.CISPR120kHz;
            _ReferenzLevel = -40;
            _StartFrequency = 100000;
            _StopFrequency = 3000000;
            _StepFrequency = 60000;
            _Frimwareversion = 0;

            // Device is set before SpectrumApply because the cap depends on it. With firmware 0 an
            // HMS1000 gets the 1000000000 cap.
            Device = BriviNor.DeviceType.HMS1000;

            SpectrumApply(false);
        }

        /// <summary>
        /// Überträgt die Messergebnisse in die Interne Datenstruktur.
        /// </summary>
        public int SetLevelAtFrequency(UInt64 Frequency, double NewLevel)
        {
            // The index is derived the same way the grid was built. For example, 3040000 gives
            // (3040000 - 100000) / 60000 = 49 with the default grid.
            int index = (int)((Frequency - _StartFrequency) / _StepFrequency);

            if (Frequency < _StartFrequency || index < 0 || index > Spectrum.Length-1)
            {
                Console.WriteLine("This frequency is not in measurement! Last frequency is {0}, try to find {1}", Spectrum[Spectrum.Length - 1].Frequency, Frequency);
                return -1;
            }
            // An exact match on the computed slot is required, so frequencies that fall between
            // grid points are rejected.
            if (Spectrum[index].Frequency == Frequency)
            {
                // Setting Level also marks the point as applied, which removes it from
                // CheckFrequencyForApplying.
                Spectrum[index].Level = NewLevel;
                return index;
            }
            else if (Spectrum[Spectrum.Length-1].Frequency == Frequency)
            {
                Spectrum[Spectrum.Length-1].Level = NewLevel;
                return Spectrum.Length-1;
            }
            else
            {
                Console.WriteLine("Try to find {0} at the position {1}, but foundet {2}", Frequency, index, Spectrum[index].Frequency);
                return -1;
            }

        }

        /// <summary>
        /// Finde die Frequenz und gibt deren Spectrumsindex zurück.
        /// </summary>
        public int GetFrequencyIndex(UInt64 Frequency)
        {
            // Uses the same lookup as SetLevelAtFrequency but does not change anything: it returns
            // the index, or -1 after logging.
            int index = (int)((Frequency - _StartFrequency) / _StepFrequency);

            if (Frequency < _StartFrequency || index < 0 || index > Spectrum.Length-1)
            {
                Console.WriteLine("This frequency is not in measurement! Last frequency is {0}, try to find {1}", Spectrum[Spectrum.Length - 1].Frequency, Frequency);
                return -1;
            }
            if (Spectrum[index].Frequency == Frequency)
            {
                return index;
            }
            else if (Spectrum[Spectrum.Length-1].Frequency == Frequency)
            {
                return Spectrum.Length-1;
            }
            else
            {
                Console.WriteLine("Try to find {0} at the position {1}, but foundet {2}", Frequency, index, Spectrum[index].Frequency);
                return -1;
            }
        }

        /// <summary>
        /// Gibt die Indizes aller Spektrumpunkte zurück, die noch keinen Pegel haben.
        /// </summary>
        public int[] CheckFrequencyForApplying()
        {
            // A point counts as applied once Level has been assigned, even if the value assigned
            // is NaN.
            List<int> unapplied = new List<int>();

            for (int i = 0; i < Spectrum.Length; i++)
                if (Spectrum[i].Applied == false)
                    unapplied.Add(i);

            return unapplied.ToArray();
        }

    }

    /// <summary>
    /// One grid point of a sweep, holding its frequency and its level. The level starts as NaN and
    /// the point reports Applied only after Level has been written.
    /// </summary>
    public class HMSpectrumPoint 
    {
        private double _f = 0;
        private double _l = 0;
        private Boolean _IsOk = false;

        public HMSpectrumPoint(double f)
        {
            _f = f;
            _l = double.NaN;
        }

        public double Frequency
        {
            get { return _f; }
            set { _f = value; }
        }

        public double Level
        {
            get { return _l; }
            // Marks the point as measured on every write, whatever the value.
            set { _IsOk = true; _l = value; }
        }

        public Boolean Applied
        {
            get { return _IsOk; }
            private set { _IsOk = value; }
        }
    }
}
