/*
 * Drives a family of bench power supplies by sending text commands over the inherited IO link.
 * Init opens the link, picks a channel count from the reported instrument model, reads each
 * channel's maximum voltage and current into the inherited limit arrays, then closes the link.
 * GetName and GetFirmware parse the identification reply, opening the link first if it was closed
 * and closing it afterwards. Curve points are written as comma-separated quadruples with a point
 * as decimal separator, capped at the model's point limit, and TransferArbitraryCurve sends them
 * along with repetition and output settings.
 */
using System;
using System.Globalization;

namespace TalteVan.Powersupply
{
    internal class HMC804x : HPowersupply
    {
        /// <summary>
        /// Stays 3 if the instrument matches none of the four cases; Init sizes both limit arrays
        /// from it.
        /// </summary>
        private int NummberOfChannels = 3;

        public HMC804x()
        {
            // Placeholder limits until Init replaces both arrays with ones sized to the detected
            // channel count.
            MaxVoltageAtChannel = new double[] { 32, 32, 32 };
            MaxCurrentAtChannel = new double[3];
        }

        public override bool Init()
        {
            IO.Open();
            if (!IO.IsOpen()) return false;
            switch (IO.Instrument)
            {
                case BriviNor.DeviceType.HMC8040:
                    NummberOfChannels = 3;
                    break;
                case BriviNor.DeviceType.HMC8041:
                    NummberOfChannels = 1;
                    break;
                case BriviNor.DeviceType.HMC8042:
                    NummberOfChannels = 2;
                    break;
                case BriviNor.DeviceType.HMC8043:
                    NummberOfChannels = 3;
                    break;
            }
            MaxVoltageAtChannel = new double[NummberOfChannels];
            MaxCurrentAtChannel = new double[NummberOfChannels];

            string A;
            string V;
            for (int i = 0; i < NummberOfChannels; i++)
            {
                V = "";
                A = "";
                // Channels are numbered from 1 on the device; the pause gives it time to switch
                // before the maximum queries.
                IO.Write("inst out" + (i + 1) + "\n");
                System.Threading.Thread.Sleep(100+IO.Delay);
                IO.Write("volt? max\n");
                V = Read_From_Device();
                IO.Write("curr? max\n");
                A = Read_From_Device();
                try
                {
                    if (V.Contains("\n")) V = V.Remove(V.IndexOf('\n'), 1);
                    V = V.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);

                    if (A.Contains("\n")) A = A.Remove(A.IndexOf('\n'), 1);
                    A = A.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);

                    MaxVoltageAtChannel[i] = Convert.ToDouble(V);
                    MaxCurrentAtChannel[i] = Convert.ToDouble(A);
                }
                catch
                {
                    MaxVoltageAtChannel[i] = 0;
                    MaxCurrentAtChannel[i] = 0;
                    IO.Close();
                    return false;
                }
            }
            IO.Close();
            return true;
        }
        public override void SetOutputON()
        {
            IO.Write("OUTP ON\n");
        }
        public override void SetOutputOFF()
        {
            IO.Write("OUTP OFF\n");
        }
        public override void SetLocal()
        {
        }

        public override string GetName()
        {
            bool IsOpen;
            if (!IO.IsOpen())
            {
                IsOpen = false;
                IO.Open();
            }
            else IsOpen = true;

            IO.Write("*idn?\n");
            string s = Read_From_Device();
            // The identification reply is comma-separated and its second field is returned; a
            // reply without commas is returned whole.
            if (s.Contains(","))
            {
                string[] ss = s.Split(',');
                if (!IsOpen) IO.Close();
                return ss[1];
            }
            else
            {
                if (!IsOpen) IO.Close();
                return s;
            }
        }

        public override double GetFirmware()
        {
            bool IsOpen;
            if (!IO.IsOpen())
            {
                IsOpen = false;
                IO.Open();
            }
            else IsOpen = true;

            IO.Write("*idn?\n");
            System.Threading.Thread.Sleep(70);
            string s = Read_From_Device();
            if (s.Contains(","))
            {
                string[] ss = s.Split(',');
                // The fourth field is parsed with the invariant culture, so it needs a point as
                // decimal separator.
                s = ss[3];
            }
            else return 0;
            if (!IsOpen) IO.Close();
            return Convert.ToDouble(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces every comma with a point, so numbers formatted in a comma culture match the
        /// device format, e.g. "12,500" becomes "12.500".
        /// </summary>
        private string Comma2Point(string s)
        {
            string t = "";
            char c;
            foreach (char c_loopVariable in s)
            {
                c = c_loopVariable;
                if (c == ',') t += '.';
                else t += c;
            }
            return t;
        }

        public override string CovertEasyArbCurveToString(EasyArbCurvePoint[] p)
        {
            // An empty array or any null element yields an empty string.
            if (p.Length == 0) return "";
            foreach (EasyArbCurvePoint a in p)
            {
                if (a == null) return "";
            }
            string s = "";
            s += "ARB:DATA ";
            uint DevicePointsMax = PowersupplyPoint.GetDeviceLimits(IO.Instrument).PointsNumber;
            // Sends at most the smaller of p.Length and the model's PointsNumber points, each as
            // voltage with 3 decimals, current with 4, duration with 2, then 1 or 0 from I.
            for (int i = 0; (i < p.Length) & (i < DevicePointsMax); i++)
            {
                s += string.Format("{0},{1},{2},{3},", Comma2Point(p[i].V.ToString("0.000")),
                    Comma2Point(p[i].A.ToString("0.0000")),
                    Comma2Point(p[i].Duration.ToString("0.00")),
                    (p[i].I) ? "1"
                                     : "0");
            }
            // Drops the trailing comma; two points give "ARB:DATA
            // 1.000,0.1000,0.50,0,2.000,0.1000,0.50,1" plus a newline.
            s = s.Remove(s.Length - 1);
            s += "\n";
            return s;
        }

        public override bool TransferArbitraryCurve(float[] Voltage, float[] Current, float[] Time, byte[] Interpolation)
        {

            // All three value arrays must have the same length and Interpolation must be at least
            // that long; otherwise nothing is sent.
            if (Voltage.Length != Time.Length || Current.Length != Time.Length || Voltage.Length != Current.Length || Interpolation.Length < Time.Length) return false;
            // The caller's arrays are changed in place: a Current curve fills Voltage with
            // HMP_Value, a Voltage curve fills Current, and VoltageCurrent leaves both as given.
            switch (TransferAs)
            {
                case HMPCurveType.Current:
                    for (int j = 0; j < Voltage.Length; j++)
                        Voltage[j] = (float)HMP_Value;
                    break;
                case HMPCurveType.Voltage:
                    for (int j = 0; j < Current.Length; j++)
                        Current[j] = (float)HMP_Value;
                    break;
                case HMPCurveType.VoltageCurrent:
                    break;
            }

            string s = "";
            uint DevicePointsMax = PowersupplyPoint.GetDeviceLimits(IO.Instrument).PointsNumber;
            int i = 0;
            for (i = 0; (i < Time.Length) & (i < DevicePointsMax); i++)
            {
                s += string.Format("{0},{1},{2},{3},", Comma2Point(Voltage[i].ToString("0.000")),
                    Comma2Point(Current[i].ToString("0.0000")),
                    Comma2Point(Time[i].ToString("0.00")),
                    Interpolation[i].ToString("0"));
            };
            Console.WriteLine(s);
            s = s.Remove(s.Length - 1, 1);
            // One line selects HMP_Channel, stops and clears the arbitrary function before
            // loading, so the new points replace any stored ones.
            IO.Write(":INST OUT" + HMP_Channel + ";:ARB:STAT OFF;:ARB:CLEAR;:ARB:DATA " + s + "\n");
            System.Threading.Thread.Sleep(50);

            // Repetitions are set and the function is started with 50 ms pauses between commands,
            // and the output state from HMP_OutputOn is applied last.
            IO.Write("ARB:REP " + HMP_Repetitions + "\n");
            System.Threading.Thread.Sleep(50);

            IO.Write("ARB:STAT ON\n");
            System.Threading.Thread.Sleep(50);
            if (HMP_OutputOn)
                IO.Write("OUTPut:STATe ON\n");
            else
                IO.Write("OUTPut:STATe OFF\n");
            return true;
        }
    }
}
