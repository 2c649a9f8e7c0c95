/*
 * Builds a rectangular pulse as a FreqCurve from the settable parameters. The constructor sets
 * defaults, picks an initial curve and calls RefreshEventArgs, which replaces Curve with a new one
 * of Punkte points, keeping only the old name. Property changes take effect only on the next
 * RefreshEventArgs call.
 */
using System;

namespace PriraRel
{
    public class FreqCurveImpuls : ICloneable
    {


        public UInt32 Punkte { get; set; }
        public float Amplitude { get; set; }
        public float Offset { get; set; }
        public float Width { get; set; }
        public float Phase { get; set; }


        public void RefreshEventArgs()
        {
            int count;
            float start;
            int percent;


            // Reads Curve.Name, so Curve must already be non-null; the constructor assigns it
            // before the first refresh.
            Curve = new FreqCurve(Curve.Name, Punkte);
            Curve.Name = String.Format("Impuls A:{0},O:{1},W:{2}",
                Amplitude.ToString().Replace(",", "."),
                Offset.ToString().Replace(",", "."),
                Width.ToString().Replace(",", "."));


            for (count = 0; count < Curve.Points.Length; count++)
            {
                Curve.Points[count] = Offset;
                // With defaults, Phase 180 and 1024 points give start 512; percent is truncated,
                // so points 513 through 614 are raised, while 615 yields exactly 10.
                start = Phase * Curve.Points.Length / 360f;
                if (count > start)
                {
                    percent = (int)((count - start) / Curve.Points.Length * 100f);
                    if (percent < Width)
                    {
                        Curve.Points[count] += Amplitude;
                    }
                }
            }
        }


        public FreqCurve Curve { get; private set; }


        public FreqCurveImpuls(FreqCurve c)
        {
            this.Punkte = 1024;
            this.Amplitude = 1;
            this.Offset = 0;
            this.Phase = 180;
            this.Width = 10;


            if (c == null)
            {
                Curve = new FreqCurve("Noise",Punkte);
            }
            else
            {
                Curve = c;
            }
            // Runs after the defaults are set, because the refresh reads them.
            RefreshEventArgs();
        }
        public FreqCurveImpuls()
            : this(null)
        {            
        }
        #region ICloneable Members


        public object Clone()
        {
            // The copy is shallow, so the clone shares the same FreqCurve object until either one
            // refreshes.
            return this.MemberwiseClone();
        }


        #endregion
    }
}
