namespace Terminal
{
    partial class SpecialSave
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox checkBox_gesendet;
        private System.Windows.Forms.CheckBox checkBox_empfangen;
        private System.Windows.Forms.CheckBox checkBox_time;
        private System.Windows.Forms.CheckBox checkBox_Terminal;
        private System.Windows.Forms.RichTextBox richTextBox;
        private System.Windows.Forms.Button bSave;
        private System.Windows.Forms.Button bCancel;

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
            this.checkBox_gesendet = new System.Windows.Forms.CheckBox();
            this.checkBox_empfangen = new System.Windows.Forms.CheckBox();
            this.checkBox_time = new System.Windows.Forms.CheckBox();
            this.checkBox_Terminal = new System.Windows.Forms.CheckBox();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.bSave = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBox_gesendet
            // 
            this.checkBox_gesendet.AutoSize = true;
            this.checkBox_gesendet.Checked = true;
            this.checkBox_gesendet.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_gesendet.Location = new System.Drawing.Point(12, 12);
            this.checkBox_gesendet.Name = "checkBox_gesendet";
            this.checkBox_gesendet.Size = new System.Drawing.Size(78, 17);
            this.checkBox_gesendet.TabIndex = 0;
            this.checkBox_gesendet.Text = "_Gesendet";
            this.checkBox_gesendet.UseVisualStyleBackColor = true;
            this.checkBox_gesendet.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBox_empfangen
            // 
            this.checkBox_empfangen.AutoSize = true;
            this.checkBox_empfangen.Checked = true;
            this.checkBox_empfangen.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_empfangen.Location = new System.Drawing.Point(12, 35);
            this.checkBox_empfangen.Name = "checkBox_empfangen";
            this.checkBox_empfangen.Size = new System.Drawing.Size(86, 17);
            this.checkBox_empfangen.TabIndex = 1;
            this.checkBox_empfangen.Text = "_Empfangen";
            this.checkBox_empfangen.UseVisualStyleBackColor = true;
            this.checkBox_empfangen.CheckedChanged += new System.EventHandler(this.checkBox_empfangen_CheckedChanged);
            // 
            // checkBox_time
            // 
            this.checkBox_time.AutoSize = true;
            this.checkBox_time.Checked = true;
            this.checkBox_time.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_time.Location = new System.Drawing.Point(142, 12);
            this.checkBox_time.Name = "checkBox_time";
            this.checkBox_time.Size = new System.Drawing.Size(86, 17);
            this.checkBox_time.TabIndex = 2;
            this.checkBox_time.Text = "_Zeitstempel";
            this.checkBox_time.UseVisualStyleBackColor = true;
            this.checkBox_time.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            // 
            // checkBox_Terminal
            // 
            this.checkBox_Terminal.AutoSize = true;
            this.checkBox_Terminal.Location = new System.Drawing.Point(142, 35);
            this.checkBox_Terminal.Name = "checkBox_Terminal";
            this.checkBox_Terminal.Size = new System.Drawing.Size(66, 17);
            this.checkBox_Terminal.TabIndex = 3;
            this.checkBox_Terminal.Text = "Terminal";
            this.checkBox_Terminal.UseVisualStyleBackColor = true;
            this.checkBox_Terminal.CheckedChanged += new System.EventHandler(this.checkBox_Terminal_CheckedChanged);
            // 
            // richTextBox
            // 
            this.richTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox.Location = new System.Drawing.Point(12, 58);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(270, 144);
            this.richTextBox.TabIndex = 4;
            this.richTextBox.Text = "Spektrumanalysator";
            // 
            // bSave
            // 
            this.bSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bSave.Location = new System.Drawing.Point(209, 207);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(73, 31);
            this.bSave.TabIndex = 5;
            this.bSave.Text = "_Save";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.button1_Click);
            // 
            // bCancel
            // 
            this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bCancel.Location = new System.Drawing.Point(130, 208);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(73, 31);
            this.bCancel.TabIndex = 6;
            this.bCancel.Text = "_Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.button2_Click);
            // 
            // SpecialSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 244);
            this.ControlBox = false;
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.checkBox_Terminal);
            this.Controls.Add(this.checkBox_time);
            this.Controls.Add(this.checkBox_empfangen);
            this.Controls.Add(this.checkBox_gesendet);
            this.Name = "SpecialSave";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Modify it!";
            this.Load += new System.EventHandler(this.SpecialSave_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
