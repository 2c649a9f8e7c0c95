/*
 * Edits a square or trapezoid wave: each spin box writes one property of a Trapez, then
 * RefreshCurve reconciles the high and low shares, recomputes the curve with KurveBerechnen and
 * raises CurveIsRefreshed. The high and low time shares are kept summing to 100, so changing one
 * adjusts the other. Through IFreqWizard the host can read the computed curve, replace the Trapez,
 * or change the point count, which triggers a recompute.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace PriraRel
{
    public partial class CurveRechteckControl : UserControl, IFreqWizard
    {
        public event EventHandler CurveIsRefreshed;
        
        /// <summary>
        /// Tells CheckValues which share the user just changed; the handlers here pass only None,
        /// High or Low.
        /// </summary>
        private enum CheckMainValue { None, Rise, Fall, High, Low };
        private Trapez Curve { get; set; }
        public string CurveType { get; set; }

        public CurveRechteckControl(ResourceManager rm)
        {
            InitializeComponent();

            CurveType = rm.GetString("_Rechteck");

            // Units
            nHigh.Unit = "%";
            nLow.Unit = "%";
            nAmplitudeHigh.Unit = "V";
            nAmplitudeLow.Unit = "V";
            nPhase.Unit = "°";

            // Standardwerte
            Curve = new Trapez();
            nAmplitudeHigh.Value = (decimal)Curve.AmplitudeHigh;
            nAmplitudeLow.Value = (decimal)Curve.AmplitudeLow;
            nAnzahlDerPerioden.Value = Curve.AnzahlDerPerioden;
            Curve.Rise = 0;
            Curve.Fall = 0;
            Curve.High = 50;
            Curve.Low = 50;
            // Example: nHigh going to 50 runs nHigh_ValueChanged with nLow still at its default 0,
            // so the sum is 50 and CheckValues sets nLow to 50; the next line then finds it
            // already 50.
            nHigh.Value = Curve.High;
            nLow.Value = Curve.Low;

            // Texte:
            lLevelHigh.Text = rm.GetString("LevelHigh");
            lLevelLow.Text = rm.GetString("LevelLow");
            lPhase.Text = rm.GetString("Phase");
            lAnzahlDerPerioden.Text = rm.GetString("Cycle");
            lHigh.Text = rm.GetString("tHigh");
            lLow.Text = rm.GetString("tLow");
        }

        private void nAmplitudeHigh_ValueChanged(object sender, EventArgs e)
        {
            Curve.AmplitudeHigh = (float)nAmplitudeHigh.Value;
            RefreshCurve(CheckMainValue.None);
        }
        private void nAmplitudeLow_ValueChanged(object sender, EventArgs e)
        {
            Curve.AmplitudeLow = (float)nAmplitudeLow.Value;
            RefreshCurve(CheckMainValue.None);
        }
        private void nAnzahlDerPerioden_ValueChanged(object sender, EventArgs e)
        {
            Curve.AnzahlDerPerioden = (int)nAnzahlDerPerioden.Value;
            RefreshCurve(CheckMainValue.None);
        }
        private void nPhase_ValueChanged(object sender, EventArgs e)
        {
            Curve.Phase = (float)nPhase.Value;
            RefreshCurve(CheckMainValue.None);
        }

        /// <summary>
        /// 1. Evtl. noch mit den Regelnungen abgleichen
        /// 2. Kurve berechnen
        /// 3. CurveIsRefreshed-Event auslösen, da sich die Kurve geändert hat</summary>
        private void RefreshCurve(CheckMainValue c)
        {
            CheckValues(c);
            Curve.KurveBerechnen();
            if (CurveIsRefreshed != null)
                CurveIsRefreshed(this, new EventArgs());
        }
        #region interface IFreqWizard Members

        FreqCurve IFreqWizard.Curve
        {
            get { return Curve.Curve; }
            // The spin boxes keep their values; only later edits write into the new Trapez.
            set { Curve = new Trapez(value); }
        }

        uint IFreqWizard.NewPointsNumber
        {
            get { return Curve.Punkte; }
            set 
            {
                Curve.Punkte = value;
                RefreshCurve(CheckMainValue.None);
            }
        }

        #endregion

        private void nHigh_ValueChanged(object sender, EventArgs e)
        {
            Curve.High = (int)nHigh.Value;
            RefreshCurve(CheckMainValue.High);
        }
        private void nLow_ValueChanged(object sender, EventArgs e)
        {
            Curve.Low = (int)nLow.Value;
            RefreshCurve(CheckMainValue.Low);
        }

        /// <summary>
        /// Die Setzung der Werte soll solche verhindern, dass die Summe größer wird als 100%
        /// </summary>
        private int GetSumOfValues()
        {
            // The decimal sum is truncated to int before the comparison with 100.
            return (int)(nHigh.Value + nLow.Value);
        }
        private void CheckValues(CheckMainValue c)
        {
            int summe = GetSumOfValues();
            // A sum of exactly 100 needs no correction; this is also what ends the re-entry when
            // an adjusted spin box raises its own handler.
            if (summe == 100)
                return;

            switch (c)
            {
                case CheckMainValue.Low:
                    // A zero share is left alone, so the sum may stay off 100, for example low 0
                    // with high 70.
                    if (nLow.Value > 0)
                    {
                        nHigh.Value = 100 - nLow.Value;
                        return;
                    }
                    else
                        break;
                case CheckMainValue.High:
                    if (nHigh.Value > 0)
                        nLow.Value = 100 - nHigh.Value;
                    break;
                case CheckMainValue.Rise:
                case CheckMainValue.Fall:
                case CheckMainValue.None:
                    break;
            }

        }
    }
}
