/*
 * Keeps two grids, one for the operation and one for the questionable status register, in step
 * with the worker in both directions. A finished settings read or a received measurement fills the
 * grids through Fill while the refreshing flag is set. User edits go through Grid_CellValueChanged
 * into the settings object and mark it for the next write. The grids stay empty until the Worker
 * property is set, which subscribes to the worker and fills them once.
 */
using System;
using System.Windows.Forms;

namespace Power
{
    /// <summary>
    /// Shows the operation and questionable status registers of the worker's settings: per bit
    /// its name, enable and transition filter (editable, written with the next settings write)
    /// and the last event and condition words the worker read. Closing by the frame only hides it.
    /// </summary>
    public class EventRegisterForm : Form
    {
        private bgPowerWorker _Worker;
        private DataGridView gOperation = new DataGridView();
        private DataGridView gQuestioanable = new DataGridView();
        private Label lState = new Label();

        public EventRegisterForm()
        {
            this.Text = "Status registers";
            this.Width = 420;
            this.Height = 560;
            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Orientation = Orientation.Horizontal;
            foreach (DataGridView g in new DataGridView[] { gOperation, gQuestioanable })
            {
                g.Dock = DockStyle.Fill;
                g.AllowUserToAddRows = false;
                g.AllowUserToDeleteRows = false;
                g.RowHeadersVisible = false;
                g.Columns.Add(new DataGridViewTextBoxColumn() { Name = "Name", ReadOnly = true });
                g.Columns.Add(new DataGridViewCheckBoxColumn() { Name = "Enable" });
                // The combo column holds enum values taken from Enum.GetValues, so an edited cell
                // value can be cast straight back to the enum.
                DataGridViewComboBoxColumn c = new DataGridViewComboBoxColumn() { Name = "Conditional", ValueType = typeof(HMC8015ConditionalEventRegisterEnum) };
                c.DataSource = Enum.GetValues(typeof(HMC8015ConditionalEventRegisterEnum));
                g.Columns.Add(c);
                g.Columns.Add(new DataGridViewCheckBoxColumn() { Name = "Event", ReadOnly = true });
                g.CellValueChanged += new DataGridViewCellEventHandler(Grid_CellValueChanged);
                // Commits a check box or combo change at once, so CellValueChanged fires on the
                // click instead of only when the cell loses focus.
                g.CurrentCellDirtyStateChanged += delegate(object s, EventArgs e) { if (g.IsCurrentCellDirty) g.CommitEdit(DataGridViewDataErrorContexts.Commit); };
            }
            split.Panel1.Controls.Add(gOperation);
            split.Panel2.Controls.Add(gQuestioanable);
            lState.Dock = DockStyle.Bottom;
            lState.Height = 40;
            this.Controls.Add(split);
            this.Controls.Add(lState);
        }

        public bgPowerWorker Worker
        {
            get { return _Worker; }
            set
            {
                _Worker = value;
                _Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(_Worker_MeasurementIsReceived);
                _Worker.SettingsReadProgressIsChanged += delegate(object s, SettingsProgressEventArgs e) { if (e.Percent == 100) RefreshRegisters(); };
                RefreshRegisters();
            }
        }

        /// <summary>
        /// Set while the code itself writes cells, so Grid_CellValueChanged ignores those changes
        /// and does not mark the settings as edited.
        /// </summary>
        bool refreshing;
        /// <summary>
        /// Fills both grids from the worker's current settings object.
        /// </summary>
        public void RefreshRegisters()
        {
            refreshing = true;
            Fill(gOperation, _Worker.Settings.OperationRegister.Registers, _Worker.Settings.OperationRegister.ActualStateEventRegister);
            Fill(gQuestioanable, _Worker.Settings.QuestioanableRegister.Registers, _Worker.Settings.QuestioanableRegister.ActualStateEventRegister);
            refreshing = false;
        }

        private void Fill(DataGridView g, EventRegisterClass[] registers, ushort events)
        {
            // Rows are rebuilt only when the register count differs, so ordinary refreshes keep
            // the current cell in place. Each row's Tag keeps the bit index used later to rebuild
            // the register.
            if (g.Rows.Count != registers.Length)
            {
                g.Rows.Clear();
                foreach (EventRegisterClass r in registers) g.Rows[g.Rows.Add()].Tag = r.Index;
            }
            for (int i = 0; i < registers.Length; i++)
            {
                g.Rows[i].Cells["Name"].Value = registers[i].Name;
                g.Rows[i].Cells["Enable"].Value = registers[i].Enable;
                g.Rows[i].Cells["Conditional"].Value = registers[i].Conditional;
                // A register's event flag is its bit in the event word: Index 3 with events 0x0008
                // gives true, and with 0x0004 gives false.
                g.Rows[i].Cells["Event"].Value = (events & (1 << registers[i].Index)) != 0;
            }
        }

        void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index belongs to the header row.
            if (refreshing || e.RowIndex < 0) return;
            DataGridViewRow row = ((DataGridView)sender).Rows[e.RowIndex];
            // The register is rebuilt from the whole row, so a change to one cell also sends the
            // row's other current values.
            EventRegisterClass r = new EventRegisterClass((byte)row.Tag, (HMC8015ConditionalEventRegisterEnum)row.Cells["Conditional"].Value, (string)row.Cells["Name"].Value, (bool)row.Cells["Enable"].Value);
            if (sender == gOperation)
            {
                _Worker.Settings.OperationRegister.SetRegister(r);
                _Worker.Settings.OperationRegister.PropertyIsChanged = true;
            }
            else
            {
                _Worker.Settings.QuestioanableRegister.SetRegister(r);
                _Worker.Settings.QuestioanableRegister.PropertyIsChanged = true;
            }
            _Worker.Settings.PropertysIsChanged = true;
        }

        void _Worker_MeasurementIsReceived(object sender, MeasurementIsReceivedEventArgs e)
        {
            // While the form is hidden, updates are skipped; the grids catch up from the next
            // measurement received while it is visible.
            if (!this.Visible) return;
            refreshing = true;
            Fill(gOperation, e.Operation.Registers, e.Operation.ActualStateEventRegister);
            Fill(gQuestioanable, e.Questioanable.Registers, e.Questioanable.ActualStateEventRegister);
            refreshing = false;
            // Condition words are printed as 16 binary digits, so a value of 5 shows as
            // 0000000000000101.
            lState.Text = string.Format("Operation condition : {0}\nQuestioanable condition : {1}",
                Convert.ToString((int)e.Operation.ActualStateRegister, 2).PadLeft(16, '0'),
                Convert.ToString((int)e.Questioanable.ActualStateRegister, 2).PadLeft(16, '0'));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user becomes hiding, which keeps the form and its worker
            // subscriptions for the next show. Other close reasons, such as the application
            // exiting, close it normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
