// Stand-in oscilloscope (HMO/HM series): acquisition run/stop, trigger mode, the trace settings
// (source, points, format, type) and generated waveforms as BYTE blocks or quoted CSV, their scale
// queries and the channel catalogue. Driven by TalteVan/Oscilloscope/HOscilloscope.cs.
using System;
using System.Globalization;
using System.Text;

namespace InstrumentStandIn
{
    public partial class InstrumentStandIn
    {
        const double ScopeXInc = 1e-6, ScopeYInc = 0.04, ScopeYRef = 128, ScopeYOr = 0;
        // Set by a test: the trace has this many points, whatever :TRACe:POINts says.
        public int TracePoints;

        void SetUpOscilloscope()
        {
            Family = "Oscilloscope";
            Identity = "MIVOMEX," + Model + "," + Serial + ",HW50020001,SW05.527";
            State["ACQ:STAT"] = "RUN";
            State["TRIG:A:MODE"] = "AUTO";
            State["TRAC:SOUR"] = "CH1";
            State["TRAC:POIN"] = "DEF";
            State["TRAC:FORM"] = "BYTE";
            State["TRAC:TYPE"] = "NORMAL";
            FamilyCommand = OscilloscopeCommand;
        }

        int ScopeChannels()
        {
            // HMO3524, HMO1024 ... four channels; HMO722, HMO1002, HM1008 ... two.
            char last = Model.TrimEnd('.')[Model.TrimEnd('.').Length - 1];
            return last == '4' ? 4 : 2;
        }

        bool OscilloscopeCommand(Command c)
        {
            switch (c.Header)
            {
                case "ACQ:STAT":
                    if (c.IsQuery) c.Reply(Get("ACQ:STAT", "RUN") + "\n");
                    else State["ACQ:STAT"] = c.Args.ToUpperInvariant().StartsWith("STOP") ? "STOP" : "RUN";
                    return true;
                case "TRAC:SOUR:CAT":
                    StringBuilder sb = new StringBuilder();
                    for (int i = 1; i <= ScopeChannels(); i++) sb.Append(i > 1 ? "," : "").Append("CH").Append(i);
                    c.Reply(sb + "\n");
                    return true;
                case "TRAC:XINC": if (!c.IsQuery) return false; c.Reply(ScopeXInc.ToString("0.0######E+00", CultureInfo.InvariantCulture) + "\n"); return true;
                case "TRAC:YINC": if (!c.IsQuery) return false; c.Reply(Num(ScopeYInc) + "\n"); return true;
                case "TRAC:YREF": if (!c.IsQuery) return false; c.Reply(Num(ScopeYRef) + "\n"); return true;
                case "TRAC:YOR": if (!c.IsQuery) return false; c.Reply(Num(ScopeYOr) + "\n"); return true;
                case "TRAC:DATA":
                    if (!c.IsQuery) return false;
                    c.Reply(ScopeTrace());
                    return true;
            }
            return false;
        }

        // Samples of the selected channel: a sine whose period depends on the channel, raw values
        // 28..228 around YREF 128 (never LF or CR, which the drivers take for line ends).
        byte[] ScopeTrace()
        {
            string src = Get("TRAC:SOUR", "CH1").ToUpperInvariant();
            int ch = src.Length > 0 && char.IsDigit(src[src.Length - 1]) ? src[src.Length - 1] - '0' : 1;
            int points = TracePoints > 0 ? TracePoints : Get("TRAC:POIN", "DEF").ToUpperInvariant().StartsWith("MAX") ? 4000 : 2000;
            bool minmax = Get("TRAC:TYPE", "NORMAL").ToUpperInvariant().StartsWith("MINM");
            string format = Get("TRAC:FORM", "BYTE").ToUpperInvariant();
            Func<int, byte> sample = i => (byte)Math.Round(ScopeYRef + 100 * Math.Sin(2 * Math.PI * i * ch / 1000.0));
            if (format.StartsWith("CSV") || format.StartsWith("ASC"))
            {
                StringBuilder sb = new StringBuilder("\"");
                for (int i = 0; i < points; i++)
                    sb.Append((i * ScopeXInc).ToString("0.000000E+00", CultureInfo.InvariantCulture)).Append(',')
                      .Append(Num((sample(i) - ScopeYRef) * ScopeYInc + ScopeYOr)).Append('\n');
                sb.Append("\"\n");
                return Latin1(sb.ToString());
            }
            byte[] data = new byte[minmax ? 2 * points : points];
            for (int i = 0; i < points; i++)
            {
                if (minmax) { data[2 * i] = (byte)(sample(i) - 4); data[2 * i + 1] = (byte)(sample(i) + 4); }
                else data[i] = sample(i);
            }
            return Block(data);
        }
    }
}
