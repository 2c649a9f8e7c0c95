/*
 * A Windows Forms user control that plots power analyzer measurements in two ZedGraph panes held
 * in one master pane. One pane shows voltage and current harmonics as bars on logarithmic Y axes,
 * and the other shows voltage and current waveforms over time on linear axes. The constructor
 * builds both panes once from a shared WaveformClass instance, and assigning Worker attaches
 * handlers to the worker's events. When the settings read completes, the control records whether
 * the HOC151 option is present, and every measurement is ignored unless it is. Each update then
 * refills the shared curve object, swaps in new points, sets axis limits by hand and redraws,
 * while the visibility properties add or remove panes and redo the layout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;
using System.Drawing;

namespace Power
{
    public class WaveformControl : UserControl
    {
        /// <summary>
        /// Backing field for Worker; the measurement handler and the measurement list builder also
        /// read its Settings.
        /// </summary>
        bgPowerWorker _Worker;

        /// <summary>
        /// The background strings worker
        /// </summary>
        public bgPowerWorker Worker
        {
            get
            {
                return _Worker;
            }

            // A non-null worker enables the control and attaches both event handlers; null
            // disables the control.
            set
            {
                _Worker = value;
                if (_Worker != null)
                {
                    this.Enabled = true;
                    _Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(_Worker_MeasurementIsReceived);
                    _Worker.SettingsReadProgressIsChanged += new SettingsReadProgressEventHandler(_Worker_SettingsReadProgressIsChanged);
                    
                }
                else
                {
                    this.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Becomes true only in the settings handler, and only after a completed read lists HOC151;
        /// while it is false, _Worker_MeasurementIsReceived returns without doing anything.
        /// </summary>
        bool IsHOC151Available = false;

        /// <summary>
        /// Acts only on the final progress report (Percent == 100); if no option in the list equals
        /// HOC151, the shared centered text shows a message and the graph repaints.
        /// </summary>
        void _Worker_SettingsReadProgressIsChanged(object sender, SettingsProgressEventArgs e)
        {
            if (e.Percent == 100)
            {
                bool optionFound = false;
                foreach (TalteVan.Poweranalyzer.HMC8015OptionType option in e.Settings.Options)
                {
                    if (option == TalteVan.Poweranalyzer.HMC8015OptionType.HOC151)
                    {
                        IsHOC151Available = true;
                        optionFound = true;
                    }
                }
                if (!optionFound)
                {
                    Infotext.IsVisible = true;
                    Infotext.Text = $"Option {TalteVan.Poweranalyzer.HMC8015OptionType.HOC151} not available";
                    Infotext.FontSpec.Size = 16;
                    this.zGraph.Invalidate();
                }
            }
        }

        /// <summary>
        /// Shared data store for both panes: the measurement handler writes FU, FI and per-order
        /// points into it, then reads the harmonic and waveform point lists back out.
        /// </summary>
        WaveformClass curve = new WaveformClass();
        ContextMenu popupMenu = new ContextMenu();
        GraphPane waveformPane = new GraphPane();
        /// <summary>
        /// One text object at the centre of the pane (0.5, 0.5 as pane fractions);
        /// initPaneWaveformharmonics adds this same object to both panes, so showing or hiding it
        /// affects both.
        /// </summary>
        TextObj Infotext = new TextObj("", 0.5, 0.5, CoordType.PaneFraction);

        /// <summary>
        /// Constructor.
        /// </summary>
        public WaveformControl()
        {
            // Must run first, because it creates zGraph, which the following lines configure.
            InitializeComponent();
            zGraph.BackColor = SystemColors.Control;
            zGraph.MasterPane.Border.IsVisible = false;
            // Set the color of the master Pane
            zGraph.MasterPane.Fill.Color = SystemColors.Control;
            // With zoom and pan off, the axis limits shown are only the ones set in code.
            zGraph.IsEnableHZoom = false;
            zGraph.IsEnableVZoom = false;
            zGraph.IsEnableHPan = false;
            zGraph.IsEnableVPan = false;

            // The chart's built-in menu is switched off in InitializeComponent, so this single
            // item is the only right-click action.
            popupMenu.MenuItems.Add(new MenuItem("Save as picture", new EventHandler(popupMenu_ClickPicSave)));
            zGraph.ContextMenu = popupMenu;


            InitWaveformHarmonics();
        }

        //This function sets up the GraphPane.
        /// <summary>
        /// Initializing Hamonics and Waveform graphs with axes
        /// </summary>
        public void InitWaveformHarmonics()
        {
            //Panes
            hamonicsPane = zGraph.MasterPane[0];                       // Get a reference to the GraphPane instance in the MasterPane     
            // The pane already in the master pane becomes the harmonics pane, and waveformPane is
            // appended after it, so harmonics sits at index 0 and the waveform at index 1.
            zGraph.MasterPane.Add(waveformPane);
            // Log makes both harmonic Y axes logarithmic and also leaves their min and max
            // auto-scaling off, so their limits come only from code.
            initPaneWaveformharmonics(hamonicsPane, AxisType.Log);
            initPaneWaveformharmonics(waveformPane, AxisType.Linear);
            hamonicsPane.XAxis.Title.Text = "Hamonics [Order]";
            waveformPane.XAxis.Title.Text = "Time [s]";

            // The order in which curves are added matters: in both panes CurveList[0] is voltage
            // and CurveList[1] is current, and the measurement handler and
            // CheckWaveformGraphLimits rely on these indices.
            BarItem ba = hamonicsPane.AddBar("Voltage", curve.GetHamonicsVoltage(), Color.Blue);
            ba.Bar.Border.IsVisible = false;
            ba.Bar.Fill.Type = FillType.Solid;

            BarItem bc = hamonicsPane.AddBar("Current", curve.GetHamonicsCurrent(), Color.Red);
            bc.Bar.Border.IsVisible = false;
            bc.Bar.Fill.Type = FillType.Solid;
            // Current is plotted against the Y2 axis, titled [A], while voltage uses the Y axis,
            // titled [V].
            bc.IsY2Axis = true;

            LineItem vo = waveformPane.AddCurve("Voltage", curve.GetVoltageWaveform(), Color.Blue);
            vo.Symbol.IsVisible = false;

            LineItem c5 = waveformPane.AddCurve("Current", curve.GetCurrentWaveform(), Color.Red);
            c5.Symbol.IsVisible = false;
            c5.IsY2Axis = true;



            waveformPane.YAxis.MajorGrid.IsZeroLine = true;
            waveformPane.Y2Axis.MajorGrid.IsZeroLine = true;

            // AxisChange computes the auto scales first; the two checks then override them with
            // fixed X ranges and minimum Y ranges, using 50 Hz until a measured frequency arrives.
            zGraph.AxisChange();
            CheckHarmonicsGraphLimits();
            CheckWaveformGraphLimits(50);
            zGraph.Invalidate();
        }

        /// <summary>
        /// Voltage harmonics graph
        /// </summary>
        private GraphPane hamonicsPane;

        /// <summary>
        /// Applies the shared styling to one pane; the X axis is always linear, and axisType sets
        /// the type of both Y axes, with auto min and max enabled only for Linear.
        /// </summary>
        private void initPaneWaveformharmonics(GraphPane myPane, AxisType axisType)
        {
            myPane.Fill.Color = SystemColors.Control;

            myPane.Title.Text = "";
            myPane.Title.IsVisible = false;
            myPane.XAxis.Title.Text = "";

            myPane.XAxis.Scale.FontSpec.Size = 10;
            myPane.XAxis.Scale.FontSpec.IsBold = false;
            myPane.XAxis.Title.IsVisible = true;
            myPane.XAxis.Title.FontSpec.IsBold = false;
            myPane.XAxis.Title.FontSpec.Size = 12;


            myPane.XAxis.Scale.MinAuto = true;
            myPane.XAxis.Scale.MaxAuto = true;
            myPane.XAxis.MajorGrid.IsVisible = true;
            myPane.XAxis.IsVisible = true;
            myPane.XAxis.Type = AxisType.Linear;

            myPane.YAxis.Scale.MinAuto = axisType == AxisType.Linear;
            myPane.YAxis.Scale.MaxAuto = axisType == AxisType.Linear;
            myPane.YAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MinorGrid.IsVisible = true;
            myPane.YAxis.Type = axisType;
            myPane.YAxis.MajorTic.IsOpposite = false;
            myPane.YAxis.MinorTic.IsOpposite = false;
            myPane.YAxis.MajorGrid.IsZeroLine = false;
            myPane.YAxis.IsVisible = true;
            myPane.YAxis.Scale.FontSpec.Size = 10;
            myPane.YAxis.Scale.FontSpec.IsBold = false;
            myPane.YAxis.Title.Text = "[V]";
            myPane.YAxis.Title.FontSpec.Size = 12;
            myPane.YAxis.Title.IsVisible = true;
            myPane.YAxis.Title.FontSpec.IsBold = false;

            myPane.Y2Axis.Scale.MinAuto = axisType == AxisType.Linear;
            myPane.Y2Axis.Scale.MaxAuto = axisType == AxisType.Linear;
            myPane.Y2Axis.MajorGrid.IsVisible = false;
            myPane.Y2Axis.MinorGrid.IsVisible = false;
            myPane.Y2Axis.Type = axisType;
            myPane.Y2Axis.MajorTic.IsOpposite = false;
            myPane.Y2Axis.MinorTic.IsOpposite = false;
            myPane.Y2Axis.MajorGrid.IsZeroLine = false;
            myPane.Y2Axis.IsVisible = true;
            myPane.Y2Axis.Scale.FontSpec.Size = 10;
            myPane.Y2Axis.Scale.FontSpec.IsBold = false;
            myPane.Y2Axis.Title.Text = "[A]";
            myPane.Y2Axis.Title.FontSpec.Size = 12;
            myPane.Y2Axis.Title.IsVisible = true;
            myPane.Y2Axis.Title.FontSpec.IsBold = false;

            myPane.IsFontsScaled = false;
            myPane.Border.IsVisible = false;

            // Move the legend location
            myPane.Legend.Position = LegendPos.InsideTopRight;

            // Called once for each pane, so the shared Infotext appears on every visible pane and
            // starts hidden.
            myPane.GraphObjList.Add(Infotext);
            Infotext.IsVisible = false;
        }

        /// <summary>
        /// Turns one measurement into new points and axis limits; the steps run in order: fill
        /// curve, assign points, AxisChange, manual limits, checks, then AxisChange and repaint.
        /// </summary>
        private void _Worker_MeasurementIsReceived(object sender, MeasurementIsReceivedEventArgs e)
        {
            if(!IsHOC151Available)
            {
                return;
            }

            // Only updating events are plotted; other operations fall through untouched.
            if (e.Operation.IsUpdatingEvent)
            {
                // A NaN FPLL value shows the message, and any valid value hides the text again.
                if (float.IsNaN(e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.FPLL].Value))
                {
                    Infotext.IsVisible = true;
                    Infotext.Text = $"FPLL frequency is not detected";
                    Infotext.FontSpec.Size = 16;
                }
                else
                {
                    Infotext.IsVisible = false;
                }
                    
                curve.FU = e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.FU].Value;
                curve.FI = e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.FI].Value;

                // Order 0 holds the DC values of voltage and current, with zero phase.
                curve.SetPoint(0,
                               e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.UDC].Value,
                               e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.IDC].Value,
                               0,
                               0);
                // Reads four values for each order from StartOfHarmonics up to NumberOfHarmonics -
                // 1, using names built from the order; for order 3 these are UK3, IK3, PHIUK3 and
                // PHIIK3, the same names addToolStripMenuItem_Click requests.
                for (int i = WaveformClass.StartOfHarmonics; i < WaveformClass.NumberOfHarmonics; i++)
                {
                    double u = double.NaN;
                    double ii = double.NaN;
                    double phiu = double.NaN;
                    double phii = double.NaN;
                    String varName = "";

                    varName = $"UK{i}";
                    u = e.Measurement.GetValue(varName, true);

                    varName = $"IK{i}";
                    ii = e.Measurement.GetValue(varName, true);

                    varName = $"PHIUK{i}";
                    phiu = e.Measurement.GetValue(varName, true);

                    varName = $"PHIIK{i}";
                    phii = e.Measurement.GetValue(varName, true);

                    curve.SetPoint(i, u, ii, phiu, phii);
                }



                hamonicsPane.CurveList[0].Points = curve.GetHamonicsVoltage();
                hamonicsPane.CurveList[1].Points = curve.GetHamonicsCurrent();

                // In ZedGraph, assigning Scale.Max turns MaxAuto off, so it is turned back on for
                // each update; this lets the next AxisChange recompute the maximum from the new
                // points, while the minimum stays manual.
                waveformPane.YAxis.Scale.MaxAuto = true;
                waveformPane.YAxis.Scale.MinAuto = false;

                waveformPane.Y2Axis.Scale.MaxAuto = true;
                waveformPane.Y2Axis.Scale.MinAuto = false;

                waveformPane.CurveList[0].Points = curve.GetVoltageWaveform();
                waveformPane.CurveList[1].Points = curve.GetCurrentWaveform();

                // This AxisChange produces the auto maxima that the symmetric limit logic below
                // reads.
                zGraph.AxisChange();


                // manually setting voltage graphs limits
                float range_U = e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.UDC].Value*Worker.Settings.CFVoltage;
                // Each range is the UDC or IDC reading multiplied by the crest factor setting; a
                // NaN result skips all manual limits for that quantity.
                float range_I = e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.IDC].Value*Worker.Settings.CFCurrent;
                
                //to correct other limits
                int count = 1000;


                // Keeps the voltage axis symmetric about zero. For example, with UDC 230 and
                // CFVoltage 2, range_U is 460 and the threshold is 46: an auto maximum of 325
                // gives an axis of -325..325, while a maximum of 20 gives -46..46.
                if (!float.IsNaN(range_U))
                {
                    if (waveformPane.YAxis.Scale.Max > range_U*0.1f)
                    {
                        waveformPane.YAxis.Scale.Min = -waveformPane.YAxis.Scale.Max;
                    }
                    else
                    {
                        waveformPane.YAxis.Scale.Min = -range_U * 0.1f;
                        waveformPane.YAxis.Scale.Max = range_U * 0.1f;
                    }

                    

                    // Picks the harmonic voltage ceiling by decade (below 10 gives 10, below 100
                    // gives 100, otherwise 1000), and the minimum is the ceiling divided by count.
                    // For example, UDC 230 gives an axis of 1..1000, three decades on the log
                    // axis.
                    float range = e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.UDC].Value;
                    if (range < 10.0f)
                    {
                        hamonicsPane.YAxis.Scale.Max = 10;
                    }
                    else
                        if (range < 100.0f)
                    {
                        hamonicsPane.YAxis.Scale.Max = 100;
                    }
                    else
                    {
                        hamonicsPane.YAxis.Scale.Max = 1000;
                    }

                    hamonicsPane.YAxis.Scale.Min = hamonicsPane.YAxis.Scale.Max / count;
                }


                // manually setting current graphs limits

                
                if (!float.IsNaN(range_I))
                {
                    // Follows the same symmetric rule as voltage, using range_I on the Y2 axis.
                    if (waveformPane.Y2Axis.Scale.Max > range_I*0.1f)
                    {
                        waveformPane.Y2Axis.Scale.Min = -waveformPane.Y2Axis.Scale.Max;
                    }
                    else
                    {
                        waveformPane.Y2Axis.Scale.Min = -range_I * 0.1f;
                        waveformPane.Y2Axis.Scale.Max = range_I * 0.1f;
                    }

                    
                    // Sets the current ceiling in decades from 1e-3 up to 100, and the minimum is
                    // one thousandth of it. For example, IDC 0.5 gives a ceiling of 1 and a
                    // minimum of 0.001.
                    float range = e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.IDC].Value;
                    if (range < 1.0e-3f)
                    {
                        hamonicsPane.Y2Axis.Scale.Max = 1.0e-3f;
                    }
                    else
                        if (range < 1.0e-2f)
                    {
                        hamonicsPane.Y2Axis.Scale.Max = 1.0e-2f;
                    }
                    else
                        if (range < 1.0e-1f)
                    {
                        hamonicsPane.Y2Axis.Scale.Max = 1.0e-1f;
                    }
                    else
                        if (range < 1.0f)
                    {
                        hamonicsPane.Y2Axis.Scale.Max = 1d;
                    }
                    else
                        if (range < 10.0f)
                    {
                        hamonicsPane.Y2Axis.Scale.Max = 10d;
                    }
                    else
                    {
                        hamonicsPane.Y2Axis.Scale.Max = 100d;
                    }

                    hamonicsPane.Y2Axis.Scale.Min = hamonicsPane.Y2Axis.Scale.Max / count;

                }


                //limits for hamo
                CheckHarmonicsGraphLimits();
                // Passes the PLL frequency on; a NaN value falls back to 50 Hz inside the check.
                CheckWaveformGraphLimits(e.Measurement[TalteVan.Poweranalyzer.PowerMeasurementItemType.FPLL].Value);

                

                // Recomputes ticks and the remaining auto scales against the limits set above,
                // then schedules a repaint.
                zGraph.AxisChange();
                zGraph.Invalidate();
            }
        }

        /// <summary>
        /// Fixes the X range to 0..51 for the harmonic orders and puts a floor under each ceiling:
        /// current is at least 0.001 with minimum 0.00001, and voltage is at least 0.1 with minimum
        /// 0.001, two decades each. It does nothing before hamonicsPane is assigned.
        /// </summary>
        private void CheckHarmonicsGraphLimits()
        {
            if (hamonicsPane == null)
            {
                return;
            }


            hamonicsPane.XAxis.Scale.Max = 51;
            hamonicsPane.XAxis.Scale.Min = 0;

            if (hamonicsPane.Y2Axis.Scale.Max < 0.001)
            {
                hamonicsPane.Y2Axis.Scale.Max = 0.001;
                hamonicsPane.Y2Axis.Scale.Min = 0.00001;
            }

            if (hamonicsPane.YAxis.Scale.Max < 0.1)
            {
                hamonicsPane.YAxis.Scale.Max = 0.1;
                hamonicsPane.YAxis.Scale.Min = 0.001;
            }
        }
        /// <summary>
        /// Shows about one period with a 1% margin on each side. For example, at 50 Hz the period
        /// is 0.02 s and the margin 0.0002 s, so the maximum is 0.0202 and the minimum is the first
        /// voltage point's X minus 0.0002. The voltage curve needs at least one point.
        /// </summary>
        private void CheckWaveformGraphLimits(float freq)
        {
            if (waveformPane == null)
            {
                return;
            }

            float freq_final = freq;
            if(float.IsNaN(freq))
            {
                freq_final = 50;
            }
            float scale = 1 / freq_final / 100;
            waveformPane.XAxis.Scale.Max = 1 / freq_final + scale;
            waveformPane.XAxis.Scale.Min = waveformPane.CurveList[0].Points[0].X - scale;

        }

        /// <summary>
        /// Appends the four per-order items for every order from StartOfHarmonics up to
        /// NumberOfHarmonics - 1 to the worker's existing measurement list, then writes the whole
        /// array back to Settings.
        /// </summary>
        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<TalteVan.Poweranalyzer.PowerMeasurementItemType> measList = new List<TalteVan.Poweranalyzer.PowerMeasurementItemType>();
            measList.AddRange(Worker.Settings.Measument);

            int h = 0;
            while (h < WaveformClass.NumberOfHarmonics)
            {
                if (h >= WaveformClass.StartOfHarmonics)
                {
                    String vars = "";
                    vars = $"UK{h},IK{h},PHIUK{h},PHIIK{h}";
                    measList.AddRange(TalteVan.Poweranalyzer.PowerMeasurementItemList.ParseTypes(vars));
                }

                h += 1;
            }
            Worker.Settings.Measument = measList.ToArray();
        }

        /// <summary>
        /// Get or set Harmonics graph visibility
        /// </summary>
        public bool ShowHarmonics
        {
            // Any exception while checking the pane list is reported as false.
            get
            {
                try
                {
                    return zGraph.MasterPane.PaneList.Contains(hamonicsPane);
                }
                catch
                {

                }
                return false;
            }

            // Inserting at index 0 keeps harmonics ahead of the waveform pane; Contains prevents
            // adding it twice, and DrawGraph redoes the layout for the new pane count.
            set
            {
                if (value == false)
                {
                    zGraph.MasterPane.PaneList.Remove(hamonicsPane);
                }
                else
                {
                    if (!zGraph.MasterPane.PaneList.Contains(hamonicsPane))
                    {
                        zGraph.MasterPane.PaneList.Insert(0, hamonicsPane);
                    }
                }

                DrawGraph();
            }
        }

        /// <summary>
        /// Get or set waveform graph visibility
        /// </summary>
        public bool ShowWaveform
        {
            get
            {
                try
                {
                    return zGraph.MasterPane.PaneList.Contains(waveformPane);
                }
                catch
                {

                }
                return false;
            }

            // The waveform pane is appended at the end, so it always follows the harmonics pane.
            set
            {
                if (value == false)
                {
                    zGraph.MasterPane.PaneList.Remove(waveformPane);
                }
                else
                {
                    if (!zGraph.MasterPane.PaneList.Contains(waveformPane))
                    {
                        zGraph.MasterPane.PaneList.Add(waveformPane);
                    }
                }
                DrawGraph();
            }
        }

        /// <summary>
        /// SetLayout needs a Graphics object from this control to size the panes; the using block
        /// disposes it before the axes are recomputed and the repaint is queued.
        /// </summary>
        private void DrawGraph()
        {
            // call the new code to set the layout-- this is the new code
            using (Graphics g = this.CreateGraphics())
            {
                zGraph.MasterPane.SetLayout(g, PaneLayout.SquareColPreferred);
            }

            zGraph.AxisChange();
            zGraph.Invalidate();
        }


        /// <summary>
        /// Saves the whole chart as an image, with a default name of Inrush. The format is taken
        /// from the first of bmp, gif, jpg or png found anywhere in the chosen path, and Bmp is
        /// used when none matches.
        /// </summary>
        private void popupMenu_ClickPicSave(object sender, System.EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Bitmap (*.bmp)|*.bmp|GIF (*.gif)|*.gif|JPEG (*.jpg)|*.jpg | PNG (*.png)|*.png";

            dlg.FileName = $"Inrush";
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                System.Drawing.Imaging.ImageFormat format;
                Image img = zGraph.GetImage();
                Bitmap bmp = new Bitmap(img);
                format = System.Drawing.Imaging.ImageFormat.Bmp;

                if (dlg.FileName.Contains("bmp"))
                    format = System.Drawing.Imaging.ImageFormat.Bmp;
                else if (dlg.FileName.Contains("gif"))
                    format = System.Drawing.Imaging.ImageFormat.Gif;
                else if (dlg.FileName.Contains("jpg"))
                    format = System.Drawing.Imaging.ImageFormat.Jpeg;
                else if (dlg.FileName.Contains("png"))
                    format = System.Drawing.Imaging.ImageFormat.Png;
                bmp.Save(dlg.FileName, format);
            }
        }

        /// <summary>
        /// Designer container, disposed in Dispose when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ZedGraphControl zGraph;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates zGraph docked to fill the control, with its own context menu switched off so
        /// that the constructor's menu is used instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.zGraph = new ZedGraphControl();
            this.SuspendLayout();
            // 
            // zGraph
            // 
            this.zGraph.BackColor = SystemColors.Control;
            this.zGraph.Dock = DockStyle.Fill;
            this.zGraph.IsShowContextMenu = false;
            this.zGraph.Location = new Point(0, 0);
            this.zGraph.Name = "zGraph";
            this.zGraph.ScrollGrace = 0D;
            this.zGraph.ScrollMaxX = 0D;
            this.zGraph.ScrollMaxY = 0D;
            this.zGraph.ScrollMaxY2 = 0D;
            this.zGraph.ScrollMinX = 0D;
            this.zGraph.ScrollMinY = 0D;
            this.zGraph.ScrollMinY2 = 0D;
            this.zGraph.Size = new Size(782, 370);
            this.zGraph.TabIndex = 0;
            // 
            // WaveformControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.zGraph);
            this.Name = "WaveformControl";
            this.Size = new Size(782, 370);
            this.ResumeLayout(false);
        }
    }
}
