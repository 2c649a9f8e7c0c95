namespace BriviNor {
    partial class HMInterfaceControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HMInterfaceControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.bRefreshnterfaces = new System.Windows.Forms.Button();
            this.Tree = new System.Windows.Forms.TreeView();
            this.InterfaceSettings = new BriviNor.HMControlPortSettings();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.bRefreshnterfaces);
            this.splitContainer1.Panel1.Controls.Add(this.Tree);
            this.splitContainer1.Panel1MinSize = 160;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.InterfaceSettings);
            this.splitContainer1.Panel2MinSize = 120;
            this.splitContainer1.Size = new System.Drawing.Size(380, 310);
            this.splitContainer1.SplitterDistance = 160;
            this.splitContainer1.TabIndex = 0;
            // 
            // bRefreshnterfaces
            // 
            this.bRefreshnterfaces.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bRefreshnterfaces.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.bRefreshnterfaces.Image = ((System.Drawing.Image)(resources.GetObject("bRefreshnterfaces.Image")));
            this.bRefreshnterfaces.Location = new System.Drawing.Point(3, 270);
            this.bRefreshnterfaces.Name = "bRefreshnterfaces";
            this.bRefreshnterfaces.Size = new System.Drawing.Size(154, 35);
            this.bRefreshnterfaces.TabIndex = 2;
            this.bRefreshnterfaces.Text = "_Refresh Interfaces";
            this.bRefreshnterfaces.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.bRefreshnterfaces.UseVisualStyleBackColor = true;
            this.bRefreshnterfaces.Click += new System.EventHandler(this.bRefreshnterfaces_Click);
            // 
            // Tree
            // 
            this.Tree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Tree.Location = new System.Drawing.Point(3, 3);
            this.Tree.Name = "Tree";
            this.Tree.Size = new System.Drawing.Size(154, 263);
            this.Tree.TabIndex = 1;
            this.Tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.Tree_AfterSelect);
            this.Tree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.Tree_BeforeSelect);
            // 
            // InterfaceSettings
            // 
            this.InterfaceSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InterfaceSettings.Interface = null;
            this.InterfaceSettings.Location = new System.Drawing.Point(0, 0);
            this.InterfaceSettings.Name = "InterfaceSettings";
            this.InterfaceSettings.Size = new System.Drawing.Size(216, 310);
            this.InterfaceSettings.TabIndex = 0;
            this.InterfaceSettings.AfterRefresh += new BriviNor.HMControlPortSettings.InterfaceRefreshedEventHandler(this.InterfaceSettings_AfterRefresh);
            // 
            // HMInterfaceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.MinimumSize = new System.Drawing.Size(380, 310);
            this.Name = "HMInterfaceControl";
            this.Size = new System.Drawing.Size(380, 310);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView Tree;
        private HMControlPortSettings InterfaceSettings;
        private System.Windows.Forms.Button bRefreshnterfaces;
    }
}
