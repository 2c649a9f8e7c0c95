/*
 * Plots live measurements from a bgPowerWorker in a ZedGraph chart, with one combo box per curve
 * for choosing which quantity that curve shows. Assigning Worker enables the control, subscribes
 * to its measurement and settings-progress events and calls RefreshMenu. RefreshMenu rebuilds the
 * curves, Y axes and combo boxes from Trendchart.MeasumentCurves, and runs again after a curve is
 * added or removed, after the axis mode is toggled and after a settings read or write completes.
 * Measurement events only redraw, and move the X window when AutoScale is on. The UseOneAxis and
 * AutoScale flags, and each buffer's Tag holding its combo box, carry state between these calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

using TalteVan.Poweranalyzer;

namespace Power
{
    public partial class TrendchartControl : UserControl
    {
        private bgPowerWorker _Worker;
        /// <summary>
        /// Setting a non-null worker enables the control, hooks its three events and rebuilds the
        /// chart; null only disables it. Trendchart must already be set, because RefreshMenu reads
        /// Trendchart.MeasumentCurves and Worker.Settings.
        /// </summary>
        public bgPowerWorker Worker
        {
            get { return _Worker; }
            set
            {
                _Worker = value;
                if (_Worker != null)
                {
                    Enabled = true;
                    _Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(_Worker_MeasurementIsReceived);
                    _Worker.SettingsWriteProgressIsChanged += new SettingsWriteProgressEventHandler(_Worker_SettingsWriteProgressIsChanged);
                    _Worker.SettingsReadProgressIsChanged += new SettingsReadProgressEventHandler(_Worker_SettingsReadProgressIsChanged);
                    RefreshMenu();
                }
                else
                    Enabled = false;
            }
        }

        /// <summary>
        /// These are the quantities offered in each curve's combo box; every box is bound to its
        /// own clone of this array.
        /// </summary>
        private PowerMeasurementItemType[] MeasItems = new PowerMeasurementItemType[]{
            PowerMeasurementItemType.P,
            PowerMeasurementItemType.URMS,
            PowerMeasurementItemType.IRMS,
            PowerMeasurementItemType.S,
            PowerMeasurementItemType.Q,
            PowerMeasurementItemType.LAMB,
            PowerMeasurementItemType.PHI,
            PowerMeasurementItemType.FU,
            PowerMeasurementItemType.FI,
            PowerMeasurementItemType.UAVG,
            PowerMeasurementItemType.IAVG,
            PowerMeasurementItemType.UDC,
            PowerMeasurementItemType.IDC,
            PowerMeasurementItemType.UPP,
            PowerMeasurementItemType.UMP,
            PowerMeasurementItemType.IPP,
            PowerMeasurementItemType.IMP,
            PowerMeasurementItemType.UTHD,
            PowerMeasurementItemType.ITHD,
            PowerMeasurementItemType.WH,
            PowerMeasurementItemType.AH,
            PowerMeasurementItemType.URAN,
            PowerMeasurementItemType.IRAN,
                      };
        /// <summary>
        /// Its MeasumentCurves collection of CircularBuffer objects is the source of every curve,
        /// combo box and Y axis the control builds.
        /// </summary>
        public TrendchartClass Trendchart { get; set; }
        private ContextMenu popupMenu = new ContextMenu();
        private Color[] CurveColors = new Color[] { Color.Blue, Color.Red, Color.Green };
        
        /// <summary>
        /// The control stays disabled until a worker is assigned. The context menu built here is
        /// attached to the chart as its own menu.
        /// </summary>
        public TrendchartControl()
        {
            InitializeComponent();

            InitTrendChart();
            Enabled = false;

            popupMenu.MenuItems.Add("Save as picture", new EventHandler(popupMenu_ClickPicSave));
            popupMenu.MenuItems.Add("Reset scale", new EventHandler(popupMenu_ClickScale));
            zTrendChart.ContextMenu = popupMenu;
        }

        private void InitTrendChart()
        {
            zTrendChart.MasterPane.Border.IsVisible = false;
            zTrendChart.MasterPane.Fill.Color = SystemColors.Control;
            zTrendChart.IsEnableVZoom = false;
            zTrendChart.IsEnableHZoom = false;

            GraphPane pane = zTrendChart.GraphPane;
            pane.Fill.Color = SystemColors.Control;
            pane.Legend.Position = LegendPos.InsideTopLeft;
            pane.Title.Text = "";
            pane.Title.IsVisible = false;
            pane.XAxis.Title.Text = "";
            pane.XAxis.Scale.FontSpec.Size = 10;
            pane.YAxis.Title.Text = "";
            pane.YAxis.Scale.FontSpec.Size = 10;

            pane.XAxis.Scale.MinAuto = false;
            pane.XAxis.Scale.Min = 0;
            pane.XAxis.Scale.MaxAuto = false;
            pane.XAxis.Scale.Max = 51;
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.XAxis.IsVisible = true;
            pane.XAxis.Type = AxisType.Date;
            pane.XAxis.Scale.Format = "mm:ss";
            pane.XAxis.Title.FontSpec.IsBold = false;
            pane.XAxis.Title.Text = String.Format("Time [{0}]", pane.XAxis.Scale.Format);

            pane.YAxis.Scale.MinAuto = false;
            pane.YAxis.Scale.Min = 0;
            pane.YAxis.Scale.MaxAuto = false;
            pane.YAxis.Scale.Max = 250;
            pane.YAxis.Type = AxisType.Linear;
            pane.YAxis.MajorTic.IsOpposite = false;
            pane.YAxis.MinorTic.IsOpposite = false;
            pane.YAxis.MajorGrid.IsZeroLine = false;
            pane.YAxis.IsVisible = true;

            pane.IsFontsScaled = false;
            pane.Border.IsVisible = false;
            pane.YAxis.IsVisible = false;

            zTrendChart.GraphPane = pane;
            zTrendChart.AxisChange();
        }

        /// <summary>
        /// Rebuilds the whole chart from the current buffers. Each buffer gets one curve and either
        /// its own Y axis or the shared one, depending on UseOneAxis.
        /// </summary>
        private void RefreshMenu()
        {
            zTrendChart.GraphPane.CurveList.Clear();
            if (!UseOneAxis || (UseOneAxis && zTrendChart.GraphPane.YAxisList.Count > 1))
                zTrendChart.GraphPane.YAxisList.Clear();
            flowPanelCurves.Controls.Clear();

            foreach (CircularBuffer buffer in Trendchart.MeasumentCurves)
            {
                // A buffer gets a combo box only the first time it is seen. The box is then cached
                // in buffer.Tag and reused on every later rebuild.
                if (buffer.Tag == null)
                {
                    ComboBox curveComboBox = new ComboBox();
                    // With a binding context of its own the box holds its items at once, so the
                    // selection below takes hold before the box joins the panel.
                    curveComboBox.BindingContext = new BindingContext();
                    curveComboBox.DataSource = null;
                    curveComboBox.DataSource = MeasItems.Clone();
                    // The handler is attached after DataSource has been assigned and before Tag is
                    // set. Any selection made while binding therefore does not reach the handler
                    // while Tag is still null.
                    curveComboBox.SelectedIndexChanged += new EventHandler(box_SelectedIndexChanged);
                    curveComboBox.Tag = buffer;
                    curveComboBox.Name = "Curve_" + DateTime.Now.ToLongTimeString();
                    curveComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    curveComboBox.FlatStyle = FlatStyle.System;
                    curveComboBox.BackColor = SystemColors.Control;

                    // A new curve starts on the first measurement configured in the worker
                    // settings. If none is configured, the buffer keeps its existing Type.
                    if(Worker.Settings.Measument.Length > 0)
                        buffer.Type = Worker.Settings.Measument[0];

                    curveComboBox.SelectedItem = buffer.Type;
                    buffer.Tag = curveComboBox;
                }

                flowPanelCurves.Controls.Add((ComboBox)buffer.Tag);
                ((ComboBox)buffer.Tag).SelectedItem = buffer.Type;
                PowerMeasurementItem item = new PowerMeasurementItem(buffer.Type);
                string name = item.Name + " [" + item.Unit + "]";

                // The buffer itself is passed as the curve's point list. Measurement events
                // therefore need only a redraw to show new data.
                LineItem currentCurve = zTrendChart.GraphPane.AddCurve(name, buffer, buffer.Color, ZedGraph.SymbolType.None);
                currentCurve.Line.StepType = StepType.NonStep;
                currentCurve.Line.IsAntiAlias = false;
                currentCurve.Line.IsOptimizedDraw = true;
                currentCurve.Line.IsSmooth = false;
                currentCurve.Line.IsVisible = true;
                currentCurve.Line.Width = 1;
                currentCurve.Symbol.IsVisible = false;
                currentCurve.Symbol.Type = ZedGraph.SymbolType.Default;
                currentCurve.Symbol.Size = 2;
                currentCurve.Symbol.Fill.Type = FillType.Solid;
                // The Tag links the curve back to its buffer. box_SelectedIndexChanged uses it to
                // rebuild every label.
                currentCurve.Tag = buffer;

                YAxis yAxis;
                if (!UseOneAxis)
                {
                    int axis = zTrendChart.GraphPane.AddYAxis(name);
                    currentCurve.YAxisIndex = axis;
                    yAxis = zTrendChart.GraphPane.YAxisList[currentCurve.YAxisIndex];
                    zTrendChart.GraphPane.YAxis.MajorGrid.IsVisible = false;
                }
                else
                {
                    if (zTrendChart.GraphPane.YAxisList.Count == 0)
                        zTrendChart.GraphPane.AddYAxis("");
                    yAxis = zTrendChart.GraphPane.YAxis;
                    zTrendChart.GraphPane.YAxis.MajorGrid.IsVisible = true;
                }
                
                yAxis.Scale.MaxAuto = true;
                yAxis.Scale.MinAuto = true;
                yAxis.Scale.FontSpec.Size = 12;
                // A disabled buffer keeps its curve, but its axis, legend entry and line are
                // hidden.
                yAxis.IsVisible = buffer.IsEnabled;
                yAxis.Title.FontSpec.IsBold = false;
                yAxis.Title.FontSpec.Size = 12;

                currentCurve.Label.IsVisible = buffer.IsEnabled;
                currentCurve.IsVisible = buffer.IsEnabled;
            }

            // Removal is blocked at one curve, matching the guard in bRemove_Click, so at least
            // one curve always remains. Adding is limited by the collection's CanAddCurve.
            if (Trendchart.MeasumentCurves.Count <= 1)
                bRemove.Enabled = false;
            else
                bRemove.Enabled = true;
            bAdd.Enabled = Trendchart.MeasumentCurves.CanAddCurve;

            zTrendChart.GraphPane.Legend.IsVisible = true;

            zTrendChart.AxisChange();
            zTrendChart.Invalidate();
        }

        /// <summary>
        /// Runs whenever a curve's combo box selection changes. Selecting the type the buffer
        /// already has does nothing, so programmatic re-syncs do not clear data.
        /// </summary>
        private void box_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox box = (ComboBox)sender;
            CircularBuffer buffer = (CircularBuffer)box.Tag;

            if (buffer.Type == (PowerMeasurementItemType)box.SelectedItem)
                return;

            buffer.Type = (PowerMeasurementItemType)box.SelectedItem;
            // The old samples belong to the previous quantity, so they are dropped before the new
            // type is plotted under the new label.
            buffer.Clear();

            // Every curve's label is rewritten, not only the changed one, using the Tag set on
            // each curve in RefreshMenu.
            foreach (CurveItem item in zTrendChart.GraphPane.CurveList)
            {
                PowerMeasurementItem pitem = new PowerMeasurementItem(((CircularBuffer)item.Tag).Type);
                string text = pitem.Name + " [" + pitem.Unit + "]";
                // Axis titles exist only in separate-axis mode; the legend text is written in
                // both modes.
                if (!UseOneAxis)
                {
                    zTrendChart.GraphPane.YAxisList[item.YAxisIndex].Title.Text = text;
                }
                item.Label.Text = text;
            }

            zTrendChart.AxisChange();
            zTrendChart.Invalidate();
        }

        /// <summary>
        /// Auto Scaling
        /// </summary>
        public void AutoScaleGraph()
        {
            // Finds the earliest X value among the first points of all buffers and makes the X
            // axis run from that value up to now. For example, if the oldest point is 90 seconds
            // old, xspan is 90 seconds expressed as an XDate difference, and the axis shows those
            // last 90 seconds.
            double min = double.MaxValue;
            foreach (CircularBuffer buffer in Trendchart.MeasumentCurves)
            {
                double xval = buffer.FirstPoint().X;
                if (xval < min)
                    min = xval;
            }
            double xspan = new ZedGraph.XDate(DateTime.Now) - min;

            zTrendChart.GraphPane.XAxis.Scale.Max = new ZedGraph.XDate(DateTime.Now);
            zTrendChart.GraphPane.XAxis.Scale.Min = zTrendChart.GraphPane.XAxis.Scale.Max - xspan;
        }

        /// <summary>
        /// Only updating operations trigger a redraw, and only while at least one curve exists.
        /// AxisChange recomputes any automatic Y scales from the new data.
        /// </summary>
        void _Worker_MeasurementIsReceived(object sender, MeasurementIsReceivedEventArgs e)
        {
            if (Trendchart.MeasumentCurves.Count <= 0) return;
            if (e.Operation.IsUpdatingEvent == false) return;
            if (AutoScale)
                AutoScaleGraph();
            zTrendChart.AxisChange();
            zTrendChart.Invalidate();
        }

        private void _Worker_SettingsWriteProgressIsChanged(object sender, SettingsProgressEventArgs e)
        {
            // A completed settings write can change the configured measurements used for new
            // curves, so the chart is rebuilt.
            if (e.Percent == 100)
                RefreshMenu();
        }

        private void _Worker_SettingsReadProgressIsChanged(object sender, SettingsProgressEventArgs e)
        {
            // A completed settings read is handled the same way as a write and rebuilds the chart.
            if (e.Percent == 100)
                RefreshMenu();
        }

        private void bAdd_Click(object sender, EventArgs e)
        {
            // Appends an empty buffer. RefreshMenu then gives it a combo box, a curve and, in
            // separate-axis mode, an axis.
            Trendchart.MeasumentCurves.AddCurve(new CircularBuffer());
            RefreshMenu();
        }

        private void bRemove_Click(object sender, EventArgs e)
        {
            if (Trendchart.MeasumentCurves.Count > 1)
            {
                // Always removes the newest curve and never the last remaining one.
                Trendchart.MeasumentCurves.RemoveAt(Trendchart.MeasumentCurves.Count - 1);
                RefreshMenu();
            }
        }
        /// <summary>
        /// Toggles between one shared Y axis and one axis per curve, then rebuilds. The Popup style
        /// marks the shared-axis mode as active.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            UseOneAxis = !UseOneAxis;
            if (UseOneAxis)
            {
                bOneAxis.FlatStyle = FlatStyle.Popup;
            }
            else
            {
                bOneAxis.FlatStyle = FlatStyle.Flat;
            }
            RefreshMenu();
        }

        private bool UseOneAxis = false;

        #region Axis Menu Click
        /// <summary>
        /// While true, each measurement event slides the X window to the present and the Y axes
        /// scale themselves.
        /// </summary>
        private bool AutoScale = true;
        /// <summary>
        /// Turning auto-scale back on restores automatic Y scaling on every axis and turns mouse
        /// zoom off. Turning it off lets the user zoom with the right button and pan with the left,
        /// and the Popup style marks that state.
        /// </summary>
        private void bAutoScaleOff_Click(object sender, EventArgs e)
        {
            
            AutoScale = !AutoScale;

            if (AutoScale)
            {
                zTrendChart.PanButtons = MouseButtons.Middle;
                zTrendChart.ZoomButtons = MouseButtons.Left;
                bAutoScaleOff.FlatStyle = FlatStyle.Flat;

                zTrendChart.IsEnableHZoom = false;
                zTrendChart.IsEnableVZoom = false;

                foreach (YAxis yAxis in zTrendChart.GraphPane.YAxisList)
                {
                    yAxis.Scale.MaxAuto = true;
                    yAxis.Scale.MinAuto = true;
                }
            }
            else
            {
                zTrendChart.IsEnableHZoom = true;
                zTrendChart.IsEnableVZoom = true;
                zTrendChart.PanButtons = MouseButtons.Left;
                zTrendChart.ZoomButtons = MouseButtons.Right;
                bAutoScaleOff.FlatStyle = FlatStyle.Popup;
            }
            zTrendChart.AxisChange();
            zTrendChart.Invalidate();
        }
        #endregion

        #region Context Menu

        /// <summary>
        /// Recomputes the X window once and restores automatic Y scaling, without changing the
        /// AutoScale flag. If AutoScale is off, the user's view stays in place until they zoom or
        /// pan again.
        /// </summary>
        private void popupMenu_ClickScale(object sender, EventArgs e)
        {
            AutoScaleGraph();
            foreach (YAxis yAxis in zTrendChart.GraphPane.YAxisList)
            {
                yAxis.Scale.MaxAuto = true;
                yAxis.Scale.MinAuto = true;
            }
            zTrendChart.AxisChange();
            zTrendChart.Invalidate();
        }

        /// <summary>
        /// Saves the chart as an image file, choosing the format by matching the chosen extension
        /// against bmp, gif, jpg and png in that order.
        /// </summary>
        private void popupMenu_ClickPicSave(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Bitmap (*.bmp)|*.bmp|GIF (*.gif)|*.gif|JPEG (*.jpg)|*.jpg | PNG (*.png)|*.png";
            saveFileDialog1.FileName = String.Format("Trendchart");
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                System.Drawing.Image image = zTrendChart.GetImage();
                Bitmap bmp = new Bitmap(image);
                string extension = System.IO.Path.GetExtension(saveFileDialog1.FileName).ToLower();
                // BMP is the fallback. An extension matching none of the four, such as ".jpeg", is
                // saved as BMP data.
                System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Bmp;
                if (extension.Contains("bmp")) format = System.Drawing.Imaging.ImageFormat.Bmp;
                else if (extension.Contains("gif")) format = System.Drawing.Imaging.ImageFormat.Gif;
                else if (extension.Contains("jpg")) format = System.Drawing.Imaging.ImageFormat.Jpeg;
                else if (extension.Contains("png")) format = System.Drawing.Imaging.ImageFormat.Png;
                bmp.Save(saveFileDialog1.FileName, format);
            }
        }
        #endregion

    }
}
