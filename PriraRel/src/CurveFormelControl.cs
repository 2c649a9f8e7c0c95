/*
 * Lets the user type a formula in x and turns it into a FreqCurveFormula for the frequency wizard.
 * Clicking the button copies the text box into the formula and calls RefreshCurve, which refreshes
 * the curve's event arguments and raises CurveIsRefreshed. The IFreqWizard members expose or
 * replace that curve and its point count.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Data;

namespace PriraRel
{
    public partial class CurveFormelControl : UserControl, IFreqWizard
    {
        public event EventHandler CurveIsRefreshed;
        
        private FreqCurveFormula Curve { get; set; }
        public string CurveType { get; set; }

        public CurveFormelControl(ResourceManager rm)
        {
            InitializeComponent();
            Curve = new FreqCurveFormula();
            CurveType = rm.GetString("_Formula");

            // The curve takes the designer's text before the box is rewritten in a spaced form, so
            // both spell the same expression until Calculate is pressed.
            Curve.Fomula = tFormula.Text;
            tFormula.Text = "sin(20 * (x - 250) * 2 * pi / 500) / (x - 250)";
            Curve.RefreshEventArgs();

            bCalc.Text = rm.GetString("bCalc");
        }

        /// <summary>
        /// CurveIsRefreshed-Event auslösen, da sich die Kurve geändert hat
        /// </summary>
        public void RefreshCurve()
        {
            if (CurveIsRefreshed != null)
            {
                Curve.RefreshEventArgs();
                CurveIsRefreshed(this, new EventArgs());
            }
        }
        #region interface IFreqWizard Members

        FreqCurve IFreqWizard.Curve
        {
            get { return Curve.Curve; }
            set { Curve = new FreqCurveFormula(value); }
        }

        uint IFreqWizard.NewPointsNumber
        {
            get { return Curve.Punkte; }
            set { Curve.Punkte = value; }
        }

        #endregion

        private void button1_Click(object sender, EventArgs e)
        {
            Curve.Fomula = tFormula.Text;
            RefreshCurve();
        }

    }
}
