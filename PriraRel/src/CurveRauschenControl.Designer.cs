namespace PriraRel
{
    partial class CurveRauschenControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.nAmplitudeHigh = new System.Windows.Forms.NumericUpDown();
            this.nAmplitudeLow = new System.Windows.Forms.NumericUpDown();
            this.lLevelHigh = new System.Windows.Forms.Label();
            this.lLevelLow = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).BeginInit();
            this.SuspendLayout();
            // 
            // nAmplitudeHigh
            // 
            this.nAmplitudeHigh.DecimalPlaces = 3;
            this.nAmplitudeHigh.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nAmplitudeHigh.Location = new System.Drawing.Point(96, 16);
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
            this.nAmplitudeHigh.ValueChanged += new System.EventHandler(this.nAmplitudeHigh_ValueChanged);
            // 
            // nAmplitudeLow
            // 
            this.nAmplitudeLow.DecimalPlaces = 3;
            this.nAmplitudeLow.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nAmplitudeLow.Location = new System.Drawing.Point(96, 45);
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
            this.nAmplitudeLow.ValueChanged += new System.EventHandler(this.nAmplitudeLow_ValueChanged);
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
            this.lLevelLow.Location = new System.Drawing.Point(7, 47);
            this.lLevelLow.Name = "lLevelLow";
            this.lLevelLow.Size = new System.Drawing.Size(59, 13);
            this.lLevelLow.TabIndex = 11;
            this.lLevelLow.Text = "_LevelLow";
            // 
            // CurveRauschenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lLevelLow);
            this.Controls.Add(this.lLevelHigh);
            this.Controls.Add(this.nAmplitudeLow);
            this.Controls.Add(this.nAmplitudeHigh);
            this.Name = "CurveRauschenControl";
            this.Size = new System.Drawing.Size(194, 84);
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.NumericUpDown nAmplitudeHigh;
        private System.Windows.Forms.NumericUpDown nAmplitudeLow;
        private System.Windows.Forms.Label lLevelHigh;
        private System.Windows.Forms.Label lLevelLow;
    }
}
