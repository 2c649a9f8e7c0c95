namespace TalteVan.Oscilloscope
{
    partial class Form_SettingsCSV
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_SettingsCSV));
            this.Button_Refresh = new System.Windows.Forms.Button();
            this.Label_AllChannels = new System.Windows.Forms.Label();
            this.CheckBox_Memory = new System.Windows.Forms.CheckBox();
            this.Button_Cancel = new System.Windows.Forms.Button();
            this.Button_OK = new System.Windows.Forms.Button();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // Button_Refresh
            // 
            this.Button_Refresh.Image = ((System.Drawing.Image)(resources.GetObject("Button_Refresh.Image")));
            this.Button_Refresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Button_Refresh.Location = new System.Drawing.Point(4, 154);
            this.Button_Refresh.Name = "Button_Refresh";
            this.Button_Refresh.Size = new System.Drawing.Size(162, 34);
            this.Button_Refresh.TabIndex = 1;
            this.Button_Refresh.Text = "Refresh";
            this.Button_Refresh.UseVisualStyleBackColor = true;
            this.Button_Refresh.Click += new System.EventHandler(this.Button_Refresh_Click);
            // 
            // Label_AllChannels
            // 
            this.Label_AllChannels.AutoSize = true;
            this.Label_AllChannels.Location = new System.Drawing.Point(4, 23);
            this.Label_AllChannels.Name = "Label_AllChannels";
            this.Label_AllChannels.Size = new System.Drawing.Size(51, 13);
            this.Label_AllChannels.TabIndex = 2;
            this.Label_AllChannels.Text = "Channels";
            // 
            // CheckBox_Memory
            // 
            this.CheckBox_Memory.AutoSize = true;
            this.CheckBox_Memory.Location = new System.Drawing.Point(4, 3);
            this.CheckBox_Memory.Name = "CheckBox_Memory";
            this.CheckBox_Memory.Size = new System.Drawing.Size(78, 17);
            this.CheckBox_Memory.TabIndex = 3;
            this.CheckBox_Memory.Text = "full memory";
            this.CheckBox_Memory.UseVisualStyleBackColor = true;
            // 
            // Button_Cancel
            // 
            this.Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Button_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("Button_Cancel.Image")));
            this.Button_Cancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Button_Cancel.Location = new System.Drawing.Point(4, 234);
            this.Button_Cancel.Name = "Button_Cancel";
            this.Button_Cancel.Size = new System.Drawing.Size(162, 34);
            this.Button_Cancel.TabIndex = 6;
            this.Button_Cancel.Text = "Cancel";
            this.Button_Cancel.UseVisualStyleBackColor = true;
            this.Button_Cancel.Click += new System.EventHandler(this.button1_Click);
            // 
            // Button_OK
            // 
            this.Button_OK.Image = ((System.Drawing.Image)(resources.GetObject("Button_OK.Image")));
            this.Button_OK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Button_OK.Location = new System.Drawing.Point(4, 194);
            this.Button_OK.Name = "Button_OK";
            this.Button_OK.Size = new System.Drawing.Size(162, 34);
            this.Button_OK.TabIndex = 4;
            this.Button_OK.Text = "OK";
            this.Button_OK.UseVisualStyleBackColor = true;
            this.Button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(4, 39);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(162, 109);
            this.checkedListBox1.TabIndex = 7;
            this.checkedListBox1.SelectedIndexChanged += new System.EventHandler(this.checkedListBox1_SelectedIndexChanged_1);
            this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            // 
            // Form_SettingsCSV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Button_Cancel;
            this.ClientSize = new System.Drawing.Size(172, 274);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.Button_Cancel);
            this.Controls.Add(this.Button_OK);
            this.Controls.Add(this.CheckBox_Memory);
            this.Controls.Add(this.Label_AllChannels);
            this.Controls.Add(this.Button_Refresh);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Form_SettingsCSV";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.SettingsCSV_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button Button_Refresh;
        private System.Windows.Forms.Label Label_AllChannels;
        private System.Windows.Forms.CheckBox CheckBox_Memory;
        private System.Windows.Forms.Button Button_OK;
        private System.Windows.Forms.Button Button_Cancel;
        private System.Windows.Forms.CheckedListBox checkedListBox1;
    }
}
