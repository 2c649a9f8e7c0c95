namespace Power
{
    partial class TrendchartControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrendchartControl));
            this.zTrendChart = new ZedGraph.ZedGraphControl();
            this.flowPanelCurves = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowPanelCurveControl = new System.Windows.Forms.FlowLayoutPanel();
            this.bAutoScaleOff = new System.Windows.Forms.Button();
            this.bOneAxis = new System.Windows.Forms.Button();
            this.bAdd = new System.Windows.Forms.Button();
            this.bRemove = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowPanelCurveControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // zTrendChart
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.zTrendChart, 3);
            this.zTrendChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zTrendChart.IsShowContextMenu = false;
            this.zTrendChart.Location = new System.Drawing.Point(3, 39);
            this.zTrendChart.Name = "zTrendChart";
            this.zTrendChart.PanButtons = System.Windows.Forms.MouseButtons.Middle;
            this.zTrendChart.PanButtons2 = System.Windows.Forms.MouseButtons.None;
            this.zTrendChart.PanModifierKeys = System.Windows.Forms.Keys.None;
            this.zTrendChart.ScrollGrace = 0D;
            this.zTrendChart.ScrollMaxX = 0D;
            this.zTrendChart.ScrollMaxY = 0D;
            this.zTrendChart.ScrollMaxY2 = 0D;
            this.zTrendChart.ScrollMinX = 0D;
            this.zTrendChart.ScrollMinY = 0D;
            this.zTrendChart.ScrollMinY2 = 0D;
            this.zTrendChart.Size = new System.Drawing.Size(536, 236);
            this.zTrendChart.TabIndex = 0;
            // 
            // flowPanelCurves
            // 
            this.flowPanelCurves.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowPanelCurves.Location = new System.Drawing.Point(173, 3);
            this.flowPanelCurves.Name = "flowPanelCurves";
            this.flowPanelCurves.Size = new System.Drawing.Size(366, 30);
            this.flowPanelCurves.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowPanelCurveControl, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.zTrendChart, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowPanelCurves, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(542, 278);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // flowPanelCurveControl
            // 
            this.flowPanelCurveControl.Controls.Add(this.bAutoScaleOff);
            this.flowPanelCurveControl.Controls.Add(this.bOneAxis);
            this.flowPanelCurveControl.Controls.Add(this.bAdd);
            this.flowPanelCurveControl.Controls.Add(this.bRemove);
            this.flowPanelCurveControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowPanelCurveControl.Location = new System.Drawing.Point(23, 3);
            this.flowPanelCurveControl.Name = "flowPanelCurveControl";
            this.flowPanelCurveControl.Size = new System.Drawing.Size(144, 30);
            this.flowPanelCurveControl.TabIndex = 2;
            // 
            // bAutoScaleOff
            // 
            this.bAutoScaleOff.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bAutoScaleOff.BackgroundImage")));
            this.bAutoScaleOff.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.bAutoScaleOff.FlatAppearance.BorderSize = 0;
            this.bAutoScaleOff.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bAutoScaleOff.Location = new System.Drawing.Point(3, 3);
            this.bAutoScaleOff.Name = "bAutoScaleOff";
            this.bAutoScaleOff.Size = new System.Drawing.Size(30, 26);
            this.bAutoScaleOff.TabIndex = 3;
            this.bAutoScaleOff.UseVisualStyleBackColor = true;
            this.bAutoScaleOff.Click += new System.EventHandler(this.bAutoScaleOff_Click);
            // 
            // bOneAxis
            // 
            this.bOneAxis.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bOneAxis.BackgroundImage")));
            this.bOneAxis.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.bOneAxis.FlatAppearance.BorderSize = 0;
            this.bOneAxis.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bOneAxis.Location = new System.Drawing.Point(39, 3);
            this.bOneAxis.Name = "bOneAxis";
            this.bOneAxis.Size = new System.Drawing.Size(30, 26);
            this.bOneAxis.TabIndex = 2;
            this.bOneAxis.UseVisualStyleBackColor = true;
            this.bOneAxis.Click += new System.EventHandler(this.button1_Click);
            // 
            // bAdd
            // 
            this.bAdd.BackgroundImage = global::Power.Properties.Resources.add;
            this.bAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.bAdd.FlatAppearance.BorderSize = 0;
            this.bAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bAdd.Location = new System.Drawing.Point(75, 3);
            this.bAdd.Name = "bAdd";
            this.bAdd.Size = new System.Drawing.Size(30, 26);
            this.bAdd.TabIndex = 0;
            this.bAdd.UseVisualStyleBackColor = true;
            this.bAdd.Click += new System.EventHandler(this.bAdd_Click);
            // 
            // bRemove
            // 
            this.bRemove.BackgroundImage = global::Power.Properties.Resources.remove;
            this.bRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.bRemove.FlatAppearance.BorderSize = 0;
            this.bRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bRemove.Location = new System.Drawing.Point(111, 3);
            this.bRemove.Name = "bRemove";
            this.bRemove.Size = new System.Drawing.Size(30, 26);
            this.bRemove.TabIndex = 1;
            this.bRemove.UseVisualStyleBackColor = true;
            this.bRemove.Click += new System.EventHandler(this.bRemove_Click);
            // 
            // TrendchartControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TrendchartControl";
            this.Size = new System.Drawing.Size(542, 278);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowPanelCurveControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ZedGraph.ZedGraphControl zTrendChart;
        private System.Windows.Forms.FlowLayoutPanel flowPanelCurves;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowPanelCurveControl;
        private System.Windows.Forms.Button bAdd;
        private System.Windows.Forms.Button bRemove;
        private System.Windows.Forms.Button bOneAxis;
        private System.Windows.Forms.Button bAutoScaleOff;
    }
}
