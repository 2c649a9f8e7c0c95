/*
 * Lets a user reshape one FreqCurve by hand on a ZedGraph chart and hand the result back to the
 * caller. Setting Curve copies the curve and loads its points into the single line that the
 * constructor adds as CurveList[0]. Every tool then edits the Y values of that line directly:
 * pencil and line drawing through the mouse handlers, and amplitude scaling and offset through
 * NumberForm dialogs. EnableDraw picks which mouse handlers run, and the State, EditFlag and
 * FirstPoint fields carry a drag from press through moves to release. Only the save buttons, or
 * Yes in the closing prompt, copy the chart's Y values back into Curve, and the DialogResult tells
 * the caller which save happened.
 */
namespace PriraRel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ZedGraph;

    public class FreqCurveEditForm : Form
    {
        /// <summary>
        /// Starts as an empty curve so Curve has a value before one is loaded. It changes only when
        /// Curve is set or a save runs, so drawing alone never reaches it.
        /// </summary>
        private FreqCurve _Curve = new FreqCurve("", new double[0]);
        /// <summary>
        /// Current drawing mode, written last by EnableDraw and read by z_MouseMove to choose
        /// between pencil and line editing.
        /// </summary>
        private DrawState State;
        /// <summary>
        /// In line mode, true means the next mouse move takes the anchor instead of drawing. A left
        /// press sets it and a left release clears it.
        /// </summary>
        private bool FirstPoint;
        /// <summary>
        /// True only while the left button is held, so mouse moves without a press edit nothing.
        /// </summary>
        private bool EditFlag;
        /// <summary>
        /// Line-mode anchor in axis units. Once a first move has set it, x1 is never below 0.
        /// </summary>
        private double x1;
        private double y1;
        /// <summary>
        /// Set by any mouse release, scaling or offset, and cleared by both save buttons.
        /// FormClosing prompts only while it is true.
        /// </summary>
        private bool NeedSave;
        /// <summary>
        /// Supplies the button texts, axis titles and closing prompt.
        /// </summary>
        private System.Resources.ResourceManager rm;

        private System.ComponentModel.IContainer components;
        private ToolStripContainer toolStripContainer1;
        private ZedGraphControl zedGraphControl1;
        private ToolStrip toolStrip1;
        private ToolStripButton tDraw;
        private ToolStripButton tSave;
        private ToolStripButton tSaveAsNew;
        private ToolStripButton tLineDraw;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tAmplScale;
        private ToolStripButton tCursor;
        private ToolStripButton tOffset;
        private ContextMenuStrip cZedgraph;
        private ToolStripMenuItem resetToolStripMenuItem;


        /// <summary>
        /// 枚举画图模式
        /// </summary>
        private enum DrawState
        {
            /// <summary>禁用绘图</summary>
            Disabled,
            /// <summary>铅笔模式</summary>
            Pencil,
            /// <summary>直线模式</summary>
            Line
        };

        /// <summary>
        /// 构造函数
        /// </summary>
        public FreqCurveEditForm(System.Resources.ResourceManager r)
        {
            this.InitializeComponent();
            rm = r;
            // Must follow InitializeComponent and the assignment of rm, because it sets text on
            // the controls created there.
            this.LoadLanguage();
            //Configure Style
            LineItem myCurve = this.zedGraphControl1.GraphPane.AddCurve("", null, Color.Blue);
            // Draws straight segments between points with no markers, so each point shows only as
            // a corner of the line.
            myCurve.Line.IsAntiAlias = true;
            myCurve.Line.IsOptimizedDraw = true;
            myCurve.Line.IsSmooth = false;
            myCurve.Line.StepType =  StepType.NonStep;
            myCurve.Symbol.IsVisible = false;
            myCurve.Line.Width = 1;
            this.zedGraphControl1.GraphPane.Border.IsVisible = false;
            this.zedGraphControl1.GraphPane.Fill.Color = SystemColors.Control;
            this.zedGraphControl1.GraphPane.IsFontsScaled = false;
            this.zedGraphControl1.GraphPane.Title.IsVisible = false;
            // The titles are filled in below but stay hidden.
            this.zedGraphControl1.GraphPane.XAxis.Title.IsVisible = false;
            this.zedGraphControl1.GraphPane.YAxis.Title.IsVisible = false;
            this.zedGraphControl1.GraphPane.XAxis.Scale.FontSpec.Size = 10;
            this.zedGraphControl1.GraphPane.YAxis.Scale.FontSpec.Size = 10;
            this.zedGraphControl1.GraphPane.XAxis.Title.Text = rm.GetString("Points");
            this.zedGraphControl1.GraphPane.YAxis.Title.Text = rm.GetString("Voltage");
            this.zedGraphControl1.GraphPane.YAxis.MajorGrid.IsVisible = true;
            this.zedGraphControl1.GraphPane.Legend.IsVisible = true;
            // Opens in pencil mode, which also checks the pencil button and frees the left button
            // from zooming.
            this.EnableDraw(DrawState.Pencil);
        }

#region PublicProp

        /// <summary>
        /// 编辑的曲线
        /// </summary>
        public FreqCurve Curve
        {
            get
            {
                // The form's own copy, which matches the chart only after a save.
                return this._Curve;
            }
            set
            {
                // Keeps its own FreqCurve, so edits reach the caller only through a save.
                FreqCurve Curve = new FreqCurve(value.Name, value.Points, value.Frequency);
                this._Curve = Curve;
                PointPairList list = new PointPairList();
                for (int i = 0; i < value.Points.Length; i++)
                {
                    list.Add(this._Curve[i]);
                }
                this.Text = value.Name;
                // Replaces the points of the line the constructor added, so that AddCurve call
                // must come before Curve is ever set. The window title shows the curve's name.
                this.zedGraphControl1.GraphPane.CurveList[0].Points = list;
                // Refits the axes to the newly loaded points.
                this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);
            }
        }

