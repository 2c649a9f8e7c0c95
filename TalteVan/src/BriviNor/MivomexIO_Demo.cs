using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using Calraro;

namespace BriviNor
{
    public class MivomexIO_Demo: MivomexIO
    {
        bool opened;
        List<Byte> Lesepuffer;  //Eingangspuffer Lesefunktion
        string HMS_Freq = "";
        Random rand;

        public TreeNode main = new TreeNode(); //hier kommen alle SCPI-Parameter rein, noch ohne werte

        //Constructor der Klasse
        public MivomexIO_Demo()
        {
            this.ConnectionsType = BriviNor.ConnectionType.DEMO;
            Lesepuffer = new List<byte>();
            opened = false;
            rand = new Random((int)DateTime.Now.Ticks);
        }


     

        //die Funktion muss von Mivomex_IO genutzt werden, um abzurufen wie viele Bytes rausgelesen werden können
        //typischerweise fragt man seine Lesepuffer hier ab.
        public override int BytesToRead()
        {
            return Lesepuffer.Count;
        }

              

        public override bool Write (byte[] data, int length)
        {
            string cmd = Common.ByteArray2String(data);

            // One write may carry several newline-separated commands; they run in order, so their
            // replies queue in the same order.
            string[] commands = cmd.Split('\n');

            foreach (string c in commands)
            {
                if (c != "")
                {

                    // Strips the CR so CRLF-terminated commands match the same cases as
                    // LF-terminated ones.
                    string command = c.Replace("\r", "");

                    string[] cmdl = command.Split(' ');

                    // With an empty command tree only the fixed answers below are served; once
                    // LoadSCPICommands has added any node, every command goes through tree lookup
                    // instead.
                    if (this.main.Nodes.Count == 0) //noch keine Commads angelegt, also im Hardcoded Modus
                    {
                        // The drivers write these commands with or without the leading colon.
                        switch (cmdl[0].ToLower().TrimStart(':'))
                        {
                            case "*idn?": Lesepuffer.AddRange(Common.String2ByteArray("MIVOMEX,HMO3524,012345678, HW50231024,SW08.123\n")); break;
                            // Answers the model the caller named it (HMDevice names it HMS3010 for an HMS), else HMO3524.
                            case "syst:dev?": Lesepuffer.AddRange(Common.String2ByteArray((Name == "unknow" || Name == "" ? "HMO3524" : Name) + "\n")); break;
                            case "rmod:freq": HMS_Freq = cmdl[1]; break;
                            case "rmod:data?":
                            // The reading is (NextDouble - 0.5) * 6, so it lies in [-3, 3) with 5
                            // decimals; for example 0.75 gives 1.5. A decimal comma is swapped for
                            // a dot so the reply reads the same under any culture.
                            case "rmod:dat?": double d = rand.NextDouble();  d -= 0.5d;  d *= 6d; d = Math.Round(d, 5); Lesepuffer.AddRange(Common.String2ByteArray(HMS_Freq + "," + d.ToString().Replace(',', '.') + "\n")); break;
                        }
                    }
                    else //Db-Mode
                    {
                        cmdl[0] = cmdl[0].ToUpper();

                        string[] s;
                        string[] p;
                        string pp = "";
                     

                        // A leading colon yields no empty segment, so ":MEAS:VOLT?" becomes MEAS,
                        // VOLT?.
                        s = cmdl[0].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                        if (s != null)
                        {
                            if (s[s.Length - 1].Contains("?"))
                            {
                                // The question mark is dropped so a query resolves to the same
                                // node as its plain path.
                                s[s.Length - 1] = s[s.Length - 1].Replace("?", "");
                            }
                            else if (s[s.Length - 1].Contains(" ")) //get command mit parameter
                            {
                                p = s[s.Length - 1].Split(new string[] { " " }, StringSplitOptions.None);
                                if (p.Length > 1)
                                {
                                    pp = p[1];
                                }

                            }
                        }

                        // If any path segment is missing, nothing is queued and the caller gets no
                        // reply.
                        TreeNode n = FindEndNode(s, 0, this.main);
                        if (n != null && n.Tag != null)
                        {

                            //Parameter holen
                            Type type = n.Tag.GetType();

                            // Only String and Double tags produce a reply; string values are sent
                            // as stored, without an added newline.
                            switch (type.FullName)
                            {

                                case "System.String": Lesepuffer.AddRange(Common.String2ByteArray((string)n.Tag)); break;
                                case "System.Double": Lesepuffer.AddRange(Common.String2ByteArray(((double)n.Tag).ToString().Replace(',', '.'))); break;
                                case "System.Integer": break;

                            }

                        }

                    }
                }
            }
            return false;
        }

