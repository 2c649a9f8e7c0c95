namespace PriraRel
{
    partial class CurveRechteckControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.nAnzahlDerPerioden = new System.Windows.Forms.NumericUpDown();
            this.lLevelHigh = new System.Windows.Forms.Label();
            this.lLevelLow = new System.Windows.Forms.Label();
            this.lAnzahlDerPerioden = new System.Windows.Forms.Label();
            this.lPhase = new System.Windows.Forms.Label();
            this.lHigh = new System.Windows.Forms.Label();
            this.lLow = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.nLow = new NumericUpDown_withUnit();
            this.nHigh = new NumericUpDown_withUnit();
            this.nPhase = new NumericUpDown_withUnit();
            this.nAmplitudeLow = new NumericUpDown_withUnit();
            this.nAmplitudeHigh = new NumericUpDown_withUnit();
            ((System.ComponentModel.ISupportInitialize)(this.nAnzahlDerPerioden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nPhase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).BeginInit();
            this.SuspendLayout();
            // 
            // nAnzahlDerPerioden
            // 
            this.nAnzahlDerPerioden.Location = new System.Drawing.Point(80, 82);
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
            this.nAnzahlDerPerioden.Size = new System.Drawing.Size(95, 20);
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
            this.lLevelLow.Location = new System.Drawing.Point(7, 51);
            this.lLevelLow.Name = "lLevelLow";
            this.lLevelLow.Size = new System.Drawing.Size(59, 13);
            this.lLevelLow.TabIndex = 11;
            this.lLevelLow.Text = "_LevelLow";
            // 
            // lAnzahlDerPerioden
            // 
            this.lAnzahlDerPerioden.AutoSize = true;
            this.lAnzahlDerPerioden.Location = new System.Drawing.Point(7, 84);
            this.lAnzahlDerPerioden.Name = "lAnzahlDerPerioden";
            this.lAnzahlDerPerioden.Size = new System.Drawing.Size(39, 13);
            this.lAnzahlDerPerioden.TabIndex = 12;
            this.lAnzahlDerPerioden.Text = "_Cycle";
            // 
            // lPhase
            // 
            this.lPhase.AutoSize = true;
            this.lPhase.Location = new System.Drawing.Point(7, 117);
            this.lPhase.Name = "lPhase";
            this.lPhase.Size = new System.Drawing.Size(43, 13);
            this.lPhase.TabIndex = 13;
            this.lPhase.Text = "_Phase";
            // 
            // lHigh
            // 
            this.lHigh.AutoSize = true;
            this.lHigh.Location = new System.Drawing.Point(7, 150);
            this.lHigh.Name = "lHigh";
            this.lHigh.Size = new System.Drawing.Size(38, 13);
            this.lHigh.TabIndex = 17;
            this.lHigh.Text = "_tHigh";
            // 
            // lLow
            // 
            this.lLow.AutoSize = true;
            this.lLow.Location = new System.Drawing.Point(7, 183);
            this.lLow.Name = "lLow";
            this.lLow.Size = new System.Drawing.Size(36, 13);
            this.lLow.TabIndex = 21;
            this.lLow.Text = "_tLow";
            // 
            // nLow
            // 
            this.nLow.Location = new System.Drawing.Point(80, 181);
            this.nLow.Name = "nLow";
            this.nLow.Size = new System.Drawing.Size(54, 20);
            this.nLow.TabIndex = 20;
            this.nLow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nLow.Unit = "";
            this.nLow.ValueChanged += new System.EventHandler(this.nLow_ValueChanged);
            // 
            // nHigh
            // 
            this.nHigh.Location = new System.Drawing.Point(80, 148);
            this.nHigh.Name = "nHigh";
            this.nHigh.Size = new System.Drawing.Size(54, 20);
            this.nHigh.TabIndex = 16;
            this.nHigh.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nHigh.Unit = "";
            this.nHigh.ValueChanged += new System.EventHandler(this.nHigh_ValueChanged);
            // 
            // nPhase
            // 
            this.nPhase.DecimalPlaces = 2;
            this.nPhase.Location = new System.Drawing.Point(80, 115);
            this.nPhase.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.nPhase.Name = "nPhase";
            this.nPhase.Size = new System.Drawing.Size(95, 20);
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
            this.nAmplitudeLow.Location = new System.Drawing.Point(80, 49);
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
            this.nAmplitudeLow.Size = new System.Drawing.Size(95, 20);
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
            this.nAmplitudeHigh.Location = new System.Drawing.Point(80, 16);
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
            this.nAmplitudeHigh.Size = new System.Drawing.Size(95, 20);
            this.nAmplitudeHigh.TabIndex = 3;
            this.nAmplitudeHigh.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nAmplitudeHigh.Unit = "";
            this.nAmplitudeHigh.ValueChanged += new System.EventHandler(this.nAmplitudeHigh_ValueChanged);
            // 
            // CurveRechteckControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lLow);
            this.Controls.Add(this.nLow);
            this.Controls.Add(this.lHigh);
            this.Controls.Add(this.nHigh);
            this.Controls.Add(this.lPhase);
            this.Controls.Add(this.lAnzahlDerPerioden);
            this.Controls.Add(this.lLevelLow);
            this.Controls.Add(this.lLevelHigh);
            this.Controls.Add(this.nPhase);
            this.Controls.Add(this.nAnzahlDerPerioden);
            this.Controls.Add(this.nAmplitudeLow);
            this.Controls.Add(this.nAmplitudeHigh);
            this.Name = "CurveRechteckControl";
            this.Size = new System.Drawing.Size(190, 223);
            ((System.ComponentModel.ISupportInitialize)(this.nAnzahlDerPerioden)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nPhase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private NumericUpDown_withUnit nAmplitudeHigh;
        private NumericUpDown_withUnit nAmplitudeLow;
        private System.Windows.Forms.NumericUpDown nAnzahlDerPerioden;
        private NumericUpDown_withUnit nPhase;
        private System.Windows.Forms.Label lLevelHigh;
        private System.Windows.Forms.Label lLevelLow;
        private System.Windows.Forms.Label lAnzahlDerPerioden;
        private System.Windows.Forms.Label lPhase;
        private System.Windows.Forms.Label lHigh;
        private System.Windows.Forms.Label lLow;
        private NumericUpDown_withUnit nHigh;
        private NumericUpDown_withUnit nLow;
        private System.Windows.Forms.Timer timer1;
    }
}
