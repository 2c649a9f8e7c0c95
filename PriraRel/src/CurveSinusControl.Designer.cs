using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace PriraRel
{
    public class CurveSinusControl : UserControl, IFreqWizard
    {
        private IContainer components;
        public Sinus Curve { get; set; }

        public event EventHandler CurveIsRefreshed;

        public string CurveType { get; set; }

        public CurveSinusControl(ResourceManager rm)
        {
            this.InitializeComponent();
            Curve = new Sinus();
            CurveType = rm.GetString("_Sine");

            nAmplitudeHigh.Value = (decimal)Curve.AmplitudeHigh;
            nAmplitudeLow.Value = (decimal)Curve.AmplitudeLow;
            nAnzahlDerPerioden.Value = (decimal)Curve.AnzahlDerPerioden;

            this.lLevelHigh.Text = rm.GetString("LevelHigh");
            this.lLevelLow.Text = rm.GetString("LevelLow");
            this.lPhase.Text = rm.GetString("Phase");
            this.lAnzahlDerPerioden.Text = rm.GetString("Cycle");
        }

        private void nAmplitudeHigh_ValueChanged(object sender, EventArgs e)
        {
            Curve.AmplitudeHigh = (float)nAmplitudeHigh.Value;
            RefreshCurve();
        }

        private void nAmplitudeLow_ValueChanged(object sender, EventArgs e)
        {
            Curve.AmplitudeLow = (float)nAmplitudeLow.Value;
            RefreshCurve();
        }

        private void nAnzahlDerPerioden_ValueChanged(object sender, EventArgs e)
        {
            Curve.AnzahlDerPerioden = (float)nAnzahlDerPerioden.Value;
            RefreshCurve();
        }

        private void nPhase_ValueChanged(object sender, EventArgs e)
        {
            Curve.Phase = (float)nPhase.Value;
            RefreshCurve();
        }

        public void RefreshCurve()
        {
            if (CurveIsRefreshed != null)
            {
                this.Curve.RefreshEventArgs();
                CurveIsRefreshed(this, new EventArgs());
            }
        }


        #region Implementatrion of interface IFreqWizard
        FreqCurve IFreqWizard.Curve
        {
            get
            {
                return this.Curve.Curve;
            }
            set
            {
                this.Curve = new Sinus(value);
            }
        }
        uint IFreqWizard.NewPointsNumber
        {
            get
            {
                return this.Curve.Punkte;
            }
            set
            {
                this.Curve.Punkte = value;
                RefreshCurve();
            }
        }
        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.nAmplitudeHigh = new NumericUpDown();
            this.nAmplitudeLow = new NumericUpDown();
            this.nAnzahlDerPerioden = new NumericUpDown();
            this.nPhase = new NumericUpDown();
            this.lLevelHigh = new Label();
            this.lLevelLow = new Label();
            this.lAnzahlDerPerioden = new Label();
            this.lPhase = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAnzahlDerPerioden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nPhase)).BeginInit();
            base.SuspendLayout();
            this.nAmplitudeHigh.DecimalPlaces = 3;
            this.nAmplitudeHigh.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				65536
			});
            this.nAmplitudeHigh.Location = new Point(92, 16);
            this.nAmplitudeHigh.Maximum = new decimal(new int[]
			{
				20,
				0,
				0,
				0
			});
            this.nAmplitudeHigh.Minimum = new decimal(new int[]
			{
				20,
				0,
				0,
				-2147483648
			});
            this.nAmplitudeHigh.Name = "nAmplitudeHigh";
            this.nAmplitudeHigh.Size = new Size(95, 20);
            this.nAmplitudeHigh.TabIndex = 3;
            this.nAmplitudeHigh.TextAlign = HorizontalAlignment.Right;
            this.nAmplitudeHigh.ValueChanged += new EventHandler(this.nAmplitudeHigh_ValueChanged);
            this.nAmplitudeLow.DecimalPlaces = 3;
            this.nAmplitudeLow.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				65536
			});
            this.nAmplitudeLow.Location = new Point(92, 47);
            this.nAmplitudeLow.Maximum = new decimal(new int[]
			{
				20,
				0,
				0,
				0
			});
            this.nAmplitudeLow.Minimum = new decimal(new int[]
			{
				20,
				0,
				0,
				-2147483648
			});
            this.nAmplitudeLow.Name = "nAmplitudeLow";
            this.nAmplitudeLow.Size = new Size(95, 20);
            this.nAmplitudeLow.TabIndex = 4;
            this.nAmplitudeLow.TextAlign = HorizontalAlignment.Right;
            this.nAmplitudeLow.ValueChanged += new EventHandler(this.nAmplitudeLow_ValueChanged);
            this.nAnzahlDerPerioden.DecimalPlaces = 1;
            this.nAnzahlDerPerioden.Location = new Point(92, 81);
            this.nAnzahlDerPerioden.Maximum = new decimal(new int[]
			{
				1000,
				0,
				0,
				0
			});
            this.nAnzahlDerPerioden.Name = "nAnzahlDerPerioden";
            this.nAnzahlDerPerioden.Size = new Size(95, 20);
            this.nAnzahlDerPerioden.TabIndex = 5;
            this.nAnzahlDerPerioden.TextAlign = HorizontalAlignment.Right;
            this.nAnzahlDerPerioden.ValueChanged += new EventHandler(this.nAnzahlDerPerioden_ValueChanged);
            this.nPhase.DecimalPlaces = 2;
            this.nPhase.Location = new Point(92, 115);
            this.nPhase.Maximum = new decimal(new int[]
			{
				360,
				0,
				0,
				0
			});
            this.nPhase.Name = "nPhase";
            this.nPhase.Size = new Size(95, 20);
            this.nPhase.TabIndex = 6;
            this.nPhase.TextAlign = HorizontalAlignment.Right;
            this.nPhase.ValueChanged += new EventHandler(this.nPhase_ValueChanged);
            this.lLevelHigh.AutoSize = true;
            this.lLevelHigh.Location = new Point(7, 18);
            this.lLevelHigh.Name = "lLevelHigh";
            this.lLevelHigh.Size = new Size(61, 13);
            this.lLevelHigh.TabIndex = 10;
            this.lLevelHigh.Text = "_LevelHigh";
            this.lLevelLow.AutoSize = true;
            this.lLevelLow.Location = new Point(7, 49);
            this.lLevelLow.Name = "lLevelLow";
            this.lLevelLow.Size = new Size(59, 13);
            this.lLevelLow.TabIndex = 11;
            this.lLevelLow.Text = "_LevelLow";
            this.lAnzahlDerPerioden.AutoSize = true;
            this.lAnzahlDerPerioden.Location = new Point(7, 83);
            this.lAnzahlDerPerioden.Name = "lAnzahlDerPerioden";
            this.lAnzahlDerPerioden.Size = new Size(39, 13);
            this.lAnzahlDerPerioden.TabIndex = 12;
            this.lAnzahlDerPerioden.Text = "_Cycle";
            this.lPhase.AutoSize = true;
            this.lPhase.Location = new Point(7, 117);
            this.lPhase.Name = "lPhase";
            this.lPhase.Size = new Size(43, 13);
            this.lPhase.TabIndex = 13;
            this.lPhase.Text = "_Phase";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.lPhase);
            base.Controls.Add(this.lAnzahlDerPerioden);
            base.Controls.Add(this.lLevelLow);
            base.Controls.Add(this.lLevelHigh);
            base.Controls.Add(this.nPhase);
            base.Controls.Add(this.nAnzahlDerPerioden);
            base.Controls.Add(this.nAmplitudeLow);
            base.Controls.Add(this.nAmplitudeHigh);
            base.Name = "CurveSinusControl";
            base.Size = new Size(194, 150);
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAnzahlDerPerioden)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nPhase)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
        private NumericUpDown nAmplitudeHigh;
        private NumericUpDown nAmplitudeLow;
        private NumericUpDown nAnzahlDerPerioden;
        private NumericUpDown nPhase;
        private Label lLevelHigh;
        private Label lLevelLow;
        private Label lAnzahlDerPerioden;
        private Label lPhase;
    }
}
