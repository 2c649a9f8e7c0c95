namespace PriraRel
{
    partial class CurveFormelControl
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
            this.tFormula = new System.Windows.Forms.TextBox();
            this.bCalc = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tFormula
            // 
            this.tFormula.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tFormula.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tFormula.Location = new System.Drawing.Point(3, 3);
            this.tFormula.Multiline = true;
            this.tFormula.Name = "tFormula";
            this.tFormula.Size = new System.Drawing.Size(188, 84);
            this.tFormula.TabIndex = 0;
            this.tFormula.Text = "sin(20*(x-250)*2*pi/500)/(x-250)";
            // 
            // bCalc
            // 
            this.bCalc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bCalc.Location = new System.Drawing.Point(116, 93);
            this.bCalc.Name = "bCalc";
            this.bCalc.Size = new System.Drawing.Size(75, 42);
            this.bCalc.TabIndex = 1;
            this.bCalc.Text = "_Calculate";
            this.bCalc.UseVisualStyleBackColor = true;
            this.bCalc.Click += new System.EventHandler(this.button1_Click);
            // 
            // CurveFormelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bCalc);
            this.Controls.Add(this.tFormula);
            this.Name = "CurveFormelControl";
            this.Size = new System.Drawing.Size(194, 138);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tFormula;
        private System.Windows.Forms.Button bCalc;
    }
}
