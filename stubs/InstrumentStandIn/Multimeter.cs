// Stand-in multimeter (HMC8012): identification (*IDN? with the version as fourth field,
// syst:dev?) and the settings block (:SYST:SET? / :SYST:SET #...) from TalteVan/Multimeter;
// the measurement function and range are kept as set, readings are generated.
using System;

namespace InstrumentStandIn
{
    public partial class InstrumentStandIn
    {
        void SetUpMultimeter()
        {
            Family = "Multimeter";
            Identity = "MIVOMEX," + Model + "," + Serial + ",01.400";
            State["CONF"] = "VOLT:DC";
            FamilyCommand = MultimeterCommand;
        }

        bool MultimeterCommand(Command c)
        {
            if (c.IsQuery && (c.Header == "READ" || c.Header == "FETC" || c.Header.StartsWith("MEAS")))
            {
                c.Reply((1.2345 + 0.0001 * DateTime.Now.Millisecond / 100).ToString("0.000000E+00", System.Globalization.CultureInfo.InvariantCulture) + "\n");
                return true;
            }
            return false;
        }
    }
}
