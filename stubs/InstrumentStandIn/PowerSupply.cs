// Stand-in power supply (HMP2020/2030/4030/4040, HMC8041-43, NGE10x/NGA10x, NGL/NGM/NGU20x):
// channel selection with "INST OUTn", the per-channel limits the drivers ask for ("volt max?",
// "curr? max"), and per channel what is set: voltage, current, output state and the arbitrary
// table (ARB:DATA, ARB:REP, ARB:TRAN, ARB:STAT ...). Driven by TalteVan/Powersupply/*.cs.
using System;

namespace InstrumentStandIn
{
    public partial class InstrumentStandIn
    {
        int supplyChannel = 1;
        double supplyMaxVolt, supplyMaxCurr;

        void SetUpPowerSupply()
        {
            Family = "PowerSupply";
            string m = Model.ToUpperInvariant();
            // HMP, HMC and NGE answer *IDN? in different forms: HMP with "SWx.xxx", the others with
            // the version as the fourth field.
            Identity = m.StartsWith("HMP") ? "MIVOMEX," + Model + "," + Serial + ",HW50020003,SW02.511"
                                           : "MIVOMEX," + Model + "," + Serial + ",01.234";
            bool ngx = m.StartsWith("NGL") || m.StartsWith("NGM") || m.StartsWith("NGU");
            supplyMaxVolt = ngx ? 20.05 : 32.05;
            supplyMaxCurr = m.StartsWith("HMP") ? 10.01 : ngx ? 6.01 : 3.01;
            FamilyCommand = PowerSupplyCommand;
        }

        bool PowerSupplyCommand(Command c)
        {
            string h = c.Header;
            if (h == "INST" || h == "INST:NSEL")
            {
                if (c.IsQuery) { c.Reply("OUT" + supplyChannel + "\n"); return true; }
                string a = c.Args.ToUpperInvariant().Replace("OUTP", "").Replace("OUT", "").Replace("CH", "").Trim();
                int ch;
                if (int.TryParse(a, out ch)) supplyChannel = ch;
                return true;
            }
            // "currn max?" (the HMP drivers' spelling) reads like CURR after the cut to four letters.
            bool max = c.Args.ToUpperInvariant().StartsWith("MAX");
            if (c.IsQuery && max && (h == "VOLT" || h == "CURR"))
            {
                // The second channel of the HMP2020 gives 5 A.
                double i = Model.ToUpperInvariant() == "HMP2020" && supplyChannel == 2 ? 5.01 : supplyMaxCurr;
                c.Reply(Num(h == "VOLT" ? supplyMaxVolt : i) + "\n");
                return true;
            }
            if (h == "OUTP" || h == "OUTP:STAT" || h == "ARB:STAT")
            {
                string key = "OUT" + supplyChannel + ":" + (h == "ARB:STAT" ? h : "OUTP");
                if (c.IsQuery) c.Reply((Get(key, "OFF") == "ON" ? "1" : "0") + "\n");
                else State[key] = c.Args.ToUpperInvariant() == "1" || c.Args.ToUpperInvariant() == "ON" ? "ON" : "OFF";
                return true;
            }
            // The arbitrary table is edited in one buffer: HMP models copy it to a channel with
            // ARB:TRANsfer n, the others load it into the selected channel directly.
            if (h == "ARB:CLE") { State.Remove("ARB:DATA"); State.Remove("OUT" + supplyChannel + ":ARB:DATA"); return true; }
            if (h == "ARB:TRAN" || h == "ARB:STAR" || h == "ARB:STOP")
            {
                int ch;
                if (!int.TryParse(c.Args, out ch)) ch = supplyChannel;
                if (h == "ARB:TRAN")
                    foreach (string k in new System.Collections.Generic.List<string>(State.Keys))
                        if (k.StartsWith("ARB:")) State["OUT" + ch + ":" + k] = State[k];
                State["OUT" + ch + ":ARB:STAT"] = h == "ARB:STOP" ? "OFF" : h == "ARB:STAR" ? "ON" : Get("OUT" + ch + ":ARB:STAT", "OFF");
                return true;
            }
            if (h == "VOLT" || h == "CURR" || h.StartsWith("ARB"))
            {
                string key = "OUT" + supplyChannel + ":" + h;
                if (c.IsQuery) c.Reply(Get(key, h == "VOLT" ? "0.000" : h == "CURR" ? Num(supplyMaxCurr) : "0") + "\n");
                else
                {
                    State[key] = c.Args.Trim('"');
                    if (h.StartsWith("ARB")) State[h] = State[key];
                }
                return true;
            }
            if (c.IsQuery && (h == "MEAS:VOLT" || h == "MEAS:CURR"))
            {
                bool on = Get("OUT" + supplyChannel + ":OUTP", "OFF") == "ON";
                double u = on ? GetNumber("OUT" + supplyChannel + ":VOLT", 0) : 0;
                // A 10 ohm load, up to the current limit.
                c.Reply(Num(h == "MEAS:VOLT" ? u : Math.Min(u / 10, GetNumber("OUT" + supplyChannel + ":CURR", supplyMaxCurr))) + "\n");
                return true;
            }
            return false;
        }
    }
}
