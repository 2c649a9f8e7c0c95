/*
 * Stores a magnitude and phase for each harmonic, indices 0 to 50, for voltage and current, and
 * turns them into ZedGraph point lists. SetPoint fills one index at a time, and slots it never
 * fills stay NaN. The harmonic getters return orders 1 to 50, all NaN when FU or FI is NaN. The
 * waveform getters rebuild one period in 128 samples by an inverse FFT of the stored harmonics.
 */
using System;
using ZedGraph;
namespace Power
{
    public class WaveformClass
    {
        /// <summary>
        /// Index 0 holds the DC term, so the harmonic lists start at StartOfHarmonics = 1 and cover
        /// 50 orders.
        /// </summary>
        public const int NumberOfHarmonics = 51, StartOfHarmonics = 1;
        public float FI { get; set; }
        public float FU { get; set; }

        private double[] _absVoltage = new double[NumberOfHarmonics];
        private double[] _absCurrent = new double[NumberOfHarmonics];
        private double[] _phiVoltage = new double[NumberOfHarmonics];
        private double[] _phiCurrent = new double[NumberOfHarmonics];
        /// <summary>
        /// Each slot starts as NaN, so a slot that was never set stays apart from a measured zero.
        /// </summary>
        public WaveformClass()
        {
            for (int i = 0; i < NumberOfHarmonics; i++)
            {
                _absVoltage[i] = double.NaN;
                _absCurrent[i] = double.NaN;
                _phiVoltage[i] = double.NaN;
                _phiCurrent[i] = double.NaN;
            }
        }
        /// <summary>
        /// index must be 0 to 50; a larger one throws IndexOutOfRangeException.
        /// </summary>
        public void SetPoint(int index, double voltage, double current, double phiVoltage, double phiCurrent)
        {
            _absVoltage[index] = voltage;
            _absCurrent[index] = current;
            _phiVoltage[index] = phiVoltage;
            _phiCurrent[index] = phiCurrent;

        }
        public PointPairList GetHamonicsVoltage()
        {
            PointPairList pl = new PointPairList();
            for (int i = StartOfHarmonics; i < NumberOfHarmonics; i++)
            {
                if (float.IsNaN(FU))
                    pl.Add(new PointPair(i, double.NaN));
                else
                    pl.Add(new PointPair(i, _absVoltage[i]));
            }
            return pl;
        }

        public PointPairList GetHamonicsCurrent()
        {
            PointPairList pl = new PointPairList();
            for (int i = StartOfHarmonics; i < NumberOfHarmonics; i++)
            {
                if (float.IsNaN(FI))
                    pl.Add(new PointPair(i, double.NaN));
                else
                    pl.Add(new PointPair(i, _absCurrent[i]));
            }
            return pl;
        }
        // reconstructed voltage signalform
        public PointPairList GetVoltageWaveform()
        {
            return GenerateSignalForm(_absVoltage, _phiVoltage, FU);
        }
        // reconstructed current signalform
        public PointPairList GetCurrentWaveform()
        {
            return GenerateSignalForm(_absCurrent, _phiCurrent, FI);
        }

        private PointPairList GenerateSignalForm(double[] abs, double[] phi, float freq)
        {
            PointPairList pl = new PointPairList(new double[128], new double[128]);
            Complex[] f = new Complex[128];
            double sqrt2 = Math.Sqrt(2d);

            // A NaN frequency gives no period to scale X, so the points get NaN Y values instead.
            if (float.IsNaN(freq))
            {//dat empty
                for (int i = 1; i < pl.Count; i++)
                {
                    pl[i].Y = double.NaN;
                    pl[i].X = i;
                }
                return pl;
            }
            // reconstruct signalform
            f[0].Im = 0;
            // The DC bin gets no phase and is scaled by √2 like the harmonics, so a magnitude of
            // 10 becomes about 14.14.
            f[0].Re = abs[0] * sqrt2; // DC

            for (int i = 1; i < f.Length; i++)
            {
                // Bins 51 to 127 stay zero, padding the spectrum to the 128 points the FFT works
                // on.
                if (i < NumberOfHarmonics && i > 0)
                {
                    // Converts degrees to radians and adds 90°; for phi = 30 this gives about
                    // 2.094 rad.
                    var x = phi[i] * Math.PI / 180 + Math.PI / 2;
                    f[i].Im = abs[i] * Math.Sin(x) * sqrt2;
                    f[i].Re = abs[i] * Math.Cos(x) * sqrt2;
                }
                else
                    f[i].Im = f[i].Re = 0;
                // Spreads 128 samples over one period of the fundamental; at 50 Hz each step is
                // 0.02 s / 128 = 0.15625 ms.
                pl[i].X = i * ((1f / freq) / f.Length);
            }

            FourierTransform.FFT(f, FourierTransform.Direction.Backward);

            for (int i = 0; i < pl.Count; i++)
            {
                // Only the real part of the inverse transform is plotted.
                pl[i].Y = f[i].Re;
            }
            return pl;
        }
    }
}
