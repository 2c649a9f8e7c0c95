/*
 * Lets the user choose which oscilloscope channels to export and whether to use full memory, then
 * writes that choice into the shared HOscilloscope. The constructor sets the captions and opens
 * the device link. Load and Refresh both run GetChannel, which queries the source catalog and
 * fills the checklist. OK copies the checked names into Oszi.Channel and sets Oszi.Memory, and
 * Result tells the caller which button closed the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TalteVan.Oscilloscope
{
    public partial class Form_SettingsCSV : Form
    {
        HOscilloscope Oszi;
        public DialogResult Result;
        bool Multi = false;

        /// <summary>
        /// Collects text until a newline arrives. The idle counter restarts whenever data comes in,
        /// so it gives up only after about twenty quiet polls. Each poll waits 50 ms plus half of
        /// IO.Delay. On timeout it returns an empty string and drops any partial text.
        /// </summary>
        protected string Read_From_Device()
        {
            string f = "";
            for (int i = 0; i <= 20; i++)
            {
                if (Oszi.IO.BytesToRead() > 0)
                {
                    f += Oszi.IO.ReadExisting();
                    i = 0;

                    if (f.Contains("\n"))
                        return f;
                }
                System.Threading.Thread.Sleep(50 + Oszi.IO.Delay / 2);
            }
            return "";
        }

        private enum Lang { de, en }

        public Form_SettingsCSV(HOscilloscope IO,bool multi, string lang)
        {
            // This must run first, because SwitschLang writes the captions of the controls created
            // here.
            InitializeComponent();
            // Any string containing "de", such as "de-DE", selects German; null or anything else
            // selects English.
            if (lang != null)
            {
                if (lang.Contains("de"))
                    SwitschLang(Lang.de);
                else
                    SwitschLang(Lang.en);
            }
            else
                SwitschLang(Lang.en);
            Oszi = IO;
            if (!Oszi.IO.IsOpen())
                Oszi.IO.Open();

            Multi = multi;


        }

        private void SettingsCSV_Load(object sender, EventArgs e)
        {
            GetChannel();
        }

        /// <summary>
        /// ReadExisting first drains any stale reply so it is not parsed as this answer. An empty
        /// reply leaves the list empty.
        /// </summary>
        void GetChannel()
        {
            checkedListBox1.Items.Clear();
            string s = "";
            string s2 = "";
            Oszi.IO.ReadExisting();
            Oszi.IO.Write(":trace:source:cat?\n");
            System.Threading.Thread.Sleep(100);
            s = Read_From_Device();
            if (s != "")
            {
                // Takes one comma-terminated name per pass, and the last name ends at the newline:
                // "CH1,CH2,MATH1\n" yields CH1, CH2 and MATH1.
                while (true)
                {
                    if (s.IndexOf(',') > 0)
                    {
                        s2 = s.Substring(0, s.IndexOf(','));
                        s = s.Remove(0, s2.Length + 1);
                        checkedListBox1.Items.Add(s2);
                    }
                    else
                    {
                        s2 = s.Substring(0, s.IndexOf('\n'));
                        checkedListBox1.Items.Add(s2);
                        break;
                    }
                }
            }
            Button_Refresh.Enabled = true;
        }

        private void Button_Refresh_Click(object sender, EventArgs e)
        {
            GetChannel();
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            // Every slot is blanked so names from an earlier choice don't survive. The checked
            // names then fill the slots from index 0, in list order.
            for (int i = 0; i < Oszi.Channel.Length; i++)
                Oszi.Channel[i] = "";

            for (int i = 0; i < checkedListBox1.CheckedIndices.Count; i++)
                Oszi.Channel[i] = checkedListBox1.Items[checkedListBox1.CheckedIndices[i]].ToString();

            // Memory is set to the inverse of the checkbox.
            if (CheckBox_Memory.Checked)
                Oszi.Memory = false;
            else
                Oszi.Memory = true;

            Result = DialogResult.OK;
            Close();
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Result = DialogResult.Cancel;
        }

        private void checkedListBox1_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            if (!Multi)
            {

            }
            
        }

        /// <summary>
        /// ItemCheck fires before the change, so CheckedItems still holds the old state. In single
        /// mode a click checks an item only when none is checked. Otherwise the clicked item ends
        /// unchecked, so the current choice must be cleared before picking another.
        /// </summary>
        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!Multi)
            {
                if (checkedListBox1.CheckedItems.Count > 0)
                {
                    e.NewValue = CheckState.Unchecked;
                }
                else
                    e.NewValue = CheckState.Checked;
            }
        }

        private Lang sprache;
        Lang Sprache
        {
            get { return sprache; }
            set { sprache = value; }
        }

        private void SwitschLang(Lang l)
        {
            Sprache = l;

            switch (l)
            {
                case Lang.en:   // Englisch
                    {
                        this.CheckBox_Memory.Text = "Full memory";
                        this.Label_AllChannels.Text = "Channels";
                        this.Button_OK.Text = "OK";
                        this.Button_Refresh.Text = "Refresh";
                        this.Button_Cancel.Text = "Cancel";
                        break;
                    }

                case Lang.de:   // Deutsch
                    {
                        this.CheckBox_Memory.Text = "kompletter Speicher";
                        this.Label_AllChannels.Text = "Verfügbare Kanäle";
                        this.Button_OK.Text = "OK";
                        this.Button_Refresh.Text = "Aktualisieren";
                        this.Button_Cancel.Text = "Abbrechen";
                        break;
                    }
            }
        }
    }
}
