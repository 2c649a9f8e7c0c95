namespace PriraRel
{
    partial class NumberForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bOK = new System.Windows.Forms.Button();
            this.numericUpDown_withUnit1 = new PriraRel.NumericUpDown_withUnit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_withUnit1)).BeginInit();
            this.SuspendLayout();
            // 
            // bOK
            // 
            this.bOK.Location = new System.Drawing.Point(12, 40);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(120, 29);
            this.bOK.TabIndex = 2;
            this.bOK.Text = "_OK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // numericUpDown_withUnit1
            // 
            this.numericUpDown_withUnit1.DecimalPlaces = 3;
            this.numericUpDown_withUnit1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDown_withUnit1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDown_withUnit1.Location = new System.Drawing.Point(12, 12);
            this.numericUpDown_withUnit1.Name = "numericUpDown_withUnit1";
            this.numericUpDown_withUnit1.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_withUnit1.TabIndex = 1;
            this.numericUpDown_withUnit1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_withUnit1.Unit = "V";
            // 
            // NumberForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(143, 81);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.numericUpDown_withUnit1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "NumberForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "NumberForm";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_withUnit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bOK;
        private NumericUpDown_withUnit numericUpDown_withUnit1;
    }
}
