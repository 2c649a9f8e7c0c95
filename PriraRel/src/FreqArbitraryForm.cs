/*
 * Keeps a list of sampled voltage curves bound to the grid, plots the selected one in the graph
 * and sends it to a connected function generator. The constructor runs the designer setup first,
 * then LoadSettings to pick the language resources, then chooses a device and adds two graph
 * curves. Load then restores the stored curve list and the window geometry, and FormClosing saves
 * both again. Graph curve 0 always shows the grid's selected curve. Graph curve 1 shows the sum or
 * product of the checked curves while an overlap mode is on, and can be stored as a new curve when
 * the mode ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using ZedGraph;
using TalteVan;
using BriviNor;
using System.Resources;

namespace PriraRel
{
	/// <summary>
	/// This forms can edit curves and can transfer the curves to supportet devices.
	/// </summary>
	public partial class FreqArbitraryForm : Form
	{
		/// <summary>
		/// Which combination the overlap curve shows. None means the checkbox column is hidden and
		/// graph curve 1 is not recomputed.
		/// </summary>
		enum OverlapModeEnum
		{
			None,
			Sume,
			Product
		}
		/// <summary>
		/// Version of this modul.
		/// </summary>
		private const string Version = "2.0";

		#region Publics
		/// <summary>
		/// Public property to receive information about this explorer expansion.
		/// </summary>
		public static string[] GetInfoForExplorer(string language)
		{
			// Element 0 is also used by LoadLanguage as the window title.
			return new string[] { "Arbitrary", Version };
		}
		/// <summary>
		/// Public property to receive information about devices that this explorer expansion supports.
		/// </summary>
		public static string GetSupportedDevices(string language)
		{
			// Comma-separated names matching the entries of SuppDevices below.
			return "HMF2525,HMF2550,HMF25xx";
		}
		/// <summary>
		/// Description of the moduls.
		/// </summary>
		/// <returns></returns>
		public static string GetModulDescription(string language)
		{
			return "Curve creator for frequency generator";
		}
		/// <summary>
		/// Returns the 64 pixel icon first, then the 32 pixel one.
		/// </summary>
		public static Image[] GetModulImages(string language)
		{
			return new Image[]{Properties.Resources.MainIcon64,
				Properties.Resources.MainIcon32};
		}
		#endregion

		/// <summary>
		/// Folder for this module's window settings and the XML curve list, under the user's
		/// roaming application data.
		/// </summary>
		private string SettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
			"\\Bellefen-Prisator\\HMExplorer\\PriraRel\\";
        /// <summary>
        /// Folder of the global settings file read by LoadSettings.
        /// </summary>
        private string SettingsPathGlobal = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
			"\\Bellefen-Prisator\\HMExplorer\\GlobalSettings\\";//Global settings
        /// <summary>
        /// Filled from the global settings file and used only as the starting folder of the export
        /// dialog.
        /// </summary>
        private string CurvePath = "";

		/// <summary>
		/// Data source of the grid, so a row index in the grid is the index of the curve in this
		/// list.
		/// </summary>
		private FreqCurveList CurveList = new FreqCurveList();
		/// <summary>
		/// List of devices that this module supported by default.
		/// </summary>
		private BriviNor.DeviceType[] SuppDevices = new BriviNor.DeviceType[]{
			BriviNor.DeviceType.HMF2525,
			BriviNor.DeviceType.HMF2550, BriviNor.DeviceType.HMF25xx };

		/// <summary>
		/// Connection collection handed in by the caller. It is queried for supported devices at
		/// start-up and each time the Device menu opens.
		/// </summary>
		private MivomexIOCollection DeviceList;
		/// <summary>
		/// Device which is connected.
		/// </summary>
		private HMDevice Device;
		/// <summary>
		/// Curve which allways displayed as second curve, if anything do change.
		/// </summary>
		FreqCurveForList TempCurve;
		/// <summary>
		/// State of overlap mode.
		/// </summary>
		OverlapModeEnum OverlapMode = OverlapModeEnum.None;
		/// <summary>
		/// Default used when the global settings cannot be read. LoadSettings may overwrite it
		/// before LoadLanguage runs.
		/// </summary>
		string Language = "en-US";
		/// <summary>
		/// Set only by LoadLanguage. Every user-facing text below reads from it, so it must be set
		/// before the first GetString call.
		/// </summary>
		System.Resources.ResourceManager rm;
		/// <summary>
		/// If io is given, that connection is used. Otherwise the first supported device found in
		/// col is used, or none at all.
		/// </summary>
		public FreqArbitraryForm(MivomexIOCollection col, MivomexIO io)
		{
			// Must come first: LoadSettings ends in LoadLanguage, which writes texts into the
			// controls created here.
			InitializeComponent();
			
			this.Icon = System.Drawing.Icon.FromHandle(
				((Bitmap)Properties.Resources.ResourceManager.GetObject(
				"MainIcon32")).GetHicon());
			// After this call rm is never null, because LoadSettings falls back to LoadLanguage
			// when the settings file is missing or unreadable. RefreshDevice and the axis titles
			// below depend on that.
			LoadSettings();

			// Load devicelist
			this.DeviceList = col;
			// Created before RefreshDevice, so that method always finds a device object to release
			// and reuse.
			this.Device = new HMDevice();
			// Test if there are some supported devices in the device list.

			if (io != null)
			{
				RefreshDevice(io);
			}
			else
			{
				// GetItems filters the collection to the three device types in SuppDevices. Only
				// the first match is connected.
				MivomexIOCollectionItem[] items = this.DeviceList.GetItems(SuppDevices);
				if ((items != null) && (items.Length > 0))
				{
					// RefreshDevice may still leave transfer disabled if this connection offers no
					// function generator.
					this.RefreshDevice(items[0].MivomexIO);
				}
			}
			// Initialize graph
			LineItem curve = this.zedGraphControl1.GraphPane.AddCurve("", null, Color.Blue);
			// Curve 0 in blue shows the curve of the grid's selected row. Its index is fixed and
			// used throughout the form.
			curve.Line.IsAntiAlias = true;
			curve.Line.IsOptimizedDraw = true;
			curve.Line.IsSmooth = false;
			// ForwardStep draws each sample as a flat step held until the next point, the way a
			// sampled waveform is output.
			curve.Line.StepType = StepType.ForwardStep;

			curve.Symbol.IsVisible = false;
			curve.Line.Width = 1f;

			// Curve 1 in red is the overlap result. It is hidden until an overlap mode is switched
			// on.
			curve = this.zedGraphControl1.GraphPane.AddCurve("", null, Color.Red);
			curve.Line.IsAntiAlias = false;
			curve.Line.IsOptimizedDraw = true;
			curve.Line.IsSmooth = false;
			curve.Line.StepType = StepType.ForwardStep;

			curve.Symbol.IsVisible = false;
			curve.Line.Width = 1f;

			this.zedGraphControl1.GraphPane.Border.IsVisible = false;
			this.zedGraphControl1.GraphPane.Fill.Color = SystemColors.Control;
			
			// Keeps label sizes fixed when the pane is resized, so the 10 pt scale fonts set below
			// stay 10 pt.
			this.zedGraphControl1.GraphPane.IsFontsScaled = false;
			this.zedGraphControl1.GraphPane.Title.IsVisible = false;
			this.zedGraphControl1.GraphPane.XAxis.Title.IsVisible = true;       
			this.zedGraphControl1.GraphPane.YAxis.Title.IsVisible = true;
			this.zedGraphControl1.GraphPane.XAxis.Scale.FontSpec.Size = 10f;
			this.zedGraphControl1.GraphPane.YAxis.Scale.FontSpec.Size = 10f;
			this.zedGraphControl1.GraphPane.XAxis.Title.Text = rm.GetString("Points");
			this.zedGraphControl1.GraphPane.YAxis.Title.Text = rm.GetString("Voltage");
			this.zedGraphControl1.GraphPane.YAxis.MajorGrid.IsVisible = true;
            
			this.zedGraphControl1.GraphPane.Legend.IsVisible = true;

			// Binds the grid and draws the first curve. At this point the list is still empty
			// because Load fills it later.
			this.RefreshCheckList();

			this.tSume.Checked = false;
			// Hidden at start, since tSume has just been unchecked and no overlap mode is active.
			this.dataGridView1.Columns["IsSelected"].Visible = this.tSume.Checked;

			this.lState.Text = rm.GetString("InfoNewCurve");
			this.tProgress.Visible = false;
		}

		/// <summary>
		/// Used when no specific connection is preselected. The first supported device in col is
		/// chosen.
		/// </summary>
		public FreqArbitraryForm(MivomexIOCollection col):
			this(col, null)
		{
		}
		
		/// <summary>
		/// CheckOnClick has already flipped tSume.Checked, so the value passed is the state after
		/// the click. The same applies to the three handlers below.
		/// </summary>
		private void tOverlap_Click(object sender, EventArgs e)
		{
			this.OverlapModeChanged(tSume.Checked, OverlapModeEnum.Sume);
		}
		/// <summary>
		/// Add the selected curves. (+) Mode
		/// </summary>
		private void sumeModeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.OverlapModeChanged(sumeModeToolStripMenuItem.Checked, OverlapModeEnum.Sume);
		}

		private void tProdukt_Click(object sender, EventArgs e)
		{
			this.OverlapModeChanged(tProdukt.Checked, OverlapModeEnum.Product);
		}

		private void produktToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.OverlapModeChanged(produktToolStripMenuItem.Checked, OverlapModeEnum.Product);
		}

		/// <summary>
		/// Changed over lap mode. This method should only called by controlls directly.
		/// There for we can assume that this is allways true!
		/// </summary>
		/// <param name="state">Direction of change state.</param>
		private void OverlapModeChanged(bool state, OverlapModeEnum mode)
		{
			int i = 0;
			
			// Set before branching, so the inner switches below act on the mode whose control was
			// clicked.
			this.OverlapMode = mode;
			if (!state)
			{
				DialogResult result = DialogResult.No;
				// With zero or one checked curve the question is skipped and result stays No, so
				// the default branch ends the mode silently.
				if (this.CurveList.SelectedCurves().Length > 1)
				{
					result = MessageBox.Show(rm.GetString("InfoSaveNewCurve"), "",
						MessageBoxButtons.YesNoCancel);
				}
				switch (result)
				{
					case DialogResult.Cancel:
						// Cancel undoes the click: the clicked mode is re-checked and the other
						// mode stays unchecked and disabled. The selection handler stays
						// subscribed, so the overlap curve keeps updating.
						switch (this.OverlapMode)
						{
							case OverlapModeEnum.Sume:
							this.tSume.Checked = !state;
							this.sumeModeToolStripMenuItem.Checked = !state;
							this.tProdukt.Checked = false;
							this.produktToolStripMenuItem.Checked = false;
							this.tProdukt.Enabled = false;
							this.produktToolStripMenuItem.Enabled = false;
							break;
							case OverlapModeEnum.Product:
							this.tSume.Checked = false;
							this.sumeModeToolStripMenuItem.Checked = false;
							this.tSume.Enabled = false;
							this.sumeModeToolStripMenuItem.Enabled = false;
							this.tProdukt.Checked = !state;
							this.produktToolStripMenuItem.Checked = !state;
							break;
						}
						break;
					case DialogResult.Yes:
						// Add temp curvas as a new curve to list.
						// Add a new curve with the data of temp curve.
						double[] data = new double[
							this.zedGraphControl1.GraphPane.CurveList[1].Points.Count];
						for (i = 0; i < data.Length; i++)
						{
							// Only the Y values are copied. The new curve gets the point count of
							// the displayed overlap curve, which is the length of the longest
							// checked curve.
							data[i] = this.zedGraphControl1.GraphPane.CurveList[1].Points[i].Y;
						}
						// Removing a new delegate works because delegates compare equal by target
						// and method. This stops recomputation before the list is changed below.
						this.CurveList.SelectionIsChaned -= 
							new SelectionIsChanchedEventHandler(CurveList_SelectionIsChaned);
						FreqCurveForList newcurve = new FreqCurveForList("New curve", data);
						// Check if curve name is unique
						i = 0;
						string name = newcurve.Name;
						// A single pass in list order, bumping the suffix on every name match.
						// With "New curve" followed by "New curve (1)" in the list, the name
						// becomes "New curve (1)" and then "New curve (2)".
						foreach (FreqCurveForList listcurve in this.CurveList)
						{
							if (listcurve.Name == newcurve.Name)
							{
								i++;
								newcurve.Name = name + " (" + i.ToString() + ")";
							}
						}
						lState.Text = string.Format(rm.GetString("InfoNewCurveAdded"), newcurve.Name);
						this.CurveList.Add(newcurve);
						this.zedGraphControl1.GraphPane.CurveList[1].IsVisible = false;
						this.zedGraphControl1.GraphPane.CurveList[1].Label.Text = "";
						this.RefreshCheckList();
						// The new curve is the last row. Selecting it and calling RowEnter shows
						// it as graph curve 0.
						this.dataGridView1.Rows[this.dataGridView1.Rows.Count - 1].Selected = true;
						this.dataGridView1_RowEnter(this.dataGridView1,
							new DataGridViewCellEventArgs(0, 0));

						// state is false here, so the checkbox column is hidden again.
						this.dataGridView1.Columns["IsSelected"].Visible = state;
						switch (this.OverlapMode)
						{
							case OverlapModeEnum.Sume:
							case OverlapModeEnum.Product:
								this.OverlapMode = OverlapModeEnum.None;
								// state is false, so this unchecks all four mode controls.
								this.tSume.Checked = state;
								this.sumeModeToolStripMenuItem.Checked = state;
								this.tProdukt.Checked = state;
								this.produktToolStripMenuItem.Checked = state;

								this.tSume.Enabled = true;
								this.sumeModeToolStripMenuItem.Enabled = true;
								this.tProdukt.Enabled = true;
								this.produktToolStripMenuItem.Enabled = true;

								this.tEdit.Enabled = true;
								this.editToolStripMenuItem.Enabled = true;
								break;
						}
						foreach (FreqCurveForList curve in this.CurveList)
						{
							curve.IsSelected = false;
						}
						break;
					default:
						lState.Text = "";
						this.dataGridView1.Columns["IsSelected"].Visible = state;
						
						this.CurveList.SelectionIsChaned -= 
							new SelectionIsChanchedEventHandler(CurveList_SelectionIsChaned);
						// Hides the overlap curve and its legend entry. The computed points stay
						// assigned until the mode is switched on again.
						this.zedGraphControl1.GraphPane.CurveList[1].IsVisible = false;
						this.zedGraphControl1.GraphPane.CurveList[1].Label.Text = "";
						
						this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);

						switch (this.OverlapMode)
						{
							case OverlapModeEnum.Sume:
							case OverlapModeEnum.Product:
								this.OverlapMode = OverlapModeEnum.None;
								this.tSume.Checked = state;
								this.sumeModeToolStripMenuItem.Checked = state;
								this.tProdukt.Checked = state;
								this.produktToolStripMenuItem.Checked = state;
								break;
						}
						this.tSume.Enabled = true;
						this.sumeModeToolStripMenuItem.Enabled = true;
						this.tProdukt.Enabled = true;
						this.produktToolStripMenuItem.Enabled = true;
						this.tEdit.Enabled = true;
						this.editToolStripMenuItem.Enabled = true;

						if (result != DialogResult.Cancel)
						{
							foreach (FreqCurveForList curve in this.CurveList)
							{
								curve.IsSelected = false;
							}
						}
						break;
				}
			}
			else
			{
				// Set second curv on zero
				this.TempCurve = new FreqCurveForList(new FreqCurve("", 0));
				this.zedGraphControl1.GraphPane.CurveList[1].Points = this.TempCurve;
				switch (mode)
				{
					case OverlapModeEnum.Product:
						this.zedGraphControl1.GraphPane.CurveList[1].Label.Text = rm.GetString("Product");
						break;
					case OverlapModeEnum.Sume:
						this.zedGraphControl1.GraphPane.CurveList[1].Label.Text = rm.GetString("Sume");
						break;
				}
				this.zedGraphControl1.GraphPane.CurveList[1].Label.IsVisible = true;
				this.zedGraphControl1.GraphPane.CurveList[0].Label.IsVisible = true;
				// Display second curv
				this.zedGraphControl1.GraphPane.CurveList[1].IsVisible = true;
				lState.Text = rm.GetString("InfoCheckMoreCurve");

				this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);
				this.dataGridView1.Columns["IsSelected"].Visible = state;
				// From here on every change of a curve's IsSelected flag recomputes graph curve 1
				// through CurveList_SelectionIsChaned.
				this.CurveList.SelectionIsChaned +=
					new SelectionIsChanchedEventHandler(CurveList_SelectionIsChaned);
				// Edit is locked while combining, because it replaces or appends list entries that
				// the overlap result is based on.
				this.tEdit.Enabled = false;
				this.editToolStripMenuItem.Enabled = false;
				switch (this.OverlapMode)
				{
					case OverlapModeEnum.Sume:
						this.tSume.Checked = state;
						this.sumeModeToolStripMenuItem.Checked = state;
						// In sum mode the product controls are disabled and, since state is true
						// here, unchecked. The product case mirrors this.
						this.tProdukt.Enabled = false;
						this.produktToolStripMenuItem.Enabled = false;
						this.tProdukt.Checked = !state;
						this.produktToolStripMenuItem.Checked = !state;
						break;
					case OverlapModeEnum.Product:
						this.tSume.Checked = !state;
						this.sumeModeToolStripMenuItem.Checked = !state;
						this.tSume.Enabled = false;
						this.sumeModeToolStripMenuItem.Enabled = false;
						this.tProdukt.Checked = state;

						this.produktToolStripMenuItem.Checked = state;
						break;
				}
				if (this.dataGridView1.SelectedRows.Count > 0)
				{
					// The row shown at the moment becomes the first checked curve of the
					// combination.
					this.CurveList[this.dataGridView1.SelectedRows[0].Index].IsSelected = true;
				}
			}
		}

		/// <summary>
		/// Subscribed only while an overlap mode is on. It replaces the points of graph curve 1 and
		/// rescales the axes to fit the new result.
		/// </summary>
		void CurveList_SelectionIsChaned(object sender, SelectionIsChanchedEventArgs e)
		{
			this.TempCurve = this.CalcNewOverlapCurve();
			this.zedGraphControl1.GraphPane.CurveList[1].Points = this.TempCurve;
			this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);
		}
		/// <summary>
		/// Calc a new overlapped curve
		/// </summary>
		/// <returns></returns>
		private FreqCurveForList CalcNewOverlapCurve()
		{
			if (this.OverlapMode == OverlapModeEnum.None)
			{
				// Used when the handler fires after the mode has ended. Graph curve 1 then gets an
				// empty curve.
				return new FreqCurveForList();
			}
			List<double> newdata = new List<double>();
			FreqCurveForList[] curves = this.CurveList.SelectedCurves();

			foreach(FreqCurveForList curve in curves)
			{
				if (curve.Points.Length > newdata.Count)
				{
					uint range = (uint)(curve.Points.Length - newdata.Count);
					// The new tail is zero, which is neutral for a sum. Product mode then
					// overwrites it with ones, which are neutral for a product.
					newdata.AddRange(new double[range]);
					if (this.OverlapMode == OverlapModeEnum.Product)
					{
						for (int i = newdata.Count - (int)range; i < newdata.Count; i++)
						{
							newdata[i] = 1;
						}
					}
				}
				
				switch (this.OverlapMode)
				{
					case OverlapModeEnum.Product:
						for (int i = 0; (i < curve.Points.Length) && (i < newdata.Count); i++)
						{
							newdata[i] = newdata[i] * curve.Points[i];
						}
						break;
					case OverlapModeEnum.Sume:
						for (int i = 0; (i < curve.Points.Length) && (i < newdata.Count); i++)
						{
							newdata[i] = newdata[i] + curve.Points[i];
						}
						break;
				}
			}
			// Named "Overlap". The grid and list never see this curve unless the user saves it
			// when leaving the mode.
			return new FreqCurveForList("Overlap", newdata.ToArray());
		}

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
			// A checkbox cell normally stores its value only when it loses focus. Committing here
			// sets IsSelected at once, so the overlap curve updates on the click.
			if (this.dataGridView1.Columns["IsSelected"].Index == e.ColumnIndex)
			{
				// If check box is clicked submit change immediately
				dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
        }

        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
			this.AddCurveToList();
        }

        private void tRemove_Click(object sender, EventArgs e)
        {
			// true makes RemoveCurveFromList ask for confirmation first.
			this.RemoveCurveFromList(true);
        }

        /// <summary>
        /// Ignores the event arguments and reads SelectedRows instead. Other methods call it with
        /// dummy (0,0) arguments to redraw after changing the selection.
        /// </summary>
        private void dataGridView1_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
			if (this.dataGridView1.SelectedRows.Count > 0)
			{
				// The list item itself is assigned as ZedGraph's point source, so the graph reads
				// the curve's values directly.
				this.zedGraphControl1.GraphPane.CurveList[0].Points =
					this.CurveList[this.dataGridView1.SelectedRows[0].Index];
				this.zedGraphControl1.GraphPane.CurveList[0].Label.Text =
					this.CurveList[this.dataGridView1.SelectedRows[0].Index].Name;
				this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);
			}							
        }

        /// <summary>
        /// Wired to the grid, both strips, the tool strip and the graph, so Space toggles the
        /// current row's check from any of them. The form's own KeyDown for F1 is separate.
        /// </summary>
        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
			if (this.dataGridView1.SelectedRows.Count > 0)
			{
				switch (e.KeyCode)
				{
					case Keys.Space:
						// Changing IsSelected in code can also trigger the overlap recomputation
						// while a mode is active. The Refresh below redraws the checkbox.
						this.CurveList[this.dataGridView1.SelectedRows[0].Index].IsSelected =
							!this.CurveList[this.dataGridView1.SelectedRows[0].Index].IsSelected;
						// Refresh
						this.dataGridView1.Refresh();
						break;
				}
			}
        }
		/// <summary>
		/// Remove selected curves.
		/// </summary>
		private void RemoveCurveFromList(bool ask)
		{
			DialogResult result = DialogResult.No;
			if (!ask)
			{
				result = DialogResult.Yes;
			}
			else
			{
				result = MessageBox.Show(rm.GetString("InfoAreYouSure"), "", MessageBoxButtons.YesNo);
			}
			if (result == DialogResult.Yes)
			{
				// Remove only one curve, not more than one for the moment.
				if (this.dataGridView1.SelectedRows.Count > 0)
				{
					this.lState.Text = string.Format(rm.GetString("InfoCurveRemoved"),
						this.CurveList[this.dataGridView1.SelectedRows[0].Index].Name);
					// Store index to make sure that one curve are selected after remove.
					int index = this.dataGridView1.SelectedRows[0].Index;
					// Remove curve
					this.CurveList.Remove(this.CurveList[this.dataGridView1.SelectedRows[0].Index]);
					// Refresh Datagridview
					this.RefreshCheckList();
					// Keeps the stored index within the shortened list. With 3 rows and row 2
					// removed, 2 rows remain and index becomes 1.
					if (index > this.dataGridView1.Rows.Count - 1)
					{
						index = this.dataGridView1.Rows.Count - 1;
					}
					if (index > 0)
					{
						this.dataGridView1.Rows[index].Selected = true;
					}
					this.dataGridView1_RowEnter(this.dataGridView1,
						new DataGridViewCellEventArgs(0, 0));					
				}
				// An empty list would leave the removed curve still drawn. It is replaced here by
				// a curve with no points.
				if (this.CurveList.Count == 0)
				{
					this.TempCurve = new FreqCurveForList("", new double[0]);
					this.zedGraphControl1.GraphPane.CurveList[0].Points = this.TempCurve;
					this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);
				}
			}
		}

		private void AddCurveToList()
		{
			// The wizard gets the same resource manager so its texts match the chosen language.
			FreqCurveWizardForm wizard = new FreqCurveWizardForm(rm);
			DialogResult result = wizard.ShowDialog();
			// The wizard signals a finished curve with Yes. Any other result adds nothing.
			if (result == DialogResult.Yes)
			{
				this.lState.Text = string.Format(rm.GetString("InfoNewCurveAdded"),
					wizard.Curve.Name);
				this.CurveList.Add(new FreqCurveForList(wizard.Curve));
				this.RefreshCheckList();
				if (this.dataGridView1.Rows.Count > 0)
				{
					// The new curve is appended, so selecting the last row shows it in the graph.
					this.dataGridView1.Rows[this.dataGridView1.Rows.Count - 1].Selected = true;
					this.dataGridView1_RowEnter(this.dataGridView1,
						new DataGridViewCellEventArgs(0, 0));
				}
                
			}
			else
			{
				this.lState.Text = string.Format("");
			}
		}

		#region New Device management

        /// <summary>
        /// The menu is rebuilt each time it opens, so it reflects the current contents of the
        /// connection collection.
        /// </summary>
        private void TStripButton_Device_DropDownOpening(object sender, EventArgs e)
        {
			this.deviceToolStripMenuItem.DropDown.Items.Clear();
			MivomexIOCollectionItem[] items = this.DeviceList.GetItems(SuppDevices);
			if (items.Length == 0)
			{
				// With no supported device, a single entry is shown that only explains where
				// devices are added.
				ToolStripMenuItem item = new ToolStripMenuItem(rm.GetString("Pleaseadddevice"));
				item.Click += new EventHandler(TStripButton_AddDevice_ButtonClick);
				item.ToolTipText = item.Text;
				item.ImageScaling = ToolStripItemImageScaling.None;
				this.deviceToolStripMenuItem.DropDown.Items.Add(item);
			}
			else
			{
                ToolStripMenuItem deviceMenuItem = new ToolStripMenuItem();
				foreach (MivomexIOCollectionItem device in items)
				{
					deviceMenuItem = new ToolStripMenuItem(device.MivomexIO.Name);
					
					// The connection is kept in Tag so ChangeDevice_Click knows which device to
					// connect.
					deviceMenuItem.Tag = device.MivomexIO;
					deviceMenuItem.Click += new EventHandler(this.ChangeDevice_Click);
					deviceMenuItem.Image = device.Image;
					// Shows the connection type followed by the first connection parameter.
					deviceMenuItem.ToolTipText =
						device.MivomexIO.ConnectionsType.ToString() + " " + device.MivomexIO.GetParameter()[0];
					deviceMenuItem.ImageScaling = ToolStripItemImageScaling.None;
					// Compared by reference against the currently used connection to place the
					// check mark.
					if (this.Device.MivomexIO == device.MivomexIO)
					{
						deviceMenuItem.Checked = true;
					}
					else
					{
						deviceMenuItem.Checked = false;
					}
					this.deviceToolStripMenuItem.DropDown.Items.Add(deviceMenuItem);
				}
			}
        }

        private void ChangeDevice_Click(object sender, EventArgs e)
        {
			// Switches devices first and then offers an immediate transfer of the selected curve
			// to the new device.
			this.RefreshDevice((MivomexIO)((ToolStripMenuItem)sender).Tag);
			DialogResult result = MessageBox.Show(rm.GetString("InfoTransferCurve"),
				"", MessageBoxButtons.YesNo);
			if (result == DialogResult.Yes)
			{
				this.TransferCurve();
			}
        }

		/// <summary>
		/// Changed connected device.
		/// </summary>
		/// <param name="io">New device.</param>
		private void RefreshDevice(MivomexIO io)
		{
			if (this.Device != null)
			{
			// First release device if one are blocked.
			this.Device.IsBusy = false;
			}
			else
			{
				this.Device = new HMDevice();
			}
			this.Device.ChooseDevice(io);
			Device.IsBusy = true;
			// ChooseDevice leaves Functiongenerator null when the connection offers no generator,
			// and the else branch below handles that.
			if (this.Device.Functiongenerator != null)
			{
				this.tTransfer.Enabled = true;
				this.transferToolStripMenuItem.Enabled = true;
				this.tDevice.Text = this.Device.Device + " (" + this.Device.MivomexIO.Serialnumber + ")";
				io.IsBusy = true;
			}
			else
			{
				this.tTransfer.Enabled = false;
				this.transferToolStripMenuItem.Enabled = false;
				this.tDevice.Text = rm.GetString("InfoDeviceNotConnected");
			}
		}
		#endregion

		private void TStripButton_AddDevice_ButtonClick(object sender, EventArgs e)
        {
			MessageBox.Show(rm.GetString("you_can_add_new_device_at_the_mainwindow_of_HMExplorer"));
        }

		/// <summary>
		/// Start transfer of a curve to the device.
		/// </summary>
		private void TransferCurve()
		{
			if ((this.Device != null) && (this.Device.Functiongenerator != null))
			{
				if (this.dataGridView1.SelectedRows.Count > 0)
				{
					ITransferringCurve transfer = (ITransferringCurve)this.Device.Functiongenerator;
					if (transfer != null)
					{
						transfer.CurveTransferringProgressChanged +=
							new CurveTransferringProgressChangedEventHandler(
							Interface_CurveTransferringProgressChanged);
						transfer.CurveTransferringProgressReady +=
							new CurveTransferringReadyEventHandler(
							Interface_CurveTransferringProgressReady);
					}
					// Deactivate acces during transfer is in process.
					this.deviceToolStripMenuItem.Enabled = false;
					// Blocks a second transfer or a device change while this one runs. Only the
					// ready handler enables them again.
					this.transferToolStripMenuItem.Enabled = false;
					this.tTransfer.Enabled = false;
					this.tProgress.Visible = true;
					this.tProgress.Value = 0;
					this.lState.Text = rm.GetString("Progress");
					this.Device.Functiongenerator.TransferCurve(this.CurveList[
						this.dataGridView1.SelectedRows[0].Index].Points,
						this.CurveList[this.dataGridView1.SelectedRows[0].Index].Frequency);
				}
				else
				{
					MessageBox.Show(rm.GetString("InfoCurveNotSelected"));
				}
			}
			else
			{
				// Without a generator, transfer is disabled so it cannot be started again until
				// another device is chosen.
				this.tTransfer.Enabled = false;
				this.transferToolStripMenuItem.Enabled = false;
				this.tDevice.Text = rm.GetString("InfoDeviceNotConnected");
				MessageBox.Show(rm.GetString("InfoDeviceNotSelected"));
			}
		}

		void Interface_CurveTransferringProgressReady(object sender, CurveTransferringReadyEventArgs e)
		{
			ITransferringCurve transfer = (ITransferringCurve)this.Device.Functiongenerator;
			this.deviceToolStripMenuItem.Enabled = true;
			this.transferToolStripMenuItem.Enabled = true;
			this.tTransfer.Enabled = true;
			this.tProgress.Visible = false;
			// Amplitude and offset are shown with three decimals and a literal " V", so 1.5
			// becomes "1.500 V".
			this.lState.Text = string.Format(rm.GetString("InfoTransferIsFinished"),
				e.Amplitude.ToString("0.000 V"), e.Offset.ToString("0.000 V"));
			// Unsubscribing here keeps the next transfer from adding a second handler pair to the
			// same generator.
			if (transfer != null)
			{
				transfer.CurveTransferringProgressChanged -=
					new CurveTransferringProgressChangedEventHandler(
					this.Interface_CurveTransferringProgressChanged);
				transfer.CurveTransferringProgressReady -=
					new CurveTransferringReadyEventHandler(
					this.Interface_CurveTransferringProgressReady);
			}
		}

		void Interface_CurveTransferringProgressChanged(object sender, CurveTransferringProgressChangedEventArgs e)
		{
			// Only Loading moves the progress bar and Error shows the message. Preparing and
			// Applying leave the display unchanged.
			switch (e.Stage)
			{
				case TransferringCurveStage.Loading:
					this.tProgress.Value = e.Percentage;
					break;
				case TransferringCurveStage.Error:
					MessageBox.Show(e.Error.ToString());
					break;
				case TransferringCurveStage.Preparing:
				case TransferringCurveStage.Applying:
					break;
			}
		}

        private void tTransfer_Click(object sender, EventArgs e)
        {
			this.TransferCurve();
        }

        /// <summary>
        /// Restores window size and location from Arbitrary.set. The values are read in the order
        /// SaveLokalSettings writes them: size, location, then window state, which is read and
        /// ignored. On any failure, including a type the binder rejects, the window falls back to
        /// 500 by 400.
        /// </summary>
        private void LoadLokalSettings()
        {
			// Load and adjust settings of last use
			string file = this.SettingsPath + "Arbitrary.set";
			try
			{
				if (!Directory.Exists(this.SettingsPath))
				{
					Directory.CreateDirectory(this.SettingsPath);
				}	
				if (File.Exists(file))
				{


					Stream stream = File.OpenRead(file);
					if (stream != null)
					{
						// Stream should not be null
						BinaryFormatter binformat = new BinaryFormatter();
						// Limits deserialization to Size, Point and FormWindowState. Any other
						// type throws and ends in the catch block below.
						binformat.Binder = new SettingsBinder();
						this.Size = (Size)binformat.Deserialize(stream);
						this.Location = (Point)binformat.Deserialize(stream);
						binformat.Deserialize(stream);
						stream.Close();
						this.Invalidate();
					}
				}
			}
			catch (Exception ex)
			{
				Console.Write(ex.Message);
				this.Size = new Size(500, 400);
				if (this.Parent != null)
				{
					this.Location = this.Parent.Location;
				}
			}
        }

        /// <summary>
        /// Writes size, location and window state in the order LoadLokalSettings expects. Any error
        /// is only written to the console.
        /// </summary>
        private void SaveLokalSettings()
        {
			// Save settings for next use
			string file = this.SettingsPath + "Arbitrary.set";
			try
			{
				Directory.CreateDirectory(this.SettingsPath);
				if (!File.Exists(file))
				{
					File.Create(file).Close();
				}

				if (File.Exists(file))
				{

					Stream stream = File.Open(file, FileMode.OpenOrCreate);
					if (stream != null)
					{
						// Stream should not be null
						BinaryFormatter binformat = new BinaryFormatter();
						binformat.Serialize(stream, this.Size);
						binformat.Serialize(stream, this.Location);
						binformat.Serialize(stream, this.WindowState);
						stream.Close();
						this.Invalidate();
						this.Refresh();
					}
				}
			}
			catch (Exception ex)
			{
				Console.Write(ex.Message);
			}
        }

        private void FreqArbitraryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
			// The curve list is stored as XML in the module's settings folder and read back by
			// FreqArbitraryForm_Load.
			FreqCurveList.SerializeToXML(this.CurveList, this.SettingsPath, "FreqCurveList", true);
			if (this.Device != null)
				this.Device.IsBusy = false;
			this.SaveLokalSettings();
        }

        /// <summary>
        /// Replaces the empty list from the constructor with the stored one, if there is one.
        /// Window geometry is restored last.
        /// </summary>
        private void FreqArbitraryForm_Load(object sender, EventArgs e)
        {
			FreqCurveList templist = FreqCurveList.SerializeFromXML(
				this.SettingsPath, "FreqCurveList");
			if (templist != null)
			{
				this.CurveList.Clear();
				this.CurveList = templist;
			}
			// With no stored curves, a sine is built from -1 to 1 with two periods in 500 points,
			// appended, and then removed again without asking.
			if ((this.CurveList != null) && (this.CurveList.Count == 0))
			{
				Sinus sinus = new Sinus();
				sinus.AmplitudeHigh = 1;
				sinus.AmplitudeLow = -1;
				sinus.AnzahlDerPerioden = 2;
				sinus.Punkte = 500;
				sinus.RefreshEventArgs();
				this.CurveList.Add(new FreqCurveForList(sinus.Curve));
				this.RefreshCheckList();
				// Removes the selected row without confirmation. With the list empty, the graph
				// gets an empty curve.
				this.RemoveCurveFromList(false);
			}
			this.RefreshCheckList();
			this.lState.Text = string.Format("");
			this.LoadLokalSettings();
        }

        private void tEdit_Click(object sender, EventArgs e)
        {
			this.StartEdit();
        }
		/// <summary>
		/// Start edit routine.
		/// </summary>
		private void StartEdit()
		{
			FreqCurveEditForm edit = new FreqCurveEditForm(rm);
			if (this.dataGridView1.SelectedRows.Count > 0)
			{
				edit.Curve = this.CurveList[this.dataGridView1.SelectedRows[0].Index];
			}
			switch (edit.ShowDialog())
			{
				case DialogResult.Yes:
					this.CurveList.Add(new FreqCurveForList(edit.Curve));
					this.RefreshCheckList();
					if (this.dataGridView1.Rows.Count > 0)
					{
						this.dataGridView1.Rows[this.dataGridView1.Rows.Count - 1].Selected = true;
						this.dataGridView1_RowEnter(this.dataGridView1,
							new DataGridViewCellEventArgs(0, 0));
					}
					break;
				case DialogResult.OK:
					// The OK path reads SelectedRows[0] and therefore relies on a row being
					// selected.
					int i = this.dataGridView1.SelectedRows[0].Index;
					this.CurveList[this.dataGridView1.SelectedRows[0].Index] =
						new FreqCurveForList(edit.Curve);
					this.RefreshCheckList();
					if (this.dataGridView1.Rows.Count > 0)
					{
						this.dataGridView1.Rows[i].Selected = true;
						this.dataGridView1_RowEnter(this.dataGridView1,
							new DataGridViewCellEventArgs(0, 0));
					}
					break;
			}
		}

		/// <summary>
		/// Reads Global.set as five consecutive objects. Only the third (curve folder) and fifth
		/// (language name) are kept. Whatever happens, rm is set before returning, from the stored
		/// language or from the en-US default.
		/// </summary>
		private void LoadSettings()
		{
            string file = this.SettingsPathGlobal + "Global.set";
			try
			{
				if (File.Exists(file))
				{
					Stream stream = File.OpenRead(file);
					if (stream != null)
					{
						// Stream should not be null
						BinaryFormatter binformat = new BinaryFormatter();
						binformat.Binder = new SettingsBinder();
						// The first, second and fourth objects must still be read so the stream
						// reaches the third and fifth.
						binformat.Deserialize(stream);
						binformat.Deserialize(stream);
                        this.CurvePath = (string)binformat.Deserialize(stream);
						binformat.Deserialize(stream);
                        this.Language = (string)binformat.Deserialize(stream);
						stream.Close();
						this.Invalidate();
					}
					this.Refresh();
                    this.LoadLanguage();
				}
			}
			catch (Exception ex)
			{
				Console.Write(ex.Message);
			}
			// Covers a missing file and any exception before LoadLanguage was reached, so rm is
			// never left null.
			if (this.rm == null)
			{
				this.LoadLanguage();
			}
		}
        /// <summary>
        /// Chooses the English or German resource set from Language, falling back to English for
        /// unknown names. It then relabels the menus, buttons and status labels and sets the window
        /// title.
        /// </summary>
        private void LoadLanguage()
        {
            switch (this.Language)
            {
                case "en-US":
                    rm = new System.Resources.ResourceManager("PriraRel.Lang_en",
                        typeof(FreqArbitraryForm).Assembly);
                    break;
                case "de-DE":
                    rm = new System.Resources.ResourceManager("PriraRel.Lang_de",
                        typeof(FreqArbitraryForm).Assembly);
                    break;
                default:
                    rm = new System.Resources.ResourceManager("PriraRel.Lang_en",
                        typeof(FreqArbitraryForm).Assembly);
                    break;
            }
            this.fileToolStripMenuItem.Text = rm.GetString("File");
			this.curveToolStripMenuItem.Text = rm.GetString("Curve");
			this.deviceToolStripMenuItem.Text = rm.GetString("Device");
			this.helpToolStripMenuItem.Text = rm.GetString("Help");
			this.tProdukt.Text = rm.GetString("Product");
			this.produktToolStripMenuItem.Text = rm.GetString("Product");
			this.tSume.Text = rm.GetString("Sume");
			this.sumeModeToolStripMenuItem.Text = rm.GetString("Sume");
			this.editToolStripMenuItem.Text = rm.GetString("Edit");
			this.tEdit.Text = rm.GetString("Edit");
			this.importToolStripMenuItem1.Text = rm.GetString("Import");
			this.exportToolStripMenuItem.Text = rm.GetString("Export");
			this.exitToolStripMenuItem.Text = rm.GetString("Exit");
			this.tTransfer.Text = rm.GetString("Transfer");
			this.transferToolStripMenuItem.Text = rm.GetString("Transfer");
			// Overwrites any earlier device text. RefreshDevice runs after this in the constructor
			// and sets the real status.
			this.tDevice.Text = rm.GetString("Device");
			this.addToolStripMenuItem.Text = rm.GetString("NewCurve");
			this.tAddStandardCurve.Text = rm.GetString("New");
			this.removeStripMenuItem1.Text = rm.GetString("Remove");
			this.tRemove.Text = rm.GetString("Remove");
			this.tDeviceLabel.Text = rm.GetString("tDeviceLabel");
			this.kopierenToolStripMenuItem.Text = rm.GetString("Copy");
			this.resetToolStripMenuItem.Text = rm.GetString("Reset");
            this.Text = GetInfoForExplorer(this.Language)[0];
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
			Close();
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the same help page as F1 in FreqArbitraryForm_KeyDown, in the current
            // language.
            Calraro.Common.ExplorerCallHelp(this, Language,
                "Arbitrary\\Hilfe fuer PriraRel.htm");
        }

        private void FreqArbitraryForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so F1 reaches this handler whichever control has focus.
            if (e.KeyCode == Keys.F1) {
				Calraro.Common.ExplorerCallHelp(this, Language, 
				    "Arbitrary\\Hilfe fuer PriraRel.htm");
			}	
        }

        private void importToolStripMenuItem1_Click(object sender, EventArgs e)
        {
			CurveImportForm import = new CurveImportForm(CurveImportType.FreqCurve, rm);
			DialogResult result = import.ShowDialog();
			// Only OK adds the imported curve. The new row is not selected, so the graph keeps
			// showing the previous curve.
			if (result == DialogResult.OK)
			{
				this.CurveList.Add(new FreqCurveForList(import.FreqCurve));
				this.RefreshCheckList();
			}
			this.lState.Text = "";
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
			if (this.dataGridView1.SelectedRows.Count == 0)
			{
				MessageBox.Show(rm.GetString("InfoCurveNotSelected"));
				return;
			}
			SaveFileDialog save = new SaveFileDialog();
			// Filter 1 (CSV) is preselected. The same CSV text is written whichever filter is
			// chosen.
			save.Filter = "CSV Files (*.csv)|*.csv|Curve (*.curve)|*.curve";
			save.InitialDirectory = this.CurvePath;
			save.FileName = this.CurveList[this.dataGridView1.SelectedRows[0].Index].Name;
			save.FilterIndex = 1;
			save.RestoreDirectory = true;

			if (save.ShowDialog() == DialogResult.OK)
			{
                string format = "{0}";
                // The culture's decimal separator is swapped for "." so files are the same under
                // any locale. In a culture with a comma separator, 0,5 is written as 0.5.
                string dseparator = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
                char separator = ';';
                string dseparator2 = ".";

                // This is the only supported datatype - *.csv
                StreamWriter Output = new StreamWriter(save.FileName);
                // Writes two header lines, "#Frequency;<value>" and "#Pointscount;<n>", then a "v"
                // column line and one value per line.
                Output.WriteLine("#Frequency" + separator + "{0}",
                    this.CurveList[this.dataGridView1.SelectedRows[0].Index].Frequency);
                Output.WriteLine("#Pointscount" + separator + "{0}",
                    this.CurveList[this.dataGridView1.SelectedRows[0].Index].Points.Length);
                Output.WriteLine(format, "v");

                foreach (double point in this.CurveList[this.dataGridView1.SelectedRows[0].Index].Points)
                {
                    double p = point;
                    Output.WriteLine(format, p.ToString().Replace(dseparator, dseparator2));
                }
                Output.Close();
            }
		}

        /// <summary>
        /// The KeyPress filter is attached only when an editor opens in the Frequency column.
        /// </summary>
        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
			if (this.dataGridView1.CurrentCell.ColumnIndex ==
				this.dataGridView1.Columns["Frequency"].Index)
			{
				e.Control.KeyPress += new KeyPressEventHandler(EditingControl_KeyPress);
			}
                
        }

        void EditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
			// Checked again because the grid can reuse one editing control for other text cells,
			// and this handler stays attached to it.
			if (this.dataGridView1.CurrentCell.ColumnIndex ==
				this.dataGridView1.Columns["Frequency"].Index)
			{
				// Lets through control keys such as Backspace, digits, and the first character of
				// the culture's decimal and group separators. Everything else is dropped.
				if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) &&
					e.KeyChar != NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0] &&
					e.KeyChar != NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator[0])
				{
					e.Handled = true;
				}
			}
        }
		/// <summary>
		/// Refresh the checklist and show all current available curves.
		/// </summary>
		private void RefreshCheckList()
		{
			// Setting null first forces the grid to rebuild its rows and columns, even though the
			// list object is the same.
			this.dataGridView1.DataSource = null;
			this.dataGridView1.DataSource = this.CurveList;
			this.dataGridView1_RowEnter(this.dataGridView1,
				new DataGridViewCellEventArgs(0, 0));
			this.dataGridView1.Columns["IsSelected"].Width = 40;
			// Keeps the checkbox column in step with the overlap mode after every rebind.
			if (this.OverlapMode == OverlapModeEnum.None)
			{
				this.dataGridView1.Columns["IsSelected"].Visible = false;
			}
			else
			{
				this.dataGridView1.Columns["IsSelected"].Visible = true;
			}
			this.dataGridView1.Columns["Name"].AutoSizeMode =
				DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridView1.Columns["Count"].Width = 60;
			this.dataGridView1.Columns["Frequency"].DefaultCellStyle.Format = "";
			dataGridView1.Columns["Frequency"].DefaultCellStyle.Alignment =
				DataGridViewContentAlignment.MiddleCenter;
			this.dataGridView1.Columns["Count"].HeaderText = rm.GetString("Length");
			this.dataGridView1.Columns["Name"].HeaderText = rm.GetString("Name");
			this.dataGridView1.Columns["Frequency"].HeaderText = rm.GetString("Frequency");
			this.dataGridView1.Columns["IsSelected"].HeaderText = "";
		}

		private void resetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Undoes any zoom or pan and redraws the graph. It acts only when raised by the menu
			// item.
			if (sender != null)
			{
				this.zedGraphControl1.RestoreScale(this.zedGraphControl1.GraphPane);
				this.zedGraphControl1.Invalidate();
			}
		}

		/// <summary>
		/// Restricts the settings files to the types they are expected to hold.
		/// </summary>
		private sealed class SettingsBinder : SerializationBinder
		{
			private static readonly Type[] AllowedTypes = new Type[] {
				typeof(Size), typeof(Point), typeof(FormWindowState) };

			/// <summary>
			/// Matches only on the full type name and ignores the assembly name. Anything not in
			/// the list throws SerializationException.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				foreach (Type type in AllowedTypes)
				{
					if (type.FullName == typeName)
					{
						return type;
					}
				}
				throw new SerializationException("Type not allowed in settings: " + typeName);
			}
		}
	}
}