#endregion

        /// <summary>
        /// Replaces the underscore-prefixed placeholder texts from InitializeComponent with strings
        /// from rm. A name missing from rm gives null text.
        /// </summary>
        private void LoadLanguage()
        {
            this.tDraw.Text = rm.GetString("Pencil");
            this.tLineDraw.Text = rm.GetString("Line");
            this.tAmplScale.Text = rm.GetString("Amplitude");
            this.tSave.Text = rm.GetString("Save");
            this.tSaveAsNew.Text = rm.GetString("SaveAsNew");
            this.tOffset.Text = rm.GetString("Offset");
            this.tCursor.Text = rm.GetString("Cursor");
            this.resetToolStripMenuItem.Text = rm.GetString("Reset");
        }

        #region Event

#region Draw

        private void tDraw_Click(object sender, EventArgs e)
        {
            this.EnableDraw(DrawState.Pencil);
        }

        private void tLineDraw_Click(object sender, EventArgs e)
        {
            this.EnableDraw(DrawState.Line);
        }

        /// <summary>
        /// Pencil and line modes attach the three mouse handlers and turn zoom off, while cursor
        /// mode detaches them and gives zoom back.
        /// </summary>
        private void EnableDraw(DrawState state)
        {
            // Detached first, so that each mode attaches the mouse handlers at most once.
            this.zedGraphControl1.MouseMove -= this.z_MouseMove;
            this.zedGraphControl1.MouseDownEvent -= zedGraphControl1_MouseDownEvent;
            this.zedGraphControl1.MouseUpEvent -= zedGraphControl1_MouseUpEvent;
            switch (state)
            {
                case DrawState.Pencil:
                    // Turning off zoom buttons makes a left drag edit points instead of zooming.
                    this.zedGraphControl1.ZoomButtons = System.Windows.Forms.MouseButtons.None;
                    this.zedGraphControl1.MouseMove += this.z_MouseMove;
                    this.zedGraphControl1.MouseDownEvent += zedGraphControl1_MouseDownEvent;
                    this.zedGraphControl1.MouseUpEvent += zedGraphControl1_MouseUpEvent;
                    break;
                case DrawState.Line:
                    this.zedGraphControl1.ZoomButtons = System.Windows.Forms.MouseButtons.None;
                    this.zedGraphControl1.MouseMove += this.z_MouseMove;
                    this.zedGraphControl1.MouseDownEvent += zedGraphControl1_MouseDownEvent;
                    this.zedGraphControl1.MouseUpEvent += zedGraphControl1_MouseUpEvent;
                    // Line mode starts by waiting for an anchor point.
                    this.FirstPoint = true;
                    break;
                case DrawState.Disabled:
                    // Cursor mode gives the left button back to zooming.
                    this.zedGraphControl1.ZoomButtons = MouseButtons.Left;
                    this.zedGraphControl1.MouseMove -= this.z_MouseMove;
                    this.zedGraphControl1.MouseDownEvent -= zedGraphControl1_MouseDownEvent;
                    this.zedGraphControl1.MouseUpEvent -= zedGraphControl1_MouseUpEvent;
                    break;
            }
            // Both draw buttons have CheckOnClick, so a click has already toggled the check.
            // Setting all three checks here keeps the active button checked even when it is
            // clicked a second time.
            switch (state)
            {
                case DrawState.Pencil:
                    this.tDraw.Checked = true;
                    this.tLineDraw.Checked = false;
                    this.tCursor.Checked = false;
                    break;
                case DrawState.Line:
                    this.tDraw.Checked = false;
                    this.tLineDraw.Checked = true;
                    this.tCursor.Checked = false;
                    break;
                case DrawState.Disabled:
                    this.tDraw.Checked = false;
                    this.tLineDraw.Checked = false;
                    this.tCursor.Checked = true;
                    break;
            }
            // Stored after the handlers are rewired, and read by z_MouseMove on every move.
            this.State = state;
        }

        /// <summary>
        /// A left release stops further moves from editing and drops any line anchor, so the next
        /// press starts a new line.
        /// </summary>
        private bool zedGraphControl1_MouseUpEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            // Any release marks the curve as changed, even when nothing was drawn.
            this.NeedSave = true;
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    this.EditFlag = false;
                    FirstPoint = false;
                    break;
                case System.Windows.Forms.MouseButtons.Middle:
                    // Returning false lets ZedGraph handle the middle button itself, while true
                    // marks the event as handled.
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A left press arms editing and asks line mode for a fresh anchor, so each press and drag
        /// in line mode draws one line from where the first move lands.
        /// </summary>
        private bool zedGraphControl1_MouseDownEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    this.EditFlag = true;
                    FirstPoint = true;
                    break;
                case System.Windows.Forms.MouseButtons.Middle:
                    return false;
            }
            return true;
        }


        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        private void z_MouseMove(object sender, MouseEventArgs e)
        {
            int jMinor;
            if (this.State == DrawState.Disabled) { return; }
            if (EditFlag == false) { return; }

            double x, y;
            PointF p = new PointF(e.X, e.Y);
            // Converts the pixel position to axis values. The resulting x is fractional and may
            // fall outside the curve.
            this.zedGraphControl1.GraphPane.ReverseTransform(p, out x, out y);

            switch (this.State)
            {
                case DrawState.Pencil:
                    // m_yScale holds the X axis scale, and its minor step sets how many points one
                    // move writes.
                    Scale m_yScale = this.zedGraphControl1.GraphPane.XAxis.Scale;
                    double stepMinor = m_yScale.MinorStep;
                    
                    // The x value is used as a point index. Moving left by a quarter of the minor
                    // step and writing that many points widens the pencil. For example, a minor
                    // step of 20 writes 5 points ending just before the cursor index.
                    x -= (int)(stepMinor / 4.0);
                    // With a minor step under 4 the shift is 0 and the loop runs once, writing
                    // only the point at the truncated cursor index. With a step of 6 and a cursor
                    // at 10.3, the shift is 1, x becomes 9.3, and i = 0 and 1 write points 9 and
                    // 10.
                    for (int i = 0; i < stepMinor / 4.0; i++)
                    {
                        jMinor = (int)x + i;
                        // This stops at the first index outside the curve instead of skipping it.
                        if (jMinor < 0 || jMinor >= (this.zedGraphControl1.GraphPane.CurveList[0].NPts))
                            break;
                        // Every point written in one move gets the same cursor y, so the pencil
                        // lays down a flat run.
                        this.zedGraphControl1.GraphPane.CurveList[0].Points[jMinor].Y = y;
                    }
                    // Repaints only a full-height region that starts a twentieth of the control's
                    // width left of the cursor, not the whole chart.
                    this.zedGraphControl1.Invalidate(new Rectangle(e.X - this.zedGraphControl1.Width / 20, 0, e.X + this.zedGraphControl1.Width / 20, this.zedGraphControl1.Height));
                    break;

                case DrawState.Line:
                    // The first move after a left press fixes the anchor, and each later move
                    // redraws the line from that same anchor.
                    if (FirstPoint == true)
                    {
                        FirstPoint = false;
                        x1 = x;
                        y1 = y;
                        // A negative start is clamped to point 0, and this move draws nothing.
                        if (x1 < 0) { x1 = 0; return; }
                    }
                    else
                    {
                        // When x equals x1 this divides by zero, but the loop below then does not
                        // run, so no point receives the result.
                        double Ratio = (y - y1) / (x - x1);

                        // Fills only from the anchor rightward up to the cursor. For example, an
                        // anchor at (10, 0) and a cursor at (14, 2) give a ratio of 0.5 and write
                        // 0, 0.5, 1 and 1.5 to points 10 to 13.
                        for (double ir = this.x1; ir < x; ir++)
                        {
                            // jMinor truncates ir, so with an anchor at 10.4 the points 10, 11 and
                            // so on receive y1 plus Ratio times 0, 1 and so on.
                            jMinor = (int)ir;
                            if (ir < 0) break;
                            if (ir >= this.zedGraphControl1.GraphPane.CurveList[0].Points.Count) break;
                            this.zedGraphControl1.GraphPane.CurveList[0].Points[jMinor].Y = y1 + Ratio * (ir - x1);
                        }

                        // Repaints the whole chart, because one line can span many points.
                        this.zedGraphControl1.Refresh();
                    }
                    break;
            }
        }


