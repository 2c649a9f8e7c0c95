namespace PriraRel
{
	partial class FreqArbitraryForm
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
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreqArbitraryForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.curveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.kopierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.importToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.sumeModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.produktToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.transferToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.lState = new System.Windows.Forms.ToolStripStatusLabel();
			this.tProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.tSpace = new System.Windows.Forms.ToolStripStatusLabel();
			this.tDeviceLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.tDevice = new System.Windows.Forms.ToolStripStatusLabel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tAddStandardCurve = new System.Windows.Forms.ToolStripButton();
			this.tRemove = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.tEdit = new System.Windows.Forms.ToolStripButton();
			this.tSume = new System.Windows.Forms.ToolStripButton();
			this.tProdukt = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.tTransfer = new System.Windows.Forms.ToolStripButton();
			this.zedGraphControl1 = new ZedGraph.ZedGraphControl();
			this.zZedgraph = new System.Windows.Forms.ContextMenuStrip();
			this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.zZedgraph.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileToolStripMenuItem,
			this.curveToolStripMenuItem,
			this.deviceToolStripMenuItem,
			this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(767, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			this.menuStrip1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(42, 20);
			this.fileToolStripMenuItem.Text = "_File";
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// curveToolStripMenuItem
			// 
			this.curveToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.addToolStripMenuItem,
			this.removeStripMenuItem1,
			this.kopierenToolStripMenuItem,
			this.toolStripSeparator1,
			this.importToolStripMenuItem1,
			this.exportToolStripMenuItem,
			this.toolStripSeparator2,
			this.sumeModeToolStripMenuItem,
			this.produktToolStripMenuItem,
			this.editToolStripMenuItem,
			this.toolStripSeparator4,
			this.transferToolStripMenuItem});
			this.curveToolStripMenuItem.Name = "curveToolStripMenuItem";
			this.curveToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
			this.curveToolStripMenuItem.Text = "_Curve";
			// 
			// addToolStripMenuItem
			// 
			this.addToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addToolStripMenuItem.Image")));
			this.addToolStripMenuItem.Name = "addToolStripMenuItem";
			this.addToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
			this.addToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
			this.addToolStripMenuItem.Text = "_New (Insert)";
			this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
			// 
			// removeStripMenuItem1
			// 
			this.removeStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("removeStripMenuItem1.Image")));
			this.removeStripMenuItem1.Name = "removeStripMenuItem1";
			this.removeStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.removeStripMenuItem1.Size = new System.Drawing.Size(203, 22);
			this.removeStripMenuItem1.Text = "_Remove (Remove)";
			this.removeStripMenuItem1.Click += new System.EventHandler(this.tRemove_Click);
			// 
			// kopierenToolStripMenuItem
			// 
			this.kopierenToolStripMenuItem.Enabled = false;
			this.kopierenToolStripMenuItem.Name = "kopierenToolStripMenuItem";
			this.kopierenToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.kopierenToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
			this.kopierenToolStripMenuItem.Text = "_Kopieren";
			this.kopierenToolStripMenuItem.Visible = false;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(200, 6);
			// 
			// importToolStripMenuItem1
			// 
			this.importToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("importToolStripMenuItem1.Image")));
			this.importToolStripMenuItem1.Name = "importToolStripMenuItem1";
			this.importToolStripMenuItem1.Size = new System.Drawing.Size(203, 22);
			this.importToolStripMenuItem1.Text = "_Import";
			this.importToolStripMenuItem1.Click += new System.EventHandler(this.importToolStripMenuItem1_Click);
			// 
			// exportToolStripMenuItem
			// 
			this.exportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exportToolStripMenuItem.Image")));
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			this.exportToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
			this.exportToolStripMenuItem.Text = "_Export";
			this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(200, 6);
			// 
			// sumeModeToolStripMenuItem
			// 
			this.sumeModeToolStripMenuItem.CheckOnClick = true;
			this.sumeModeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("sumeModeToolStripMenuItem.Image")));
			this.sumeModeToolStripMenuItem.Name = "sumeModeToolStripMenuItem";
			this.sumeModeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.sumeModeToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
			this.sumeModeToolStripMenuItem.Text = "_Sume mode (+)";
			this.sumeModeToolStripMenuItem.Click += new System.EventHandler(this.sumeModeToolStripMenuItem_Click);
			// 
			// produktToolStripMenuItem
			// 
			this.produktToolStripMenuItem.CheckOnClick = true;
			this.produktToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("produktToolStripMenuItem.Image")));
			this.produktToolStripMenuItem.Name = "produktToolStripMenuItem";
			this.produktToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
			this.produktToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
			this.produktToolStripMenuItem.Text = "_Produkt (*)";
			this.produktToolStripMenuItem.Click += new System.EventHandler(this.produktToolStripMenuItem_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("editToolStripMenuItem.Image")));
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
			this.editToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
			this.editToolStripMenuItem.Text = "_Edit";
			this.editToolStripMenuItem.Click += new System.EventHandler(this.tEdit_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(200, 6);
			// 
			// transferToolStripMenuItem
			// 
			this.transferToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("transferToolStripMenuItem.Image")));
			this.transferToolStripMenuItem.Name = "transferToolStripMenuItem";
			this.transferToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.transferToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
			this.transferToolStripMenuItem.Text = "_Transfer (F5)";
			this.transferToolStripMenuItem.Click += new System.EventHandler(this.tTransfer_Click);
			// 
			// deviceToolStripMenuItem
			// 
			this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
			this.deviceToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
			this.deviceToolStripMenuItem.Text = "_Device";
			this.deviceToolStripMenuItem.DropDownOpening += new System.EventHandler(this.TStripButton_Device_DropDownOpening);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
			this.helpToolStripMenuItem.Text = "_Help";
			this.helpToolStripMenuItem.Visible = false;
			this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.lState,
			this.tProgress,
			this.tSpace,
			this.tDeviceLabel,
			this.tDevice});
			this.statusStrip1.Location = new System.Drawing.Point(0, 435);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(767, 22);
			this.statusStrip1.TabIndex = 1;
			this.statusStrip1.Text = "statusStrip1";
			this.statusStrip1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
			// 
			// lState
			// 
			this.lState.Name = "lState";
			this.lState.Size = new System.Drawing.Size(38, 17);
			this.lState.Text = "_State";
			// 
			// tProgress
			// 
			this.tProgress.Name = "tProgress";
			this.tProgress.Size = new System.Drawing.Size(120, 16);
			// 
			// tSpace
			// 
			this.tSpace.Name = "tSpace";
			this.tSpace.Size = new System.Drawing.Size(453, 17);
			this.tSpace.Spring = true;
			// 
			// tDeviceLabel
			// 
			this.tDeviceLabel.Name = "tDeviceLabel";
			this.tDeviceLabel.Size = new System.Drawing.Size(50, 17);
			this.tDeviceLabel.Text = "_Device:";
			// 
			// tDevice
			// 
			this.tDevice.Name = "tDevice";
			this.tDevice.Size = new System.Drawing.Size(89, 17);
			this.tDevice.Text = "_not connected";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 24);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.toolStripContainer1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.zedGraphControl1);
			this.splitContainer1.Size = new System.Drawing.Size(767, 411);
			this.splitContainer1.SplitterDistance = 270;
			this.splitContainer1.TabIndex = 2;
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.AutoScroll = true;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.dataGridView1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(270, 379);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(270, 411);
			this.toolStripContainer1.TabIndex = 3;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView1.Location = new System.Drawing.Point(0, 0);
			this.dataGridView1.MultiSelect = false;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersVisible = false;
			// Mono does not grow rows to the 12 pt cell font and then draws no cell text.
			this.dataGridView1.RowTemplate.Height = 30;
			this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.Size = new System.Drawing.Size(270, 379);
			this.dataGridView1.TabIndex = 0;
			this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
			this.dataGridView1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
			this.dataGridView1.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_RowEnter);
			this.dataGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tAddStandardCurve,
			this.tRemove,
			this.toolStripSeparator5,
			this.tEdit,
			this.tSume,
			this.tProdukt,
			this.toolStripSeparator6,
			this.tTransfer});
			this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(270, 32);
			this.toolStrip1.Stretch = true;
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			this.toolStrip1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
			// 
			// tAddStandardCurve
			// 
			this.tAddStandardCurve.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tAddStandardCurve.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tAddStandardCurve.Image = ((System.Drawing.Image)(resources.GetObject("tAddStandardCurve.Image")));
			this.tAddStandardCurve.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tAddStandardCurve.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tAddStandardCurve.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tAddStandardCurve.Margin = new System.Windows.Forms.Padding(2);
			this.tAddStandardCurve.Name = "tAddStandardCurve";
			this.tAddStandardCurve.Size = new System.Drawing.Size(28, 28);
			this.tAddStandardCurve.Text = "_New";
			this.tAddStandardCurve.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
			// 
			// tRemove
			// 
			this.tRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tRemove.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tRemove.Image = ((System.Drawing.Image)(resources.GetObject("tRemove.Image")));
			this.tRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tRemove.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tRemove.Margin = new System.Windows.Forms.Padding(2);
			this.tRemove.Name = "tRemove";
			this.tRemove.Size = new System.Drawing.Size(28, 28);
			this.tRemove.Text = "_Remove";
			this.tRemove.Click += new System.EventHandler(this.tRemove_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 32);
			// 
			// tEdit
			// 
			this.tEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tEdit.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tEdit.Image = ((System.Drawing.Image)(resources.GetObject("tEdit.Image")));
			this.tEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tEdit.Margin = new System.Windows.Forms.Padding(2);
			this.tEdit.Name = "tEdit";
			this.tEdit.Size = new System.Drawing.Size(28, 28);
			this.tEdit.Text = "_Edit";
			this.tEdit.Click += new System.EventHandler(this.tEdit_Click);
			// 
			// tSume
			// 
			this.tSume.CheckOnClick = true;
			this.tSume.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tSume.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tSume.Image = ((System.Drawing.Image)(resources.GetObject("tSume.Image")));
			this.tSume.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tSume.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tSume.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tSume.Margin = new System.Windows.Forms.Padding(2);
			this.tSume.Name = "tSume";
			this.tSume.Size = new System.Drawing.Size(28, 28);
			this.tSume.Text = "_Sume";
			this.tSume.Click += new System.EventHandler(this.tOverlap_Click);
			// 
			// tProdukt
			// 
			this.tProdukt.CheckOnClick = true;
			this.tProdukt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tProdukt.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tProdukt.Image = ((System.Drawing.Image)(resources.GetObject("tProdukt.Image")));
			this.tProdukt.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tProdukt.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tProdukt.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tProdukt.Margin = new System.Windows.Forms.Padding(2);
			this.tProdukt.Name = "tProdukt";
			this.tProdukt.Size = new System.Drawing.Size(28, 28);
			this.tProdukt.Text = "_Produkt";
			this.tProdukt.Click += new System.EventHandler(this.tProdukt_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 32);
			// 
			// tTransfer
			// 
			this.tTransfer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tTransfer.Enabled = false;
			this.tTransfer.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tTransfer.Image = ((System.Drawing.Image)(resources.GetObject("tTransfer.Image")));
			this.tTransfer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tTransfer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tTransfer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tTransfer.Margin = new System.Windows.Forms.Padding(2);
			this.tTransfer.Name = "tTransfer";
			this.tTransfer.Size = new System.Drawing.Size(28, 28);
			this.tTransfer.Text = "_Transfer";
			this.tTransfer.Click += new System.EventHandler(this.tTransfer_Click);
			// 
			// zedGraphControl1
			// 
			this.zedGraphControl1.ContextMenuStrip = this.zZedgraph;
			this.zedGraphControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.zedGraphControl1.Location = new System.Drawing.Point(0, 0);
			this.zedGraphControl1.Name = "zedGraphControl1";
			this.zedGraphControl1.ScrollGrace = 0D;
			this.zedGraphControl1.ScrollMaxX = 0D;
			this.zedGraphControl1.ScrollMaxY = 0D;
			this.zedGraphControl1.ScrollMaxY2 = 0D;
			this.zedGraphControl1.ScrollMinX = 0D;
			this.zedGraphControl1.ScrollMinY = 0D;
			this.zedGraphControl1.ScrollMinY2 = 0D;
			this.zedGraphControl1.Size = new System.Drawing.Size(493, 411);
			this.zedGraphControl1.TabIndex = 0;
			this.zedGraphControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
			// 
			// zZedgraph
			// 
			this.zZedgraph.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.resetToolStripMenuItem});
			this.zZedgraph.Name = "zZedgraph";
			this.zZedgraph.Size = new System.Drawing.Size(108, 26);
			// 
			// resetToolStripMenuItem
			// 
			this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
			this.resetToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.resetToolStripMenuItem.Text = "_Reset";
			this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
			// 
			// FreqArbitraryForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(767, 457);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "FreqArbitraryForm";
			this.Text = "FreqArbitraryForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FreqArbitraryForm_FormClosing);
			this.Load += new System.EventHandler(this.FreqArbitraryForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FreqArbitraryForm_KeyDown);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.zZedgraph.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deviceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private ZedGraph.ZedGraphControl zedGraphControl1;
		private System.Windows.Forms.ToolStripMenuItem curveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton tAddStandardCurve;
		private System.Windows.Forms.ToolStripButton tSume;
		private System.Windows.Forms.ToolStripButton tRemove;
		private System.Windows.Forms.ToolStripStatusLabel lState;
		private System.Windows.Forms.ToolStripMenuItem removeStripMenuItem1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem sumeModeToolStripMenuItem;
		private System.Windows.Forms.ToolStripProgressBar tProgress;
		private System.Windows.Forms.ToolStripButton tTransfer;
		private System.Windows.Forms.ToolStripStatusLabel tSpace;
		private System.Windows.Forms.ToolStripStatusLabel tDeviceLabel;
		private System.Windows.Forms.ToolStripStatusLabel tDevice;
		private System.Windows.Forms.ToolStripButton tEdit;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem transferToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem produktToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton tProdukt;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripMenuItem kopierenToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip zZedgraph;
		private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
	}
}
