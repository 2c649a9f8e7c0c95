/*
 * A WinForms control for editing the parameters of a trapezoid curve held in a Trapez object. The
 * parameters are the high and low levels, the cycle count, the phase, four segment shares in
 * percent, and log/invert options for the rising and falling edges. Each input handler copies its
 * value into Curve and sets doRefresh. timer1 polls that flag and, when it is set, recalculates
 * the curve, raises CurveIsRefreshed and shows the curve's warning text. The IFreqWizard members
 * let a host read the computed curve, replace the curve and change its point count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Data;

namespace PriraRel
{
	/// <summary>
	/// Summary description for CurveTrapezControl.
	/// </summary>
	public class CurveTrapezControl : UserControl , PriraRel.IFreqWizard
	{
    private System.Windows.Forms.Label lLevelHigh;
    private System.Windows.Forms.Label lLevelLow;
    private System.Windows.Forms.Label lAnzahlDerPerioden;
    private System.Windows.Forms.Label lPhase;
    private NumericUpDown_withUnit nAmplitudeHigh;
    private NumericUpDown_withUnit nAmplitudeLow;
    private System.Windows.Forms.NumericUpDown nAnzahlDerPerioden;
    private NumericUpDown_withUnit nPhase;
    private System.Windows.Forms.Label lRise;
    private NumericUpDown_withUnit nRise;
    private System.Windows.Forms.Label lHigh;
    private NumericUpDown_withUnit nHigh;
    private System.Windows.Forms.Label lFall;
    private NumericUpDown_withUnit nFall;
    private System.Windows.Forms.Label lLow;
    private NumericUpDown_withUnit nLow;
    private System.Windows.Forms.Timer timer1;
    private System.Windows.Forms.CheckBox cRiseLog;
    private System.Windows.Forms.CheckBox cFallLog;
    private System.Windows.Forms.CheckBox cRiseLogInv;
    private System.Windows.Forms.CheckBox cFallLogInv;
    private System.Windows.Forms.Label label_Warnung;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

    /// <summary>
    /// Raised by ReCalcCurve, so it fires at most once per timer tick however many inputs changed
    /// since the last one.
    /// </summary>
    public event EventHandler CurveIsRefreshed;
    /// <summary>
    /// Handlers write straight into whatever object this holds. The boxes are filled from it only
    /// in the constructor and in the four share handlers.
    /// </summary>
    public Trapez Curve { get; set; }
    /// <summary>
    /// Holds the localized name read from the "_Trapez" resource key.
    /// </summary>
    public string CurveType { get; set; }
	  /// <summary>
	  /// Every input handler sets this flag, and only timer1_Tick clears it. Many quick changes
	  /// therefore cost one recalculation on the next tick.
	  /// </summary>
	  private bool doRefresh = false;

    public CurveTrapezControl(ResourceManager rm)
		{
      InitializeComponent();
      // Clears the designer placeholder, so no warning shows until the first tick copies the
      // curve's own message.
      this.label_Warnung.Text = "";
      this.nFall.Unit = "%";
      this.nRise.Unit = "%";
      this.nHigh.Unit = "%";
      this.nLow.Unit = "%";
      this.nAmplitudeHigh.Unit = "V";
      this.nAmplitudeLow.Unit = "V";
      this.nPhase.Unit = "°";
      // Curve must exist before the next assignments, because each one raises a ValueChanged
      // handler that writes into Curve and would otherwise dereference null.
      this.Curve = new Trapez();
      this.CurveType = rm.GetString("_Trapez");
      this.nAmplitudeHigh.Value = (decimal)this.Curve.AmplitudeHigh;
      this.nAmplitudeLow.Value = (decimal)this.Curve.AmplitudeLow;
      this.nAnzahlDerPerioden.Value = (decimal)this.Curve.AnzahlDerPerioden;
      // Setting nRise runs nRise_ValueChanged, which writes all four shares back from Curve. The
      // following assignments therefore only change boxes that still differ.
      this.nRise.Value = (decimal)this.Curve.Rise;
      this.nHigh.Value = (decimal)this.Curve.High;
      this.nFall.Value = (decimal)this.Curve.Fall;
      this.nLow.Value = (decimal)this.Curve.Low;
      // Loading the start values above raised the ValueChanged handlers, which set this flag.
      // Keeping it set here lets the first timer tick calculate the start curve and raise the
      // refresh event.
      this.doRefresh = true;
      // The designer sets no Interval, so the Windows Forms default of 100 ms applies between
      // checks of the flag.
      this.timer1.Enabled = true;

			// Label texts come from rm. A key missing from the resources gives null, which leaves
			// that label without text.
			this.lLevelHigh.Text = rm.GetString("LevelHigh");
			this.lLevelLow.Text = rm.GetString("LevelLow");
			this.lPhase.Text = rm.GetString("Phase");
			this.lAnzahlDerPerioden.Text = rm.GetString("Cycle");
			this.lHigh.Text = rm.GetString("tHigh");
			this.lLow.Text = rm.GetString("tLow");
			this.lRise.Text = rm.GetString("tRise");
			this.lFall.Text = rm.GetString("tFall");
			this.cFallLog.Text  = rm.GetString("Log");
      cFallLogInv.Text = rm.GetString("Invert");
			this.cRiseLog.Text  = rm.GetString("Log");
      cRiseLogInv.Text = rm.GetString("Invert");
		}

    private void nAmplitudeHigh_ValueChanged(object sender, EventArgs e)
    {
      // The designer limits both level boxes to −20 through 20 with three decimal places and a
      // step of 0.1. The decimal value is narrowed to float here.
      this.Curve.AmplitudeHigh = (float)this.nAmplitudeHigh.Value;
      this.doRefresh = true;
    }

    private void nAmplitudeLow_ValueChanged(object sender, EventArgs e)
    {
      this.Curve.AmplitudeLow = (float)this.nAmplitudeLow.Value;
      this.doRefresh = true;
    }

    /// <summary>
    /// The control limits the value to 1 through 1000 cycles, so the cast never sees a fraction or
    /// zero.
    /// </summary>
    private void nAnzahlDerPerioden_ValueChanged(object sender, EventArgs e)
    {
      this.Curve.AnzahlDerPerioden = (int)this.nAnzahlDerPerioden.Value;
      this.doRefresh = true;
    }

    private void nPhase_ValueChanged(object sender, EventArgs e)
    {
      // The phase box runs from 0 to 360 with two decimal places.
      this.Curve.Phase = (float)this.nPhase.Value;
      this.doRefresh = true;
    }

    /// <summary>
    /// Listeners are told only after KurveBerechnen has finished. The null check covers the case
    /// where nobody has subscribed.
    /// </summary>
    public void ReCalcCurve()
    {
      // The curve is recalculated synchronously on the calling thread before any listener runs.
      this.Curve.KurveBerechnen();
      if (CurveIsRefreshed != null)
        CurveIsRefreshed(this, new EventArgs());
    }
    #region IFreqWizard メンバ
    FreqCurve IFreqWizard.Curve
    {
      // The getter casts the computed curve held inside Trapez to FreqCurve.
      get { return (FreqCurve)this.Curve.Curve; }
      // Wrapping the given curve in a new Trapez replaces the object that all handlers write into.
      // It does not set doRefresh or reload the boxes.
      set { this.Curve = new Trapez( value); }
    }

    /// <summary>
    /// A new point count is not applied at once; it takes effect on the next timer tick.
    /// </summary>
    uint IFreqWizard.NewPointsNumber
    {
      // The getter already returns the new count before the next tick recalculates with it.
      get { return this.Curve.Punkte; }
      set { this.Curve.Punkte = value;
        this.doRefresh = true;}
    }

    #endregion

    /// <summary>
    /// Every share is read back from Curve after the assignment, so the four boxes always show what
    /// Curve holds. NumericUpDown raises ValueChanged only when a value actually changes, so each
    /// write-back that differs re-enters one of these handlers, and the chain stops once the boxes
    /// match Curve.
    /// </summary>
    private void nRise_ValueChanged(object sender, EventArgs e)
    {
      // The (int) cast drops any fraction of the decimal toward zero, so 12.7 is stored as 12. The
      // four write-backs then follow in the order Low, Rise, High, Fall.
      this.Curve.Rise = (int)this.nRise.Value;
      this.nLow.Value = (decimal)this.Curve.Low;
      this.nRise.Value = (decimal)this.Curve.Rise;
      this.nHigh.Value = (decimal)this.Curve.High;
      this.nFall.Value = (decimal)this.Curve.Fall;
      this.doRefresh = true;
    }

    private void nHigh_ValueChanged(object sender, EventArgs e)
    {
      this.Curve.High = (int)this.nHigh.Value;
      this.nLow.Value = (decimal)this.Curve.Low;
      this.nRise.Value = (decimal)this.Curve.Rise;
      this.nHigh.Value = (decimal)this.Curve.High;
      this.nFall.Value = (decimal)this.Curve.Fall;
      this.doRefresh = true;
    }

    private void nFall_ValueChanged(object sender, EventArgs e)
    {
      this.Curve.Fall = (int)this.nFall.Value;
      this.nLow.Value = (decimal)this.Curve.Low;
      this.nRise.Value = (decimal)this.Curve.Rise;
      this.nHigh.Value = (decimal)this.Curve.High;
      this.nFall.Value = (decimal)this.Curve.Fall;
      this.doRefresh = true;
    }

    private void nLow_ValueChanged(object sender, EventArgs e)
    {
      // Low is written back first, so a value that Curve adjusted reappears at once in the box the
      // user just edited.
      this.Curve.Low = (int)this.nLow.Value;
      this.nLow.Value = (decimal)this.Curve.Low;
      this.nRise.Value = (decimal)this.Curve.Rise;
      this.nHigh.Value = (decimal)this.Curve.High;
      this.nFall.Value = (decimal)this.Curve.Fall;
      this.doRefresh = true;
    }

    /// <summary>
    /// The invert option only means something for a logarithmic edge, so its box is enabled only
    /// while Log is checked. The designer starts it disabled to match the unchecked Log box.
    /// </summary>
    private void cRiseLog_CheckedChanged(object sender, EventArgs e)
    {
      this.Curve.RiseLog = this.cRiseLog.Checked;
      this.cRiseLogInv.Enabled = this.cRiseLog.Checked;
      this.doRefresh = true;
    }

    private void cFallLog_CheckedChanged(object sender, EventArgs e)
    {
      this.Curve.FallLog = this.cFallLog.Checked;
      this.cFallLogInv.Enabled = this.cFallLog.Checked;
      this.doRefresh = true;
    }

    private void cRiseLogInv_CheckedChanged(object sender, EventArgs e)
    {
      // This flag is stored even while the matching Log box is unchecked. Unchecking Log disables
      // this box but leaves its value in Curve.
      this.Curve.RiseLogInv = this.cRiseLogInv.Checked;
      this.doRefresh = true;
    }

    private void cFallLogInv_CheckedChanged(object sender, EventArgs e)
    {
      this.Curve.FallLogInv = this.cFallLogInv.Checked;
      this.doRefresh = true;
    }

    /// <summary>
    /// Runs on the UI thread, so no handler can set the flag while the curve is being recalculated
    /// here. The warning is copied after the recalculation so it matches the new curve.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e)
    {
      // If the flag is clear, the tick does nothing, so an idle control costs only this test.
      if (doRefresh)
      {
        this.ReCalcCurve();
        this.label_Warnung.Text = this.Curve.WarningMessage;
        this.doRefresh = false;
      }
    }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed cleanup happens here. components owns timer1, so disposing it stops the
			// timer, and no further ticks recalculate a curve on a disposed control.
			if (disposing)
			{
        if (components != null)
        {
          components.Dispose();
        }
			}
      // The base class disposes the child controls and the window handle.
      base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.nAnzahlDerPerioden = new System.Windows.Forms.NumericUpDown();
      this.lLevelHigh = new System.Windows.Forms.Label();
      this.lLevelLow = new System.Windows.Forms.Label();
      this.lAnzahlDerPerioden = new System.Windows.Forms.Label();
      this.lPhase = new System.Windows.Forms.Label();
      this.lRise = new System.Windows.Forms.Label();
      this.lHigh = new System.Windows.Forms.Label();
      this.lFall = new System.Windows.Forms.Label();
      this.lLow = new System.Windows.Forms.Label();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.cRiseLog = new System.Windows.Forms.CheckBox();
      this.cFallLog = new System.Windows.Forms.CheckBox();
      this.cRiseLogInv = new System.Windows.Forms.CheckBox();
      this.cFallLogInv = new System.Windows.Forms.CheckBox();
      this.label_Warnung = new System.Windows.Forms.Label();
      this.nLow = new PriraRel.NumericUpDown_withUnit();
      this.nFall = new PriraRel.NumericUpDown_withUnit();
      this.nHigh = new PriraRel.NumericUpDown_withUnit();
      this.nRise = new PriraRel.NumericUpDown_withUnit();
      this.nPhase = new PriraRel.NumericUpDown_withUnit();
      this.nAmplitudeLow = new PriraRel.NumericUpDown_withUnit();
      this.nAmplitudeHigh = new PriraRel.NumericUpDown_withUnit();
      ((System.ComponentModel.ISupportInitialize)(this.nAnzahlDerPerioden)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nLow)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nFall)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nHigh)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nRise)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nPhase)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).BeginInit();
      this.SuspendLayout();
      //
      // nAnzahlDerPerioden
      //
      this.nAnzahlDerPerioden.Location = new System.Drawing.Point(71, 84);
      this.nAnzahlDerPerioden.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.nAnzahlDerPerioden.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nAnzahlDerPerioden.Name = "nAnzahlDerPerioden";
      this.nAnzahlDerPerioden.Size = new System.Drawing.Size(97, 20);
      this.nAnzahlDerPerioden.TabIndex = 5;
      this.nAnzahlDerPerioden.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nAnzahlDerPerioden.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nAnzahlDerPerioden.ValueChanged += new System.EventHandler(this.nAnzahlDerPerioden_ValueChanged);
      //
      // lLevelHigh
      //
      this.lLevelHigh.AutoSize = true;
      this.lLevelHigh.Location = new System.Drawing.Point(7, 18);
      this.lLevelHigh.Name = "lLevelHigh";
      this.lLevelHigh.Size = new System.Drawing.Size(61, 13);
      this.lLevelHigh.TabIndex = 10;
      this.lLevelHigh.Text = "_LevelHigh";
      //
      // lLevelLow
      //
      this.lLevelLow.AutoSize = true;
      this.lLevelLow.Location = new System.Drawing.Point(7, 52);
      this.lLevelLow.Name = "lLevelLow";
      this.lLevelLow.Size = new System.Drawing.Size(59, 13);
      this.lLevelLow.TabIndex = 11;
      this.lLevelLow.Text = "_LevelLow";
      //
      // lAnzahlDerPerioden
      //
      this.lAnzahlDerPerioden.AutoSize = true;
      this.lAnzahlDerPerioden.Location = new System.Drawing.Point(7, 86);
      this.lAnzahlDerPerioden.Name = "lAnzahlDerPerioden";
      this.lAnzahlDerPerioden.Size = new System.Drawing.Size(39, 13);
      this.lAnzahlDerPerioden.TabIndex = 12;
      this.lAnzahlDerPerioden.Text = "_Cycle";
      //
      // lPhase
      //
      this.lPhase.AutoSize = true;
      this.lPhase.Location = new System.Drawing.Point(7, 120);
      this.lPhase.Name = "lPhase";
      this.lPhase.Size = new System.Drawing.Size(43, 13);
      this.lPhase.TabIndex = 13;
      this.lPhase.Text = "_Phase";
      //
      // lRise
      //
      this.lRise.AutoSize = true;
      this.lRise.Location = new System.Drawing.Point(7, 152);
      this.lRise.Name = "lRise";
      this.lRise.Size = new System.Drawing.Size(37, 13);
      this.lRise.TabIndex = 15;
      this.lRise.Text = "_tRise";
      //
      // lHigh
      //
      this.lHigh.AutoSize = true;
      this.lHigh.Location = new System.Drawing.Point(7, 178);
      this.lHigh.Name = "lHigh";
      this.lHigh.Size = new System.Drawing.Size(38, 13);
      this.lHigh.TabIndex = 17;
      this.lHigh.Text = "_tHigh";
      //
      // lFall
      //
      this.lFall.AutoSize = true;
      this.lFall.Location = new System.Drawing.Point(7, 204);
      this.lFall.Name = "lFall";
      this.lFall.Size = new System.Drawing.Size(32, 13);
      this.lFall.TabIndex = 19;
      this.lFall.Text = "_tFall";
      //
      // lLow
      //
      this.lLow.AutoSize = true;
      this.lLow.Location = new System.Drawing.Point(7, 230);
      this.lLow.Name = "lLow";
      this.lLow.Size = new System.Drawing.Size(36, 13);
      this.lLow.TabIndex = 21;
      this.lLow.Text = "_tLow";
      //
      // timer1
      //
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      //
      // cRiseLog
      //
      this.cRiseLog.AutoSize = true;
      this.cRiseLog.Location = new System.Drawing.Point(127, 151);
      this.cRiseLog.Name = "cRiseLog";
      this.cRiseLog.Size = new System.Drawing.Size(50, 17);
      this.cRiseLog.TabIndex = 22;
      this.cRiseLog.Text = "_Log";
      this.cRiseLog.UseVisualStyleBackColor = true;
      this.cRiseLog.CheckedChanged += new System.EventHandler(this.cRiseLog_CheckedChanged);
      //
      // cFallLog
      //
      this.cFallLog.AutoSize = true;
      this.cFallLog.Location = new System.Drawing.Point(127, 205);
      this.cFallLog.Name = "cFallLog";
      this.cFallLog.Size = new System.Drawing.Size(50, 17);
      this.cFallLog.TabIndex = 23;
      this.cFallLog.Text = "_Log";
      this.cFallLog.UseVisualStyleBackColor = true;
      this.cFallLog.CheckedChanged += new System.EventHandler(this.cFallLog_CheckedChanged);
      //
      // cRiseLogInv
      //
      this.cRiseLogInv.AutoSize = true;
      this.cRiseLogInv.Enabled = false;
      this.cRiseLogInv.Location = new System.Drawing.Point(147, 174);
      this.cRiseLogInv.Name = "cRiseLogInv";
      this.cRiseLogInv.Size = new System.Drawing.Size(47, 17);
      this.cRiseLogInv.TabIndex = 24;
      this.cRiseLogInv.Text = "_Inv";
      this.cRiseLogInv.UseVisualStyleBackColor = true;
      this.cRiseLogInv.CheckedChanged += new System.EventHandler(this.cRiseLogInv_CheckedChanged);
      //
      // cFallLogInv
      //
      this.cFallLogInv.AutoSize = true;
      this.cFallLogInv.Enabled = false;
      this.cFallLogInv.Location = new System.Drawing.Point(147, 230);
      this.cFallLogInv.Name = "cFallLogInv";
      this.cFallLogInv.Size = new System.Drawing.Size(47, 17);
      this.cFallLogInv.TabIndex = 25;
      this.cFallLogInv.Text = "_Inv";
      this.cFallLogInv.UseVisualStyleBackColor = true;
      this.cFallLogInv.CheckedChanged += new System.EventHandler(this.cFallLogInv_CheckedChanged);
      //
      // label_Warnung
      //
      this.label_Warnung.AutoSize = true;
      this.label_Warnung.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_Warnung.ForeColor = System.Drawing.Color.Red;
      this.label_Warnung.Location = new System.Drawing.Point(20, 253);
      this.label_Warnung.Name = "label_Warnung";
      this.label_Warnung.Size = new System.Drawing.Size(51, 13);
      this.label_Warnung.TabIndex = 26;
      this.label_Warnung.Text = "Warnung";
      //
      // nLow
      //
      this.nLow.Location = new System.Drawing.Point(71, 228);
      this.nLow.Name = "nLow";
      this.nLow.Size = new System.Drawing.Size(50, 20);
      this.nLow.TabIndex = 20;
      this.nLow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nLow.Unit = "";
      this.nLow.ValueChanged += new System.EventHandler(this.nLow_ValueChanged);
      //
      // nFall
      //
      this.nFall.Location = new System.Drawing.Point(71, 202);
      this.nFall.Name = "nFall";
      this.nFall.Size = new System.Drawing.Size(50, 20);
      this.nFall.TabIndex = 18;
      this.nFall.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nFall.Unit = "";
      this.nFall.ValueChanged += new System.EventHandler(this.nFall_ValueChanged);
      //
      // nHigh
      //
      this.nHigh.Location = new System.Drawing.Point(71, 176);
      this.nHigh.Name = "nHigh";
      this.nHigh.Size = new System.Drawing.Size(50, 20);
      this.nHigh.TabIndex = 16;
      this.nHigh.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nHigh.Unit = "";
      this.nHigh.ValueChanged += new System.EventHandler(this.nHigh_ValueChanged);
      //
      // nRise
      //
      this.nRise.Location = new System.Drawing.Point(71, 150);
      this.nRise.Name = "nRise";
      this.nRise.Size = new System.Drawing.Size(50, 20);
      this.nRise.TabIndex = 14;
      this.nRise.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nRise.Unit = "";
      this.nRise.ValueChanged += new System.EventHandler(this.nRise_ValueChanged);
      //
      // nPhase
      //
      this.nPhase.DecimalPlaces = 2;
      this.nPhase.Location = new System.Drawing.Point(71, 118);
      this.nPhase.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
      this.nPhase.Name = "nPhase";
      this.nPhase.Size = new System.Drawing.Size(97, 20);
      this.nPhase.TabIndex = 6;
      this.nPhase.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nPhase.Unit = "";
      this.nPhase.ValueChanged += new System.EventHandler(this.nPhase_ValueChanged);
      //
      // nAmplitudeLow
      //
      this.nAmplitudeLow.DecimalPlaces = 3;
      this.nAmplitudeLow.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.nAmplitudeLow.Location = new System.Drawing.Point(71, 50);
      this.nAmplitudeLow.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this.nAmplitudeLow.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
      this.nAmplitudeLow.Name = "nAmplitudeLow";
      this.nAmplitudeLow.Size = new System.Drawing.Size(97, 20);
      this.nAmplitudeLow.TabIndex = 4;
      this.nAmplitudeLow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nAmplitudeLow.Unit = "";
      this.nAmplitudeLow.ValueChanged += new System.EventHandler(this.nAmplitudeLow_ValueChanged);
      //
      // nAmplitudeHigh
      //
      this.nAmplitudeHigh.DecimalPlaces = 3;
      this.nAmplitudeHigh.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.nAmplitudeHigh.Location = new System.Drawing.Point(71, 16);
      this.nAmplitudeHigh.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this.nAmplitudeHigh.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
      this.nAmplitudeHigh.Name = "nAmplitudeHigh";
      this.nAmplitudeHigh.Size = new System.Drawing.Size(97, 20);
      this.nAmplitudeHigh.TabIndex = 3;
      this.nAmplitudeHigh.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nAmplitudeHigh.Unit = "";
      this.nAmplitudeHigh.ValueChanged += new System.EventHandler(this.nAmplitudeHigh_ValueChanged);
      //
      // CurveTrapezControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.label_Warnung);
      this.Controls.Add(this.cFallLogInv);
      this.Controls.Add(this.cRiseLogInv);
      this.Controls.Add(this.cFallLog);
      this.Controls.Add(this.cRiseLog);
      this.Controls.Add(this.lLow);
      this.Controls.Add(this.nLow);
      this.Controls.Add(this.lFall);
      this.Controls.Add(this.nFall);
      this.Controls.Add(this.lHigh);
      this.Controls.Add(this.nHigh);
      this.Controls.Add(this.lRise);
      this.Controls.Add(this.nRise);
      this.Controls.Add(this.lPhase);
      this.Controls.Add(this.lAnzahlDerPerioden);
      this.Controls.Add(this.lLevelLow);
      this.Controls.Add(this.lLevelHigh);
      this.Controls.Add(this.nPhase);
      this.Controls.Add(this.nAnzahlDerPerioden);
      this.Controls.Add(this.nAmplitudeLow);
      this.Controls.Add(this.nAmplitudeHigh);
      this.Name = "CurveTrapezControl";
      this.Size = new System.Drawing.Size(194, 271);
      ((System.ComponentModel.ISupportInitialize)(this.nAnzahlDerPerioden)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nLow)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nFall)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nHigh)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nRise)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nPhase)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
		#endregion
	}
}
