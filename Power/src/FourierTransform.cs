using System;

namespace Power
{
    /// <summary>
    /// A complex number with public fields, as WaveformClass fills it bin by bin.
    /// </summary>
    public struct Complex
    {
        public double Re;
        public double Im;
    }

    /// <summary>
    /// Discrete Fourier transform in place. Forward uses exp(+i...) and divides by the length;
    /// Backward uses exp(-i...) unscaled, so a spectrum of RMS-scaled amplitudes gives the samples
    /// of one period.
    /// </summary>
    public static class FourierTransform
    {
        public enum Direction { Forward = 1, Backward = -1 }

        public static void FFT(Complex[] data, Direction direction)
        {
            int n = data.Length;
            Complex[] dst = new Complex[n];
            for (int k = 0; k < n; k++)
            {
                double re = 0, im = 0;
                for (int j = 0; j < n; j++)
                {
                    double arg = (int)direction * 2.0 * Math.PI * k * j / n;
                    double cos = Math.Cos(arg), sin = Math.Sin(arg);
                    re += data[j].Re * cos - data[j].Im * sin;
                    im += data[j].Re * sin + data[j].Im * cos;
                }
                dst[k].Re = re;
                dst[k].Im = im;
            }
            for (int k = 0; k < n; k++)
            {
                if (direction == Direction.Forward) { dst[k].Re /= n; dst[k].Im /= n; }
                data[k] = dst[k];
            }
        }
    }
}
