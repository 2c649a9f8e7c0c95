/*
 * Builds a serial-frame waveform as a list of sample values and stores it in Curve. KurveBerechnen
 * first writes an idle stretch. Then, for each word in DataArray, it writes a start bit, the data
 * bits least significant first, an optional parity bit and the stop bits, with each bit repeated
 * PunkteProBit times. Set the public fields before calling KurveBerechnen again. The constructor
 * calls it once with the defaults.
 */
using System;

namespace PriraRel
{
    public class Digital : ICloneable
    {
        public float AmplitudeHigh { get; set; }
        public float AmplitudeLow { get; set; }
        public uint Punkte { get; set; }
        public int AnzahlDerPerioden { get; set; }
        public float Phase { get; set; }
        public void KurveBerechnen()
        {
            double high, low;
            int M = Curve.Points.Length / AnzahlDerPerioden;

            System.Collections.Generic.List<double> pointList = new System.Collections.Generic.List<double>();

            // The curve is recreated under its old name, but its points are replaced at the end by
            // the built list, so the final length comes from the frame layout rather than from
            // Punkte.
            this.Curve = new FreqCurve(Curve.Name, (uint)this.Punkte);

            // For example, DataBits 8, Parity "None" and StopBits 1 give "Digital 8N1".
            this.Curve.Name = "Digital " + DataBits.ToString() + Parity[0] + StopBits.ToString();

            // The idle and stop level is low, and a 0 bit is sent as high. With Invertieren false
            // the two amplitudes swap, so idle sits at AmplitudeLow.
            if (Invertieren)
            {
                high = AmplitudeHigh;
                low = AmplitudeLow;
            }
            else
            {
                high = AmplitudeLow;
                low = AmplitudeHigh;
            }

            // Schreibe für Länge der Haltezeit Low in Liste

            for (int i = 0; i < this.StopBits * this.PunkteProBit; i++)
            {
                pointList.Add(low);
            }

            if (this.DataArray != null)
            {
                foreach (uint data in this.DataArray)
                {
                    //schreibe für länge des StartBit High in Liste
                    for (int i = 0; i < this.StartBits * this.PunkteProBit; i++)
                    {
                        pointList.Add(high);
                    }

                    //schreibe die Bits in Liste
                    for (int bitnumber = 0; bitnumber < DataBits; bitnumber++)
                    {
                        // A data bit of 0 is sent at the start-bit level and a 1 at the idle
                        // level.
                        if (((data >> bitnumber) & 0x01) == 0x00)
                        {
                            for (int i = 0; i < this.PunkteProBit; i++)
                            {
                                pointList.Add(high);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < this.PunkteProBit; i++)
                            {
                                pointList.Add(low);
                            }
                        }
                    }

                    // Parity is matched case-insensitively, and an unknown string adds no bit,
                    // just as none does. Odd sends a 0 (high) when the data already holds an odd
                    // count of ones, so the total stays odd; even does the opposite.
                    switch (Parity.ToLower())
                    {
                        case "none":
                            break;
                        case "odd":
                            if (CalcParityOf(data))
                            {
                                for (int i = 0; i < this.PunkteProBit; i++) pointList.Add(high);
                            }
                            else
                            {
                                for (int i = 0; i < this.PunkteProBit; i++) pointList.Add(low);
                            }
                            break;
                        case "even":
                            if (CalcParityOf(data))
                            {
                                for (int i = 0; i < this.PunkteProBit; i++) pointList.Add(low);
                            }
                            else
                            {
                                for (int i = 0; i < this.PunkteProBit; i++) pointList.Add(high);
                            }
                            break;
                        case "mark":
                            for (int i = 0; i < this.PunkteProBit; i++) pointList.Add(low);
                            break;
                        case "space":
                            for (int i = 0; i < this.PunkteProBit; i++) pointList.Add(high);
                            break;
                        default:
                            break;
                    }

                    // Halte Bits
                    for (int i = 0; i < this.StopBits * this.PunkteProBit; i++)
                    {
                        pointList.Add(low);
                    }
                }
            }

            // With 8N1 and PunkteProBit 10, each word adds 10 + 80 + 10 = 100 points after the
            // leading 10 idle points.
            this.Curve.Points = pointList.ToArray();
        }

        /// <summary>
        /// Returns true when the low DataBits bits hold an odd number of ones. For example, data
        /// 0b1011 with DataBits 4 gives a sum of 3, masked to 1, so the result is true.
        /// </summary>
        private bool CalcParityOf(uint data)
        {
            uint sum = 0;
            // This counts only the first DataBits bits of data, the ones that are sent.
            for (int i = 0; i < DataBits; i++)
            {
                sum += ((data >> i) & 0x01);
            }

            sum &= 0x01;

            if (sum == 0x00) return false;
            else return true;
        }

        public uint[] DataArray;
        public int PunkteProBit;
        public int DataBits;
        public string Parity = "None";
        public int StartBits = 1;
        public int StopBits;
        public bool Invertieren;
        public FreqCurve Curve { get; private set; }

        /// <summary>
        /// A null argument gets a fresh curve named Digital. Field initializers have already set
        /// Parity and StartBits, so the first KurveBerechnen call, with PunkteProBit and StopBits
        /// still 0 and no DataArray, produces an empty point list named "Digital 0N0".
        /// </summary>
        public Digital(FreqCurve c)
        {
            Punkte = 1024;
            AnzahlDerPerioden = 1;
            Phase = 0;

            if (c == null) Curve = new FreqCurve("Digital", Punkte);
            else Curve = c;

            KurveBerechnen();
        }
        public Digital() : this(null) { }

        public object Clone()
        {
            // MemberwiseClone is shallow: the copy shares DataArray and the Curve object with the
            // original until KurveBerechnen assigns a new Curve.
            return MemberwiseClone();
        }
    }
}
