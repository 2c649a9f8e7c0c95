// Stand-in power analyzer (HMC8015): identification (*IDN? with the version as fourth field,
// syst:dev?), installed options (*OPT?) and the settings block (:SYST:SET? / :SYST:SET #...)
// from TalteVan/Poweranalyzer; other settings are kept as set.
using System;

namespace InstrumentStandIn
{
    public partial class InstrumentStandIn
    {
        void SetUpPowerAnalyzer()
        {
            Family = "PowerAnalyzer";
            Identity = "MIVOMEX," + Model + "," + Serial + ",01.200";
            FamilyCommand = PowerAnalyzerCommand;
        }

        bool PowerAnalyzerCommand(Command c)
        {
            switch (c.Header)
            {
                case "*OPT":
                    c.Reply("NONE\n");
                    return true;
            }
            return false;
        }
    }
}