#endregion


        /// <summary>
        /// Copies every chart Y value into a new FreqCurve and drops the X values. The name and
        /// Frequency come from the current curve, and a null name is stored as empty.
        /// </summary>
        private void tSave_Click(object sender, EventArgs e)
        {
            // Cleared before Close, so FormClosing does not ask about saving again.
            this.NeedSave = false;
            double[] p = new double[this.zedGraphControl1.GraphPane.CurveList[0].Points.Count];
            for (int i = 0; i < p.Length; i++)
            {
                p[i] = this.zedGraphControl1.GraphPane.CurveList[0].Points[i].Y;
            }

            this._Curve = new FreqCurve(this._Curve.Name == null ? "" : this._Curve.Name, p, this._Curve.Frequency);

            // OK means saved in place and Yes means saved as a new copy, which lets the caller
            // tell the two apart.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // Close raises FormClosing, which sees NeedSave as false and lets the window close
            // with OK.
            this.Close();
        }

        /// <summary>
        /// Makes the same copy as tSave_Click, but stores it under a changed name and ends the
        /// dialog with Yes.
        /// </summary>
        private void tSaveAsNew_Click(object sender, EventArgs e)
        {
            this.NeedSave = false;
            double[] p = new double[this.zedGraphControl1.GraphPane.CurveList[0].Points.Count];
            for (int i = 0; i < p.Length; i++)
            {
                p[i] = this.zedGraphControl1.GraphPane.CurveList[0].Points[i].Y;
            }

            // The leading asterisk marks the copy's name.
            this._Curve = new FreqCurve("*" + this._Curve.Name, p, this._Curve.Frequency);

            // A null name gives a copy named just the asterisk, because concatenating null in C#
            // yields an empty string.
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }

        /// <summary>
        /// Rescales the curve so that its largest magnitude equals the entered value, keeping shape
        /// and signs. The values pass through float, are normalized by ScaleY, and are then
        /// multiplied.
        /// </summary>
        private void tAmplScale_Click(object sender, EventArgs e)
        {
            NumberForm form = new NumberForm();
            form.Minimum = 0;
            // A minimum of 0 lets the curve be flattened to zero.
            form.Maximum = 9999999999;
            form.Value = 1;
            DialogResult result = form.ShowDialog();
            // Only a Yes result applies the change, and any other result leaves the curve as it
            // was.
            if (result != DialogResult.Yes) { return; }

            float[] tp = new float[this.zedGraphControl1.GraphPane.CurveList[0].Points.Count];
            for (int i = 0; i < tp.Length; i++)
                tp[i] = (float)this.zedGraphControl1.GraphPane.CurveList[0].Points[i].Y;
            // tp is rescaled in place to a peak magnitude of 1, so the entered value becomes the
            // new peak. For example, a peak of -4 with an entered value of 2 ends at -2.
            float[] arr = ScaleY(tp);
            // arr is ScaleY's fresh zero-filled return value, so adding arr[1] changes nothing. An
            // all-zero curve stays zero for any entered value.
            for (int i = 0; i < tp.Length; i++)
                this.zedGraphControl1.GraphPane.CurveList[0].Points[i].Y = (tp[i] + arr[1]) * (float)form.Value;
            this.NeedSave = true;

            // Refits the axes, since the new peak can lie outside the old range.
            this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);
            this.zedGraphControl1.Refresh();
        }

        /// <summary>
        /// Normalizes CurveToScale in place so that its largest magnitude becomes 1. The caller
        /// reads the scaled values from the array it passed in.
        /// </summary>
        public float[] ScaleY(float[] CurveToScale)
        {
            // temp becomes the extreme with the larger magnitude, and max wins a tie. Signs
            // survive the scaling because Ymax is an absolute value.
            float temp = 0, max = 0, min = 0, Ymax;
            GetMaxMin(CurveToScale, ref max, ref min);
            if (System.Math.Abs(max) >= System.Math.Abs(min))
                temp = max;
            else
                temp = min;
            // Dividing by the value with the largest magnitude brings the peak to 1 or -1. For
            // example, with values -4, 1 and 2, temp is -4, Ymax is 0.25, and the result is -1,
            // 0.25 and 0.5.
            Ymax = System.Math.Abs(1 / temp);

            for (int i = 0; i <= CurveToScale.Length - 1; i++)
            {
                // A zero stays zero because temp is 0 when every value is 0, which makes Ymax
                // infinite, and 0 times infinity would give NaN.
                if (CurveToScale[i] == 0)
                    CurveToScale[i] = 0;
                else
                    CurveToScale[i] = CurveToScale[i] * Ymax;
            }
            // The returned pair is new and holds two zeros, and none of the scaled data.
            return new float[2];
        }

        ///<summary>
        ///得到最大与最小值
        ///</summary>
        ///<param name="CurveToSearch">用来求最大最小值的数组</param>
        ///<param name="max">传回最大值</param>
        ///<param name="min">传回最小值</param>

        private void GetMaxMin(float[] CurveToSearch, ref float max, ref float min)
        {
            // CurveToSearch needs at least one element, because an empty array throws
            // IndexOutOfRangeException here.
            max = CurveToSearch[0];
            min = CurveToSearch[0];

            // Starting at index 0 is harmless because the first element already equals both
            // bounds. A value above max cannot also be below min, so the else-if misses nothing.
            for (int i = 0; i <= CurveToSearch.Length - 1; i++)
            {
                if (CurveToSearch[i] > max)
                    max = CurveToSearch[i];
                else if (CurveToSearch[i] < min)
                    min = CurveToSearch[i];
            }
        }

        private void FreqCurveEditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both save buttons clear NeedSave before closing, so they pass straight through
            // without a prompt.
            if (this.NeedSave)
            {
                DialogResult result = System.Windows.Forms.MessageBox.Show(rm.GetString("InfoSaveNewCurve"), "", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
                switch (result)
                {
                    case DialogResult.Yes:
                        // Yes saves in place and closes with DialogResult OK.
                        this.tSave_Click(this.tSave, new EventArgs());
                        return;
                    // No lets the close go ahead and discards the chart edits. Curve keeps the
                    // last loaded or saved curve.
                    case DialogResult.No:
                        return;
                    case DialogResult.Cancel:
                        // Cancel keeps the window open with the edits intact.
                        e.Cancel = true;
                        return;
                }
            }
        }

        private void tZoom_Click(object sender, EventArgs e)
        {
            // The Cursor button maps to Disabled, which allows no editing and gives left-drag back
            // to zooming.
            this.EnableDraw(DrawState.Disabled);
        }

        /// <summary>
        /// Adds one entered value to every point's Y, within the bounds set on the dialog. Any
        /// result other than Yes leaves the curve unchanged.
        /// </summary>
        private void tOffset_Click(object sender, EventArgs e)
        {
            NumberForm form = new NumberForm();
            form.Minimum = -9999999999;
            form.Maximum = 9999999999;
            form.Value = 0;
            DialogResult result = form.ShowDialog();
            if (result != DialogResult.Yes) { return; }

            for (int i = 0; i < this.zedGraphControl1.GraphPane.CurveList[0].NPts; i++)
                this.zedGraphControl1.GraphPane.CurveList[0].Points[i].Y += (float)form.Value;

            this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);
            this.zedGraphControl1.Refresh();
            // Offsetting marks the curve as changed so that closing will ask about saving.
            this.NeedSave = true;
        }


        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts only when invoked with a sender, as the menu click does.
            if (sender != null)
            {
                // Undoes any zoom by refitting the axes to the data.
                this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);
                this.zedGraphControl1.Invalidate();

            }
        }