        public override bool Read(byte[] data, int length)
        {
            // The length must not exceed BytesToRead(), and data must hold at least that many
            // bytes; the bytes read are then removed from the buffer.
            Lesepuffer.CopyTo(0, data, 0, length);
            Lesepuffer.RemoveRange(0, length);
            return true;
        }
       
        //Open im Konto öffnen, true bei erfolgreicher verbingung, IP evtl im Konto hinterlegen?
        public override bool Open()
        {
            opened = true;
            return opened;
        }

        //Schnittstelle(PORT) schließen
        public override void Close()
        {
            opened = false;
        }

        //Liste der möglichen Schnittstellen für das Kontro eintragen, Im Kontro entsprechende Kommunikationswege (zbsp COM) wählen oder IP eingeben, Kontro wählt entsprechende Connection
        public override string[] GetPortNames()
        {
            return new string[] { "DemoDevice" };
        }

        //Funktionen, die nix machen, werden einfach ignoriert, da Rückgabewerte true sind, soll Kontro weiter machen.
        public override void Reset()
        {
        }

        //löscht die Lesepuffer
        public override void Purge()
        {
            Lesepuffer.Clear();
        }

        //prüft ob der Port geöffnet ist.
        public override bool IsOpen()
        {
            return opened;
        }

        //stellt die ausgwählten Parameter (PORT) ein.
        public override void SetParameter()
        {
        }
        //gibt den aktuellen Port-Namen zurück.
        public override string[] GetParameter()
        {
            return new string[] { "VirtualPort" };
        }

        //findet in einem baum das ende, geht jeden Tag durch, abbruch wenn ein Tag nicht enthalten ist.
        private TreeNode FindEndNode(string[] s, byte pos, TreeNode n)
        {
            if (n.Nodes.ContainsKey(s[pos]))
            {
                if (pos < s.Length - 1)
                {
                    return FindEndNode(s, (byte)(pos + 1), n.Nodes[s[pos]]);
                }
                else return n.Nodes[s[pos]];
            }
            else return null;
        }

        //stell den SCPI-Baum zusammen; i falls ein Teil des Pfades noch nicht existiert, wird es angelegt
        private TreeNode CheckAndPlaceNode(string[] s, byte pos, TreeNode node)
        {
            // Missing segments are created with key and text equal to the segment, and existing
            // ones are reused. A repeated command path therefore overwrites the earlier tag.
            if (pos < s.Length)
            {
                if (node.Nodes.ContainsKey(s[pos])) return CheckAndPlaceNode(s, (byte)(pos + 1), node.Nodes[s[pos]]);
                else
                {
                    node.Nodes.Add(s[pos], s[pos]);
                    if (pos < s.Length - 1)
                    {
                        return CheckAndPlaceNode(s, (byte)(pos + 1), node.Nodes[s[pos]]);
                    }
                    else return node.Nodes[s[pos]];
                }
            }
            else return node;
        }

        //fügt ein SCPI-Command dem SCPI-Baum hinzu
        private void AddSCPICommand(string[] command, string type, string value)
        {
            string[] items = command[0].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            TreeNode node = CheckAndPlaceNode(items, 0, this.main);

            // An unknown type leaves the node without a tag, and an unparsable number is stored as
            // zero.
            switch (type.ToLower())
            {
                case "string": node.Tag = value;
                    break;
                case "double":
                    try
                    {
                        double d = double.Parse(value);
                        node.Tag = d;
                    }
                    catch (Exception e)
                    {
                        node.Tag = 0.0;
                    }
                    break;
                case "integer":
                    try
                    {
                        int i = int.Parse(value);
                        node.Tag = i;
                    }
                    catch (Exception e)
                    {
                        node.Tag = 0;
                    }
                    break;
            }

        }

        //lädt die SCPI-Commands aus einer csv-Datei
        public void LoadSCPICommands(string file)
        {
            StreamReader sr;
            string head;
            char sep;
            string s;
            string[] columns;

            try
            {
                sr = new StreamReader(file);

                // The header line is read only to choose the separator, with ';' taking precedence
                // over ','.
                head = sr.ReadLine();
                if (head.Contains(";")) sep = ';';
                else if (head.Contains(",")) sep = ',';
                else sep = ',';


                while (true)
                {
                    try
                    {
                        s = sr.ReadLine();  //get line
                        
                        // Reading stops at end of file or at the first line without the separator,
                        // so the lines after it are never loaded.
                        if (s != null && s.Contains(sep.ToString())) //check gotten line
                        {
                            columns = s.Split(sep);
                            // Only rows with exactly three columns are taken: path, type and
                            // value. Other rows are skipped silently.
                            if (columns.Length == 3 ) AddSCPICommand(columns, columns[1], columns[2]);
                        }
                        else break;

                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                        MessageBox.Show("Read error, check the file");
                        break;
                    }

                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }
    }
}
