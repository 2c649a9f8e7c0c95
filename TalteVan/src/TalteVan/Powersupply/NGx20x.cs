/*
 * Drives one- or two-channel supplies chosen from the connected instrument, and sends arbitrary
 * curves that carry an interpolation flag for each point. Init opens the link, sets the channel
 * count from IO.Instrument, resizes and fills the inherited limit arrays, and closes the link.
 * CovertEasyArbCurveToString builds an unquoted data command from curve points and adds a negative
 * current field for two instrument types. TransferArbitraryCurve writes a data list from parallel
 * arrays, followed by the arb start sequence. Both cap the number of points at the instrument's
 * PointsNumber from PowersupplyPoint.GetDeviceLimits and pass numbers through Comma2Point.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using TalteVan;

namespace TalteVan.Powersupply
{
    internal class NGx20x : HPowersupply
    {
        /// <summary>
        /// Starts at 3 to match the constructor's arrays. Init sets it only for the four listed
        /// instruments, so any other type, including NGU201 and NGU401, keeps the previous count.
        /// </summary>
        private int NummberOfChannels = 3;
        public NGx20x()
        {
            MaxVoltageAtChannel = new[] { 32.0, 32.0, 32.0 };
            MaxCurrentAtChannel = new[] { 0.0,0.0,0.0};
        }

        public override bool Init()
        {
            IO.Open();
            if (!IO.IsOpen()) return false;
            // The 201 types get one channel and the 202 types get two.
            switch (IO.Instrument)
            {
                case (BriviNor.DeviceType.NGL201):
                    NummberOfChannels = 1; break;
                case (BriviNor.DeviceType.NGL202):
                    NummberOfChannels = 2; break;
                case (BriviNor.DeviceType.NGM201):
                    NummberOfChannels = 1; break;
                case (BriviNor.DeviceType.NGM202):
                    NummberOfChannels = 2; break;
            }
            // Both arrays are rebuilt at the chosen size, which drops the three-channel values set
            // by the constructor.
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
                    // A parse failure zeroes this channel's limits, closes the link and makes Init
                    // fail. Earlier channels keep their values.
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
            // Firmware is the fourth comma-separated field of the *idn? reply, parsed with a
            // point. A reply with no comma returns 0 at once.
            if (name.Contains(","))
                name = name.Split(',')[3];
            else return 0;
            if (!was_open) IO.Close();
            return System.Convert.ToDouble(name, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Replaces every ',' with '.', so "0,500" becomes "0.500".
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
        /// Returns "" for an empty array or when any point is null. Each point becomes a voltage, a
        /// current, a duration in seconds with three decimals, and the interpolation flag as 1 or
        /// 0. At most PointsNumber points are written: 2048 for NGU201 and NGU401, 4096 for the NGL
        /// and NGM types, and 1024 for types missing from the table.
        /// </summary>
        public override string CovertEasyArbCurveToString(EasyArbCurvePoint[] p)
        {
            if (p.Length == 0) return "";
            foreach (var o in p)
            {
                if (o == null) return "";
            }
            string ret = "";
            ret += "ARB:DATA ";
            uint Maximum_number_of_points = PowersupplyPoint.GetDeviceLimits(IO.Instrument).PointsNumber;
            for (int i = 0; i < p.Length & i < Maximum_number_of_points; i++)
            {
                switch(IO.Instrument)
                {
                    case BriviNor.DeviceType.NGU201:
                    case BriviNor.DeviceType.NGU401:
                        ret += string.Format("{0},{1},-{2},{3},{4},", Comma2Point(p[i].V.ToString("0.000", CultureInfo.CurrentCulture)), Comma2Point(p[i].A.ToString("0.0000", CultureInfo.CurrentCulture)), Comma2Point(p[i].A.ToString("0.0000", CultureInfo.CurrentCulture)),
                                                                           Comma2Point(p[i].Duration.ToString("0.000", CultureInfo.CurrentCulture)), p[i].I ? "1" : "0");
                        break;
                    default:
                        ret += string.Format("{0},{1},{2},{3},", Comma2Point(p[i].V.ToString("0.000", CultureInfo.CurrentCulture)), Comma2Point(p[i].A.ToString("0.0000", CultureInfo.CurrentCulture)),
                                                                           Comma2Point(p[i].Duration.ToString("0.000", CultureInfo.CurrentCulture)), p[i].I ? "1" : "0");                   
                        break;
                }
            }
            // Removes the final comma. This list carries no quotes around the data.
            ret = ret.Remove(ret.Length - 1);
            ret += "\n";
            return ret;
        }
        /// <summary>
        /// Returns false unless Voltage, Current and Time have the same length. Interpolation is
        /// read once per point without a length check, so it must hold at least as many entries as
        /// the points written.
        /// </summary>
        public override bool TransferArbitraryCurve(float[] Voltage, float[] Current, float[] Time, byte[] Interpolation)
        {
            if (!((Voltage.Length == Time.Length && Current.Length == Time.Length && Voltage.Length == Current.Length))) return false;
            // A current curve fills Voltage with HMP_Value and a voltage curve fills Current,
            // which changes the caller's arrays. Any other TransferAs leaves both arrays as they
            // are.
            switch (TransferAs)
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
            // Each point becomes a voltage, a current, the time with two decimals and the
            // interpolation byte. For example 12, 1.5, 0.25 and 1 give "12.000,1.5000,0.25,1,".
            for (int i = 0; i < Time.Length && i < Maximum_number_of_points; i++)
            {
                I += string.Format("{0},{1},{2},{3},", Comma2Point(Voltage[i].ToString("0.000", CultureInfo.CurrentCulture)), Comma2Point(Current[i].ToString("0.0000", CultureInfo.CurrentCulture)),
                                                          Comma2Point(Time[i].ToString("0.00", CultureInfo.CurrentCulture)), Interpolation[i].ToString("0"));
            }
            Console.WriteLine(I);
            // Removes the last comma, so at least one point must have been written.
            I = I.Remove(I.Length - 1, 1);
            // The channel select, arb stop, clear and unquoted data list go out in one write, so
            // the data lands on HMP_Channel.
            this.IO.Write(":INST OUT" + HMP_Channel.ToString() +
                         ";:ARB:STAT OFF;:ARB:CLEAR;:ARB:DATA " + I + "\n");
            // The pauses separate the write of the repetition count, the arb start and the output
            // state.
            Thread.Sleep(50);
            this.IO.Write("ARB:REP " + HMP_Repetitions.ToString() + "\n");
            Thread.Sleep(50);
            this.IO.Write("ARB:STAT ON\n");
            Thread.Sleep(50);
            if (HMP_OutputOn)
                this.IO.Write("OUTPut:STATe ON\n");
            else
                this.IO.Write("OUTPut:STATe OFF\n");
            return true;
        }
    }
}
