/*
 * Edits a list of spectrum components in a grid bound to a FreqCurveSpektrumList and exposes the
 * combined curve through IFreqWizard. Toolbar buttons add or remove rows, and the third
 * recalculates the spectrum and raises CurveIsRefreshed. Adding or removing rebinds the grid but
 * does not recalculate; CalcSpektrum runs only from that button or a new point count.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace PriraRel
{
    public partial class CurveSpektrumControl : UserControl, IFreqWizard
    {
        private FreqCurveSpektrumList CurveList = new FreqCurveSpektrumList();
        private EventHandler curveIsRefreshedHandler;

        public event EventHandler CurveIsRefreshed
        {
            add { curveIsRefreshedHandler = (EventHandler)System.Delegate.Combine(curveIsRefreshedHandler, value); }
            remove { curveIsRefreshedHandler = (EventHandler)System.Delegate.Remove(curveIsRefreshedHandler, value); }
        }

        public CurveSpektrumControl(ResourceManager rm)
        {
            InitializeComponent();
            CurveType = rm.GetString("_Spektrum");
            // This first component keeps its default amplitudes, unlike rows added from the
            // toolbar.
            CurveList.Add(new FreqCurveSpektrum());

            harmonicDataGridViewTextBoxColumn.HeaderText = rm.GetString("Harmonic");
            amplitudeHighDataGridViewTextBoxColumn.HeaderText = rm.GetString("LevelHigh");
            amplitudeLowDataGridViewTextBoxColumn.HeaderText = rm.GetString("LevelLow");
            phaseDataGridViewTextBoxColumn.HeaderText = rm.GetString("Phase");
            RefreshDataGrid();
            
        }

        private void RefreshDataGrid()
        {
            // Clearing the source first makes the BindingSource rebind to the same list instance,
            // so added or removed items show up.
            freqCurveSpektrumBindingSource.DataSource = null;
            freqCurveSpektrumBindingSource.DataSource = this.CurveList;
        }

        #region IFreqWizard Members
        public void RefreshCurve()
        {
            // Only raises the event; callers that change the data call CalcSpektrum first.
            if (curveIsRefreshedHandler != null) curveIsRefreshedHandler(this, new System.EventArgs());
        }

        FreqCurve IFreqWizard.Curve
        {
            get {return CurveList.Curve;}
            // Assigned curves are ignored; the result always comes from the component list.
            set { }
        }

        uint IFreqWizard.NewPointsNumber
        {
            get { return CurveList.Pointsnumber; }
            set { 
                CurveList.Pointsnumber = value;
                CurveList.CalcSpektrum();
                RefreshCurve();
            }
        }

        #endregion
        private void button1_Click(object sender, EventArgs e)
        {
            CurveList.CalcSpektrum();
            RefreshCurve();
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            CurveList.Add(new FreqCurveSpektrum());
            CurveList[this.CurveList.Count - 1].AmplitudeHigh = 0.1f;
            CurveList[this.CurveList.Count - 1].AmplitudeLow = -0.1f;
            RefreshDataGrid();
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            // When no row is selected, nothing is removed and i stays 0, so the first row gets
            // selected.
            int i = 0;
            if (freqCurveSpektrumDataGridView.SelectedRows.Count > 0)
            {
                i = freqCurveSpektrumDataGridView.SelectedRows[0].Index;
                CurveList.Remove(this.CurveList[freqCurveSpektrumDataGridView.SelectedRows[0].Index]);
            }
            RefreshDataGrid();
            // Clamps the old index after removal: with three rows and index 2 removed, two rows
            // remain and i becomes 1. If the list is now empty, no row is selected.
            if (i > freqCurveSpektrumDataGridView.Rows.Count - 1) i = freqCurveSpektrumDataGridView.Rows.Count - 1;
            if (freqCurveSpektrumDataGridView.Rows.Count > 0) freqCurveSpektrumDataGridView.Rows[i].Selected = true;
            freqCurveSpektrumDataGridView.Refresh();
        }

        public string CurveType
        {
            get;
            set;
        }
    }
}
