namespace Terminal
{
    partial class TerminalForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitMain_SCPI = new System.Windows.Forms.SplitContainer();
            this.splitInput_Script = new System.Windows.Forms.SplitContainer();
            this.splitTerminal = new System.Windows.Forms.SplitContainer();
            this.rOutput = new System.Windows.Forms.RichTextBox();
            this.contextMenuOutput = new System.Windows.Forms.ContextMenuStrip();
            this.contextmenu_save = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFormatedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.clearToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.bSend = new System.Windows.Forms.Button();
            this.tInput = new System.Windows.Forms.TextBox();
            this.splitScript = new System.Windows.Forms.SplitContainer();
            this.rScript = new System.Windows.Forms.RichTextBox();
            this.bStop = new System.Windows.Forms.Button();
            this.bPlay = new System.Windows.Forms.Button();
            this.bPause = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.splitSCPITree = new System.Windows.Forms.SplitContainer();
            this.treeSCPI = new System.Windows.Forms.TreeView();
            this.rMoreInfo = new System.Windows.Forms.RichTextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ProgressBarSkript = new System.Windows.Forms.ToolStripProgressBar();
            this.tMainContainer = new System.Windows.Forms.ToolStripContainer();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.terminalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFormatiertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoscrollToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.binToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BinToAsciiFormatStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.tempFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timestampToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextTimeStamp = new System.Windows.Forms.ToolStripTextBox();
            this.scriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sCPIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer_Skript = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain_SCPI)).BeginInit();
            this.splitMain_SCPI.Panel1.SuspendLayout();
            this.splitMain_SCPI.Panel2.SuspendLayout();
            this.splitMain_SCPI.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitInput_Script)).BeginInit();
            this.splitInput_Script.Panel1.SuspendLayout();
            this.splitInput_Script.Panel2.SuspendLayout();
            this.splitInput_Script.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitTerminal)).BeginInit();
            this.splitTerminal.Panel1.SuspendLayout();
            this.splitTerminal.Panel2.SuspendLayout();
            this.splitTerminal.SuspendLayout();
            this.contextMenuOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitScript)).BeginInit();
            this.splitScript.Panel1.SuspendLayout();
            this.splitScript.Panel2.SuspendLayout();
            this.splitScript.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitSCPITree)).BeginInit();
            this.splitSCPITree.Panel1.SuspendLayout();
            this.splitSCPITree.Panel2.SuspendLayout();
            this.splitSCPITree.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tMainContainer.BottomToolStripPanel.SuspendLayout();
            this.tMainContainer.ContentPanel.SuspendLayout();
            this.tMainContainer.TopToolStripPanel.SuspendLayout();
            this.tMainContainer.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitMain_SCPI
            // 
            this.splitMain_SCPI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain_SCPI.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitMain_SCPI.Location = new System.Drawing.Point(0, 0);
            this.splitMain_SCPI.Name = "splitMain_SCPI";
            // 
            // splitMain_SCPI.Panel1
            // 
            this.splitMain_SCPI.Panel1.Controls.Add(this.splitInput_Script);
            this.splitMain_SCPI.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitMain_SCPI.Panel2
            // 
            this.splitMain_SCPI.Panel2.Controls.Add(this.splitSCPITree);
            this.splitMain_SCPI.Size = new System.Drawing.Size(887, 460);
            this.splitMain_SCPI.SplitterDistance = 674;
            this.splitMain_SCPI.TabIndex = 1;
            // 
            // splitInput_Script
            // 
            this.splitInput_Script.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitInput_Script.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitInput_Script.Location = new System.Drawing.Point(0, 0);
            this.splitInput_Script.Name = "splitInput_Script";
            // 
            // splitInput_Script.Panel1
            // 
            this.splitInput_Script.Panel1.Controls.Add(this.splitTerminal);
            // 
            // splitInput_Script.Panel2
            // 
            this.splitInput_Script.Panel2.AllowDrop = true;
            this.splitInput_Script.Panel2.Controls.Add(this.splitScript);
            this.splitInput_Script.Size = new System.Drawing.Size(674, 460);
            this.splitInput_Script.SplitterDistance = 348;
            this.splitInput_Script.TabIndex = 1;
            // 
            // splitTerminal
            // 
            this.splitTerminal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitTerminal.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitTerminal.Location = new System.Drawing.Point(0, 0);
            this.splitTerminal.Name = "splitTerminal";
            this.splitTerminal.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitTerminal.Panel1
            // 
            this.splitTerminal.Panel1.Controls.Add(this.rOutput);
            // 
            // splitTerminal.Panel2
            // 
            this.splitTerminal.Panel2.Controls.Add(this.bSend);
            this.splitTerminal.Panel2.Controls.Add(this.tInput);
            this.splitTerminal.Size = new System.Drawing.Size(348, 460);
            this.splitTerminal.SplitterDistance = 428;
            this.splitTerminal.TabIndex = 2;
            // 
            // rOutput
            // 
            this.rOutput.BackColor = System.Drawing.Color.White;
            this.rOutput.ContextMenuStrip = this.contextMenuOutput;
            this.rOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rOutput.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rOutput.Location = new System.Drawing.Point(0, 0);
            this.rOutput.Name = "rOutput";
            this.rOutput.ReadOnly = true;
            this.rOutput.Size = new System.Drawing.Size(348, 428);
            this.rOutput.TabIndex = 1;
            this.rOutput.Text = "";
            this.rOutput.WordWrap = false;
            this.rOutput.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rOutput_LinkClicked);
            this.rOutput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tInput_KeyDown);
            // 
            // contextMenuOutput
            // 
            this.contextMenuOutput.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextmenu_save,
            this.saveFormatedToolStripMenuItem,
            this.toolStripSeparator3,
            this.clearToolStripMenuItem1});
            this.contextMenuOutput.Name = "contextMenuOutput";
            this.contextMenuOutput.Size = new System.Drawing.Size(155, 76);
            // 
            // contextmenu_save
            // 
            this.contextmenu_save.Name = "contextmenu_save";
            this.contextmenu_save.Size = new System.Drawing.Size(154, 22);
            this.contextmenu_save.Text = "_Save";
            this.contextmenu_save.Click += new System.EventHandler(this.saveAllToolStripMenuItem_Click);
            // 
            // saveFormatedToolStripMenuItem
            // 
            this.saveFormatedToolStripMenuItem.Name = "saveFormatedToolStripMenuItem";
            this.saveFormatedToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.saveFormatedToolStripMenuItem.Text = "_SaveFormated";
            this.saveFormatedToolStripMenuItem.Click += new System.EventHandler(this.saveFormatiertToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(151, 6);
            // 
            // clearToolStripMenuItem1
            // 
            this.clearToolStripMenuItem1.Name = "clearToolStripMenuItem1";
            this.clearToolStripMenuItem1.Size = new System.Drawing.Size(154, 22);
            this.clearToolStripMenuItem1.Text = "_Clear";
            this.clearToolStripMenuItem1.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // bSend
            // 
            this.bSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bSend.Location = new System.Drawing.Point(270, 2);
            this.bSend.Name = "bSend";
            this.bSend.Size = new System.Drawing.Size(75, 23);
            this.bSend.TabIndex = 1;
            this.bSend.Text = "_Send";
            this.bSend.UseVisualStyleBackColor = true;
            this.bSend.Click += new System.EventHandler(this.bSend_Click);
            // 
            // tInput
            // 
            this.tInput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tInput.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tInput.Location = new System.Drawing.Point(3, 3);
            this.tInput.Name = "tInput";
            this.tInput.Size = new System.Drawing.Size(261, 22);
            this.tInput.TabIndex = 0;
            this.tInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tInput_KeyDown);
            // 
            // splitScript
            // 
            this.splitScript.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitScript.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitScript.IsSplitterFixed = true;
            this.splitScript.Location = new System.Drawing.Point(0, 0);
            this.splitScript.Name = "splitScript";
            this.splitScript.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitScript.Panel1
            // 
            this.splitScript.Panel1.AllowDrop = true;
            this.splitScript.Panel1.Controls.Add(this.rScript);
            // 
            // splitScript.Panel2
            // 
            this.splitScript.Panel2.Controls.Add(this.bStop);
            this.splitScript.Panel2.Controls.Add(this.bPlay);
            this.splitScript.Panel2.Controls.Add(this.bPause);
            this.splitScript.Size = new System.Drawing.Size(322, 460);
            this.splitScript.SplitterDistance = 428;
            this.splitScript.TabIndex = 4;
            // 
            // rScript
            // 
            this.rScript.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rScript.EnableAutoDragDrop = true;
            this.rScript.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rScript.Location = new System.Drawing.Point(0, 0);
            this.rScript.Name = "rScript";
            this.rScript.Size = new System.Drawing.Size(322, 428);
            this.rScript.TabIndex = 0;
            this.rScript.Text = "";
            this.rScript.WordWrap = false;
            this.rScript.TextChanged += new System.EventHandler(this.rScript_TextChanged);
            // 
            // bStop
            // 
            this.bStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bStop.Enabled = false;
            this.bStop.Location = new System.Drawing.Point(238, 3);
            this.bStop.Name = "bStop";
            this.bStop.Size = new System.Drawing.Size(75, 23);
            this.bStop.TabIndex = 4;
            this.bStop.Text = "_Stop";
            this.bStop.UseVisualStyleBackColor = true;
            this.bStop.Click += new System.EventHandler(this.bStop_Click);
            // 
            // bPlay
            // 
            this.bPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bPlay.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bPlay.Location = new System.Drawing.Point(76, 3);
            this.bPlay.Name = "bPlay";
            this.bPlay.Size = new System.Drawing.Size(75, 23);
            this.bPlay.TabIndex = 3;
            this.bPlay.Text = "_Play";
            this.bPlay.UseVisualStyleBackColor = true;
            this.bPlay.Click += new System.EventHandler(this.bPlay_Click);
            // 
            // bPause
            // 
            this.bPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bPause.Enabled = false;
            this.bPause.Location = new System.Drawing.Point(157, 3);
            this.bPause.Name = "bPause";
            this.bPause.Size = new System.Drawing.Size(75, 23);
            this.bPause.TabIndex = 2;
            this.bPause.Text = "_Pause";
            this.bPause.UseVisualStyleBackColor = true;
            this.bPause.Click += new System.EventHandler(this.bPause_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(3, 416);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(668, 41);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // splitSCPITree
            // 
            this.splitSCPITree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitSCPITree.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitSCPITree.Location = new System.Drawing.Point(0, 0);
            this.splitSCPITree.Name = "splitSCPITree";
            this.splitSCPITree.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitSCPITree.Panel1
            // 
            this.splitSCPITree.Panel1.Controls.Add(this.treeSCPI);
            // 
            // splitSCPITree.Panel2
            // 
            this.splitSCPITree.Panel2.Controls.Add(this.rMoreInfo);
            this.splitSCPITree.Size = new System.Drawing.Size(209, 460);
            this.splitSCPITree.SplitterDistance = 308;
            this.splitSCPITree.TabIndex = 1;
            // 
            // treeSCPI
            // 
            this.treeSCPI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeSCPI.Location = new System.Drawing.Point(0, 0);
            this.treeSCPI.Name = "treeSCPI";
            this.treeSCPI.Size = new System.Drawing.Size(209, 308);
            this.treeSCPI.TabIndex = 0;
            this.treeSCPI.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeSCPI_ItemDrag);
            this.treeSCPI.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeSCPI_AfterSelect);
            this.treeSCPI.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeSCPI_MouseDoubleClick);
            // 
            // rMoreInfo
            // 
            this.rMoreInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rMoreInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rMoreInfo.Location = new System.Drawing.Point(0, 0);
            this.rMoreInfo.Name = "rMoreInfo";
            this.rMoreInfo.ReadOnly = true;
            this.rMoreInfo.Size = new System.Drawing.Size(209, 148);
            this.rMoreInfo.TabIndex = 0;
            this.rMoreInfo.Text = "";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lStatus,
            this.toolStripStatusLabel1,
            this.ProgressBarSkript});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(887, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lStatus
            // 
            this.lStatus.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(118, 17);
            this.lStatus.Text = "toolStripStatusLabel1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(754, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // ProgressBarSkript
            // 
            this.ProgressBarSkript.Name = "ProgressBarSkript";
            this.ProgressBarSkript.Size = new System.Drawing.Size(300, 16);
            this.ProgressBarSkript.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.ProgressBarSkript.Visible = false;
            // 
            // tMainContainer
            // 
            // 
            // tMainContainer.BottomToolStripPanel
            // 
            this.tMainContainer.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // tMainContainer.ContentPanel
            // 
            this.tMainContainer.ContentPanel.Controls.Add(this.splitMain_SCPI);
            this.tMainContainer.ContentPanel.Size = new System.Drawing.Size(887, 460);
            this.tMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tMainContainer.Location = new System.Drawing.Point(0, 0);
            this.tMainContainer.Name = "tMainContainer";
            this.tMainContainer.Size = new System.Drawing.Size(887, 506);
            this.tMainContainer.TabIndex = 3;
            this.tMainContainer.Text = "toolStripContainer1";
            // 
            // tMainContainer.TopToolStripPanel
            // 
            this.tMainContainer.TopToolStripPanel.Controls.Add(this.menuStrip1);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.terminalToolStripMenuItem,
            this.scriptToolStripMenuItem,
            this.sCPIToolStripMenuItem,
            this.deviceToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(887, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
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
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.exitToolStripMenuItem.Text = "_Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // terminalToolStripMenuItem
            // 
            this.terminalToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAllToolStripMenuItem,
            this.saveFormatiertToolStripMenuItem,
            this.toolStripSeparator2,
            this.clearToolStripMenuItem,
            this.autoscrollToolStripMenuItem,
            this.toolStripSeparator6,
            this.binToFileToolStripMenuItem,
            this.BinToAsciiFormatStripTextBox,
            this.tempFolderToolStripMenuItem,
            this.timestampToolStripMenuItem});
            this.terminalToolStripMenuItem.Name = "terminalToolStripMenuItem";
            this.terminalToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
            this.terminalToolStripMenuItem.Text = "_Terminal";
            // 
            // saveAllToolStripMenuItem
            // 
            this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
            this.saveAllToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.saveAllToolStripMenuItem.Text = "_Save";
            this.saveAllToolStripMenuItem.Click += new System.EventHandler(this.saveAllToolStripMenuItem_Click);
            // 
            // saveFormatiertToolStripMenuItem
            // 
            this.saveFormatiertToolStripMenuItem.Name = "saveFormatiertToolStripMenuItem";
            this.saveFormatiertToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.saveFormatiertToolStripMenuItem.Text = "_SaveFormated";
            this.saveFormatiertToolStripMenuItem.Click += new System.EventHandler(this.saveFormatiertToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(157, 6);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.clearToolStripMenuItem.Text = "_Clear";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // autoscrollToolStripMenuItem
            // 
            this.autoscrollToolStripMenuItem.Checked = true;
            this.autoscrollToolStripMenuItem.CheckOnClick = true;
            this.autoscrollToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoscrollToolStripMenuItem.Name = "autoscrollToolStripMenuItem";
            this.autoscrollToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.autoscrollToolStripMenuItem.Text = "_Autoscroll";
            this.autoscrollToolStripMenuItem.Visible = false;
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(157, 6);
            this.toolStripSeparator6.Visible = false;
            // 
            // binToFileToolStripMenuItem
            // 
            this.binToFileToolStripMenuItem.Checked = true;
            this.binToFileToolStripMenuItem.CheckOnClick = true;
            this.binToFileToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.binToFileToolStripMenuItem.Name = "binToFileToolStripMenuItem";
            this.binToFileToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.binToFileToolStripMenuItem.Text = "_BinToFile";
            this.binToFileToolStripMenuItem.Visible = false;
            this.binToFileToolStripMenuItem.CheckedChanged += new System.EventHandler(this.binToFileToolStripMenuItem_Click);
            // 
            // BinToAsciiFormatStripTextBox
            // 
            this.BinToAsciiFormatStripTextBox.Name = "BinToAsciiFormatStripTextBox";
            this.BinToAsciiFormatStripTextBox.Size = new System.Drawing.Size(100, 23);
            this.BinToAsciiFormatStripTextBox.Text = " x{0:X2}";
            this.BinToAsciiFormatStripTextBox.Visible = false;
            this.BinToAsciiFormatStripTextBox.TextChanged += new System.EventHandler(this.BinToAsciiFormatStripTextBox_TextChanged);
            // 
            // tempFolderToolStripMenuItem
            // 
            this.tempFolderToolStripMenuItem.Name = "tempFolderToolStripMenuItem";
            this.tempFolderToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.tempFolderToolStripMenuItem.Text = "_TempFolder";
            this.tempFolderToolStripMenuItem.Visible = false;
            this.tempFolderToolStripMenuItem.Click += new System.EventHandler(this.tempFolderToolStripMenuItem_Click);
            // 
            // timestampToolStripMenuItem
            // 
            this.timestampToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextTimeStamp});
            this.timestampToolStripMenuItem.Name = "timestampToolStripMenuItem";
            this.timestampToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.timestampToolStripMenuItem.Text = "_Timestamp";
            this.timestampToolStripMenuItem.DropDownClosed += new System.EventHandler(this.timestampToolStripMenuItem_DropDownClosed);
            this.timestampToolStripMenuItem.DropDownOpening += new System.EventHandler(this.timestampToolStripMenuItem_DropDownOpening);
            // 
            // toolStripTextTimeStamp
            // 
            this.toolStripTextTimeStamp.Name = "toolStripTextTimeStamp";
            this.toolStripTextTimeStamp.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextTimeStamp.Text = "hh:mm:ss.fff";
            // 
            // scriptToolStripMenuItem
            // 
            this.scriptToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.toolStripSeparator5,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.toolStripSeparator4,
            this.closeToolStripMenuItem});
            this.scriptToolStripMenuItem.Name = "scriptToolStripMenuItem";
            this.scriptToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.scriptToolStripMenuItem.Text = "_Script";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this.newToolStripMenuItem.Text = "_New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(105, 6);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this.openToolStripMenuItem.Text = "_Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this.saveToolStripMenuItem.Text = "_Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(105, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this.closeToolStripMenuItem.Text = "_Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // sCPIToolStripMenuItem
            // 
            this.sCPIToolStripMenuItem.Name = "sCPIToolStripMenuItem";
            this.sCPIToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.sCPIToolStripMenuItem.Text = "_SCPI";
            this.sCPIToolStripMenuItem.DropDownOpening += new System.EventHandler(this.sSCPITreeToolStripMenuItem_DropDownOpening);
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
            // 
            // timer_Skript
            // 
            this.timer_Skript.Interval = 10;
            this.timer_Skript.Tick += new System.EventHandler(this.timer_Skript_Tick);
            // 
            // TerminalForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(887, 506);
            this.Controls.Add(this.tMainContainer);
            this.Name = "TerminalForm";
            this.Text = "TerminalForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TerminalForm_FormClosing);
            this.Load += new System.EventHandler(this.TerminalForm_Load);
            this.splitMain_SCPI.Panel1.ResumeLayout(false);
            this.splitMain_SCPI.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain_SCPI)).EndInit();
            this.splitMain_SCPI.ResumeLayout(false);
            this.splitInput_Script.Panel1.ResumeLayout(false);
            this.splitInput_Script.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitInput_Script)).EndInit();
            this.splitInput_Script.ResumeLayout(false);
            this.splitTerminal.Panel1.ResumeLayout(false);
            this.splitTerminal.Panel2.ResumeLayout(false);
            this.splitTerminal.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitTerminal)).EndInit();
            this.splitTerminal.ResumeLayout(false);
            this.contextMenuOutput.ResumeLayout(false);
            this.splitScript.Panel1.ResumeLayout(false);
            this.splitScript.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitScript)).EndInit();
            this.splitScript.ResumeLayout(false);
            this.splitSCPITree.Panel1.ResumeLayout(false);
            this.splitSCPITree.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitSCPITree)).EndInit();
            this.splitSCPITree.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tMainContainer.BottomToolStripPanel.ResumeLayout(false);
            this.tMainContainer.BottomToolStripPanel.PerformLayout();
            this.tMainContainer.ContentPanel.ResumeLayout(false);
            this.tMainContainer.TopToolStripPanel.ResumeLayout(false);
            this.tMainContainer.TopToolStripPanel.PerformLayout();
            this.tMainContainer.ResumeLayout(false);
            this.tMainContainer.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitMain_SCPI;
        private System.Windows.Forms.SplitContainer splitInput_Script;
        private System.Windows.Forms.Button bSend;
        private System.Windows.Forms.TextBox tInput;
        private System.Windows.Forms.RichTextBox rOutput;
        private System.Windows.Forms.RichTextBox rScript;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TreeView treeSCPI;
        private System.Windows.Forms.SplitContainer splitTerminal;
        private System.Windows.Forms.Button bPause;
        private System.Windows.Forms.SplitContainer splitScript;
        private System.Windows.Forms.Button bPlay;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripContainer tMainContainer;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem terminalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scriptToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel lStatus;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.Timer timer_Skript;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.Button bStop;
        private System.Windows.Forms.ContextMenuStrip contextMenuOutput;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem sCPIToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar ProgressBarSkript;
        private System.Windows.Forms.SplitContainer splitSCPITree;
        private System.Windows.Forms.RichTextBox rMoreInfo;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contextmenu_save;
        private System.Windows.Forms.ToolStripMenuItem autoscrollToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveFormatiertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tempFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveFormatedToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem binToFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox BinToAsciiFormatStripTextBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem timestampToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextTimeStamp;
    }
}
