/*
 * Builds a modal dialog that copies the supply's HMP_ transfer fields and TransferAs into its
 * controls, clamping each into the control's range, and lays the controls out as label/control
 * rows. The OK button's Click handler calls Apply, which writes the control values back into the
 * supply before the dialog closes. Cancel and closing the window call nothing, so no field
 * changes.
 */
using System;
using System.Windows.Forms;

namespace TalteVan.Powersupply
{
    /// <summary>
    /// Settings dialog for HPowersupply.TransferArbitraryCurve: channel, repetitions, the fixed value of
    /// the column that is not shaped, output on, release remote, and (unless the curve is an HMP
    /// curve, which already has both columns) whether the curve is sent as voltage or current.
    /// OK writes the values into the supply's fields; Cancel leaves them as they were.
    /// </summary>
    public class SetSettingsForTransfer : Form
    {
        private readonly HPowersupply ps;
        internal NumericUpDown Channel = new NumericUpDown { Minimum = 1, Width = 80 };
        internal NumericUpDown Repetitions = new NumericUpDown { Minimum = 0, Maximum = 255, Width = 80 };
        internal NumericUpDown Value = new NumericUpDown { Minimum = 0, Maximum = 1000, DecimalPlaces = 3, Increment = 0.1m, Width = 80 };
        internal CheckBox OutputOn = new CheckBox { AutoSize = true };
        internal CheckBox ReleaseRemote = new CheckBox { AutoSize = true };
        internal ComboBox TransferAs = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };

        public SetSettingsForTransfer(HPowersupply ps, bool IsHMPCurve, string lang)
        {
            this.ps = ps;
            bool de = lang != null && lang.StartsWith("de");
            Text = de ? "Übertragungseinstellungen" : "Transfer settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // The highest channel is the length of MaxVoltageAtChannel, or 1 when that array is
            // null or empty, so a four-element array allows channels 1 to 4.
            Channel.Maximum = Math.Max(1, ps.MaxVoltageAtChannel == null ? 1 : ps.MaxVoltageAtChannel.Length);
            // NumericUpDown throws when Value is set outside Minimum..Maximum, so the stored
            // channel is clamped first: 0 becomes 1, and 6 on a four-channel supply becomes 4.
            Channel.Value = Math.Min(Channel.Maximum, Math.Max(1m, ps.HMP_Channel));
            Repetitions.Value = ps.HMP_Repetitions;
            // Clamped for the same reason: a stored -2.5 shows as 0 and 1500 as 1000.
            Value.Value = (decimal)Math.Min(1000f, Math.Max(0f, ps.HMP_Value));
            OutputOn.Checked = ps.HMP_OutputOn;
            ReleaseRemote.Checked = ps.HMP_ReleaseRemote;
            TransferAs.Items.AddRange(new object[] { HMPCurveType.Voltage, HMPCurveType.Current });
            // Any stored type other than Current is shown as Voltage.
            TransferAs.SelectedItem = ps.TransferAs == HMPCurveType.Current ? HMPCurveType.Current : HMPCurveType.Voltage;

            // With two columns, each Add call fills one row, label first; OK and Cancel then share
            // the last row.
            TableLayoutPanel t = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            Add(t, de ? "Kanal" : "Channel", Channel);
            Add(t, de ? "Wiederholungen" : "Repetitions", Repetitions);
            Add(t, de ? "Fester Wert" : "Fixed value", Value);
            Add(t, de ? "Ausgang ein" : "Output on", OutputOn);
            Add(t, de ? "Remote freigeben" : "Release remote", ReleaseRemote);
            if (!IsHMPCurve) Add(t, de ? "Kurve als" : "Curve as", TransferAs);

            // Setting DialogResult on the buttons closes a dialog opened with ShowDialog; the
            // Click handler below runs Apply before that.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = de ? "Abbrechen" : "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Apply();
            t.Controls.Add(ok);
            t.Controls.Add(cancel);
            Controls.Add(t);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private static void Add(TableLayoutPanel t, string label, Control c)
        {
            t.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            t.Controls.Add(c);
        }

        /// <summary>Writes the dialog's values into the supply's transfer fields.</summary>
        internal void Apply()
        {
            ps.HMP_Channel = (byte)Channel.Value;
            ps.HMP_Repetitions = (byte)Repetitions.Value;
            ps.HMP_Value = (float)Value.Value;
            ps.HMP_OutputOn = OutputOn.Checked;
            ps.HMP_ReleaseRemote = ReleaseRemote.Checked;
            // TransferAs has a Parent only when the constructor added its row, that is for a
            // non-HMP curve; otherwise the supply's TransferAs stays as it was.
            if (TransferAs.Parent != null) ps.TransferAs = (HMPCurveType)TransferAs.SelectedItem;
        }
    }
}
