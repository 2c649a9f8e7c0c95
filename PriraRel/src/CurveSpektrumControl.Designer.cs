namespace PriraRel
{
    partial class CurveSpektrumControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveSpektrumControl));
            this.freqCurveSpektrumDataGridView = new System.Windows.Forms.DataGridView();
            this.freqCurveSpektrumBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.harmonicDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.punkteDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.amplitudeHighDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.amplitudeLowDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.amplitudeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.offsetDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.anzahlDerPeriodenDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.phaseDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.curveDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.freqCurveSpektrumDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.freqCurveSpektrumBindingSource)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // freqCurveSpektrumDataGridView
            // 
            this.freqCurveSpektrumDataGridView.AllowUserToAddRows = false;
            this.freqCurveSpektrumDataGridView.AllowUserToResizeRows = false;
            this.freqCurveSpektrumDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.freqCurveSpektrumDataGridView.AutoGenerateColumns = false;
            this.freqCurveSpektrumDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.freqCurveSpektrumDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.harmonicDataGridViewTextBoxColumn,
            this.punkteDataGridViewTextBoxColumn,
            this.amplitudeHighDataGridViewTextBoxColumn,
            this.amplitudeLowDataGridViewTextBoxColumn,
            this.amplitudeDataGridViewTextBoxColumn,
            this.offsetDataGridViewTextBoxColumn,
            this.anzahlDerPeriodenDataGridViewTextBoxColumn,
            this.phaseDataGridViewTextBoxColumn,
            this.curveDataGridViewTextBoxColumn});
            this.freqCurveSpektrumDataGridView.DataSource = this.freqCurveSpektrumBindingSource;
            this.freqCurveSpektrumDataGridView.Location = new System.Drawing.Point(3, 28);
            this.freqCurveSpektrumDataGridView.MultiSelect = false;
            this.freqCurveSpektrumDataGridView.Name = "freqCurveSpektrumDataGridView";
            this.freqCurveSpektrumDataGridView.RowHeadersVisible = false;
            this.freqCurveSpektrumDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.freqCurveSpektrumDataGridView.Size = new System.Drawing.Size(230, 295);
            this.freqCurveSpektrumDataGridView.TabIndex = 2;
            // 
            // freqCurveSpektrumBindingSource
            // 
            this.freqCurveSpektrumBindingSource.DataSource = typeof(FreqCurveSpektrum);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripSeparator1,
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(236, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "toolStripButton3";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.button1_Click);
            // 
            // harmonicDataGridViewTextBoxColumn
            // 
            this.harmonicDataGridViewTextBoxColumn.DataPropertyName = "Harmonic";
            this.harmonicDataGridViewTextBoxColumn.HeaderText = "Harmonic";
            this.harmonicDataGridViewTextBoxColumn.Name = "harmonicDataGridViewTextBoxColumn";
            this.harmonicDataGridViewTextBoxColumn.Width = 60;
            // 
            // punkteDataGridViewTextBoxColumn
            // 
            this.punkteDataGridViewTextBoxColumn.DataPropertyName = "Punkte";
            this.punkteDataGridViewTextBoxColumn.HeaderText = "Punkte";
            this.punkteDataGridViewTextBoxColumn.Name = "punkteDataGridViewTextBoxColumn";
            this.punkteDataGridViewTextBoxColumn.Visible = false;
            // 
            // amplitudeHighDataGridViewTextBoxColumn
            // 
            this.amplitudeHighDataGridViewTextBoxColumn.DataPropertyName = "AmplitudeHigh";
            this.amplitudeHighDataGridViewTextBoxColumn.HeaderText = "AmplitudeHigh";
            this.amplitudeHighDataGridViewTextBoxColumn.Name = "amplitudeHighDataGridViewTextBoxColumn";
            this.amplitudeHighDataGridViewTextBoxColumn.Width = 60;
            // 
            // amplitudeLowDataGridViewTextBoxColumn
            // 
            this.amplitudeLowDataGridViewTextBoxColumn.DataPropertyName = "AmplitudeLow";
            this.amplitudeLowDataGridViewTextBoxColumn.HeaderText = "AmplitudeLow";
            this.amplitudeLowDataGridViewTextBoxColumn.Name = "amplitudeLowDataGridViewTextBoxColumn";
            this.amplitudeLowDataGridViewTextBoxColumn.Width = 60;
            // 
            // amplitudeDataGridViewTextBoxColumn
            // 
            this.amplitudeDataGridViewTextBoxColumn.DataPropertyName = "Amplitude";
            this.amplitudeDataGridViewTextBoxColumn.HeaderText = "Amplitude";
            this.amplitudeDataGridViewTextBoxColumn.Name = "amplitudeDataGridViewTextBoxColumn";
            this.amplitudeDataGridViewTextBoxColumn.Visible = false;
            // 
            // offsetDataGridViewTextBoxColumn
            // 
            this.offsetDataGridViewTextBoxColumn.DataPropertyName = "Offset";
            this.offsetDataGridViewTextBoxColumn.HeaderText = "Offset";
            this.offsetDataGridViewTextBoxColumn.Name = "offsetDataGridViewTextBoxColumn";
            this.offsetDataGridViewTextBoxColumn.Visible = false;
            // 
            // anzahlDerPeriodenDataGridViewTextBoxColumn
            // 
            this.anzahlDerPeriodenDataGridViewTextBoxColumn.DataPropertyName = "AnzahlDerPerioden";
            this.anzahlDerPeriodenDataGridViewTextBoxColumn.HeaderText = "AnzahlDerPerioden";
            this.anzahlDerPeriodenDataGridViewTextBoxColumn.Name = "anzahlDerPeriodenDataGridViewTextBoxColumn";
            this.anzahlDerPeriodenDataGridViewTextBoxColumn.Visible = false;
            // 
            // phaseDataGridViewTextBoxColumn
            // 
            this.phaseDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.phaseDataGridViewTextBoxColumn.DataPropertyName = "Phase";
            this.phaseDataGridViewTextBoxColumn.HeaderText = "Phase";
            this.phaseDataGridViewTextBoxColumn.Name = "phaseDataGridViewTextBoxColumn";
            // 
            // curveDataGridViewTextBoxColumn
            // 
            this.curveDataGridViewTextBoxColumn.DataPropertyName = "Curve";
            this.curveDataGridViewTextBoxColumn.HeaderText = "Curve";
            this.curveDataGridViewTextBoxColumn.Name = "curveDataGridViewTextBoxColumn";
            this.curveDataGridViewTextBoxColumn.ReadOnly = true;
            this.curveDataGridViewTextBoxColumn.Visible = false;
            // 
            // CurveSpektrumControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.freqCurveSpektrumDataGridView);
            this.Name = "CurveSpektrumControl";
            this.Size = new System.Drawing.Size(236, 326);
            ((System.ComponentModel.ISupportInitialize)(this.freqCurveSpektrumDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.freqCurveSpektrumBindingSource)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.BindingSource freqCurveSpektrumBindingSource;
        private System.Windows.Forms.DataGridView freqCurveSpektrumDataGridView;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.DataGridViewTextBoxColumn harmonicDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn punkteDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn amplitudeHighDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn amplitudeLowDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn amplitudeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn offsetDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn anzahlDerPeriodenDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn phaseDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn curveDataGridViewTextBoxColumn;
    }
}
