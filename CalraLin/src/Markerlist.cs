/*
 * Keeps a list of markers, each pinned to one point of the measured spectrum, binds it to a grid
 * and sends the markers' frequencies and levels to the plotter. Adding or moving a marker snaps it
 * to the nearest frequency point and copies that point's level. Recalc then refreshes every
 * marker's limit and reference deltas and redraws them, and the add, move, reference, remove and
 * clear paths all end in it. Grid row indexes are used directly as list indexes, and commands act
 * on the first selected row or else the last marker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace CalraLin
{
    /// <summary>
    /// The marker list: markers on points of the spectrum, shown in the marker grid with their
    /// delta to the limit line and to the reference marker, and drawn on the plot.
    /// </summary>
    public class Markerlist
    {
        /// <summary>
        /// Every setter raises PropertyChanged with the property's name, even when the value is
        /// unchanged, so listeners hear of each assignment.
        /// </summary>
        public class Marker : INotifyPropertyChanged
        {
            private int m_Index;
            private double m_frequency, m_level, m_deltaLimit, m_deltaRef;
            private bool m_IsRef;
            private string m_Comment = "";
            public int Index { get { return m_Index; } set { m_Index = value; Notify("Index"); } }
            public double frequency { get { return m_frequency; } set { m_frequency = value; Notify("frequency"); } }
            public double level { get { return m_level; } set { m_level = value; Notify("level"); } }
            public double deltaLimit { get { return m_deltaLimit; } set { m_deltaLimit = value; Notify("deltaLimit"); } }
            public double deltaRef { get { return m_deltaRef; } set { m_deltaRef = value; Notify("deltaRef"); } }
            public bool IsRef { get { return m_IsRef; } set { m_IsRef = value; Notify("IsRef"); } }
            public string Comment { get { return m_Comment; } set { m_Comment = value; Notify("Comment"); } }
            public event PropertyChangedEventHandler PropertyChanged;
            private void Notify(string n) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(n)); }
        }

        /// <summary>
        /// Bound as the grid's DataSource in the constructor; row n of the grid is taken to be
        /// marker n throughout.
        /// </summary>
        public Peaklist.SortableBindingList<Marker> blMarkers = new Peaklist.SortableBindingList<Marker>();
        private HPlotter plotter;
        private Measurement measurement;
        private DataGridView dgv;
        private MainForm mainform;
        private ContextMenuStrip contextmenu;
        /// <summary>
        /// Last marker number handed out. AddAt pre-increments it so the first marker is 1, and
        /// RemoveSelected leaves it alone so numbers are not reused (markers 1, 2, 3, remove 2,
        /// next is 4). ClearAll resets it to 0.
        /// </summary>
        private int pointIndexCounter;

        public Markerlist(HPlotter p, Measurement m, DataGridView d, MainForm mf, ContextMenuStrip cms)
        {
            plotter = p;
            measurement = m;
            dgv = d;
            mainform = mf;
            contextmenu = cms;
            dgv.DataSource = blMarkers;
            dgv.CellFormatting += new DataGridViewCellFormattingEventHandler(dgv_CellFormatting);
            // Only checking the IsRef box acts, through SetRef. Unchecking leaves no reference,
            // and deltaRef falls back to 0 at the next Recalc.
            dgv.CellValueChanged += delegate(object s, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0 && dgv.Columns[e.ColumnIndex].DataPropertyName == "IsRef" && blMarkers[e.RowIndex].IsRef) SetRef(e.RowIndex); };
            dgv.MouseClick += delegate(object s, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Right) return;
                int row = dgv.HitTest(e.X, e.Y).RowIndex;
                // Right-click selects the row under the pointer so menu commands, which use
                // GetSelectedIndex, can find it; the menu opens even over empty space.
                if (row >= 0) dgv.Rows[row].Selected = true;
                contextmenu.Show(dgv, e.Location);
            };
        }

        private void dgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only double cells are rewritten; Index, IsRef and Comment keep their default
            // display.
            if (e.Value == null || !(e.Value is double)) return;
            double v = (double)e.Value;
            switch (dgv.Columns[e.ColumnIndex].DataPropertyName)
            {
                // Frequency is stored in Hz and shown in MHz, e.g. 123456789 becomes 123.457 MHz.
                case "frequency": e.Value = (v / 1e6).ToString("0.000") + " MHz"; break;
                case "level":
                case "deltaRef": e.Value = v.ToString("0.00") + " " + measurement.Unit; break;
                // Recalc stores -1111 when no limit applies; any value at or below it shows the
                // localized No_Limit text instead of a number.
                case "deltaLimit": e.Value = v > -1111.0d ? v.ToString("0.00") + " " + measurement.Unit : Calraro.Common.GetString("No_Limit", mainform.resourcemanager); break;
            }
        }

        /// <summary>
        /// Linear scan for the point closest to f. On a tie the lower index wins, because only a
        /// strictly smaller distance replaces best; an empty pool gives -1.
        /// </summary>
        private int IndexOfFreq(double f)
        {
            int best = -1;
            for (int i = 0; i < measurement.freqPool.Count; i++)
                if (best < 0 || Math.Abs(measurement.freqPool.Frequencies[i] - f) < Math.Abs(measurement.freqPool.Frequencies[best] - f)) best = i;
            return best;
        }

        /// <summary>
        /// Falls back to the last marker, so the result is -1 only when the list is empty.
        /// </summary>
        public int GetSelectedIndex()
        {
            for (int i = 0; i < dgv.Rows.Count; i++) if (dgv.Rows[i].Selected) return i;
            return blMarkers.Count - 1;
        }

        /// <summary>
        /// Commands index both arrays with the same point number, so both must be non-empty.
        /// </summary>
        private bool HasSpectrum { get { return measurement.freqPool.Count > 0 && measurement.spectrum.Count > 0; } }

        /// <summary>
        /// New marker on the highest point of the spectrum.
        /// </summary>
        public void Add()
        {
            if (!HasSpectrum) return;
            int i = HighestIndex(double.MaxValue, -1);
            // HighestIndex gives -1 when every level is NaN, and the marker then goes to the first
            // frequency point.
            AddAt(measurement.freqPool.Frequencies[Math.Max(i, 0)]);
        }

        public void AddAt(double f)
        {
            if (!HasSpectrum) return;
            int i = IndexOfFreq(f);
            Marker m = new Marker();
            m.Index = ++pointIndexCounter;
            blMarkers.Add(m);
            // The new marker is appended, so its row is Count-1; Move fills in its frequency and
            // level and runs Recalc.
            Move(blMarkers.Count - 1, i);
        }

        private void Move(int row, int point)
        {
            blMarkers[row].frequency = measurement.freqPool.Frequencies[point];
            blMarkers[row].level = measurement.spectrum.Levels[point];
            Recalc();
        }

        /// <summary>
        /// Highest point below the level 'below' (or equal level at a higher frequency than
        /// 'afterPoint'); -1 if none.
        /// </summary>
        private int HighestIndex(double below, int afterPoint)
        {
            int best = -1;
            for (int i = 0; i < measurement.spectrum.Count; i++)
            {
                double l = measurement.spectrum.Levels[i];
                if (double.IsNaN(l)) continue;
                // Skips levels above the bound, and at exactly the bound skips points at or before
                // afterPoint, so the marker cannot land on its own point again. With
                // double.MaxValue and -1, every non-NaN point qualifies.
                if (l > below || (l == below && i <= afterPoint)) continue;
                // The strict comparison keeps the lowest index among equal maxima.
                if (best < 0 || l > measurement.spectrum.Levels[best]) best = i;
            }
            return best;
        }

        public void ToHighest()
        {
            int row = GetSelectedIndex();
            if (row < 0 || !HasSpectrum) return;
            int i = HighestIndex(double.MaxValue, -1);
            if (i >= 0) Move(row, i);
        }

        /// <summary>
        /// Moves the selected marker to the next lower point of the spectrum.
        /// </summary>
        public void ToNext()
        {
            int row = GetSelectedIndex();
            if (row < 0 || !HasSpectrum) return;
            // Steps down the spectrum. With levels 5, 8, 8, 3 and the marker on point 1, it moves
            // to point 2 (equal level, later point), then to 0, then to 3, and then stays put.
            int i = HighestIndex(blMarkers[row].level, IndexOfFreq(blMarkers[row].frequency));
            if (i >= 0) Move(row, i);
        }

        public void SetRef(int row)
        {
            if (row < 0 || row >= blMarkers.Count) return;
            // Writes only flags that differ, so unchanged markers raise no notification;
            // afterwards only the given row is the reference.
            for (int i = 0; i < blMarkers.Count; i++) if (blMarkers[i].IsRef != (i == row)) blMarkers[i].IsRef = (i == row);
            Recalc();
        }

        public void SetRef() { SetRef(GetSelectedIndex()); }

        public void RemoveSelected()
        {
            int row = GetSelectedIndex();
            // Recalc runs even when nothing was removed; removing the reference marker sets every
            // deltaRef to 0.
            if (row >= 0) blMarkers.RemoveAt(row);
            Recalc();
        }

        public void ClearAll()
        {
            blMarkers.Clear();
            pointIndexCounter = 0;
            Recalc();
        }

        public void ToPeaklist()
        {
            int row = GetSelectedIndex();
            if (row >= 0) mainform.peaklist.AddPeakAt(blMarkers[row].frequency);
        }

        /// <summary>
        /// The list as tab-separated text (with a header line).
        /// </summary>
        public string GetText()
        {
            StringBuilder sb = new StringBuilder("Index\tFrequency\tLevel\tDelta Limit\tDelta Ref\tIsRef\tComment\r\n");
            foreach (Marker m in blMarkers)
                sb.AppendFormat("{0}\t{1}\t{2:0.00}\t{3:0.00}\t{4:0.00}\t{5}\t{6}\r\n", m.Index, m.frequency, m.level, m.deltaLimit, m.deltaRef, m.IsRef, m.Comment);
            return sb.ToString();
        }

        public void Copy()
        {
            Clipboard.SetText(GetText());
        }

        /// <summary>
        /// Deltas to the limit line and to the reference marker, and the markers on the plot.
        /// </summary>
        public void Recalc()
        {
            double refLevel = double.NaN;
            // There is no break, so if several markers are flagged the last one supplies refLevel.
            // With none flagged it stays NaN and every deltaRef becomes 0.
            foreach (Marker m in blMarkers) if (m.IsRef) refLevel = m.level;
            List<double> f = new List<double>(), l = new List<double>();
            foreach (Marker m in blMarkers)
            {
                double lim = -1111.0d;
                // A limit line is used only when LLBS1.Selected is above 0, and that value indexes
                // LimitLines directly.
                if (measurement.LLBS1.Selected > 0)
                {
                    lim = measurement.LimitLines[measurement.LLBS1.Selected].GetLevelAtFreq(m.frequency);
                    // A -1111 from GetLevelAtFreq is kept as is; otherwise the delta is marker
                    // minus limit, e.g. level -40 against limit -50 gives +10.
                    if (lim != -1111.0d) lim = m.level - lim;
                }
                m.deltaLimit = lim;
                m.deltaRef = double.IsNaN(refLevel) ? 0.0d : m.level - refLevel;
                f.Add(m.frequency);
                l.Add(m.level);
            }
            // The plotter receives two parallel lists in list order, one entry per marker.
            plotter.SetMarkers(f, l);
        }
    }
}
