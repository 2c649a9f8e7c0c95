using System;

namespace PriraRel
{
    public class FreqCurveSpektrumList : System.Collections.Generic.List<PriraRel.FreqCurveSpektrum>, ICloneable
    {
        /// <summary>
        /// Zu Spektrum dazugehörigen Kurve
        /// </summary>
        public FreqCurve Curve { get; set; }

        /// <summary>
        /// Anzahl der Punkt die Kurve und die Spektren besitzen sollen
        /// </summary>
        public uint Pointsnumber { get; set; }

        /// <summary>
        /// Berechnet das Spektrum aus den einzelnen Spektrallinnen
        /// </summary>
        public void CalcSpektrum()
        {
            // A new curve is created on every call, so repeated calls never add onto an earlier
            // sum.
            Curve = new FreqCurve("Spektrum", this.Pointsnumber);           //Kurve für das Spektrum
            foreach (FreqCurveSpektrum spektral in this)
            {
                // Each line is resized to Pointsnumber and recomputed before summing, so its point
                // array has exactly as many entries as the sum curve indexes.
                spektral.Punkte = Pointsnumber;
                spektral.RefreshEventArgs();
                for (int index = 0; index < this.Pointsnumber; index++)
                {
                    // Points are summed one by one. Two lines with amplitude 1 at the same point
                    // give 2 there.
                    Curve.Points[index] = Curve.Points[index] + spektral.Curve.Points[index];
                }
            }
        }

        /// <summary> 
        /// Fügt eine Spektrallinie in die Liste
        /// </summary>
        public new void Add(PriraRel.FreqCurveSpektrum spektral)
        {
            spektral = spektral ?? new FreqCurveSpektrum(new FreqCurve("", Pointsnumber));
            
            // Setting index to -1 restarts the scan after each increment. The new line then ends
            // up with a Harmonic no other entry in the list holds: with harmonics 0 and 1 present,
            // a new line starts at 0 and ends at 2.
            for (int index = 0; index < this.Count; index++)
			{
			    if(this[index].Harmonic == spektral.Harmonic)
                {
                    spektral.Harmonic++;
                    index = -1;
                }
			}
            base.Add(spektral);
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public FreqCurveSpektrumList()
            : base()
        {
            Pointsnumber = 1024;
            Curve = new FreqCurve("", 0);
        }

        /// <summary>
        /// Erzeugt Kopie dieser Instanz
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // This is a shallow copy. Curve and the spectral lines are shared with the original,
            // but the list's internal storage is not.
            FreqCurveSpektrumList copy = new FreqCurveSpektrumList();
            copy.Curve = this.Curve;
            copy.Pointsnumber = this.Pointsnumber;
            copy.AddRange(this);
            return copy;
        }
    }

    /// <summary>
    /// Erzeugt eine Sinuskurve
    /// Man kann eine eigene Kurve übergeben in die die Sinus geschreiben wird oder es wird eine neue erzeugt 
    /// </summary>
    public class Sinus : ICloneable
    {
        public uint Punkte { get; set; }
        public Single AmplitudeHigh { get; set; }
        public Single AmplitudeLow { get; set; }
        public Single Amplitude 
        {
            get
            {
                // Half the distance between the high and low levels. High 1 and Low -1 give 1; the
                // absolute value keeps it positive even if the levels are swapped.
                return Math.Abs((this.AmplitudeHigh - AmplitudeLow) / 2f);
            }
            set
            {
                // The offset is read before either level changes. Otherwise it would be computed
                // from a half-updated pair. With High 1 and Low -1, setting 2 gives High 2 and Low
                // -2.
                Single offset = Offset;
                this.AmplitudeHigh = value + offset;
                this.AmplitudeLow = offset - value;
            }
        }
        public Single Offset
        {
            get
            {
                // The midpoint of the two levels. High 3 and Low 1 give 2.
                return this.AmplitudeLow + Amplitude;
            }
            set
            {
                // The amplitude is read first, for the same reason as in the Amplitude setter.
                Single amplitude = Amplitude;
                this.AmplitudeHigh = amplitude + value;
                this.AmplitudeLow = value - amplitude;
            }
        }
        public Single AnzahlDerPerioden { get; set; }
        public Single Phase { get; set; }

        /// Berechnet die Sinuskurve (Vorher müssen die Eigenschaften belegt sein)
        /// <summary>
        /// Passt dieses EventArgs-Objekt dieser Kurve an
        /// </summary>
        public void RefreshEventArgs()
        {
            // The curve is always replaced by a new one sized to Punkte. Only the name of a curve
            // passed to the constructor carries over, and that name is overwritten below.
            Curve = new FreqCurve(Curve.Name, Punkte);          //Die Name soll gerippt werden und dann neu gesetzot werden
            // Commas are replaced by points, so the name uses points as decimal separators even
            // under a culture that formats decimals with commas.
            Curve.Name = "SIN " + string.Format("Ah:{0} Al:{1} n:{2} Phi:{3}",
                AmplitudeHigh.ToString().Replace(",","."),
                AmplitudeLow.ToString().Replace(",", "."),
                AnzahlDerPerioden.ToString().Replace(",", "."),
                Phase.ToString().Replace(",", "."));

            Single ampl = Amplitude;
            Single offs = Offset;
            for (int i = 0; i < Curve.Points.Length; i++)
            {
                // AnzahlDerPerioden periods span the whole table, and Phase is given in degrees.
                // With 1024 points, 1 period and phase 0, point 256 lies at pi/2, which gives
                // offset + amplitude.
                Curve.Points[i] = ampl * Math.Sin((((AnzahlDerPerioden * 2 * i) * Math.PI) / Curve.Points.Length) + Phase * 2 * Math.PI / 360) + offs;
            }
        }
        
