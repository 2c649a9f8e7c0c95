/*
 * Keeps the peak table of a spectrum measurement: a sortable list of peaks bound to a DataGridView
 * and mirrored as markers on an HPlotter. Peaks come from detector results (source 1), from the
 * user (source 2) or from a final measurement that replaces a row in place (source 3). Grid events
 * turn stored numbers into display text, parse typed frequencies, snap an edited frequency to the
 * measured frequency grid and move the matching marker. After each change, CalcDeltaLimits
 * recomputes each peak's distance to the selected limit line and recolours that cell, and
 * SetReadonly leaves only user peaks' frequencies editable. Peak.Index ties each list item to its
 * plotter marker and is renumbered whenever the markers are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Resources;
using System.Globalization;
using System.Drawing;

namespace CalraLin
{
    // peaklist
    public class Peaklist
    {
        //governed list
        public class SortableBindingList<T> : BindingList<T>
        {
            /// <summary>
            /// Direction and property of the last sort; both are read again by IsSortedCore and by
            /// the comparison delegate in ApplySortCore.
            /// </summary>
            private ListSortDirection sortDirection;
            private PropertyDescriptor sortProperty;

            protected override bool SupportsSortingCore
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Reports the list as sorted only when every adjacent pair compares strictly in the
            /// current direction; equal neighbours or a null-valued left item make it report
            /// unsorted. With no sort property, or fewer than two items, it reports sorted.
            /// </summary>
            protected override bool IsSortedCore
            {
                get
                {
                    for (int i = 0; i < Items.Count - 1; i++)
                    {
                        T lhs = Items[i];
                        T rhs = Items[i + 1];

                        PropertyDescriptor prop = SortPropertyCore;
                        if (prop != null)
                        {
                            object lhsValue = lhs == null ? null : prop.GetValue(lhs);
                            object rhsValue = rhs == null ? null : prop.GetValue(rhs);

                            int result;
                            if (lhsValue == null)
                            {
                                // A null left value is ranked first even when the right value is
                                // also null, so null items gather at the start of an ascending
                                // sort.
                                result = -1;
                            }
                            else if (rhsValue == null)
                            {
                                result = 1;
                            }
                            else
                            {
                                // Comparer.Default needs the property values to be mutually
                                // comparable (for example two doubles); mixed or non-IComparable
                                // values throw.
                                result = Comparer.Default.Compare(lhsValue, rhsValue);
                            }
                            if (SortDirectionCore == ListSortDirection.Descending)
                            {
                                result = -result;
                            }
                            if (result >= 0)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }

            protected override ListSortDirection SortDirectionCore
            {
                get
                {
                    return sortDirection;
                }
            }

            protected override PropertyDescriptor SortPropertyCore
            {
                get
                {
                    return sortProperty;
                }
            }

            /// <summary>
            /// Sorts the items themselves rather than a view, so list positions and grid rows stay
            /// in the same order after a sort.
            /// </summary>
            protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
            {
                sortProperty = prop;
                sortDirection = direction;

                // The cast holds because a BindingList created with its default constructor wraps
                // a List<T>.
                List<T> list = (List<T>)Items;

                // Same null-first rule as IsSortedCore; with no property every pair compares equal
                // and the order is left to List.Sort.
                list.Sort(delegate(T lhs, T rhs)
                {
                    if (sortProperty != null)
                    {
                        object lhsValue = lhs == null ? null : sortProperty.GetValue(lhs);
                        object rhsValue = rhs == null ? null : sortProperty.GetValue(rhs);

                        int result;
                        if (lhsValue == null)
                        {
                            result = -1;
                        }
                        else if (rhsValue == null)
                        {
                            result = 1;
                        }
                        else
                        {
                            result = Comparer.Default.Compare(lhsValue, rhsValue);
                        }

                        if (sortDirection == ListSortDirection.Descending)
                        {
                            // Descending is made by negating the ascending result, e.g. levels 40
                            // and 45 compare as -1 and become +1, putting 45 first.
                            result = -result;
                        }
                        return result;
                    }
                    else
                    {
                        return 0;
                    }
                });
                // A Reset notification makes the bound grid rebuild all rows from the reordered
                // list.
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }

            /// <summary>
            /// Only forgets the sort settings; items keep their current order.
            /// </summary>
            protected override void RemoveSortCore()
            {
                sortDirection = ListSortDirection.Ascending;
                sortProperty = null;
            }
        }

        // peaklist
        #region peak class
        public class Peak : INotifyPropertyChanged
        {
            /// <summary>
            /// Source code: 1 detector, 2 user, 3 final, as shown by the Source column formatting.
            /// </summary>
            private int m_Source;
            private double m_Frequency;
            private double m_Level;
            /// <summary>
            /// Level of the peak as first found; SetFinalItem carries it into the replacement peak
            /// while Level takes the final measured value.
            /// </summary>
            private double m_LevelF;
            /// <summary>
            /// Level minus the limit-line level at this frequency, or -1111 when no limit applies;
            /// -1111 is shown as the No_Limit text.
            /// </summary>
            private double m_Delta;
            private string m_Comment;
            private bool m_Final;
            /// <summary>
            /// Kept equal to the marker's position on the plotter; UpdatePlotter and RemoveSelected
            /// renumber it when markers change.
            /// </summary>
            public int Index;//index on plotter (for deleting from list while deleted from peaklist)
            //
            public int Source
            {
                get { return m_Source; }
                set
                {
                    // Setters raise PropertyChanged only when the value really differs, so the
                    // BindingList reports an item change and the grid repaints just that row.
                    if (value != m_Source)
                    {
                        m_Source = value;
                        NotifyPropertyChanged("Source");
                    }
                }
            }
            public double Frequency
            {
                get { return m_Frequency; }
                set
                {
                    if (value != m_Frequency)
                    {
                        m_Frequency = value;
                        NotifyPropertyChanged("Frequency");
                    }
                }
            }
            public double Level
            {
                get { return m_Level; }
                set
                {
                    if (value != m_Level)
                    {
                        m_Level = value;
                        NotifyPropertyChanged("Level");
                    }
                }
            }
            public double LevelF
            {
                get { return m_LevelF; }
                set
                {
                    if (value != m_LevelF)
                    {
                        m_LevelF = value;
                        NotifyPropertyChanged("LevelF");
                    }
                }
            }
            public double Delta
            {
                get { return m_Delta; }
                set
                {
                    if (value != m_Delta)
                    {
                        m_Delta = value;
                        NotifyPropertyChanged("Delta");
                    }
                }
            }	 
            public string Comment
            {
                get { return m_Comment; }
                set
                {
                    if (value != m_Comment)
                    {
                        m_Comment = value;
                        NotifyPropertyChanged("Comment");
                    }
                }
            }
            public bool FinalMeasure
            {
                get { return m_Final; }
                set
                {
                    if (value != m_Final)
                    {
                        m_Final = value;
                        NotifyPropertyChanged("FinalMeasure");
                    }
                }
            }
            /// <summary>
            /// Fields are set directly, so building a peak raises no change events; FinalMeasure
            /// always starts true.
            /// </summary>
            public Peak(int src, double fr, double lvl, double lvlF, double d, string com, int index)
            {
                m_Source = src;
                m_Frequency = fr;
                m_Level = lvl;
                m_LevelF = lvlF;
                m_Delta = d;
                m_Comment = com;
                m_Final = true;
                Index = index;
            }
            #region INotifyPropertyChanged membersss
            public event PropertyChangedEventHandler PropertyChanged;
            private void NotifyPropertyChanged(string Variable)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(Variable));
            }
            #endregion
        }
        #endregion
        //governing
        public SortableBindingList<Peak> blPeaks;
        //links on objects
        private MainForm mainform;
        private CalraLin.HPlotter plotter;
        private Measurement measurement;
        //visual components
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.ContextMenuStrip contextmenu;
        //flags
        public bool SettingFinal; // zastavenie refreshu listu kvoli setovaniu final items
        /// <summary>
        /// Localized labels shown in the Source column for codes 1, 3 and 2, loaded by
        /// ActualizeLanguage.
        /// </summary>
        private string PeakSource_Detector;
        private string PeakSource_Final;
        private string PeakSource_User;
        private string No_Limit;
        private string Message_InvalidInput; //shows if freq in edit list is false value
        /// <summary>
        /// Lets dgv_RowsRemoved tell deletions made by the Delete key apart from rows removed by
        /// code such as ClearAll or RemoveSelected.
        /// </summary>
        private bool ItemToBeDeletedByUser=false;//set when user deletes rows by keyboard
        // konstruktor
        public Peaklist(HPlotter p, Measurement m, System.Windows.Forms.DataGridView d, MainForm mf, ContextMenuStrip cms_all)
        {
            // All references are stored before any grid event is hooked up, because the handlers
            // use the measurement, plotter and main form.
            this.plotter = p;
            this.measurement = m;
            this.dgv = d;
            mainform = mf;
            //
            blPeaks = new SortableBindingList<Peak>();
            this.contextmenu = cms_all;
            //
            
            dgv.Sorted += new EventHandler(dataGridViewPeaks_Sorted);
            dgv.CellFormatting += new DataGridViewCellFormattingEventHandler(dgv_CellFormatting);
            dgv.CellParsing += new DataGridViewCellParsingEventHandler(dgv_CellParsing);
            dgv.CellValueChanged += new DataGridViewCellEventHandler(dgv_CellValueChanged);
            dgv.Sorted += new EventHandler(dgv_Sorted);
            // Binding happens while the list is still empty, so no row is formatted before
            // ActualizeLanguage loads the label texts.
            dgv.DataSource = this.blPeaks;
            dgv.RowsRemoved += new DataGridViewRowsRemovedEventHandler(dgv_RowsRemoved);
            dgv.KeyDown += new KeyEventHandler(dgv_KeyDown);
            dgv.MouseClick += new MouseEventHandler(dgv_MouseClick);

            //
            ActualizeLanguage();
            ItemToBeDeletedByUser = false;//default value
        }

        /// <summary>
        /// On a right click, selects the displayed row under the pointer, tells the main form
        /// whether a row was hit, then opens the shared context menu at the click point.
        /// </summary>
        private void dgv_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {               
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    // GetRowDisplayRectangle with cutOverflow true gives an empty rectangle for
                    // rows scrolled out of view, so only visible rows can match.
                    if (dgv.GetRowDisplayRectangle(i, true).Contains(new Point(e.X, e.Y)))
	                {
                        dgv.Rows[i].Selected = true;
                        mainform.SetPeaksContextMenuClickedOnRow(true);
                        contextmenu.Show(dgv, new Point(e.X, e.Y));
                        return;
	                }
                }
                mainform.SetPeaksContextMenuClickedOnRow(false);
                contextmenu.Show(dgv, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Runs for each removal the grid reports; only those following a Delete key rebuild the
        /// plotter markers and renumber Peak.Index.
        /// </summary>
        private void dgv_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (ItemToBeDeletedByUser==true)
            {
                UpdatePlotter();
                // The flag is cleared through BeginInvoke, i.e. after the current message
                // finishes, so every RowsRemoved raised by the same keystroke still sees it set.
                dgv.BeginInvoke(new MethodInvoker(delegate { ItemToBeDeletedByUser = false; }));
            }
        }
        // poziadavky na klavesy pri kliknuti na peaklist
        private void dgv_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData must equal Delete exactly, so a Delete pressed with Shift, Ctrl or Alt is
            // not counted.
            if (e.KeyData == Keys.Delete)
            {
                // The flag is set only when there are rows, so each RowsRemoved that follows a
                // Delete key redraws the markers, and the flag is cleared once the key is handled.
                if (blPeaks.Count>0) this.ItemToBeDeletedByUser = true;
            }
        }
        
        // actions by changing languages
        public void ActualizeLanguage()
        {
            // Reloads every language-dependent text from the main form's resource manager; call it
            // again after the UI language changes.
            PeakSource_Detector = Calraro.Common.GetString("PeakSource_Detector", mainform.resourcemanager);
            PeakSource_Final = Calraro.Common.GetString("PeakSource_Final", mainform.resourcemanager);
            PeakSource_User = Calraro.Common.GetString("PeakSource_User", mainform.resourcemanager);
            this.No_Limit = Calraro.Common.GetString("No_Limit", mainform.resourcemanager);
            Message_InvalidInput = Calraro.Common.GetString("Message_InvalidInput", mainform.resourcemanager);
        }
        // by sorted
        private void dgv_Sorted(object sender, EventArgs e)
        {
            SetReadonly();
        }
        // parsing for inputs to dgv - input in FrequencyCell
        private void dgv_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            // Only the frequency column is parsed here; the other cases leave the grid's default
            // parsing in place.
            DataGridView senderGrid = (DataGridView)sender;
            String colName = senderGrid.Columns[e.ColumnIndex].Name;
            if (e.Value != null)
            {
                switch (colName)
                {
                    case "dataGridviewPeaks_column_Source":
                        break;
                    case "dataGridviewPeaks_column_Freqeuncy":
                        // ParseFreq returns 0 both for unreadable text and for a typed zero, so
                        // both are rejected as invalid.
                        double actFreq = ParseFreq(e.Value.ToString());
                        if (actFreq == 0) //error input
                        {
                            // Shows the error and puts back the row's current frequency, so the
                            // cell keeps its old value.
                            System.Windows.Forms.MessageBox.Show(Message_InvalidInput, mainform.NameOfThisSoftware, MessageBoxButtons.OK, MessageBoxIcon.Hand); e.Value = blPeaks[e.RowIndex].Frequency;//assign original value
                        }
                        else if (actFreq < measurement.freqPool.Frequencies[0] || actFreq > measurement.freqPool.GetLastFreq()) //value for limit whole span
                        {
                            if (actFreq < measurement.freqPool.Frequencies[0]) e.Value = measurement.freqPool.Frequencies[0];
                            else e.Value = measurement.freqPool.GetLastFreq();
                        }
                        else e.Value = actFreq; //true value
                        // Marks the value as final so the grid stores this double instead of
                        // trying its own conversion of the typed text.
                        e.ParsingApplied = true;
                        break;
                    case "dataGridviewPeaks_column_Level":
                        break;
                    case "dataGridviewPeaks_column_LevelF":
                        break;
                    case "dataGridviewPeaks_column_DeltaLimit":
                        break;
                    case "dataGridviewPeaks_column_FinalMeasure":
                        break;
                    case "dataGridviewPeaks_column_Comment":
                        break;
                }
            }
        }
        // convert from some type to String - formating List View cells
        private void dgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {

            DataGridView senderGrid = (DataGridView)sender;
            String colName = senderGrid.Columns[e.ColumnIndex].Name;
            if (e.Value != null)
            {
                switch (colName)
                {
                    case "dataGridviewPeaks_column_Source":
                        // The cast needs the Source cell to hold an int, which holds for the bound
                        // Peak.Source property.
                        switch ((int)e.Value)
                        {
                            case 1:
                                e.Value = this.PeakSource_Detector;
                                break;
                            case 2:
                                e.Value = this.PeakSource_User;
                                break;
                            case 3:
                                e.Value = this.PeakSource_Final;
                                break;
                            default:
                                e.Value = "See console";
                                Console.WriteLine("peak formating cell column I dont not what do you want from me!");
                                break;
                        }
                        break;
                    case "dataGridviewPeaks_column_Freqeuncy":
                        // The double is turned into its default string first; FormatFreq then
                        // groups it by digit count.
                        e.Value = FormatFreq(e.Value.ToString());
                        break;
                    case "dataGridviewPeaks_column_Level":
                        e.Value = FormatLevel((double)e.Value);
                        break;
                    case "dataGridviewPeaks_column_LevelF":
                        e.Value = FormatLevel((double)e.Value);
                        break;
                    case "dataGridviewPeaks_column_DeltaLimit":
                        e.Value = FormatLevel((double)e.Value);
                        break;
                    case "dataGridviewPeaks_column_FinalMeasure":
                        break;
                    case "dataGridviewPeaks_column_Comment":
                        break;
                }
            }
        }

        /// <summary>
        /// Runs after an edited frequency is stored: snaps it to the first grid frequency not below
        /// the typed value, takes the spectrum level there, moves the marker and recomputes the
        /// deltas.
        /// </summary>
        private void dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView senderGrid = (DataGridView)sender;
            String colName = senderGrid.Columns[e.ColumnIndex].Name;
            if (e.RowIndex != -1)
            {
                switch (colName)
                {
                    case "dataGridviewPeaks_column_Freqeuncy":
                        int i = 0;
                        // The search stops at the spectrum length. For example, frequencies 1000,
                        // 2000 and 3000 with a typed 1500 stop at index 1, giving 2000.
                        while (i < measurement.spectrum.Count && measurement.freqPool.Frequencies[i] < blPeaks[e.RowIndex].Frequency)
                        {
                            i++;
                        }
                        // A value above every grid frequency leaves i one past the end, so it is
                        // pulled back to the last level.
                        if (measurement.spectrum.Levels.Count <= i) i = measurement.spectrum.Levels.Count - 1;
                        blPeaks[e.RowIndex].Frequency = measurement.freqPool.Frequencies[i];
                        blPeaks[e.RowIndex].Level = measurement.spectrum.Levels[i];
                        // LevelF is reset too, because the peak now sits on a different measured
                        // point.
                        blPeaks[e.RowIndex].LevelF = measurement.spectrum.Levels[i];
                        plotter.MovePeak(blPeaks[e.RowIndex].Index, measurement.freqPool.Frequencies[i], measurement.spectrum.Levels[i]);
                        CalcDeltaLimits();
                        break;
                }
            }
        }
        // return not formated frequency for DistanceToInterferenceVisual
        public double GetFrequencyOfSelectedItem()
        {
            // Needs a selected row; with none, GetSelectedIndex gives -1 and the list indexer
            // throws.
            return blPeaks[GetSelectedIndex()].Frequency;
        }
        // converting functions
        private double ParseFreq(string input)
        {
            string retVal = "";
            double retDouble = 0;
            try
            {
                // Normalize returns a new string and its result is not kept, so this call leaves
                // input unchanged.
                input.Normalize();
                //prerobenie z listu
                foreach (char c in input)
                {
                    switch (c)
                    {
                        case '0': retVal += c; break;
                        case '1': retVal += c; break;
                        case '2': retVal += c; break;
                        case '3': retVal += c; break;
                        case '4': retVal += c; break;
                        case '5': retVal += c; break;
                        case '6': retVal += c; break;
                        case '7': retVal += c; break;
                        case '8': retVal += c; break;
                        case '9': retVal += c; break;
                        // A dot becomes a comma here; NumericOnly later turns both into the
                        // current culture's decimal separator, so "1.5" and "1,5" read the same.
                        case '.': retVal += ','; break;
                        case ',': retVal += c; break;
                        case '-': retVal += c; break;

                        case 'E': retVal += c; break;
                        case 'e': retVal += c; break;

                        case 'k': retVal += c; break;
                        case 'M': retVal += c; break;
                        case 'm': retVal += c; break;
                        case 'g': retVal += c; break;
                        case 'G': retVal += c; break;
                        case 'H': retVal += c; break;
                        case 'h': retVal += c; break;
                        case 'z': retVal += c; break;
                        default: break;
                    }
                }
                input = retVal;
                // The unit is chosen by the first letter test that matches: any k means kHz, then
                // any m or M means MHz, then any g or G means GHz. For example, "1.5k" becomes
                // "1,5k", NumericOnly gives 1.5 and the result is 1500.
                if (input.Contains("kHz") || input.Contains("khz") || input.Contains("k"))
                {
                    retDouble = Convert.ToDouble(NumericOnly(input)) * 1000.0d;
                }
                else if (input.Contains("MHz") || input.Contains("mhz") || input.Contains("m") || input.Contains("M"))
                {
                    retDouble = Convert.ToDouble(NumericOnly(input)) * 1000000.0d;
                }
                else if (input.Contains("GHz") || input.Contains("ghz") || input.Contains("g") || input.Contains("G"))
                {
                    retDouble = Convert.ToDouble(NumericOnly(input)) * 1000000000.0d;
                }
                else retDouble = Convert.ToDouble(NumericOnly(input));
            }
            catch
            {
            }
            return retDouble;
        }
        /// <summary>
        /// Builds a label from the digit count of the hertz string with two decimals, truncated:
        /// "12345" becomes "12,34 kHz" and "1500000" becomes "1,50 MHz". Strings of three
        /// characters or fewer give an empty label.
        /// </summary>
        private string FormatFreq(string freq)
        {
            string retVal = "";
            try
            {
                // The three length ranges do not overlap, so at most one assignment takes effect.
                if (freq.Length >3 & freq.Length <7) retVal = freq.Substring(0, freq.Length - 3) + "," + freq.Substring(freq.Length - 3, 2) + " kHz";
                if (freq.Length >6 & freq.Length <10) retVal = freq.Substring(0, freq.Length - 6) + "," + freq.Substring(freq.Length - 6, 2) + " MHz";
                if (freq.Length > 9) retVal = freq.Substring(0, freq.Length - 9) + "," + freq.Substring(freq.Length - 9, 2) + " GHz";
            }
            catch 
            {
                System.Console.WriteLine("Converting error frequenzy {0} to string", freq);
            }
            return retVal;
        }
        /// <summary>
        /// Shows levels and deltas with two decimals and the measurement unit; any value at or
        /// below -1111 (the no-limit marker from CalcDeltaLimits) shows the No_Limit text instead.
        /// </summary>
        private string FormatLevel(double level)
        {
            string retVal = "";
            try
            {
                retVal = level.ToString("0.00");
            }
            catch
            {
                retVal = level.ToString();
                System.Console.WriteLine("Converting error {0} to string", level);
            }

            if (level > -1111.0d) return retVal + ' ' + measurement.Unit; else return this.No_Limit;
        }
        private string NumericOnly(string input)
        {
            string retVal = "";
            foreach (char c in input)
            {
                switch (c)
                {             
                    case '0': retVal += c; break;
                    case '1': retVal += c; break;
                    case '2': retVal += c; break;
                    case '3': retVal += c; break;
                    case '4': retVal += c; break;
                    case '5': retVal += c; break;
                    case '6': retVal += c; break;
                    case '7': retVal += c; break;
                    case '8': retVal += c; break;
                    case '9': retVal += c; break;
                    case '.': retVal += System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; break;
                    case ',': retVal += System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; break;
                    case '-': retVal += c; break;
                    case 'e': retVal += c; break;
                    case 'E': retVal += c; break;
                    default: break;

                }
            }
            // An input with no digits becomes "0", so it converts without throwing and ends as the
            // invalid value 0.
            if (retVal.Length == 0) return "0"; else return retVal;
        }

        //end converting functions

        //add item to own list
        public void AddCustomPeak()
        {
            if ((measurement.freqPool != null) && (measurement.freqPool.Count>0) && (measurement.spectrum != null) && (measurement.spectrum.Count>0))
            {
                // Index is the count before adding, i.e. the new item's position, matching the
                // marker appended to the plotter just after.
                blPeaks.Add(new Peak(2, measurement.freqPool.Frequencies[0], measurement.spectrum.Levels[0], measurement.spectrum.Levels[0], 0.0d, "", blPeaks.Count));
                // The last grid row is the row just created for the new peak, since Add appends to
                // the bound list.
                dgv.Rows[dgv.Rows.Count - 1].Cells["dataGridviewPeaks_column_Freqeuncy"].ReadOnly = false;
                plotter.AddPeak(measurement.freqPool.Frequencies[0]);
                CalcDeltaLimits();
                SetReadonly();
            }
        }

        /// <summary>
        /// Adds a user peak only when freq exactly equals a grid frequency (plain == on doubles);
        /// any other value does nothing.
        /// </summary>
        public void AddPeakAt(double freq)
        {
            if ((measurement.freqPool != null) && (measurement.freqPool.Count > 0) && (measurement.spectrum != null) && (measurement.spectrum.Count > 0))
            {
                int i = GetIndexFromFreq(freq);
                if ( i>=0 && i< measurement.spectrum.Count && i < measurement.freqPool.Count)
                {
                    blPeaks.Add(new Peak(2, measurement.freqPool.Frequencies[i], measurement.spectrum.Levels[i], measurement.spectrum.Levels[i], 0.0d, "", blPeaks.Count));
                    dgv.Rows[dgv.Rows.Count - 1].Cells["dataGridviewPeaks_column_Freqeuncy"].ReadOnly = false;
                    plotter.AddPeak(measurement.freqPool.Frequencies[i]);
                    CalcDeltaLimits();
                }
            }
        }

        // setting policy for each item dgv
        public void SetReadonly()
        {
            for (int i = 0; i < blPeaks.Count; i++)
            {
                if (blPeaks[i].Source == 1 || blPeaks[i].Source == 3) dgv.Rows[i].Cells["dataGridviewPeaks_column_Freqeuncy"].ReadOnly = true;
                if (blPeaks[i].Source == 2) dgv.Rows[i].Cells["dataGridviewPeaks_column_Freqeuncy"].ReadOnly = false;
            }
        }
        //worker for adding peaks to peaklist -- combining
        public void AddPeaksToList(int source)//source - srouce of peaks
        {
            ClearDetected();//ClearDetected
            for (int i = 0; i < measurement.Peaks_Freqs.Count; i++)
            {
                blPeaks.Add(new Peak(source, measurement.Peaks_Freqs[i], measurement.Peaks_Levels[i], measurement.Peaks_Levels[i], 0.0d,"",blPeaks.Count));
            }
            CalcDeltaLimits();
            UpdatePlotter();
            SetReadonly();
        }
        /// <summary>
        /// Removes the first selected peak and its marker; since later markers shift, every peak
        /// looks up its new plotter index by frequency and level.
        /// </summary>
        public void RemoveSelected()
        {
            int index=GetSelectedIndex();
            if (index >= 0)
            {
                plotter.RemovePeak(blPeaks[index].Frequency, blPeaks[index].Level);
                blPeaks.RemoveAt(index);
                for (int i = 0; i < blPeaks.Count; i++)
                {
                    blPeaks[i].Index = plotter.GetPeak(blPeaks[i].Frequency, blPeaks[i].Level);
                }
            }
        }
        /// <summary>
        /// Returns the first selected grid row, or -1; because the grid is bound to blPeaks, this
        /// is also the list position.
        /// </summary>
        private int GetSelectedIndex()
        {
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                if (dgv.Rows[i].Selected)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Rebuilds every marker from the list in list order, so afterwards Index equals each
        /// peak's position. Final peaks are then moved to their measured Level.
        /// </summary>
        public void UpdatePlotter()
        {
            plotter.ClearPeaks();
            for (int i = 0; i < blPeaks.Count; i++)
            {
                plotter.AddPeak(blPeaks[i].Frequency);
                blPeaks[i].Index = i;
                if (blPeaks[i].Source == 3) plotter.MovePeak(i, blPeaks[i].Frequency, blPeaks[i].Level);
            }
        }
        /// <summary>
        /// Delta is Level minus the selected limit line's level at the peak's frequency; e.g. level
        /// 45 against a limit of 40 gives 5. With no limit line chosen (Selected not above 0) or no
        /// limit value there, -1111 is kept.
        /// </summary>
        public void CalcDeltaLimits()
        {
            double tmp = 0;
            //for all rows
            for (int i = 0; i < blPeaks.Count; i++)
            {
                //temp value
                tmp = -1111.0d;
                //if it is some limitline
                if (measurement.LLBS1.Selected > 0)
                {
                    //get value by selected limitline
                    tmp = measurement.LimitLines[measurement.LLBS1.Selected].GetLevelAtFreq(blPeaks[i].Frequency);
                    // The -1111 returned by GetLevelAtFreq is passed on unchanged so it still
                    // reads as "no limit".
                    if (tmp != -1111.0d) tmp = blPeaks[i].Level - tmp;
                }
                // set delta
                blPeaks[i].Delta = tmp;
            }
            SetColors();
        }
        /// <summary>
        /// Colours the delta text black when negative (below the limit) and red at or above zero;
        /// the -1111 no-limit marker is negative and so shows black.
        /// </summary>
        private void SetColors()
        {
            //if delta value < 0 black font
            for (int i = 0; i < dgv.Rows.Count; i++)
                if ((double)dgv.Rows[i].Cells["dataGridviewPeaks_column_DeltaLimit"].Value < 0.0d)
                    dgv.Rows[i].Cells["dataGridviewPeaks_column_DeltaLimit"].Style.ForeColor = Color.Black;
                else dgv.Rows[i].Cells["dataGridviewPeaks_column_DeltaLimit"].Style.ForeColor = Color.Red;                
        }
        private int GetIndexFromFreq(double freq)
        {
            for (int i = 0; i < measurement.freqPool.Count; i++)
            {
                if (measurement.freqPool.Frequencies[i] == freq) return i;
            }
            return -1;
        }
        /// <summary>
        /// Number of peaks in the list, including every source.
        /// </summary>
        public int GetPeaksCount()
        {
            return blPeaks.Count;
        }
        /// <summary>
        /// Selects the row as a side effect and returns its frequency, or -1 for a peak with
        /// FinalMeasure cleared.
        /// </summary>
        public double GetPeakFreq(int index)
        {
            if (blPeaks[index].FinalMeasure == true)
            {
                dgv.Rows[index].Selected = true;
                return blPeaks[index].Frequency;
            }
            else return -1.0d;
        }
        /// <summary>
        /// Returns -1000 for a peak with FinalMeasure cleared.
        /// </summary>
        public double GetPeakLevel(int index)
        {
            if (blPeaks[index].FinalMeasure == true) return blPeaks[index].Level; else return -1000.0d;
        }
        // setings final item in list
        public void SetFinalItem(int index, double level)
        {
            // Public flag raised while the row is swapped, so other code can tell this replacement
            // apart from ordinary list changes.
            this.SettingFinal = true;
            string comment = blPeaks[index].Comment;
            double frequency = blPeaks[index].Frequency;
            int plotIndex = blPeaks[index].Index;
            double levelF = blPeaks[index].LevelF;
            double delta = -1111.0d;
            //reciprocal delta
            if (measurement.LLBS1.Selected > 0)
            {
                delta = measurement.LimitLines[measurement.LLBS1.Selected].GetLevelAtFreq(blPeaks[index].Frequency);
                // The delta uses the new measured level, not the stored one, e.g. final level 38
                // against a limit of 40 gives -2.
                if (delta != -1111.0d) delta = level - delta;
            }
            blPeaks.RemoveAt(index);
            // Removing and inserting at the same position keeps the row's place, comment, LevelF
            // and marker index while turning it into a source 3 peak.
            blPeaks.Insert(index, new Peak(3, frequency, level, levelF, delta, comment, plotIndex));
            // Only this row is recoloured, using the same black/red rule as SetColors.
            if ((double)dgv.Rows[index].Cells["dataGridviewPeaks_column_DeltaLimit"].Value < 0.0d)
                dgv.Rows[index].Cells["dataGridviewPeaks_column_DeltaLimit"].Style.ForeColor = Color.Black;
            else dgv.Rows[index].Cells["dataGridviewPeaks_column_DeltaLimit"].Style.ForeColor = Color.Red;    
            this.SettingFinal = false;
        }

        /// <summary>
        /// Empties both the table and the plotter markers.
        /// </summary>
        public void ClearAll()
        {
            blPeaks.Clear();
            plotter.ClearPeaks();
        }

        /// <summary>
        /// Each call removes the first detector peak and starts over on the shortened list, so the
        /// call depth equals the number of detector peaks. Markers are not touched here; callers
        /// such as AddPeaksToList rebuild them.
        /// </summary>
        public void ClearDetected()
        {
            for (int i = 0; i < blPeaks.Count; i++)
            {
                if (blPeaks[i].Source == 1)
                {
                    blPeaks.RemoveAt(i);
                    ClearDetected();
                }
            }
        }

        /// <summary>
        /// True as soon as any peak has source 3.
        /// </summary>
        public bool ListContainsFinalItems()
        {
            foreach (Peak peak in blPeaks)
            {
                if (peak.Source == 3) return true;
            }
            return false;
        }
        // suppliesrs methods for actions
        private void dataGridViewPeaks_Sorted(object sender, EventArgs e)
        {
            SetColors();
        }

        public void Check()
        {

        }

        /// <summary>
        /// Removes the grid handlers listed here; new delegate instances still match because
        /// delegates compare by target and method.
        /// </summary>
        public void DetachEvents()
        {
            dgv.Sorted -= new EventHandler(dataGridViewPeaks_Sorted);
            dgv.CellFormatting -= new DataGridViewCellFormattingEventHandler(dgv_CellFormatting);
            dgv.CellParsing -= new DataGridViewCellParsingEventHandler(dgv_CellParsing);
            dgv.CellValueChanged -= new DataGridViewCellEventHandler(dgv_CellValueChanged);
            dgv.Sorted -= new EventHandler(dgv_Sorted);
            dgv.RowsRemoved -= new DataGridViewRowsRemovedEventHandler(dgv_RowsRemoved);
            dgv.KeyDown -= new KeyEventHandler(dgv_KeyDown);
        }
    } //end Peaks class
} //end namespace
