// Stand-in for a measuring instrument on the LAN (no instrument is attached to these machines).
// It listens on 127.0.0.1:<port>, poses as the model it is started with and answers the SCPI
// commands that the drivers in TalteVan/src/TalteVan send to that model's family. What a set
// command sets is kept and read back by the matching query; measured values, samples and
// screenshots are generated. This file holds the server, the SCPI parser and what every family
// shares (*IDN?, *OPC?, :SYST:ERR?, :SYST:DEV?, :SYST:SET, :HCOPy); each family has its own file.
//
//   mono bin/InstrumentStandIn.exe <model> <port>      e.g.  mono bin/InstrumentStandIn.exe HMO3524 5025
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace InstrumentStandIn
{
    public partial class InstrumentStandIn
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: InstrumentStandIn <model> <port>   (e.g. HMO3524 5025)");
                return 1;
            }
            InstrumentStandIn s = new InstrumentStandIn();
            try { s.Start(args[0], int.Parse(args[1])); }
            catch (Exception e) { Console.WriteLine(e.Message); return 1; }
            Console.WriteLine("{0} stand-in ({1}) listening on 127.0.0.1:{2}", s.Model, s.Family, s.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>One parsed program message unit, e.g. ":TRAC:POIN DEF" or "volt? max".</summary>
        protected class Command
        {
            public string Header;   // upper case, no leading ':' or '?', every node cut to 4 letters: "TRAC:POIN"
            public string Args;     // text after the header, '?' removed
            public bool IsQuery;
            public byte[] Block;    // payload of a #<d><len> block, if the command carried one
            public Connection Conn;
            public void Reply(string s) { Conn.Send(Latin1(s)); }
            public void Reply(byte[] b) { Conn.Send(b); }
            public double Number(double dflt)
            {
                double v;
                return double.TryParse(Args.Trim().Trim('"'), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : dflt;
            }
        }

        protected class Connection
        {
            readonly NetworkStream stream;
            readonly object writeLock = new object();
            public Connection(NetworkStream s) { stream = s; }
            public void Send(byte[] b)
            {
                // One write per reply, so the driver's BytesToRead sees the reply as a whole.
                lock (writeLock)
                {
                    try { stream.Write(b, 0, b.Length); } catch (Exception) { }
                }
            }
        }

        public string Model { get; private set; }
        public string Family { get; private set; }
        public int Port { get; private set; }

        protected readonly object gate = new object();
        protected readonly Dictionary<string, string> State = new Dictionary<string, string>();
        protected readonly Queue<string> Errors = new Queue<string>();
        protected string Serial = "012345678";
        // Identity as *IDN? gives it, without the line end; set by the family.
        protected string Identity;
        // The family's own commands; returns false to leave a command to the common ones.
        protected Func<Command, bool> FamilyCommand = c => false;

        TcpListener listener;
        Thread acceptThread;
        volatile bool running;
        readonly List<TcpClient> clients = new List<TcpClient>();

        public void Start(string model, int port)
        {
            Model = model;
            string m = model.ToUpperInvariant();
            if (m.StartsWith("HMO") || m.StartsWith("HM1008") || m.StartsWith("HM1508") || m.StartsWith("HM2008")) SetUpOscilloscope();
            else if (m.StartsWith("HMF")) SetUpFunctionGenerator();
            else if (m.StartsWith("HMP") || m.StartsWith("HMC804") || m.StartsWith("NG")) SetUpPowerSupply();
            else if (m.StartsWith("HMS")) SetUpSpectrumAnalyzer();
            else if (m.StartsWith("HMC8012")) SetUpMultimeter();
            else if (m.StartsWith("HMC8015")) SetUpPowerAnalyzer();
            else throw new ArgumentException("unknown model " + model);
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "stand-in " + model };
            acceptThread.Start();
        }

        public void Stop()
        {
            running = false;
            try { listener.Stop(); } catch (Exception) { }
            lock (clients)
            {
                foreach (TcpClient c in clients) { try { c.Close(); } catch (Exception) { } }
                clients.Clear();
            }
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (clients) clients.Add(c);
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }

        // Reads LF-terminated lines; a '#<d><len>' after a blank or comma is a definite-length
        // block whose bytes are taken raw (they may hold LF).
        void Serve(TcpClient client)
        {
            Connection conn = new Connection(client.GetStream());
            Stream input = new BufferedStream(client.GetStream());
            StringBuilder text = new StringBuilder();
            byte[] block = null;
            try
            {
                int b;
                while (running && (b = input.ReadByte()) >= 0)
                {
                    if (b == '\n')
                    {
                        Execute(text.ToString(), block, conn);
                        text.Clear();
                        block = null;
                    }
                    else if (b == '#' && text.Length > 0 && (text[text.Length - 1] == ' ' || text[text.Length - 1] == ','))
                    {
                        text.Append('#');
                        int d = input.ReadByte() - '0';
                        if (d < 1 || d > 9) { if (d + '0' == '\n') { Execute(text.ToString(), null, conn); text.Clear(); } else text.Append((char)(d + '0')); continue; }
                        string n = "";
                        for (int i = 0; i < d; i++) n += (char)input.ReadByte();
                        int len = int.Parse(n, CultureInfo.InvariantCulture);
                        block = new byte[len];
                        for (int got = 0; got < len; )
                        {
                            int r = input.Read(block, got, len - got);
                            if (r <= 0) return;
                            got += r;
                        }
                    }
                    else if (b != '\r')
                        text.Append((char)b);
                }
            }
            catch (Exception) { }
            finally
            {
                lock (clients) clients.Remove(client);
                try { client.Close(); } catch (Exception) { }
            }
        }

        void Execute(string line, byte[] block, Connection conn)
        {
            foreach (string unit in SplitUnits(line))
            {
                string u = unit.Trim();
                if (u.Length == 0) continue;
                int sp = u.IndexOfAny(new[] { ' ', '\t' });
                string head = sp < 0 ? u : u.Substring(0, sp);
                string args = sp < 0 ? "" : u.Substring(sp + 1).Trim();
                Command c = new Command
                {
                    Header = Normalize(head),
                    Args = args.Replace("?", "").Trim(),
                    IsQuery = u.Contains("?") && !args.StartsWith("\""),
                    Block = u.Contains("#") ? block : null,
                    Conn = conn
                };
                lock (gate)
                {
                    if (!FamilyCommand(c) && !CommonCommand(c))
                    {
                        Errors.Enqueue("-113,\"Undefined header;" + u + "\"");
                        Console.WriteLine("{0} stand-in: no answer to \"{1}\"", Model, u);
                    }
                }
            }
        }

        static IEnumerable<string> SplitUnits(string line)
        {
            bool quoted = false;
            int start = 0;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"') quoted = !quoted;
                else if (line[i] == ';' && !quoted)
                {
                    yield return line.Substring(start, i - start);
                    start = i + 1;
                }
            }
            yield return line.Substring(start);
        }

        // ":TRACe:POINts?" -> "TRAC:POIN": each node of more than four letters is cut to the SCPI
        // short form, its first four letters, or three where the fourth is a vowel (SWEep, OPTion).
        protected static string Normalize(string head)
        {
            string[] nodes = head.Trim().TrimStart(':').Replace("?", "").ToUpperInvariant().Split(':');
            for (int i = 0; i < nodes.Length; i++)
                if (nodes[i].Length > 4) nodes[i] = nodes[i].Substring(0, "AEIOU".IndexOf(nodes[i][3]) >= 0 ? 3 : 4);
            return string.Join(":", nodes);
        }

        bool CommonCommand(Command c)
        {
            switch (c.Header)
            {
                case "*IDN":
                    c.Reply(Identity + "\n");
                    return true;
                case "*OPC":
                    if (c.IsQuery) c.Reply("1\n");
                    return true;
                case "*RST":
                case "*CLS":
                    Errors.Clear();
                    return true;
                case "SYST:DEV":
                    c.Reply(Model + "\n");
                    return true;
                case "SYST:ERR":
                    c.Reply((Errors.Count > 0 ? Errors.Dequeue() : "0,\"No error\"") + "\n");
                    return true;
                case "SYST:LOC":
                case "SYST:REM":
                    State[c.Header] = "";
                    return true;
                case "SYST:SET":
                    if (c.IsQuery) c.Reply(Block(SettingsBlock()));
                    else if (c.Block != null) State["SYST:SET"] = Convert.ToBase64String(c.Block);
                    return true;
                case "HCOP:DATA":
                    c.Reply(Block(Screenshot(Get("HCOP:FORM", "BMP"))));
                    return true;
            }
            // Any other command: a setting is kept, a query reads it back.
            if (c.IsQuery)
            {
                string v;
                if (!State.TryGetValue(c.Header, out v)) return false;
                c.Reply(v + "\n");
            }
            else
                State[c.Header] = c.Args;
            return true;
        }

        // The saved settings: what was last loaded with :SYST:SET, else the current settings as text.
        byte[] SettingsBlock()
        {
            string v;
            if (State.TryGetValue("SYST:SET", out v)) return Convert.FromBase64String(v);
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in State)
                sb.Append(kv.Key).Append(' ').Append(kv.Value).Append('\n');
            if (sb.Length < 64) sb.Append(Identity).Append('\n').Append(' ', 64);
            return Latin1(sb.ToString());
        }

        protected string Get(string key, string dflt)
        {
            string v;
            return State.TryGetValue(key, out v) && v != "" ? v : dflt;
        }

        protected double GetNumber(string key, double dflt)
        {
            double v;
            return double.TryParse(Get(key, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : dflt;
        }

        protected static string Num(double v)
        {
            return v.ToString("0.000###", CultureInfo.InvariantCulture);
        }

        protected static byte[] Latin1(string s)
        {
            byte[] b = new byte[s.Length];
            for (int i = 0; i < s.Length; i++) b[i] = (byte)s[i];
            return b;
        }

        /// <summary>IEEE 488.2 definite-length block "#&lt;d&gt;&lt;len&gt;&lt;bytes&gt;" with a closing LF.</summary>
        protected static byte[] Block(byte[] data)
        {
            string len = data.Length.ToString(CultureInfo.InvariantCulture);
            byte[] head = Latin1("#" + len.Length + len);
            byte[] all = new byte[head.Length + data.Length + 1];
            head.CopyTo(all, 0);
            data.CopyTo(all, head.Length);
            all[all.Length - 1] = (byte)'\n';
            return all;
        }

        // A small picture of the screen (a frame and a curve, drawn without smoothing, so the
        // picture holds only a few plain colours), in the format :HCOPy:FORMat chose.
        protected byte[] Screenshot(string format)
        {
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(160, 96, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    g.Clear(System.Drawing.Color.Black);
                    for (int x = 1; x < bmp.Width; x++)
                        g.DrawLine(System.Drawing.Pens.Yellow, x - 1, 48 - (int)(30 * Math.Sin((x - 1) / 12.0)), x, 48 - (int)(30 * Math.Sin(x / 12.0)));
                    g.DrawRectangle(System.Drawing.Pens.White, 0, 0, bmp.Width - 1, bmp.Height - 1);
                }
                System.Drawing.Imaging.ImageFormat f = System.Drawing.Imaging.ImageFormat.Bmp;
                if (format.ToUpperInvariant().StartsWith("PNG")) f = System.Drawing.Imaging.ImageFormat.Png;
                else if (format.ToUpperInvariant().StartsWith("GIF")) f = System.Drawing.Imaging.ImageFormat.Gif;
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Save(ms, f);
                    return ms.ToArray();
                }
            }
        }
    }
}
