// Stand-in power analyzer (HMC8015): identification (*IDN? with the version as fourth field,
// syst:dev?), installed options (*OPT?, the member names of TalteVan's HMC8015OptionType), the
// settings block (:SYST:SET? / :SYST:SET #...) from TalteVan/Poweranalyzer, and what Power's
// bgPowerWorker and HMC8015SettingsClass use: every channel setting (kept as set, read back),
// the status byte (*STB?), the operation and questionable register sets (CONDition, EVENt,
// ENABle, PTRansition, NTRansition), the measured values of the items chosen with
// CHANnel:MEASure:FUNCtion (CHAN:MEAS:DATA?, ASCII or binary float32 as CHAN:MEAS:FORM says),
// the range steps (CHAN:VOLT:RANG UPP/LOW), the integrator and an inrush capture
// (CHAN:INR:ACT ON, then CHAN:MEAS:INR:VOLT? / CURR?).
// Values are generated from a 230 V / 50 Hz supply feeding a load of about 2 A with odd harmonics;
// a new measurement is ready every 100 ms (the updating bit of the operation condition rises and
// falls), and an inrush capture ends 150 ms after it is armed (the inrush bit falls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace InstrumentStandIn
{
    public partial class InstrumentStandIn
    {
        const int PaUpdating = 3, PaIntegrating = 9, PaInrush = 12;
        static readonly double[] PaVoltageRanges = { 5, 15, 30, 60, 150, 300, 600 };
        static readonly double[] PaCurrentRanges = { 0.005, 0.01, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, 10, 20 };

        ushort paOperCond, paOperEvent, paQuesCond, paQuesEvent;
        DateTime paLastUpdate = DateTime.MinValue, paInrushArmed = DateTime.MinValue, paIntegratorStart = DateTime.MinValue;
        double paIntegrated;       // seconds the integrator has run before the current start
        int paCycle;
        float[] paInrushU = new float[0], paInrushI = new float[0];
        readonly Random paRandom = new Random(8015);

        void SetUpPowerAnalyzer()
        {
            Family = "PowerAnalyzer";
            Identity = "MIVOMEX," + Model + "," + Serial + ",01.200";
            // The power-on state of the settings that can be read back.
            foreach (string s in new[] {
                "STAT:QUES:ENAB 0", "STAT:QUES:PTR 32767", "STAT:QUES:NTR 0",
                "STAT:OPER:ENAB 0", "STAT:OPER:PTR 32767", "STAT:OPER:NTR 0",
                "INT:STAT 0", "INT:MODE MAN", "INT:DUR 3600", "INT:STIM 2020,1,1,0,0,0",
                "CHAN:PEAK:ACT 0", "CHAN:SENS 0", "CHAN:SENS:MODE EXTS", "CHAN:SENS:CCL 1", "CHAN:SENS:EXTS 0.01", "CHAN:SENS:RANG 1",
                "CHAN:AINP 0", "CHAN:AOUT 0", "CHAN:AOUT:MODE VOLT", "CHAN:DINP 0", "CHAN:DINP:MODE FREQ", "CHAN:DINP:INV 0",
                "CHAN:DOUT 0", "CHAN:DOUT:MODE FPLL", "CHAN:DOUT:INV 0",
                "CHAN:VOLT:RANG 300", "CHAN:VOLT:CFAC 3", "CHAN:VOLT:INV 0", "CHAN:VOLT:RANG:AUTO 1",
                "CHAN:CURR:RANG 5", "CHAN:CURR:CFAC 3", "CHAN:CURR:INV 0", "CHAN:CURR:RANG:AUTO 1",
                "CHAN:MODE AC", "CHAN:MODE:PLL VOLT", "CHAN:MODE:FREQ 0", "CHAN:MODE:ANAL 0", "CHAN:MODE:DIG 0",
                "CHAN:MEAS:FUNC URMS,IRMS,P,FU", "CHAN:MEAS:FORM ASC", "CHAN:NAME \"CH1\"",
                "CHAN:INR:ACT 0", "CHAN:INR:TIME 0.016", "CHAN:INR:TRIG MAN", "CHAN:INR:VOLT:SLOP RIS", "CHAN:INR:VOLT:LEV 10",
                "CHAN:INR:CURR:SLOP RIS", "CHAN:INR:CURR:LEV 1", "VIEW NUM", "SYST:NAME \"" + Model + "\"" })
            {
                int sp = s.IndexOf(' ');
                State[Normalize(s.Substring(0, sp))] = s.Substring(sp + 1);
            }
            for (int l = 1; l <= 6; l++)
            {
                State["CHAN:LIM" + l + ":HIGH"] = "250";
                State["CHAN:LIM" + l + ":LOW"] = "200";
                State["CHAN:LIM" + l + ":SOUR"] = "URMS";
                State["CHAN:LIM" + l + ":STAT"] = "0";
            }
            FamilyCommand = PowerAnalyzerCommand;
        }

        bool PowerAnalyzerCommand(Command c)
        {
            // PaTick runs only when a command arrives, so in this stub time advances with traffic.
            // With no commands, no measurement cycle passes and an armed inrush capture does not
            // end, and several 100 ms periods between two commands count as one cycle. A real
            // instrument measures and captures on its own.
            PaTick();
            string h = c.Header;
            switch (h)
            {
                case "*OPT":
                    c.Reply("HOC151,HMC8015_OPT_C001_RACK32,HMC8015_OPT_C005_HMPIADD\n");
                    return true;
                case "*STB":
                    // This stub sets only bits 2, 3 and 7 of the status byte. The
                    // message-available, standard-event and request-service bits (4, 5 and 6) that
                    // an IEEE 488.2 instrument reports are never set, and no service request
                    // enable is applied.
                    int stb = (Errors.Count > 0 ? 1 << 2 : 0)
                        | ((paQuesEvent & PaWord("STAT:QUES:ENAB")) != 0 ? 1 << 3 : 0)
                        | ((paOperEvent & PaWord("STAT:OPER:ENAB")) != 0 ? 1 << 7 : 0);
                    c.Reply(stb + "\n");
                    return true;
                case "SYST:ELIS":
                    c.Reply((Errors.Count > 0 ? string.Join(",", Errors.ToArray()) : "0,\"No error\"") + "\n");
                    Errors.Clear();
                    return true;
                case "STAT:OPER:COND":
                    c.Reply(paOperCond + "\n");
                    return true;
                case "STAT:QUES:COND":
                    c.Reply(paQuesCond + "\n");
                    return true;
                case "STAT:OPER:EVEN":
                    c.Reply(paOperEvent + "\n");
                    paOperEvent = 0;
                    return true;
                case "STAT:QUES:EVEN":
                    c.Reply(paQuesEvent + "\n");
                    paQuesEvent = 0;
                    return true;
                case "CHAN:MEAS:DATA":
                    PaReplyValues(c, PaValues());
                    return true;
                case "CHAN:MEAS:INR:VOLT":
                    PaReplyValues(c, paInrushU);
                    return true;
                case "CHAN:MEAS:INR:CURR":
                    PaReplyValues(c, paInrushI);
                    return true;
                case "CHAN:VOLT:RANG":
                case "CHAN:CURR:RANG":
                    if (c.IsQuery) return false;
                    double[] ranges = h == "CHAN:VOLT:RANG" ? PaVoltageRanges : PaCurrentRanges;
                    int i = Array.IndexOf(ranges, GetNumber(h, ranges[0]));
                    string a = c.Args.ToUpperInvariant();
                    if (a.StartsWith("UPP")) State[h] = Num(ranges[Math.Min(i + 1, ranges.Length - 1)]);
                    else if (a.StartsWith("LOW")) State[h] = Num(ranges[Math.Max(i - 1, 0)]);
                    else State[h] = Num(c.Number(ranges[0]));
                    State[h + ":AUTO"] = "0";
                    return true;
                case "CHAN:MEAS:FUNC":
                    if (c.IsQuery) return false;
                    State[h] = string.Join(",", c.Args.Split(',').Select(t => t.Trim().Trim('"') == "EMPTY" ? "EMPT" : t.Trim().Trim('"')).ToArray());
                    return true;
                case "CHAN:INR:ACT":
                    if (c.IsQuery) return false;
                    State[h] = PaOn(c.Args) ? "1" : "0";
                    if (PaOn(c.Args))
                    {
                        paInrushArmed = DateTime.Now;
                        PaSetCond(ref paOperCond, ref paOperEvent, "STAT:OPER", PaInrush, true);
                    }
                    return true;
                case "INT:STAR":
                    paIntegratorStart = DateTime.Now;
                    State["INT:STAT"] = "1";
                    PaSetCond(ref paOperCond, ref paOperEvent, "STAT:OPER", PaIntegrating, true);
                    return true;
                case "INT:STOP":
                    if (paIntegratorStart != DateTime.MinValue) paIntegrated += (DateTime.Now - paIntegratorStart).TotalSeconds;
                    paIntegratorStart = DateTime.MinValue;
                    PaSetCond(ref paOperCond, ref paOperEvent, "STAT:OPER", PaIntegrating, false);
                    return true;
                case "INT:RES":
                    paIntegrated = 0;
                    if (paIntegratorStart != DateTime.MinValue) paIntegratorStart = DateTime.Now;
                    return true;
                case "CHAN:PEAK:RES":
                    // Accepted but does nothing in this stub, since no peak values are kept to
                    // reset.
                    return true;
            }
            return false;
        }

        static bool PaOn(string a) { a = a.Trim().ToUpperInvariant(); return a == "ON" || a == "1"; }

        ushort PaWord(string key) { return (ushort)GetNumber(key, 0); }

        // A change of one condition bit latches the event bit when the transition filter passes it.
        void PaSetCond(ref ushort cond, ref ushort evnt, string set, int bit, bool on)
        {
            ushort old = cond;
            cond = (ushort)(on ? cond | (1 << bit) : cond & ~(1 << bit));
            ushort rise = (ushort)(~old & cond), fall = (ushort)(old & ~cond);
            evnt |= (ushort)((rise & PaWord(set + ":PTR")) | (fall & PaWord(set + ":NTR")));
        }

        // Runs before every command: a new measurement every 100 ms, the end of an armed capture.
        void PaTick()
        {
            DateTime now = DateTime.Now;
            if ((now - paLastUpdate).TotalMilliseconds >= 100)
            {
                paLastUpdate = now;
                paCycle++;
                PaSetCond(ref paOperCond, ref paOperEvent, "STAT:OPER", PaUpdating, true);
                PaSetCond(ref paOperCond, ref paOperEvent, "STAT:OPER", PaUpdating, false);
            }
            if (paInrushArmed != DateTime.MinValue && (now - paInrushArmed).TotalMilliseconds >= 150)
            {
                paInrushArmed = DateTime.MinValue;
                // A switch-on: the voltage sine starts at once, the current starts at five times its
                // steady amplitude and decays.
                int n = 256;
                double t = GetNumber("CHAN:INR:TIME", 0.016);
                paInrushU = new float[n];
                paInrushI = new float[n];
                for (int k = 0; k < n; k++)
                {
                    double tk = t * (k + 1) / n;
                    paInrushU[k] = (float)(230 * Math.Sqrt(2) * Math.Sin(2 * Math.PI * 50 * tk));
                    paInrushI[k] = (float)(2 * Math.Sqrt(2) * (1 + 4 * Math.Exp(-tk / (t / 4))) * Math.Sin(2 * Math.PI * 50 * tk - 0.5));
                }
                State["CHAN:INR:ACT"] = "0";
                PaSetCond(ref paOperCond, ref paOperEvent, "STAT:OPER", PaInrush, false);
            }
        }

        // The values of the chosen items, in the order chosen.
        float[] PaValues()
        {
            // The values come from formulas and a seeded random source, not from a measurement.
            // Coupling, sensor and input settings in State leave them unchanged; the range
            // settings only reach URAN and IRAN, which echo them, and the phase is fixed at 30
            // degrees.
            double urms = 230 + 0.5 * Math.Sin(paCycle / 10.0) + 0.05 * paRandom.NextDouble();
            double irms = 2 + 0.2 * Math.Sin(paCycle / 7.0) + 0.005 * paRandom.NextDouble();
            double phi = 30, lamb = Math.Cos(phi * Math.PI / 180);
            double p = urms * irms * lamb, s = urms * irms, q = Math.Sqrt(s * s - p * p);
            double hours = (paIntegrated + (paIntegratorStart == DateTime.MinValue ? 0 : (DateTime.Now - paIntegratorStart).TotalSeconds)) / 3600;
            Dictionary<string, double> v = new Dictionary<string, double>();
            v["URAN"] = GetNumber("CHAN:VOLT:RANG", 300); v["IRAN"] = GetNumber("CHAN:CURR:RANG", 5);
            v["URMS"] = urms; v["UAVG"] = urms * 0.9; v["UPP"] = urms * Math.Sqrt(2); v["UMP"] = -urms * Math.Sqrt(2);
            v["IRMS"] = irms; v["IAVG"] = irms * 0.9; v["IPP"] = irms * 1.6; v["IMP"] = -irms * 1.6;
            v["P"] = p; v["PPP"] = p * 2; v["PMP"] = -p * 0.1; v["S"] = s; v["Q"] = q; v["LAMB"] = lamb; v["PHI"] = phi;
            v["FPLL"] = 50; v["FU"] = 50; v["FI"] = 50; v["DIN"] = 0; v["AIN"] = 0;
            v["TIME"] = hours * 3600; v["WH"] = p * hours; v["WHP"] = p * hours; v["WHM"] = 0;
            v["AH"] = irms * hours; v["AHP"] = irms * hours; v["AHM"] = 0; v["TEMP1"] = 25; v["TEMP2"] = 25;
            v["UTHD"] = 3; v["ITHD"] = 20; v["UDC"] = 0.1; v["IDC"] = 0.01;
            for (int l = 1; l <= 6; l++)
            {
                double x;
                bool on = PaOn(Get("CHAN:LIM" + l + ":STAT", "0"));
                v["LIM" + l] = on && v.TryGetValue(Get("CHAN:LIM" + l + ":SOUR", "URMS"), out x) && (x > GetNumber("CHAN:LIM" + l + ":HIGH", 0) || x < GetNumber("CHAN:LIM" + l + ":LOW", 0)) ? 1 : 0;
            }
            for (int k = 1; k <= 50; k++)
            {
                // Odd harmonics fall off as 1/k (current) and 1/k^2 (voltage); even ones are near zero.
                double fu = k == 1 ? 1 : (k % 2 == 1 ? 0.03 / k : 0.001), fi = k == 1 ? 1 : (k % 2 == 1 ? 0.3 / k : 0.002);
                v["UK" + k] = urms * fu; v["IK" + k] = irms * fi;
                v["PHIUK" + k] = 0; v["PHIIK" + k] = phi * k;
            }
            string[] items = Get("CHAN:MEAS:FUNC", "URMS").Split(',');
            float[] r = new float[items.Length];
            for (int k = 0; k < items.Length; k++)
            {
                double x;
                r[k] = v.TryGetValue(items[k].Trim().Trim('"'), out x) ? (float)x : float.NaN;
            }
            return r;
        }

        void PaReplyValues(Command c, float[] values)
        {
            if (Get("CHAN:MEAS:FORM", "ASC").ToUpperInvariant().StartsWith("BIN"))
            {
                byte[] b = new byte[values.Length * 4];
                for (int k = 0; k < values.Length; k++)
                {
                    byte[] f = BitConverter.GetBytes(values[k]);
                    if (BitConverter.IsLittleEndian) Array.Reverse(f);
                    f.CopyTo(b, k * 4);
                }
                c.Reply(Block(b));
            }
            else
                c.Reply(string.Join(",", values.Select(x => float.IsNaN(x) ? "NAN" : x.ToString("0.000000E+00", CultureInfo.InvariantCulture)).ToArray()) + "\n");
        }
    }
}
