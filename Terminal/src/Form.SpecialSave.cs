/*
 * Lets the user choose which lines of a terminal log to keep before saving. The caller puts the
 * raw text in Eingangsdaten before the form loads. Load and every checkbox change run
 * Aktualisieren, which rebuilds Ausgangsdaten from Eingangsdaten and shows it in the rich text
 * box. Lines are sorted by marker character: '#' for terminal lines, '>' for sent lines and '<'
 * for received lines. Save closes the form with the filtered text in Ausgangsdaten, while Cancel
 * empties it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Terminal
{
    public partial class SpecialSave : Form
    {
        /// <summary>
        /// Raw log text to filter. It must be set after construction and before Load, because
        /// Aktualisieren always reads from it and never changes it.
        /// </summary>
        public string Eingangsdaten;
        public string Ausgangsdaten;

        public SpecialSave(System.Resources.ResourceManager rm)
        {
            InitializeComponent();

            // Starting with empty strings keeps Aktualisieren from splitting null if the caller
            // never sets the input; an empty input then yields a single "\n".
            Eingangsdaten = "";
            Ausgangsdaten = "";
            
            // Titel
            this.Text = rm.GetString("SaveFormat");

            // Strings Einstellen
            checkBox_empfangen.Text = rm.GetString("RxDataFilter");
            checkBox_gesendet.Text = rm.GetString("TxDataFilter");
            checkBox_time.Text = rm.GetString("TimeFilter");
            checkBox_Terminal.Text = rm.GetString("TerminalFilter");
            bSave.Text = rm.GetString("Save");
            bCancel.Text = rm.GetString("Cancel"); 
        }

        private void SpecialSave_Load(object sender, EventArgs e)
        {
            Ausgangsdaten = Eingangsdaten;
            Aktualisieren();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            Aktualisieren();
        }

        /// <summary>
        /// Rebuilds the output from scratch on each call, so checking a box again brings back lines
        /// that an earlier call removed.
        /// </summary>
        void Aktualisieren()
        {
            List<string> AllLines = new List<string>();
            AllLines.AddRange(Eingangsdaten.Split('\n'));

            //Terminalzeilen ausblenden
            if (!checkBox_Terminal.Checked)
            {
                //Lösch-Index
                int ZaehlerIndex = 0;
                // The index only advances when nothing is removed, because RemoveAt shifts the
                // next line into the current slot.
                while (ZaehlerIndex < AllLines.Count)
                {
                    //Enthält die Zeile einen '#'?
                    if (AllLines[ZaehlerIndex].Contains('#'))
                    {
                        AllLines.RemoveAt(ZaehlerIndex);
                    }
                    else
                    {
                        //index hochählen - nur wenn nicht gelöscht wurde!
                        ZaehlerIndex += 1;
                    }
                }
            }

            //Gesendete ausblenden
            if (!checkBox_gesendet.Checked)
            {
                //Lösch-Index
                int ZaehlerIndex = 0;
                while (ZaehlerIndex < AllLines.Count)
                {
                    //Enthält die Zeile einen '>'?
                    if (AllLines[ZaehlerIndex].Contains('>'))
                    {
                        AllLines.RemoveAt(ZaehlerIndex);
                    }
                    else
                    {
                        //index hochählen - nur wenn nicht gelöscht wurde!
                        ZaehlerIndex += 1;
                    }
                }
            }

            //empfangene ausblenden
            if (!checkBox_empfangen.Checked)
            {
                //Lösch-Index
                int ZaehlerIndex = 0;
                while (ZaehlerIndex < AllLines.Count)
                {
                    //Enthält die Zeile einen '<'?
                    if (AllLines[ZaehlerIndex].Contains('<'))
                    {
                        AllLines.RemoveAt(ZaehlerIndex);
                    }
                    else
                    {
                        //index hochählen - nur wenn nicht gelöscht wurde!
                        ZaehlerIndex += 1;
                    }
                }
            }

            //Zeitstempel ausblenden
            if (!checkBox_time.Checked)
            {
                //Zu suchende Zeichneketten
                char[] Zeit = new char[] { '<', '>', '#' };
                // Runs after the line filters, because cutting the prefix removes the marker
                // characters those filters look for. Everything up to and including the first '<',
                // '>' or '#' is dropped, e.g. "12:00:01>AT" becomes "AT"; lines without a marker
                // stay whole.
                for(int j = 0; j < AllLines.Count; j++)
                {
                    //indexOf
                    int index = AllLines[j].IndexOfAny(Zeit);
                    if (index >= 0)
                    {
                        AllLines[j] = AllLines[j].Substring(index+1);
                    }
                }
            }
            Ausgangsdaten = "";
            foreach (string s in AllLines)
            {
                // Every kept line gets a '\n', so the result ends with a newline even if the input
                // did not: "a\nb" gives "a\nb\n".
                Ausgangsdaten += s + '\n';
            }
            richTextBox.Text = Ausgangsdaten;

        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void checkBox_empfangen_CheckedChanged(object sender, EventArgs e)
        {
            Aktualisieren();
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            Aktualisieren();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Clearing the output leaves an empty string for whoever reads Ausgangsdaten after a
            // cancel.
            Ausgangsdaten = "";
            Close();
        }

        private void checkBox_Terminal_CheckedChanged(object sender, EventArgs e)
        {
            Aktualisieren();
        }
    }
}
