/*
 * Builds the explorer's smaller windows in code: the splash screen, the first-start language
 * choice, the settings dialog, the module chooser, the about box, the exception report browser,
 * and the wizard and update windows. Callers read the results from public fields or Tag after the
 * window closes. The settings dialog copies its values back to MainForm only when OK is clicked. A
 * changed language is also stored in Global.set and reloaded into the main form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Calraro;

namespace HMExplorer
{
    /// <summary>
    /// Splash window while the explorer starts
    /// </summary>
    public class StartForm : Form
    {
        /// <summary>
        /// The four status labels are public so code outside the form can set their text.
        /// </summary>
        public Label lInit = new Label();
        public Label lModuls = new Label();
        public Label lDevices = new Label();
        public Label lNewDev = new Label();

        public StartForm()
        {
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(340, 120);
            this.Text = "HMExplorer";
            Label[] l = { lInit, lModuls, lDevices, lNewDev };
            for (int i = 0; i < l.Length; i++)
            {
                // Rows are 26 pixels apart, so the four labels sit at y = 10, 36, 62 and 88 inside
                // the 120-pixel-high client area.
                l[i].Location = new Point(12, 10 + i * 26);
                l[i].Size = new Size(316, 20);
                this.Controls.Add(l[i]);
            }
        }
    }

    /// <summary>
    /// First start: choice of the language
    /// </summary>
    public class FormSelectLanguage : Form
    {
        /// <summary>
        /// Culture names match Names by index: picking the fourth entry of the list, Français,
        /// returns fr-FR.
        /// </summary>
        public static readonly String[] Languages = { "en-US", "de-DE", "es-ES", "fr-FR", "ru-RU" };
        static readonly String[] Names = { "English", "Deutsch", "Español", "Français", "Русский" };
        public ListBox lLanguage = new ListBox();
        public Button bOK = new Button();

        public FormSelectLanguage()
        {
            this.Text = "Language";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ClientSize = new Size(220, 150);
            lLanguage.Items.AddRange(Names);
            lLanguage.SelectedIndex = 0;
            lLanguage.SetBounds(10, 10, 200, 95);
            // A double click on a language confirms the choice like the OK button.
            lLanguage.DoubleClick += delegate { bOK.PerformClick(); };
            lLanguage.SelectedIndexChanged += delegate { if (lLanguage.SelectedIndex >= 0) selected = Languages[lLanguage.SelectedIndex]; };
            bOK.Text = "OK";
            bOK.SetBounds(135, 115, 75, 25);
            bOK.DialogResult = DialogResult.OK;
            this.AcceptButton = bOK;
            this.Controls.Add(lLanguage);
            this.Controls.Add(bOK);
        }
        /// <summary>
        /// Field initialisers run before the constructor body, and the first entry is selected
        /// before the change handler is attached, so clicking OK straight away still yields en-US.
        /// </summary>
        String selected = Languages[0];
        public String SelectedLanguageName
        {
            get { return selected; }
        }
    }

    /// <summary>
    /// Program settings: the port scan, the DEMO connection, the tray, the language
    /// </summary>
    public class FormSettings : Form
    {
        MainForm main;
        public CheckBox cScanAllPorts = new CheckBox(), cUSB = new CheckBox(), cCOM = new CheckBox(), cGPIB = new CheckBox(),
            cVirtual = new CheckBox(), cTray = new CheckBox(), cSkin = new CheckBox();
        public ComboBox cLanguage = new ComboBox();
        public Button bOK = new Button(), bCancel = new Button();

        public FormSettings(MainForm main)
        {
            this.main = main;
            this.Text = Common.GetString("Settings", main.rm);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ClientSize = new Size(260, 290);
            // The three arrays are parallel by index: each check box gets its caption from t and
            // its start value from the main form's matching setting in v.
            CheckBox[] c = { cScanAllPorts, cUSB, cCOM, cGPIB, cVirtual, cTray, cSkin };
            String[] t = { "Scan all ports at start", "USB", "COM", "GPIB", "DEMO connection", "Tray icon", "Skin" };
            bool[] v = { main.ScanAllPorts, main.sUSB, main.sCOM, main.sGPIB, main.sVirtual, main.UseTryIcon, main.Skin };
            for (int i = 0; i < c.Length; i++)
            {
                c[i].Text = t[i];
                c[i].Checked = v[i];
                // Seven boxes at 26-pixel steps end at y = 166, leaving room for the language list
                // at 196.
                c[i].SetBounds(12, 10 + i * 26, 230, 22);
                this.Controls.Add(c[i]);
            }
            cLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            cLanguage.Items.AddRange(FormSelectLanguage.Languages);
            // A main form language that is not in the list gives -1, which Math.Max turns into the
            // first entry, en-US.
            cLanguage.SelectedIndex = Math.Max(0, Array.IndexOf(FormSelectLanguage.Languages, main.Language));
            cLanguage.SetBounds(12, 196, 230, 22);
            this.Controls.Add(cLanguage);
            // OK and Cancel both set DialogResult, so either one closes the dialog. Only OK runs
            // bOK_Click and copies the boxes back; Cancel leaves MainForm unchanged.
            bOK.Text = "OK"; bOK.SetBounds(86, 255, 75, 25); bOK.DialogResult = DialogResult.OK;
            bCancel.Text = "Cancel"; bCancel.SetBounds(170, 255, 75, 25); bCancel.DialogResult = DialogResult.Cancel;
            bOK.Click += new EventHandler(bOK_Click);
            this.Controls.Add(bOK);
            this.Controls.Add(bCancel);
            this.AcceptButton = bOK;
            this.CancelButton = bCancel;
        }
        void bOK_Click(object sender, EventArgs e)
        {
            // Writes each check box straight into the main form's field with the same meaning. Of
            // these values, this method writes only the language to a file.
            main.ScanAllPorts = cScanAllPorts.Checked;
            main.sUSB = cUSB.Checked;
            main.sCOM = cCOM.Checked;
            main.sGPIB = cGPIB.Checked;
            main.sVirtual = cVirtual.Checked;
            main.UseTryIcon = cTray.Checked;
            main.Skin = cSkin.Checked;
            String lang = (String)cLanguage.SelectedItem;
            // Nothing happens here unless the language really changed. The resource base name
            // takes the first two letters, so de-DE loads HMExplorer.Language_de; then the choice
            // is stored and the main form reloads its texts.
            if (lang != main.Language)
            {
                main.Language = lang;
                main.rm = new ResourceManager("HMExplorer.Language_" + lang.Substring(0, 2), Assembly.GetAssembly(typeof(MainForm)));
                SaveLanguage(lang);
                main.LoadLanguage();
            }
        }
        /// <summary>
        /// Writes the language into Global.set (the 5th of its 5 strings)
        /// </summary>
        static void SaveLanguage(String lang)
        {
            String file = MainForm.SettingsPathGlobal + "Global.set";
            try
            {
                // Global.set holds five serialized strings in a row. All five are read and only
                // the last is replaced, so the other four are written back unchanged.
                String[] s = new String[5];
                BinaryFormatter bf = new BinaryFormatter();
                // The read stream is closed before File.Create truncates the same file. If reading
                // fails, for a missing file or fewer than five strings, the catch below is reached
                // before anything is written.
                using (Stream st = File.OpenRead(file))
                    for (int i = 0; i < 5; i++) s[i] = (String)bf.Deserialize(st);
                s[4] = lang;
                using (Stream st = File.Create(file))
                    foreach (String x in s) bf.Serialize(st, x);
            }
            catch (Exception ex)
            {
                // A failure only prints its message to the console. The new language still applies
                // for this session but is not stored.
                Console.WriteLine(ex.Message);
            }
        }
    }

    /// <summary>
    /// Choice of the module a device is started with. Tag is the chosen index, -1 if none.
    /// </summary>
    public class FormStartWith : Form
    {
        public ListBox lModuls = new ListBox();
        public Button bStart = new Button();

        public FormStartWith(String[] labels, bool skin)
        {
            // Tag stays -1 until Start is clicked, so closing the window any other way tells the
            // caller that no module was chosen.
            this.Tag = -1;
            this.Text = "Start with";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = new Size(200, 160);
            this.ShowInTaskbar = false;
            lModuls.Items.AddRange(labels);
            if (labels.Length > 0) lModuls.SelectedIndex = 0;
            lModuls.SetBounds(5, 5, 190, 115);
            lModuls.DoubleClick += delegate { bStart.PerformClick(); };
            bStart.Text = "Start";
            bStart.SetBounds(120, 128, 75, 25);
            // With no modules, Start is disabled and the list has no selection.
            bStart.Enabled = labels.Length > 0;
            bStart.Click += delegate { this.Tag = lModuls.SelectedIndex; this.DialogResult = DialogResult.OK; };
            this.AcceptButton = bStart;
            this.Controls.Add(lModuls);
            this.Controls.Add(bStart);
        }
    }

    /// <summary>
    /// About the explorer
    /// </summary>
    public class AboutExplorer : Form
    {
        public Label lText = new Label();

        public AboutExplorer()
        {
            this.Text = "About";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ClientSize = new Size(280, 110);
            lText.Text = "HMExplorer\nVersion " + Application.ProductVersion;
            lText.SetBounds(12, 12, 256, 50);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(193, 75, 75, 25);
            this.AcceptButton = ok;
            this.Controls.Add(lText);
            this.Controls.Add(ok);
        }
    }

    /// <summary>
    /// Exception browser: the .hmex reports in Program.ExceptionsPath, the chosen one in two columns
    /// </summary>
    public class FormHMException : Form
    {
        public ListBox lFiles = new ListBox();
        public ListView lValues = new ListView();

        public FormHMException()
        {
            this.Text = "Exception browser";
            this.ClientSize = new Size(700, 400);
            lFiles.Dock = DockStyle.Left;
            lFiles.Width = 200;
            lValues.Dock = DockStyle.Fill;
            lValues.View = View.Details;
            lValues.FullRowSelect = true;
            lValues.Columns.Add("Name", 150);
            lValues.Columns.Add("Value", 330);
            this.Controls.Add(lValues);
            // lValues is added first, so lFiles, added last, is docked to the left first and the
            // Fill list takes the remaining width.
            this.Controls.Add(lFiles);
            lFiles.SelectedIndexChanged += new EventHandler(lFiles_SelectedIndexChanged);
            // HMExceptionCreator joins folder and file with "\\", so under Mono the reports lie
            // beside the folder and their names begin with its name.
            String dir = Path.GetDirectoryName(Program.ExceptionsPath);
            // A missing report folder leaves the file list empty instead of throwing.
            if (Directory.Exists(dir))
                foreach (String f in Directory.GetFiles(dir, "*.hmex"))
                    if (f.StartsWith(Program.ExceptionsPath.TrimEnd('\\'))) lFiles.Items.Add(f);
        }
        void lFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The old values are cleared first, so a deselection or a failing report never leaves
            // another report's rows visible.
            lValues.Items.Clear();
            if (lFiles.SelectedItem == null) return;
            try
            {
                HMException ex = new HMException();
                ex.Open((String)lFiles.SelectedItem);
                // Each string array becomes one row, with its first element in the Name column and
                // its second in Value.
                foreach (String[] v in ex.GetAllValues())
                    lValues.Items.Add(new ListViewItem(v));
            }
            catch (Exception er)
            {
                // A report that cannot be opened or read shows as a single Error row with the
                // exception message, instead of breaking the window.
                lValues.Items.Add(new ListViewItem(new String[] { "Error", er.Message }));
            }
        }
    }

    /// <summary>
    /// Wizard (its menu item is hidden)
    /// </summary>
    public class WizardForm : Form
    {
        public WizardForm()
        {
            this.Text = "Wizard";
        }
    }

    /// <summary>
    /// Update window (the update check is switched off: IsUpdateAllowed returns false)
    /// </summary>
    public class Form_Update : Form
    {
        public bool AllowClose = false;
        public DateTime Zeit = DateTime.Now.AddDays(1);

        public Form_Update(String version, ResourceManager rm, MainForm main)
        {
            this.Text = Common.GetString("Update", rm) + " " + version;
        }
        public void CheckFile(bool ShowMessage)
        {
        }
        public bool IsThereANewerVersion(bool ShowMessage)
        {
            return false;
        }
    }
}