#endregion

        /// <summary>
        /// The component container owns the context menu, so disposing it releases cZedgraph before
        /// the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires each toolbar button's Click to its handler, with the
        /// Cursor button calling tZoom_Click. Texts set here with a leading underscore are replaced
        /// by LoadLanguage, and the title "Edit" is replaced when Curve is set. FormClosing is
        /// hooked to the save prompt.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreqCurveEditForm));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.zedGraphControl1 = new ZedGraph.ZedGraphControl();
            this.cZedgraph = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tSave = new System.Windows.Forms.ToolStripButton();
            this.tSaveAsNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tCursor = new System.Windows.Forms.ToolStripButton();
            this.tLineDraw = new System.Windows.Forms.ToolStripButton();
            this.tDraw = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tAmplScale = new System.Windows.Forms.ToolStripButton();
            this.tOffset = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.cZedgraph.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.zedGraphControl1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(818, 364);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(818, 389);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // zedGraphControl1
            // 
            this.zedGraphControl1.ContextMenuStrip = this.cZedgraph;
            this.zedGraphControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl1.Location = new System.Drawing.Point(0, 0);
            this.zedGraphControl1.Name = "zedGraphControl1";
            this.zedGraphControl1.ScrollGrace = 0D;
            this.zedGraphControl1.ScrollMaxX = 0D;
            this.zedGraphControl1.ScrollMaxY = 0D;
            this.zedGraphControl1.ScrollMaxY2 = 0D;
            this.zedGraphControl1.ScrollMinX = 0D;
            this.zedGraphControl1.ScrollMinY = 0D;
            this.zedGraphControl1.ScrollMinY2 = 0D;
            this.zedGraphControl1.Size = new System.Drawing.Size(818, 364);
            this.zedGraphControl1.TabIndex = 0;
            // 
            // cZedgraph
            // 
            this.cZedgraph.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetToolStripMenuItem});
            this.cZedgraph.Name = "cZedgraph";
            this.cZedgraph.Size = new System.Drawing.Size(108, 26);
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            this.resetToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.resetToolStripMenuItem.Text = "_Reset";
            this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSave,
            this.tSaveAsNew,
            this.toolStripSeparator1,
            this.tCursor,
            this.tLineDraw,
            this.tDraw,
            this.toolStripSeparator2,
            this.tAmplScale,
            this.tOffset});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(818, 25);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 0;
            // 
            // tSave
            // 
            this.tSave.Image = ((System.Drawing.Image)(resources.GetObject("tSave.Image")));
            this.tSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSave.Name = "tSave";
            this.tSave.Size = new System.Drawing.Size(56, 22);
            this.tSave.Text = "_Save";
            this.tSave.Click += new System.EventHandler(this.tSave_Click);
            // 
            // tSaveAsNew
            // 
            this.tSaveAsNew.Image = ((System.Drawing.Image)(resources.GetObject("tSaveAsNew.Image")));
            this.tSaveAsNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tSaveAsNew.Name = "tSaveAsNew";
            this.tSaveAsNew.Size = new System.Drawing.Size(93, 22);
            this.tSaveAsNew.Text = "_SaveAsNew";
            this.tSaveAsNew.Click += new System.EventHandler(this.tSaveAsNew_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tCursor
            // 
            this.tCursor.Image = ((System.Drawing.Image)(resources.GetObject("tCursor.Image")));
            this.tCursor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tCursor.Name = "tCursor";
            this.tCursor.Size = new System.Drawing.Size(67, 22);
            this.tCursor.Text = "_Cursor";
            this.tCursor.Click += new System.EventHandler(this.tZoom_Click);
            // 
            // tLineDraw
            // 
            this.tLineDraw.CheckOnClick = true;
            this.tLineDraw.Image = ((System.Drawing.Image)(resources.GetObject("tLineDraw.Image")));
            this.tLineDraw.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tLineDraw.Name = "tLineDraw";
            this.tLineDraw.Size = new System.Drawing.Size(54, 22);
            this.tLineDraw.Text = "_Line";
            this.tLineDraw.Click += new System.EventHandler(this.tLineDraw_Click);
            // 
            // tDraw
            // 
            this.tDraw.CheckOnClick = true;
            this.tDraw.Image = ((System.Drawing.Image)(resources.GetObject("tDraw.Image")));
            this.tDraw.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tDraw.Name = "tDraw";
            this.tDraw.Size = new System.Drawing.Size(59, 22);
            this.tDraw.Text = "_Draw";
            this.tDraw.Click += new System.EventHandler(this.tDraw_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tAmplScale
            // 
            this.tAmplScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tAmplScale.Image = ((System.Drawing.Image)(resources.GetObject("tAmplScale.Image")));
            this.tAmplScale.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tAmplScale.Name = "tAmplScale";
            this.tAmplScale.Size = new System.Drawing.Size(72, 22);
            this.tAmplScale.Text = "_Amplitude";
            this.tAmplScale.Click += new System.EventHandler(this.tAmplScale_Click);
            // 
            // tOffset
            // 
            this.tOffset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tOffset.Image = ((System.Drawing.Image)(resources.GetObject("tOffset.Image")));
            this.tOffset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tOffset.Name = "tOffset";
            this.tOffset.Size = new System.Drawing.Size(48, 22);
            this.tOffset.Text = "_Offset";
            this.tOffset.Click += new System.EventHandler(this.tOffset_Click);
            // 
            // FreqCurveEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(818, 389);
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "FreqCurveEditForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FreqCurveEditForm_FormClosing);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.cZedgraph.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }
    }

}
