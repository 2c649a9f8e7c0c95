namespace HMExplorer
{
    partial class MainForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Devices", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Modules", System.Windows.Forms.HorizontalAlignment.Left);
            this.ListViewFreeSpace = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.largeIconSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.smallIconSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsIconSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.titelIconSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.Separator2SmallMenu = new System.Windows.Forms.ToolStripSeparator();
            this.deviceIconSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.modulsIconSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.removeSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.propertySmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.Separator5SmallMenu = new System.Windows.Forms.ToolStripSeparator();
            this.showMenuSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.Separator6SmallMenu = new System.Windows.Forms.ToolStripSeparator();
            this.searchSmallMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.IconListLarge = new System.Windows.Forms.ImageList(this.components);
            this.IconListSmall = new System.Windows.Forms.ImageList(this.components);
            this.titelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectWithDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.InternIconsListLarge = new System.Windows.Forms.ImageList(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pTopMenu = new System.Windows.Forms.MenuStrip();
            this.fileMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.wizardMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.hideMenuMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.SeparatorMainMenu = new System.Windows.Forms.ToolStripSeparator();
            this.largeIconMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.smallIconMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsIconMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.titelIconMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.Separator4MainMenu = new System.Windows.Forms.ToolStripSeparator();
            this.deviceIconMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.modulsIconMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.scanMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.hilfeMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.updateMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.exceptonBrowserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.InternIconsListSmall = new System.Windows.Forms.ImageList(this.components);
            this.timerDevices = new System.Windows.Forms.Timer(this.components);
            this.bgScanPorts = new System.ComponentModel.BackgroundWorker();
            this.MainListView = new System.Windows.Forms.ListView();
            this.cName = new System.Windows.Forms.ColumnHeader();
            this.cPort = new System.Windows.Forms.ColumnHeader();
            this.cSerialNummber = new System.Windows.Forms.ColumnHeader();
            this.cComment = new System.Windows.Forms.ColumnHeader();
            this.Updatethread = new System.ComponentModel.BackgroundWorker();
            this.picScan = new System.Windows.Forms.PictureBox();
            this.ListViewFreeSpace.SuspendLayout();
            this.contextTray.SuspendLayout();
            this.pTopMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picScan)).BeginInit();
            this.SuspendLayout();
            // 
            // ListViewFreeSpace
            // 
            this.ListViewFreeSpace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewSmallMenu,
            this.refreshSmallMenu,
            this.removeSmallMenu,
            this.propertySmallMenu,
            this.Separator5SmallMenu,
            this.showMenuSmallMenu,
            this.Separator6SmallMenu,
            this.searchSmallMenu});
            this.ListViewFreeSpace.Name = "ListViewFreeSpace";
            this.ListViewFreeSpace.Size = new System.Drawing.Size(175, 148);
            this.ListViewFreeSpace.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.ListViewFreeSpace_Closing);
            this.ListViewFreeSpace.Opening += new System.ComponentModel.CancelEventHandler(this.ListViewFreeSpace_Opening);
            // 
            // viewSmallMenu
            // 
            this.viewSmallMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.largeIconSmallMenu,
            this.smallIconSmallMenu,
            this.detailsIconSmallMenu,
            this.titelIconSmallMenu,
            this.Separator2SmallMenu,
            this.deviceIconSmallMenu,
            this.modulsIconSmallMenu});
            this.viewSmallMenu.Image = ((System.Drawing.Image)(resources.GetObject("viewSmallMenu.Image")));
            this.viewSmallMenu.Name = "viewSmallMenu";
            this.viewSmallMenu.Size = new System.Drawing.Size(174, 22);
            this.viewSmallMenu.Text = "_View";
            // 
            // largeIconSmallMenu
            // 
            this.largeIconSmallMenu.Name = "largeIconSmallMenu";
            this.largeIconSmallMenu.Size = new System.Drawing.Size(139, 22);
            this.largeIconSmallMenu.Text = "_Large icons";
            this.largeIconSmallMenu.Click += new System.EventHandler(this.largeIconsToolStripMenuItem_Click);
            // 
            // smallIconSmallMenu
            // 
            this.smallIconSmallMenu.Name = "smallIconSmallMenu";
            this.smallIconSmallMenu.Size = new System.Drawing.Size(139, 22);
            this.smallIconSmallMenu.Text = "_Small icons";
            this.smallIconSmallMenu.Click += new System.EventHandler(this.smallIconsToolStripMenuItem1_Click);
            // 
            // detailsIconSmallMenu
            // 
            this.detailsIconSmallMenu.Name = "detailsIconSmallMenu";
            this.detailsIconSmallMenu.Size = new System.Drawing.Size(139, 22);
            this.detailsIconSmallMenu.Text = "_Details";
            this.detailsIconSmallMenu.Click += new System.EventHandler(this.detailsToolStripMenuItem1_Click);
            // 
            // titelIconSmallMenu
            // 
            this.titelIconSmallMenu.Name = "titelIconSmallMenu";
            this.titelIconSmallMenu.Size = new System.Drawing.Size(139, 22);
            this.titelIconSmallMenu.Text = "_Titel";
            this.titelIconSmallMenu.Click += new System.EventHandler(this.titelToolStripMenuItem_Click);
            // 
            // Separator2SmallMenu
            // 
            this.Separator2SmallMenu.Name = "Separator2SmallMenu";
            this.Separator2SmallMenu.Size = new System.Drawing.Size(136, 6);
            // 
            // deviceIconSmallMenu
            // 
            this.deviceIconSmallMenu.Checked = true;
            this.deviceIconSmallMenu.CheckOnClick = true;
            this.deviceIconSmallMenu.CheckState = System.Windows.Forms.CheckState.Checked;
            this.deviceIconSmallMenu.Name = "deviceIconSmallMenu";
            this.deviceIconSmallMenu.Size = new System.Drawing.Size(139, 22);
            this.deviceIconSmallMenu.Text = "_Devices";
            this.deviceIconSmallMenu.Click += new System.EventHandler(this.devicesToolStripMenuItem_Click);
            // 
            // modulsIconSmallMenu
            // 
            this.modulsIconSmallMenu.Checked = true;
            this.modulsIconSmallMenu.CheckOnClick = true;
            this.modulsIconSmallMenu.CheckState = System.Windows.Forms.CheckState.Checked;
            this.modulsIconSmallMenu.Name = "modulsIconSmallMenu";
            this.modulsIconSmallMenu.Size = new System.Drawing.Size(139, 22);
            this.modulsIconSmallMenu.Text = "_Moduls";
            this.modulsIconSmallMenu.Click += new System.EventHandler(this.modulsToolStripMenuItem_Click);
            // 
            // refreshSmallMenu
            // 
            this.refreshSmallMenu.Image = ((System.Drawing.Image)(resources.GetObject("refreshSmallMenu.Image")));
            this.refreshSmallMenu.Name = "refreshSmallMenu";
            this.refreshSmallMenu.Size = new System.Drawing.Size(174, 22);
            this.refreshSmallMenu.Text = "_Refresh";
            this.refreshSmallMenu.Click += new System.EventHandler(this.refToolStripMenuItem_Click);
            // 
            // removeSmallMenu
            // 
            this.removeSmallMenu.Image = ((System.Drawing.Image)(resources.GetObject("removeSmallMenu.Image")));
            this.removeSmallMenu.Name = "removeSmallMenu";
            this.removeSmallMenu.Size = new System.Drawing.Size(174, 22);
            this.removeSmallMenu.Text = "_Remove";
            this.removeSmallMenu.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // propertySmallMenu
            // 
            this.propertySmallMenu.Name = "propertySmallMenu";
            this.propertySmallMenu.Size = new System.Drawing.Size(174, 22);
            this.propertySmallMenu.Text = "_Property";
            this.propertySmallMenu.Click += new System.EventHandler(this.propertyToolStripMenuItem1_Click);
            // 
            // Separator5SmallMenu
            // 
            this.Separator5SmallMenu.Name = "Separator5SmallMenu";
            this.Separator5SmallMenu.Size = new System.Drawing.Size(171, 6);
            // 
            // showMenuSmallMenu
            // 
            this.showMenuSmallMenu.CheckOnClick = true;
            this.showMenuSmallMenu.Name = "showMenuSmallMenu";
            this.showMenuSmallMenu.Size = new System.Drawing.Size(174, 22);
            this.showMenuSmallMenu.Text = "_Show menu";
            this.showMenuSmallMenu.Click += new System.EventHandler(this.showMenuToolStripMenuItem_Click);
            // 
            // Separator6SmallMenu
            // 
            this.Separator6SmallMenu.Name = "Separator6SmallMenu";
            this.Separator6SmallMenu.Size = new System.Drawing.Size(171, 6);
            // 
            // searchSmallMenu
            // 
            this.searchSmallMenu.Name = "searchSmallMenu";
            this.searchSmallMenu.Size = new System.Drawing.Size(174, 22);
            this.searchSmallMenu.Text = "_Search for devices";
            this.searchSmallMenu.Click += new System.EventHandler(this.searchForDevicesToolStripMenuItem_Click);
            // 
            // IconListLarge
            // 
            this.IconListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IconListLarge.ImageStream")));
            this.IconListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.IconListLarge.Images.SetKeyName(0, "Add");
            // 
            // IconListSmall
            // 
            this.IconListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IconListSmall.ImageStream")));
            this.IconListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.IconListSmall.Images.SetKeyName(0, "Add");
            // 
            // titelToolStripMenuItem
            // 
            this.titelToolStripMenuItem.Name = "titelToolStripMenuItem";
            this.titelToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectWithDeviceToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // connectWithDeviceToolStripMenuItem
            // 
            this.connectWithDeviceToolStripMenuItem.Name = "connectWithDeviceToolStripMenuItem";
            this.connectWithDeviceToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.connectWithDeviceToolStripMenuItem.Text = "Connect with Device";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(180, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(24, 20);
            this.toolStripMenuItem1.Text = "?";
            // 
            // InternIconsListLarge
            // 
            this.InternIconsListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("InternIconsListLarge.ImageStream")));
            this.InternIconsListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.InternIconsListLarge.Images.SetKeyName(0, "Stop");
            this.InternIconsListLarge.Images.SetKeyName(1, "dis");
            this.InternIconsListLarge.Images.SetKeyName(2, "IsOpened");
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextTray;
            this.notifyIcon1.Text = "HMExplorer";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // contextTray
            // 
            this.contextTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lockToolStripMenuItem});
            this.contextTray.Name = "contextTray";
            this.contextTray.Size = new System.Drawing.Size(93, 26);
            // 
            // lockToolStripMenuItem
            // 
            this.lockToolStripMenuItem.Name = "lockToolStripMenuItem";
            this.lockToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.lockToolStripMenuItem.Text = "Exit";
            this.lockToolStripMenuItem.Click += new System.EventHandler(this.lockToolStripMenuItem_Click);
            // 
            // pTopMenu
            // 
            this.pTopMenu.BackColor = System.Drawing.SystemColors.Control;
            this.pTopMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMainMenu,
            this.viewMainMenu,
            this.scanMainMenu,
            this.settingsMainMenu,
            this.helpMainMenu});
            this.pTopMenu.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.pTopMenu.Location = new System.Drawing.Point(0, 0);
            this.pTopMenu.Name = "pTopMenu";
            this.pTopMenu.Size = new System.Drawing.Size(652, 24);
            this.pTopMenu.TabIndex = 6;
            this.pTopMenu.Text = "menuStrip1";
            // 
            // fileMainMenu
            // 
            this.fileMainMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wizardMainMenu,
            this.exitMainMenu});
            this.fileMainMenu.Font = new System.Drawing.Font("Tahoma", 8F);
            this.fileMainMenu.ForeColor = System.Drawing.Color.Black;
            this.fileMainMenu.Image = ((System.Drawing.Image)(resources.GetObject("fileMainMenu.Image")));
            this.fileMainMenu.Name = "fileMainMenu";
            this.fileMainMenu.Size = new System.Drawing.Size(57, 20);
            this.fileMainMenu.Text = "_File";
            // 
            // wizardMainMenu
            // 
            this.wizardMainMenu.Name = "wizardMainMenu";
            this.wizardMainMenu.Size = new System.Drawing.Size(113, 22);
            this.wizardMainMenu.Text = "_Wizard";
            this.wizardMainMenu.Visible = false;
            this.wizardMainMenu.Click += new System.EventHandler(this.wizardToolStripMenuItem_Click);
            // 
            // exitMainMenu
            // 
            this.exitMainMenu.Name = "exitMainMenu";
            this.exitMainMenu.Size = new System.Drawing.Size(113, 22);
            this.exitMainMenu.Text = "_Exit";
            this.exitMainMenu.Click += new System.EventHandler(this.exitToolStripMenuItem2_Click);
            // 
            // viewMainMenu
            // 
            this.viewMainMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideMenuMainMenu,
            this.SeparatorMainMenu,
            this.largeIconMainMenu,
            this.smallIconMainMenu,
            this.detailsIconMainMenu,
            this.titelIconMainMenu,
            this.Separator4MainMenu,
            this.deviceIconMainMenu,
            this.modulsIconMainMenu});
            this.viewMainMenu.Font = new System.Drawing.Font("Tahoma", 8F);
            this.viewMainMenu.Image = ((System.Drawing.Image)(resources.GetObject("viewMainMenu.Image")));
            this.viewMainMenu.Name = "viewMainMenu";
            this.viewMainMenu.Size = new System.Drawing.Size(63, 20);
            this.viewMainMenu.Text = "_View";
            this.viewMainMenu.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem3_DropDownOpening);
            // 
            // hideMenuMainMenu
            // 
            this.hideMenuMainMenu.Name = "hideMenuMainMenu";
            this.hideMenuMainMenu.Size = new System.Drawing.Size(134, 22);
            this.hideMenuMainMenu.Text = "_Hide menu";
            this.hideMenuMainMenu.Click += new System.EventHandler(this.hideMenuToolStripMenuItem_Click);
            // 
            // SeparatorMainMenu
            // 
            this.SeparatorMainMenu.Name = "SeparatorMainMenu";
            this.SeparatorMainMenu.Size = new System.Drawing.Size(131, 6);
            // 
            // largeIconMainMenu
            // 
            this.largeIconMainMenu.Name = "largeIconMainMenu";
            this.largeIconMainMenu.Size = new System.Drawing.Size(134, 22);
            this.largeIconMainMenu.Text = "_Large icons";
            this.largeIconMainMenu.Click += new System.EventHandler(this.largeIconsToolStripMenuItem_Click);
            // 
            // smallIconMainMenu
            // 
            this.smallIconMainMenu.Name = "smallIconMainMenu";
            this.smallIconMainMenu.Size = new System.Drawing.Size(134, 22);
            this.smallIconMainMenu.Text = "_Small icons";
            this.smallIconMainMenu.Click += new System.EventHandler(this.smallIconsToolStripMenuItem1_Click);
            // 
            // detailsIconMainMenu
            // 
            this.detailsIconMainMenu.Name = "detailsIconMainMenu";
            this.detailsIconMainMenu.Size = new System.Drawing.Size(134, 22);
            this.detailsIconMainMenu.Text = "_Details";
            this.detailsIconMainMenu.Click += new System.EventHandler(this.detailsToolStripMenuItem1_Click);
            // 
            // titelIconMainMenu
            // 
            this.titelIconMainMenu.Name = "titelIconMainMenu";
            this.titelIconMainMenu.Size = new System.Drawing.Size(134, 22);
            this.titelIconMainMenu.Text = "_Titel";
            this.titelIconMainMenu.Click += new System.EventHandler(this.titelToolStripMenuItem_Click);
            // 
            // Separator4MainMenu
            // 
            this.Separator4MainMenu.Name = "Separator4MainMenu";
            this.Separator4MainMenu.Size = new System.Drawing.Size(131, 6);
            // 
            // deviceIconMainMenu
            // 
            this.deviceIconMainMenu.CheckOnClick = true;
            this.deviceIconMainMenu.Name = "deviceIconMainMenu";
            this.deviceIconMainMenu.Size = new System.Drawing.Size(134, 22);
            this.deviceIconMainMenu.Text = "_Devices";
            this.deviceIconMainMenu.Click += new System.EventHandler(this.devicesToolStripMenuItem_Click);
            // 
            // modulsIconMainMenu
            // 
            this.modulsIconMainMenu.CheckOnClick = true;
            this.modulsIconMainMenu.Name = "modulsIconMainMenu";
            this.modulsIconMainMenu.Size = new System.Drawing.Size(134, 22);
            this.modulsIconMainMenu.Text = "_Modules";
            this.modulsIconMainMenu.Click += new System.EventHandler(this.modulsToolStripMenuItem_Click);
            // 
            // scanMainMenu
            // 
            this.scanMainMenu.Font = new System.Drawing.Font("Tahoma", 8F);
            this.scanMainMenu.Image = ((System.Drawing.Image)(resources.GetObject("scanMainMenu.Image")));
            this.scanMainMenu.Name = "scanMainMenu";
            this.scanMainMenu.Size = new System.Drawing.Size(92, 20);
            this.scanMainMenu.Text = "_Scan ports";
            this.scanMainMenu.Click += new System.EventHandler(this.suchMitBgWorkerToolStripMenuItem_Click);
            // 
            // settingsMainMenu
            // 
            this.settingsMainMenu.Font = new System.Drawing.Font("Tahoma", 8F);
            this.settingsMainMenu.Image = ((System.Drawing.Image)(resources.GetObject("settingsMainMenu.Image")));
            this.settingsMainMenu.Name = "settingsMainMenu";
            this.settingsMainMenu.Size = new System.Drawing.Size(80, 20);
            this.settingsMainMenu.Text = "_Settings";
            this.settingsMainMenu.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // helpMainMenu
            // 
            this.helpMainMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hilfeMainMenu,
            this.updateMainMenu,
            this.exceptonBrowserToolStripMenuItem,
            this.toolStripSeparator2,
            this.aboutMainMenu});
            this.helpMainMenu.Name = "helpMainMenu";
            this.helpMainMenu.Size = new System.Drawing.Size(24, 20);
            this.helpMainMenu.Text = "?";
            // 
            // hilfeMainMenu
            // 
            this.hilfeMainMenu.Name = "hilfeMainMenu";
            this.hilfeMainMenu.Size = new System.Drawing.Size(172, 22);
            this.hilfeMainMenu.Text = "_Hilfe";
            this.hilfeMainMenu.Visible = false;
            this.hilfeMainMenu.Click += new System.EventHandler(this.hilfeMainMenu_Click);
            // 
            // updateMainMenu
            // 
            this.updateMainMenu.Name = "updateMainMenu";
            this.updateMainMenu.Size = new System.Drawing.Size(172, 22);
            this.updateMainMenu.Text = "_Update";
            this.updateMainMenu.Visible = false;
            this.updateMainMenu.Click += new System.EventHandler(this.Update_Click);
            // 
            // exceptonBrowserToolStripMenuItem
            // 
            this.exceptonBrowserToolStripMenuItem.Name = "exceptonBrowserToolStripMenuItem";
            this.exceptonBrowserToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.exceptonBrowserToolStripMenuItem.Text = "_Excepton browser";
            this.exceptonBrowserToolStripMenuItem.Click += new System.EventHandler(this.exceptonBrowserToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(169, 6);
            // 
            // aboutMainMenu
            // 
            this.aboutMainMenu.Name = "aboutMainMenu";
            this.aboutMainMenu.Size = new System.Drawing.Size(172, 22);
            this.aboutMainMenu.Text = "_About";
            this.aboutMainMenu.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // InternIconsListSmall
            // 
            this.InternIconsListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("InternIconsListSmall.ImageStream")));
            this.InternIconsListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.InternIconsListSmall.Images.SetKeyName(0, "Stop");
            this.InternIconsListSmall.Images.SetKeyName(1, "MenuDown");
            this.InternIconsListSmall.Images.SetKeyName(2, "MenuUp");
            this.InternIconsListSmall.Images.SetKeyName(3, "dis");
            this.InternIconsListSmall.Images.SetKeyName(4, "IsOpened");
            // 
            // timerDevices
            // 
            this.timerDevices.Tick += new System.EventHandler(this.timerDevices_Tick);
            // 
            // bgScanPorts
            // 
            this.bgScanPorts.WorkerReportsProgress = true;
            this.bgScanPorts.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgScanPorts_DoWork);
            this.bgScanPorts.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgScanPorts_ProgressChanged);
            this.bgScanPorts.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgScanPorts_RunWorkerCompleted);
            // 
            // MainListView
            // 
            this.MainListView.BackColor = System.Drawing.SystemColors.Window;
            this.MainListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cName,
            this.cPort,
            this.cSerialNummber,
            this.cComment});
            this.MainListView.ContextMenuStrip = this.ListViewFreeSpace;
            this.MainListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainListView.FullRowSelect = true;
            listViewGroup1.Header = "Devices";
            listViewGroup1.Name = "HMDevice";
            listViewGroup2.Header = "Modules";
            listViewGroup2.Name = "HMModul";
            this.MainListView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.MainListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.MainListView.HideSelection = false;
            this.MainListView.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.MainListView.LargeImageList = this.IconListLarge;
            this.MainListView.Location = new System.Drawing.Point(0, 24);
            this.MainListView.MultiSelect = false;
            this.MainListView.Name = "MainListView";
            this.MainListView.ShowItemToolTips = true;
            this.MainListView.Size = new System.Drawing.Size(652, 407);
            this.MainListView.SmallImageList = this.IconListSmall;
            this.MainListView.TabIndex = 0;
            this.MainListView.TileSize = new System.Drawing.Size(200, 72);
            this.MainListView.UseCompatibleStateImageBehavior = false;
            this.MainListView.View = System.Windows.Forms.View.Tile;
            this.MainListView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.MainListView_ItemSelectionChanged);
            this.MainListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainListView_KeyDown);
            this.MainListView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainListView_KeyPress);
            this.MainListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MainListView_MouseDoubleClick);
            this.MainListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainListView_MouseDown);
            this.MainListView.MouseEnter += new System.EventHandler(this.MainListView_MouseEnter);
            this.MainListView.MouseLeave += new System.EventHandler(this.MainListView_MouseLeave);
            this.MainListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainListView_MouseMove);
            this.MainListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainListView_MouseUp);
            // 
            // cName
            // 
            this.cName.Text = "Name";
            this.cName.Width = 150;
            // 
            // cPort
            // 
            this.cPort.Text = "Port";
            this.cPort.Width = 150;
            // 
            // cSerialNummber
            // 
            this.cSerialNummber.Text = "Serial number";
            this.cSerialNummber.Width = 150;
            // 
            // cComment
            // 
            this.cComment.Text = "Commentar";
            this.cComment.Width = 150;
            // 
            // Updatethread
            // 
            this.Updatethread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Updatethread_DoWork);
            this.Updatethread.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Updatethread_RunWorkerCompleted);
            // 
            // picScan
            // 
            this.picScan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picScan.BackColor = System.Drawing.Color.Transparent;
            this.picScan.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picScan.Location = new System.Drawing.Point(87, 42);
            this.picScan.Name = "picScan";
            this.picScan.Size = new System.Drawing.Size(402, 360);
            this.picScan.TabIndex = 9;
            this.picScan.TabStop = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(652, 431);
            this.Controls.Add(this.picScan);
            this.Controls.Add(this.MainListView);
            this.Controls.Add(this.pTopMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.pTopMenu;
            this.MinimumSize = new System.Drawing.Size(220, 190);
            this.Name = "MainForm";
            this.Text = "HMExplorer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.ListViewFreeSpace.ResumeLayout(false);
            this.contextTray.ResumeLayout(false);
            this.pTopMenu.ResumeLayout(false);
            this.pTopMenu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picScan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView MainListView;
        private System.Windows.Forms.ColumnHeader cName;
        private System.Windows.Forms.ColumnHeader cPort;
        private System.Windows.Forms.ColumnHeader cSerialNummber;
        private System.Windows.Forms.ColumnHeader cComment;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectWithDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ContextMenuStrip ListViewFreeSpace;
        private System.Windows.Forms.ToolStripMenuItem viewSmallMenu;
        private System.Windows.Forms.ToolStripMenuItem largeIconSmallMenu;
        private System.Windows.Forms.ToolStripMenuItem smallIconSmallMenu;
        private System.Windows.Forms.ToolStripMenuItem detailsIconSmallMenu;
        private System.Windows.Forms.ImageList IconListLarge;
        private System.Windows.Forms.ToolStripMenuItem propertySmallMenu;
        private System.Windows.Forms.ToolStripMenuItem removeSmallMenu;
        private System.Windows.Forms.ImageList IconListSmall;
        private System.Windows.Forms.ToolStripMenuItem titelToolStripMenuItem;
        private System.Windows.Forms.ImageList InternIconsListLarge;
        private System.Windows.Forms.ToolStripMenuItem titelIconSmallMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceIconSmallMenu;
        private System.Windows.Forms.ToolStripMenuItem modulsIconSmallMenu;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextTray;
        private System.Windows.Forms.ToolStripMenuItem lockToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshSmallMenu;
        private System.Windows.Forms.ToolStripMenuItem searchSmallMenu;
        private System.Windows.Forms.MenuStrip pTopMenu;
        private System.Windows.Forms.ToolStripMenuItem fileMainMenu;
        private System.Windows.Forms.ToolStripMenuItem exitMainMenu;
        private System.Windows.Forms.ImageList InternIconsListSmall;
        private System.Windows.Forms.Timer timerDevices;
        private System.Windows.Forms.ToolStripMenuItem settingsMainMenu;
        private System.Windows.Forms.ToolStripMenuItem wizardMainMenu;
        private System.Windows.Forms.ToolStripMenuItem scanMainMenu;
        private System.Windows.Forms.PictureBox picScan;
        private System.Windows.Forms.ToolStripMenuItem viewMainMenu;
        private System.Windows.Forms.ToolStripMenuItem hideMenuMainMenu;
        private System.Windows.Forms.ToolStripSeparator SeparatorMainMenu;
        private System.Windows.Forms.ToolStripMenuItem largeIconMainMenu;
        private System.Windows.Forms.ToolStripMenuItem smallIconMainMenu;
        private System.Windows.Forms.ToolStripMenuItem detailsIconMainMenu;
        private System.Windows.Forms.ToolStripMenuItem titelIconMainMenu;
        private System.Windows.Forms.ToolStripSeparator Separator4MainMenu;
        private System.Windows.Forms.ToolStripMenuItem deviceIconMainMenu;
        private System.Windows.Forms.ToolStripMenuItem modulsIconMainMenu;
        private System.Windows.Forms.ToolStripSeparator Separator5SmallMenu;
        private System.Windows.Forms.ToolStripMenuItem showMenuSmallMenu;
        private System.Windows.Forms.ToolStripSeparator Separator6SmallMenu;
        private System.Windows.Forms.ToolStripMenuItem helpMainMenu;
        private System.Windows.Forms.ToolStripMenuItem aboutMainMenu;
        private System.ComponentModel.BackgroundWorker Updatethread;
        private System.Windows.Forms.ToolStripMenuItem updateMainMenu;
        private System.Windows.Forms.ToolStripSeparator Separator2SmallMenu;
        private System.Windows.Forms.ToolStripMenuItem hilfeMainMenu;
        private System.Windows.Forms.ToolStripMenuItem exceptonBrowserToolStripMenuItem;
        internal System.ComponentModel.BackgroundWorker bgScanPorts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
