// Stand-in spectrum analyzer (HMS1000/1010/3000/3010): receiver mode (frequency, level readings,
// audio demodulation), the EMC scan that streams "frequency,level" lines over the grid set with
// :MEAS:SCAN:STARt/STOP/STEP and ends with "finish" (or "abort" on :MEAS:SCAN:ABORt), the swept
// trace as CSV lines ending in CRLF, and the option queries.
// Driven by TalteVan/SpectrumAnalyzer/HMSx0x0.cs and HSpectrumanalyzer.cs.
using System;
using System.Globalization;
using System.Text;
using System.Threading;

namespace InstrumentStandIn
{
    public partial class InstrumentStandIn
    {
        volatile bool scanning;
        // Set by a test: the scan stream starts with an empty line.
        public bool ScanEmptyLine;

        void SetUpSpectrumAnalyzer()
        {
            Family = "SpectrumAnalyzer";
            Identity = "MIVOMEX," + Model + "," + Serial + ",HW50010003,SW02.030";
            State["SYST:MODE"] = "SWE";
            State["SWE:MODE"] = "CONT";
            State["FREQ:STAR"] = "0";
            State["FREQ:STOP"] = "1000000000";
            State["RMOD:FREQ"] = "100000000";
            State["SYST:OPT:PAMP"] = "ENABLE";
            FamilyCommand = SpectrumAnalyzerCommand;
        }

        // A generated spectrum: a noise floor with a few carriers, in the unit :AMPL:UNIT chose
        // (dBuV, or dBm 107 dB lower).
        double Level(double f)
        {
            return Math.Round(LevelDbuV(f) - (Get("AMPL:UNIT", "DBUV").ToUpperInvariant() == "DBM" ? 107 : 0), 2);
        }

        static double LevelDbuV(double f)
        {
            double mhz = f / 1e6;
            double l = 20 + 3 * Math.Sin(mhz * 7.3) + 2 * Math.Cos(mhz * 2.1);
            foreach (double carrier in new[] { 27.12, 100.0, 433.92, 868.3 })
                l += 40 * Math.Exp(-Math.Pow((mhz - carrier) / 0.5, 2));
            return Math.Round(l, 2);
        }

        bool SpectrumAnalyzerCommand(Command c)
        {
            switch (c.Header)
            {
                case "*OPT":
                    c.Reply("HO3011,HV212,HV213\n");
                    return true;
                case "SYST:MODE":
                    if (c.IsQuery) c.Reply(Get("SYST:MODE", "SWE").ToUpperInvariant() + "\n");
                    else State["SYST:MODE"] = c.Args;
                    return true;
                case "SWE:MODE":
                    if (c.IsQuery) c.Reply(Get("SWE:MODE", "CONT").ToUpperInvariant().Substring(0, 4) + "\n");
                    else State["SWE:MODE"] = c.Args;
                    return true;
                case "RMOD:DAT":
                case "RMOD:DATA":
                    if (!c.IsQuery) return false;
                    string f = Get("RMOD:FREQ", "100000000");
                    double fv;
                    double.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out fv);
                    c.Reply(f + "," + Level(fv).ToString("0.00", CultureInfo.InvariantCulture) + "\n");
                    return true;
                case "MEAS:SCAN":
                    if (c.IsQuery) return false;
                    double start = GetNumber("MEAS:SCAN:STAR", 150000), stop = GetNumber("MEAS:SCAN:STOP", 30000000), step = GetNumber("MEAS:SCAN:STEP", 50000);
                    scanning = true;
                    Connection conn = c.Conn;
                    new Thread(() => Scan(conn, start, stop, step)) { IsBackground = true }.Start();
                    return true;
                case "MEAS:SCAN:ABOR":
                    if (scanning) { scanning = false; c.Reply("abort\n"); }
                    return true;
                case "TRAC:DATA":
                    if (!c.IsQuery) return false;
                    double a = GetNumber("FREQ:STAR", 0), b = GetNumber("FREQ:STOP", 1e9);
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < 101; i++)
                    {
                        double fi = a + (b - a) * i / 100;
                        sb.Append(fi.ToString("0.0", CultureInfo.InvariantCulture)).Append(',')
                          .Append(Level(fi).ToString("0.00", CultureInfo.InvariantCulture)).Append("\r\n");
                    }
                    c.Reply(sb.ToString());
                    return true;
            }
            return false;
        }

        // The scan streams one line per grid frequency, a few at a time, until the stop frequency
        // or an abort.
        void Scan(Connection conn, double start, double stop, double step)
        {
            if (step <= 0) step = 1;
            StringBuilder sb = new StringBuilder(ScanEmptyLine ? "\n" : "");
            for (double f = start; scanning && f <= stop; f += step)
            {
                sb.Append(((ulong)f).ToString(CultureInfo.InvariantCulture)).Append(',')
                  .Append(Level(f).ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
                if (sb.Length > 200) { conn.Send(Latin1(sb.ToString())); sb.Clear(); Thread.Sleep(5); }
            }
            lock (gate)
            {
                if (!scanning) return;
                scanning = false;
                conn.Send(Latin1(sb + "finish\n"));
            }
        }
    }
}
