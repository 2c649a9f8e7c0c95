/*
 * Builds a trapezoid waveform into a FreqCurve. Four percentages for rise, upper plateau, fall and
 * lower plateau are pushed toward a sum of 100 by CheckSumme each time one of them is set.
 * KurveBerechnen turns them into one period of samples between AmplitudeLow and AmplitudeHigh,
 * with optional logarithmic edges. It then rotates that period by Phase and tiles it
 * AnzahlDerPerioden times over a newly created curve. The constructor sets defaults and calls
 * KurveBerechnen once, so callers must call it again after changing properties to refresh Curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ZedGraph;

namespace PriraRel
{
    /// <summary>
    /// Berechnet Trapez
    /// </summary>
    public class Trapez : ICloneable
    {
        private int _Rise;
        /// <summary>
        /// Prozenzual Steilheit der Anstiegsflanke
        /// </summary>
        public int Rise
        {
            get { return _Rise; }
            set
            {
                _Rise = value;
                // The new rise is kept; a shortfall goes to Low, and an excess is taken from Low,
                // then High, then Fall.
                CheckSumme(ref _Rise, ref _Low, ref _High, ref _Fall);
            }
        }
        private int _High;
        /// <summary>
        /// Prozenzual Das Aplitudenplateau
        /// </summary>
        public int High
        {
            get { return _High; }
            set
            {
                _High = value;
                // An excess is taken from Low, then Fall, then Rise.
                CheckSumme(ref _High, ref _Low, ref _Fall, ref _Rise);
            }
        }
        private int _Fall;
        /// <summary>
        /// Prozenzual Steilheit der Abfallflanke
        /// </summary>
        public int Fall
        {
            get { return _Fall; }
            set
            {
                _Fall = value;
                // An excess is taken from Low, then High, then Rise.
                CheckSumme(ref _Fall, ref _Low, ref _High, ref _Rise);
            }
        }
        private int _Low;
        /// <summary>
        /// Prozenzual Das untere Plateau
        /// </summary>
        public int Low
        {
            get
            {
                return _Low;
            }
            set
            {
                _Low = value;
                // Any excess is taken from High, then Fall, then Rise; a shortfall is added back
                // to Low itself.
                CheckSumme(ref _Low, ref _High, ref _Fall, ref _Rise);
            }
        }
        /// <summary>
        /// Es wird sicher gestellt, daß die Werte immer 100% ergeben
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <param name="D"></param>
        private void CheckSumme(ref int A, ref int B, ref int C, ref int D)
        {
            // A is the value just set and is only changed on a shortfall when it is _Low; a sum
            // below 100 is topped up in _Low, and a sum above 100 is cut from B, then C, then D,
            // each no lower than zero. Example: the constructor sets Rise 25, so Low becomes 75;
            // setting High 25 gives 125, so Low drops to 50; setting Fall 25 brings Low to 25.
            int summe = A + B + C + D;
            if (summe != 100)
            {
                if (summe < 100)
                {
                    _Low += 100 - summe;
                }
                else
                {
                    int diff = summe - 100;
                    if (B > 0)
                    {
                        if (B >= diff)
                        {
                            B -= diff;
                            diff = 0;
                        }
                        else
                        {
                            diff -= B;
                            B = 0;
                        }
                    }
                    if ((diff != 0) && (C > 0))
                    {
                        if (C >= diff)
                        {
                            C -= diff;
                            diff = 0;
                        }
                        else
                        {
                            diff -= C;
                            C = 0;
                        }
                    }
                    if ((diff != 0) && (D > 0))
                    {
                        if (D >= diff)
                        {
                            D -= diff;
                            diff = 0;
                        }
                        else
                        {
                            diff -= D;
                            D = 0;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Die Anzahl der Punkte die Vom PC berechnet werden soll
        /// </summary>
        public uint Punkte
        {
            // Used as the size of the curve created in KurveBerechnen; defaults to 1024.
            get;
            set;
        }
        /// <summary>
        /// Oberhalb dieser Amplitude steht Plus-Middle
        /// </summary>
        public float AmplitudeHigh
        {
            get;
            set;
        }
        /// <summary>
        /// Unterhalb dieser Amplitude steht Plus-Middle
        /// </summary>
        public float AmplitudeLow
        {
            get;
            set;
        }

        /// <summary>
        /// Number of times one period is tiled over the curve; it divides the point count, so it
        /// must not be zero.
        /// </summary>
        public int AnzahlDerPerioden
        {
            get;
            set;
        }

        /// <summary>
        /// Phase in Grad die[+]-Middle beschreibt
        /// </summary>
        public float Phase
        {
            get;
            set;
        }
        /// <summary>
        /// FallLog and RiseLog select logarithmic instead of linear edges; the matching Inv flag
        /// selects which of two logarithmic shapes is used.
        /// </summary>
        public bool FallLog
        {
            get;
            set;
        }
        public bool RiseLog
        {
            get;
            set;
        }

        public bool RiseLogInv
        {
            get;
            set;
        }

        public bool FallLogInv
        {
            get;
            set;
        }

        public void KurveBerechnen()
        {
            // Only the old curve's name is kept, so references to the previous curve keep their
            // old points.
            Curve = new FreqCurve(Curve.Name, Punkte);
            Curve.Name = string.Format("Test Ah:{0} Al:{1} n:{2} Phi:{3}", AmplitudeHigh.ToString().Replace(",", "."), AmplitudeLow.ToString().Replace(",", "."), AnzahlDerPerioden.ToString().Replace(",", "."), Phase.ToString().Replace(",", "."));

            double gesAmplitude = AmplitudeHigh - AmplitudeLow;

            // Integer division, so zero periods throw DivideByZeroException; any remainder is
            // filled after tiling.
            int anzahlProPeriode = Curve.Points.Length / AnzahlDerPerioden;

            // These are cumulative end indices within one period; with defaults and 1024 points
            // they are 256, 512 and 768, and samples from 768 on stay low.
            int anstieg = Rise * anzahlProPeriode / 100;
            int plateauUp = High * anzahlProPeriode / 100 + anstieg;
            int abfall = Fall * anzahlProPeriode / 100 + plateauUp;
            // Split index for the rotation: Phase 0 gives the full period length, which leaves the
            // data unchanged, and Phase 90 with 1024 points gives 768.
            int phse = (int)(((360 - Phase) / 360) * anzahlProPeriode);

            double[] daten = new double[anzahlProPeriode];

            //Anstiegsflanke
            double step1 = (gesAmplitude) / (anstieg);
            //Abstiegsflanke
            double step2 = -(gesAmplitude) / (abfall - plateauUp);
            // Makes the fall line equal AmplitudeHigh at plateauUp and head to AmplitudeLow at
            // abfall; with defaults the last fall sample, 767, is about -0.992.
            double konst = AmplitudeHigh - step2 * plateauUp;

            int n;

            for (n = 0; n < anstieg; n++)
            {
                if (RiseLog)
                {
                    if (RiseLogInv)
                    {
                        // The logarithm of n+1 to base anstieg runs from 0 at n=0 to 1 at the last
                        // rise sample, so the edge spans AmplitudeLow to AmplitudeHigh.
                        daten[n] = Math.Log(n + 1, anstieg) * (gesAmplitude) + AmplitudeLow;
                    }
                    else
                    {
                        // Same endpoints with the mirrored logarithm: AmplitudeLow at n=0,
                        // AmplitudeHigh at n=anstieg-1.
                        daten[n] = -1 * (Math.Log(anstieg - n, anstieg) * (gesAmplitude) - AmplitudeHigh);
                    }
                }
                else
                {
                        // Starts at AmplitudeLow and stops one step short of AmplitudeHigh, which
                        // the plateau supplies.
                        daten[n] = (step1) * n + AmplitudeLow;
                }
            }
            //High
            for (n = anstieg; n < plateauUp; n++)
            {
                daten[n] = AmplitudeHigh;
            }
            //Abstieg
            for (n = plateauUp; n < abfall; n++)
            {
                if (FallLog)
                {
                    if (FallLogInv)
                    {
                        // AmplitudeHigh at plateauUp, where the logarithm of the edge width to its
                        // own base is 1, and AmplitudeLow at abfall-1.
                        daten[n] = Math.Log(abfall - n, abfall - plateauUp) * (gesAmplitude) + AmplitudeLow;
                    }
                    else
                    {
                        daten[n] = -1 * (Math.Log(n + 1 - plateauUp, abfall - plateauUp) * (gesAmplitude) - AmplitudeHigh);
                    }
                }
                else
                {
                    daten[n] = (step2 * n + konst);
                }
            }
            //Low
            for (n = abfall; n < anzahlProPeriode; n++)
            {
                daten[n] = AmplitudeLow;
            }

            //*************Phase**************
            if (phse != 0)
            {
                // Samples from phse onward move to the front and the first phse follow them,
                // delaying the shape by Phase/360 of a period; Phase 360 gives phse 0 and skips
                // this.
                List<double> d1 = new List<double>();
                List<double> d2 = new List<double>();
                for (int i1 = 0; i1 < anzahlProPeriode; i1++)
                {
                    if (i1 < phse)
                    {
                        d1.Add(daten[i1]);
                    }
                    else
                    {
                        d2.Add(daten[i1]);
                    }
                }
                d2.CopyTo(daten, 0);
                d1.CopyTo(0, daten, d2.Count, d1.Count);
            }

            // Counts written points so that any remainder can be found.
            int nn = 0;

            for (int i = 0; i < AnzahlDerPerioden; i++)
            {
                daten.CopyTo(Curve.Points, i * anzahlProPeriode);
                nn += daten.Length;
            }
            // Leftover points, fewer than AnzahlDerPerioden, repeat the start of the period; 1000
            // points and 3 periods give 333 per period and one extra point set to daten[0].
            if (nn != Curve.Points.Length)
            {
                int z = 0;
                do
                {
                    Curve.Points[nn] = daten[z];
                    nn++;
                    z++;
                } while (nn != Curve.Points.Length);

                WarningMessage = "_Anzahl der Punkte anpassen!\n" + Curve.Points.Length.ToString() + " ist nicht durch " + AnzahlDerPerioden.ToString() + " teilbar.";
            }
            else
            {
                // An empty message means the points divided evenly into periods.
                WarningMessage = "";
            }
        }

        /// <summary>
        /// Private setter; KurveBerechnen replaces this object on every run.
        /// </summary>
        public FreqCurve Curve
        {
            get;
            private set;
        }

        /// <summary>
        /// Rewritten by each KurveBerechnen run.
        /// </summary>
        public string WarningMessage = "";

        public Trapez(FreqCurve c)
        {
            // Defaults are assigned before Curve exists; setting Rise, High and Fall in this order
            // leaves Low at 25.
            Punkte = 1024;
            AmplitudeHigh = 1;
            AmplitudeLow = -1;
            AnzahlDerPerioden = 1;
            Rise = 25;
            High = 25;
            Fall = 25;
            Phase = 0;
            
            // A null curve gets a new one named Trapez; a given curve only lends its name, because
            // KurveBerechnen replaces it.
            if( c == null )
            {
                Curve = new FreqCurve("Trapez", Punkte);
            }
            else
            {
                Curve = c;
            }
            
            KurveBerechnen();
        }

        public Trapez() : this(null)
        {
        }

        public object Clone()
        {
            // Shallow copy: the clone shares the same Curve object until either one runs
            // KurveBerechnen.
            return this.MemberwiseClone();
        }

    }//Class Trapez

}
