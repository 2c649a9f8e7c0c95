/*
 * Wraps a noise curve in two numeric inputs for its upper and lower level and exposes it through
 * IFreqWizard. Each input writes its value into the shared FreqCurveNoise and calls RefreshCurve,
 * which raises CurveIsRefreshed only when something is subscribed.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace PriraRel
{
    
    public partial class CurveRauschenControl : UserControl, IFreqWizard
    {
        private FreqCurveNoise Curve {
			get;
			set;
		}
        private EventHandler curveIsRefreshedHandler;

        public event EventHandler CurveIsRefreshed
        {
            add { curveIsRefreshedHandler = (EventHandler)System.Delegate.Combine(curveIsRefreshedHandler, value); }
            remove { curveIsRefreshedHandler = (EventHandler)System.Delegate.Remove(curveIsRefreshedHandler, value); }
        }

        public CurveRauschenControl(ResourceManager rm)
        {
            InitializeComponent();
            // Curve must exist before the Value assignments below, because they fire ValueChanged
            // and those handlers dereference Curve; no subscriber exists yet, so they raise
            // nothing.
            Curve = new FreqCurveNoise();
            CurveType = rm.GetString("_Noise");
            Curve.AmplitudeHigh = 0.1f;
            Curve.AmplitudeLow = -0.1f;
            nAmplitudeHigh.Value = (decimal)Curve.AmplitudeHigh;
            nAmplitudeLow.Value = (decimal)Curve.AmplitudeLow;
            lLevelHigh.Text = rm.GetString("LevelHigh");
            lLevelLow.Text = rm.GetString("LevelLow");

        }

        private void nAmplitudeHigh_ValueChanged(object sender, EventArgs e)
        {
            Curve.AmplitudeHigh = (float) nAmplitudeHigh.Value;
            RefreshCurve();
        }

        private void nAmplitudeLow_ValueChanged(object sender, EventArgs e)
        {
            Curve.AmplitudeLow = (float) nAmplitudeLow.Value;
            RefreshCurve();
        }


        #region IFreqWizard Members

        public void RefreshCurve()
        {
            if (curveIsRefreshedHandler != null)
            { 
                Curve.RefreshEventArgs();
                curveIsRefreshedHandler(this, new System.EventArgs()); 
            }
        }

        FreqCurve IFreqWizard.Curve
        {
            get { return Curve.Curve; }
            // Replaces the wrapped curve without updating the numeric inputs or raising
            // CurveIsRefreshed.
            set { Curve = new FreqCurveNoise(value);}
        }

        uint IFreqWizard.NewPointsNumber
        {
            get { return Curve.Punkte;}
            // Unlike the Curve setter, changing the point count raises CurveIsRefreshed.
            set {Curve.Punkte = value; RefreshCurve(); }
        }

        #endregion

        public string CurveType
        {
            get;
            set;
        }
    }
}
