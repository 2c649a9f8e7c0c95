/*
 * Drives supplies whose channel count depends on the connected instrument, and sends arbitrary
 * curves to them. Init opens the link, takes the channel count from IO.Instrument, replaces the
 * inherited limit arrays with ones of that size and fills them channel by channel, then closes the
 * link. CovertEasyArbCurveToString only builds a quoted data command from curve points.
 * TransferArbitraryCurve builds its own list from parallel arrays and writes the whole arb
 * sequence. Both cap the number of points with PowersupplyPoint.GetDeviceLimits for the current
 * instrument and pass numbers through Comma2Point so that decimal commas become points.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using TalteVan;

namespace TalteVan.Powersupply
{
    internal class NGE10x : HPowersupply
    {
        /// <summary>
        /// Starts at 3 to match the constructor's arrays. Init changes it only for the four listed
        /// instruments, so any other instrument keeps the last value.
        /// </summary>
        private int NummberOfChannels = 3;
        public NGE10x()
        {
            // These limits hold only until Init replaces both arrays with ones sized to the
            // instrument.
            MaxVoltageAtChannel = new[] { 32.0, 32.0, 32.0 };
            MaxCurrentAtChannel = new[] { 0.0,0.0,0.0};
        }

        public override bool Init()
        {
            IO.Open();
            if (!IO.IsOpen()) return false;
            // Each B variant gets the same count as its plain type: one channel for the 102 types
            // and three for the 103 types.
            switch (IO.Instrument)
            {
                case (BriviNor.DeviceType.NGE102):
                    NummberOfChannels = 1; break;
                case (BriviNor.DeviceType.NGE103):
                    NummberOfChannels = 3; break;
                case (BriviNor.DeviceType.NGE102B):
                    NummberOfChannels = 1; break;
                case (BriviNor.DeviceType.NGE103B):
                    NummberOfChannels = 3; break;
            }
            // New arrays drop the constructor values. If a read below fails, the channels before
            // it keep their values and the rest stay zero.
            MaxVoltageAtChannel = new double[NummberOfChannels];
            MaxCurrentAtChannel = new double[NummberOfChannels];
            string U, I;

            for (int i = 0; i < NummberOfChannels; i++)
            {
                I = "";
                U = "";
                this.IO.Write("inst out" + (i + 1).ToString() + "\n");
                System.Threading.Thread.Sleep(100 + IO.Delay);
                this.IO.Write("volt? max\n");
                I = Read_From_Device();
                this.IO.Write("curr? max\n");
                U = Read_From_Device();
                try
                {
                    if (I.Contains("\n")) I = I.Remove(I.IndexOf('\n'), 1);
                    I = I.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                    if (U.Contains("\n")) U = U.Remove(U.IndexOf('\n'), 1);
                    U = U.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                    MaxVoltageAtChannel[i] = System.Convert.ToDouble(I);
                    MaxCurrentAtChannel[i] = System.Convert.ToDouble(U);
                }
                catch
                {
                    MaxVoltageAtChannel[i] = 0;
                    MaxCurrentAtChannel[i] = 0;
                    this.IO.Close();
                    return false;
                }
            }
            this.IO.Close();
            return true;
        }
        public override void SetOutputON()
        {
            this.IO.Write("OUTP ON\n");
        }

        public override void SetOutputOFF()
        {
            this.IO.Write("OUTP OFF\n");
        }

        public override void SetLocal()
        {
        }

        public override string GetName()
        {
            bool was_open;
            if (IO.IsOpen()) was_open = true; else { was_open = false; IO.Open(); }
            this.IO.Write("*idn?\n");
            string name = Read_From_Device();
            if (name.Contains(","))
            {
                if (!was_open) IO.Close();
                return name.Split(',')[1];
            }
            else
            {
                if (!was_open) IO.Close();
                return name;
            }
        }

        public override double GetFirmware()
        {
            bool was_open;
            if (IO.IsOpen()) was_open = true; else { was_open = false; IO.Open(); }
            this.IO.Write("*idn?\n");
            System.Threading.Thread.Sleep(70);
            string name = Read_From_Device();
            // Firmware is the fourth comma-separated field, parsed with a point, so a reply
            // "a,b,c,1.23" gives 1.23. A reply with no comma returns 0 at once.
            if (name.Contains(","))
                name = name.Split(',')[3];
            else return 0;
            if (!was_open) IO.Close();
            return System.Convert.ToDouble(name, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Copies the string with every ',' replaced by '.', so a culture-formatted "1,500" becomes
        /// "1.500".
        /// </summary>
        private string Comma2Point(string s)
        {
            string ret = "";
            char c;
            foreach (char ch in s)
            {
                c = ch;
                if (c == ',') ret += '.'; else ret += c;
            }
            return ret;
        }
        /// <summary>
        /// Returns "" for an empty array or when any point is null. Otherwise each point becomes a
        /// voltage with three decimals, a current with four, and the duration times 1000 as a
        /// five-digit integer. For example V 12.5, A 1.25 and Duration 0.25 give
        /// "12.500,1.2500,00250,". Points past the instrument's PointsNumber (128 for the NGE
        /// entries) are dropped.
        /// </summary>
        public override string CovertEasyArbCurveToString(EasyArbCurvePoint[] p)
        {
            if (p.Length == 0) return "";
            foreach (var o in p)
            {
                if (o == null) return "";
            }
            string ret = "";
            ret += "ARB:DATA \"";
            uint Maximum_number_of_points = PowersupplyPoint.GetDeviceLimits(IO.Instrument).PointsNumber;
            for (int i = 0; i < p.Length & i < Maximum_number_of_points;i++)
            {
                ret += string.Format("{0},{1},{2},", Comma2Point(p[i].V.ToString("0.000",CultureInfo.CurrentCulture)), Comma2Point(p[i].A.ToString("0.0000",CultureInfo.CurrentCulture)),
                                                                   Comma2Point((1000 * p[i].Duration).ToString("00000",CultureInfo.CurrentCulture)));  
            }
            // Drops the comma left by the last point, then closes the quote and ends the line.
            ret = ret.Remove(ret.Length - 1);
            ret += "\"\n";
            return ret;
        }
        /// <summary>
        /// Returns false unless Voltage, Current and Time all have the same length.
        /// </summary>
        public override bool TransferArbitraryCurve(float[] Voltage, float[] Current, float[] Time, byte[] Interpolation)
        {
            if ( !( (Voltage.Length == Time.Length && Current.Length == Time.Length && Voltage.Length == Current.Length) ))return false;
            // A current curve sets every voltage to HMP_Value and a voltage curve sets every
            // current, which changes the caller's arrays in place. Any other TransferAs leaves
            // both arrays as they are.
            switch(TransferAs)
            {
                case HMPCurveType.Current:
                    for (int i = 0; i < Voltage.Length; i++) Voltage[i] = HMP_Value;
                    break;
                case HMPCurveType.Voltage:
                    for (int i = 0; i < Current.Length; i++) Current[i] = HMP_Value;
                    break;
            }
            string I = "";
            uint Maximum_number_of_points = PowersupplyPoint.GetDeviceLimits(IO.Instrument).PointsNumber;
            // Time is written as given with two decimals, with no scaling by 1000, so 1.5 gives
            // "1.50".
            for (int i = 0; i < Time.Length && i < Maximum_number_of_points; i++)
            { 
                I += string.Format("{0},{1},{2},", Comma2Point(Voltage[i].ToString("0.000",CultureInfo.CurrentCulture)), Comma2Point(Current[i].ToString("0.0000",CultureInfo.CurrentCulture)),
                                                          Comma2Point(Time[i].ToString("0.00",CultureInfo.CurrentCulture)));
            }
            Console.WriteLine(I);
            // At least one point must have been written, because this removes the last character
            // of the list, the final comma.
            I = I.Remove(I.Length - 1, 1);
            Console.WriteLine(I);
            // Selects HMP_Channel, stops and clears the stored curve, then loads the quoted list
            // in the same write, so the data goes to the channel just selected.
            this.IO.Write(":INST OUT" + HMP_Channel.ToString() +
                         ";:ARB:STAT OFF;:ARB:CLEAR;:ARB:DATA \"" + I + "\"\n");
            // The 50 ms pauses separate the write of the repetition count, the arb start and the
            // output state.
            Thread.Sleep(50);
            this.IO.Write("ARB:REP " + HMP_Repetitions.ToString() + "\n");
            Thread.Sleep(50);
            this.IO.Write("ARB:STAT ON\n");
            Thread.Sleep(50);
            // The output state follows HMP_OutputOn once the curve has been started.
            if (HMP_OutputOn)
                this.IO.Write("OUTPut:STATe ON\n");
            else
                this.IO.Write("OUTPut:STATe OFF\n");
            return true;
        }
    }
}
