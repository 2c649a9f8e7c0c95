using System;
using System.Windows.Forms;

namespace Power
{
    /// <summary>
    /// Debug view of the worker's settings in a PropertyGrid (the settings class carries the
    /// category and description attributes for it). A raw SCPI command typed into the box is queued
    /// into Settings.ScpiCommands and goes out with the next settings write. Closing by the frame
    /// only hides it.
    /// </summary>
    public class DeviceSettingsDebugForm : Form
    {
        private bgPowerWorker _Worker;
        private PropertyGrid grid = new PropertyGrid();
        private TextBox tCommand = new TextBox();
        private Button bSend = new Button();

        public DeviceSettingsDebugForm()
        {
            this.Text = "Device settings";
            this.Width = 400;
            this.Height = 600;
            grid.Dock = DockStyle.Fill;
            Panel p = new Panel() { Dock = DockStyle.Bottom, Height = 26 };
            tCommand.Dock = DockStyle.Fill;
            bSend.Text = "Send";
            bSend.Dock = DockStyle.Right;
            bSend.Click += new EventHandler(bSend_Click);
            p.Controls.Add(tCommand);
            p.Controls.Add(bSend);
            this.Controls.Add(grid);
            this.Controls.Add(p);
        }

        public bgPowerWorker Worker
        {
            get { return _Worker; }
            set
            {
                _Worker = value;
                _Worker.SettingsReadProgressIsChanged += delegate(object s, SettingsProgressEventArgs e) { if (e.Percent == 100) grid.SelectedObject = _Worker.Settings; };
                _Worker.SettingsWriteProgressIsChanged += delegate(object s, SettingsProgressEventArgs e) { if (e.Percent == 100) grid.Refresh(); };
                grid.SelectedObject = _Worker.Settings;
            }
        }

        private void bSend_Click(object sender, EventArgs e)
        {
            if (tCommand.Text == "") return;
            _Worker.Settings.ScpiCommands.Add(tCommand.Text);
            _Worker.Settings.PropertysIsChanged = true;
            tCommand.Text = "";
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
