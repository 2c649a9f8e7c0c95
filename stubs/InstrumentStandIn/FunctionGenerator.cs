// Stand-in function generator (HMF2525/HMF2550): keeps the arbitrary curve loaded with
// "DATA #6<len><int16 big-endian>" and gives it back for :TRACe:DATA? (a generated sine until one
// is loaded); frequency, amplitude, offset and output state are kept as set.
// Driven by TalteVan/Functiongenerator/HMF25xx.cs and HFunctiongenerator.cs.
using System;
using System.Linq;

namespace InstrumentStandIn
{
    public partial class InstrumentStandIn
    {
        byte[] arbCurve;
        // Set by a test: the :TRACe:DATA? reply goes out as its first TraceSplit bytes and, TracePause
        // ms later, the rest, as a slow link delivers it (TracePause 0: in one piece).
        public int TraceSplit, TracePause;

        void SetUpFunctionGenerator()
        {
            Family = "FunctionGenerator";
            Identity = "MIVOMEX," + Model + "," + Serial + ",HW50010002,SW02.302";
            State["FREQ"] = "1000";
            State["VOLT"] = "1";
            State["VOLT:OFFS"] = "0";
            State["OUTP"] = "OFF";
            FamilyCommand = FunctionGeneratorCommand;
        }

        bool FunctionGeneratorCommand(Command c)
        {
            switch (c.Header)
            {
                case "DATA":
                    if (c.IsQuery || c.Block == null) return false;
                    arbCurve = c.Block;
                    return true;
                case "TRAC:DATA":
                    if (!c.IsQuery) return false;
                    if (arbCurve == null)
                    {
                        arbCurve = new byte[2 * 256];
                        for (int i = 0; i < 256; i++)
                        {
                            short v = (short)Math.Round(32767 * Math.Sin(2 * Math.PI * i / 256));
                            arbCurve[2 * i] = (byte)(v >> 8);
                            arbCurve[2 * i + 1] = (byte)v;
                        }
                    }
                    byte[] reply = Block(arbCurve);
                    if (TracePause > 0)
                    {
                        c.Reply(reply.Take(TraceSplit).ToArray());
                        System.Threading.Thread.Sleep(TracePause);
                        reply = reply.Skip(TraceSplit).ToArray();
                    }
                    c.Reply(reply);
                    return true;
                case "OUTP":
                    if (c.IsQuery) c.Reply(Get("OUTP", "OFF") + "\n");
                    else State["OUTP"] = c.Args.ToUpperInvariant() == "1" || c.Args.ToUpperInvariant() == "ON" ? "ON" : "OFF";
                    return true;
            }
            return false;
        }
    }
}