        /// <summary>
        /// Kurventabelle mit den tatsächlichen Punkten
        /// </summary>
        public FreqCurve Curve { get; private set; }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="c">Graphische Darstellung welche erstezt wird 
        /// so kann in eine Kurve zb mehrere Sinus geschrieben werden</param>
        public Sinus(FreqCurve c)
            : base()
        {
            Punkte = 1024;
            AmplitudeHigh = 1;
            AmplitudeLow = -1;
            AnzahlDerPerioden = 1;
            Phase = 0;
            if (c == null)
            {
                Curve = new FreqCurve("Sinus", Punkte);
            }
            else
            {
                Curve = c;
            }
            RefreshEventArgs();

        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// Legt eine neue Kurve an die sich die Eigenchaften aus dem Konstruktor holt
        public Sinus()
            : this(null)
        {
        }
        #region IClonable-Member

        /// <summary>
        /// Erstellt ein identisches Object zu diesem
        /// </summary>
        /// <returns>Clone dieser Instanz</returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion

    }

    #region SpektrumLineMember
    public class FreqCurveSpektrum : Sinus
    {
        /// <summary>
        /// Art der Spektralline bzw. deren Position im Frequenzspektrum. Harmonic 0 -> Grundwelle
        /// </summary>
        public uint Harmonic
        {
            // The cast truncates, so a fractional period count maps to the harmonic below it.
            // Harmonic 0 means one period over the table.
            get { return (uint)AnzahlDerPerioden - 1; }
            set { AnzahlDerPerioden = (float)(value + 1); }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="c">Graphische Darstellung welche erstezt wird 
        /// so kann in eine Kurve zb mehrere Sinus geschrieben werden</param>
        public FreqCurveSpektrum(FreqCurve c)
            : base(c)
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// Legt eine neue Kurve an die sich die Eigenchaften aus dem Konstruktor holt
        public FreqCurveSpektrum()
            : this(null)
        {
        }
    }
    #endregion

    #region Noise-Member

    /// <summary>
    /// Erzeugt ein Rauschsignal
    /// Man kann eine eigene Kurve übergeben in die das Rauschen geschreiben wird oder es wird eine neue erzeugt 
    /// </summary>
    public class FreqCurveNoise : ICloneable
    {
        public uint Punkte { get; set; }
        public Single AmplitudeHigh
        {
            get
            {
                return _AmplitudeHigh;
            }
            set
            {
                // A high level that is not above the current low level is silently ignored.
                if (value > _AmplitudeLow) _AmplitudeHigh = value;

            }
        }
        public Single AmplitudeLow
        {
            get
            {
                return _AmplitudeLow;
            }
            set
            {
                // A low level that is not below the current high level is silently ignored.
                if (value < _AmplitudeHigh) _AmplitudeLow = value;
            }
        }
        private Single _AmplitudeHigh { get; set; }
        private Single _AmplitudeLow { get; set; }

        public void RefreshEventArgs()
        {
            Curve = new FreqCurve(Curve.Name, Punkte);          //Die Name soll gerippt werden und dann neu gesetzot werden

            Curve.Name = "Noise " + string.Format("Ah:{0} Al:{1}",
                AmplitudeHigh.ToString().Replace(",", "."),
                AmplitudeLow.ToString().Replace(",", "."));

            Random r = new Random();
            for(int index = 0; index < Curve.Points.Length; index++)
            {
                // The levels are scaled by 1000 and truncated to int. Next excludes its upper
                // bound, so High 1 and Low -1 give values from -1000 to 999.
                Single random = r.Next((int)(_AmplitudeLow * 1000), (int)(_AmplitudeHigh * 1000));
                // Dividing by 1000 in floating point yields -1.000 to 0.999 in steps of 0.001.
                Curve.Points[index] = random / 1000;       //Noise mit 3-Stelligen Komma erzeugen
            }
        }
        /// <summary>
        /// Kurventabelle mit den tatsächlichen Punkten
        /// </summary>
        public FreqCurve Curve { get; private set; }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="c">Graphische Darstellung welche erstezt wird</param>
        public FreqCurveNoise(FreqCurve c)
            : base()
        {
            Punkte = 1024;
            // The order matters. Both backing fields start at 0, so High must rise to 1 first;
            // setting Low to -1 is then accepted because it lies below High.
            AmplitudeHigh = 1;
            AmplitudeLow = -1;
            
            if (c == null)
            {
                Curve = new FreqCurve("Noise", Punkte);
            }
            else
            {
                Curve = c;
            }
            RefreshEventArgs();

        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// Legt eine neue Kurve an die sich die Eigenchaften aus dem Konstruktor holt
        public FreqCurveNoise()
            : this(null)
        {
        }
        #region IClonable-Member

        /// <summary>
        /// Erstellt ein identisches Object zu diesem
        /// </summary>
        /// <returns>Clone dieser Instanz</returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
    #endregion
}
