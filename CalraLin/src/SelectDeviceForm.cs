/*
 * Picker that lists the collection's devices of the given types that are not busy, and records the
 * user's choice. The constructor fills the combo box and a matching item array at once. OK, Enter
 * or Cancel set Result, and OK or Enter also set SelectedItem, before the form closes, so callers
 * read both afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace CalraLin
{
	public class SelectDeviceForm : Form
	{
		private BriviNor.MivomexIOCollection Col;
		private BriviNor.DeviceType[] Devices;
		/// <summary>
		/// Holds only the non-busy items, in the same order as the cList entries, so a combo index
		/// maps straight to an item.
		/// </summary>
		private BriviNor.MivomexIOCollectionItem[] DevList;

		private System.ComponentModel.IContainer components;
		private ComboBox cList;
		private Button bCancel;
		private Button bOK;
		private Label label1;

		/// <summary>
		/// Stays None if the form is closed any way other than OK, Enter or Cancel.
		/// </summary>
		public DialogResult Result { set; get; }
		public BriviNor.MivomexIOCollectionItem SelectedItem { get; set; }

		public string Label_OK
		{
			set { bOK.Text = value; }
		}

		public string Label_Cancel
		{
			set { bCancel.Text = value; }
		}

		public string Label_Select
		{
			set { label1.Text = value; }
		}

		public SelectDeviceForm(BriviNor.MivomexIOCollection collection, BriviNor.DeviceType[] devices)
		{
			InitializeComponent();
			Col = collection;
			Devices = devices;
			Result = DialogResult.None;
			// Must follow InitializeComponent, because RefreshList fills cList and enables or
			// disables the buttons.
			RefreshList();
		}

		private void RefreshList()
		{
			BriviNor.MivomexIOCollectionItem[] ar = Col.GetItems(Devices);
			List<BriviNor.MivomexIOCollectionItem> li = new List<BriviNor.MivomexIOCollectionItem>();
			for (int i = 0; i < ar.Length; i++)
			{
				if (!ar[i].MivomexIO.IsBusy)
				{
					cList.Items.Add(ar[i].MivomexIO.Instrument + " - " + ar[i].MivomexIO.Serialnumber);
					li.Add(ar[i]);
				}
			}
			DevList = li.ToArray();
			// With no free device, OK stays disabled.
			if (cList.Items.Count > 0)
			{
				bOK.Enabled = true;
				cList.SelectedIndex = 0;
			}
			else
			{
				bOK.Enabled = false;
			}
			bCancel.Enabled = true;
		}

		private void bCancel_Click(object sender, EventArgs e)
		{
			Result = DialogResult.Cancel;
			Close();
		}

		private void bOK_Click(object sender, EventArgs e)
		{
			Result = DialogResult.OK;
			if (cList.SelectedIndex >= 0)
				SelectedItem = DevList[cList.SelectedIndex];
			Close();
		}

		private void cList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cList.SelectedIndex == -1)
				bOK.Enabled = false;
			else
				bOK.Enabled = true;
		}

		private void SelectDeviceForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Wired to both the combo box and the form, so Enter in either confirms; with no
			// selection the key is ignored.
			if (cList.SelectedIndex >= 0 && e.KeyData == Keys.Return)
			{
				SelectedItem = DevList[cList.SelectedIndex];
				Result = DialogResult.OK;
				Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			cList = new ComboBox();
			bCancel = new Button();
			bOK = new Button();
			label1 = new Label();
			SuspendLayout();
			// 
			// cList
			// 
			cList.DropDownStyle = ComboBoxStyle.DropDownList;
			cList.FormattingEnabled = true;
			cList.Location = new Point(12, 26);
			cList.Name = "cList";
			cList.Size = new Size(320, 21);
			cList.TabIndex = 0;
			cList.SelectedIndexChanged += new EventHandler(cList_SelectedIndexChanged);
			cList.KeyDown += new KeyEventHandler(SelectDeviceForm_KeyDown);
			// 
			// bCancel
			// 
			bCancel.Location = new Point(257, 53);
			bCancel.Name = "bCancel";
			bCancel.Size = new Size(75, 23);
			bCancel.TabIndex = 1;
			bCancel.Text = "_Cancel";
			bCancel.UseVisualStyleBackColor = true;
			bCancel.Click += new EventHandler(bCancel_Click);
			// 
			// bOK
			// 
			bOK.Location = new Point(176, 53);
			bOK.Name = "bOK";
			bOK.Size = new Size(75, 23);
			bOK.TabIndex = 2;
			bOK.Text = "_ok";
			bOK.UseVisualStyleBackColor = true;
			bOK.Click += new EventHandler(bOK_Click);
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(12, 10);
			label1.Name = "label1";
			label1.Size = new Size(111, 13);
			label1.TabIndex = 3;
			label1.Text = "_Please select device";
			// 
			// SelectDeviceForm
			// 
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(344, 90);
			Controls.Add(label1);
			Controls.Add(bOK);
			Controls.Add(bCancel);
			Controls.Add(cList);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Name = "SelectDeviceForm";
			StartPosition = FormStartPosition.Manual;
			Text = "SelectDeviceForm";
			KeyDown += new KeyEventHandler(SelectDeviceForm_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
