/*
 * Drives a supply whose channel count is set at construction, three by default, over the shared IO
 * link. Init opens the link only if it is closed, reads each channel's voltage and current maxima
 * into the inherited arrays, and closes the link whenever it returns. GetName and GetFirmware
 * leave the link open or closed as they found it. The output and local commands write without
 * opening it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace TalteVan.Powersupply
{
    internal class HMP2030 : HPowersupply
    {
        readonly int NummberOfChannels = 3;
        public HMP2030() : this(3) { }
        /// <summary>
        /// Lets a subclass choose the channel count. Both limit arrays are sized from it before
        /// Init fills them.
        /// </summary>
        protected HMP2030(int channels)
        {
            NummberOfChannels = channels;
            MaxVoltageAtChannel = new double[NummberOfChannels];
            MaxCurrentAtChannel = new double[NummberOfChannels];
        }

        public override bool Init()
        {
            if (!IO.IsOpen()) IO.Open();
            // This second check catches an Open call that did not leave the link open.
            if (!IO.IsOpen()) return false;
            string I, U;
            for (int i = 0; i < NummberOfChannels; i++)
            {
                U = "";
                I = "";
                this.IO.Write("inst out" + (i + 1).ToString() + "\n");
                System.Threading.Thread.Sleep(100 + IO.Delay);
                this.IO.Write("volt max?\n");
                U = Read_From_Device();
                this.IO.Write("currn max?\n");
                I = Read_From_Device();
                try
                {
                    // A reply with no newline makes IndexOf return -1, so Remove throws and the
                    // catch below makes Init fail.
                    U = U.Remove(U.IndexOf('\n'), 1);
                    U = U.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                    I = I.Remove(I.IndexOf('\n'), 1);
                    I = I.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                    MaxVoltageAtChannel[i] = System.Convert.ToDouble(U);
                    MaxCurrentAtChannel[i] = System.Convert.ToDouble(I);
                }
                catch
                {
                    // Any failure zeroes the current channel's limits, closes the link and returns
                    // false. Earlier channels keep their parsed values.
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
            this.IO.Write("SYST:LOC\n");
        }

        public override string GetName()
        {
            bool was_open;
            if (IO.IsOpen()) was_open = true; else { was_open = false; IO.Open(); }
            this.IO.Write("*idn?\n");
            string name = Read_From_Device();
            // Returns the second comma-separated field of the *idn? reply, or the whole reply when
            // it has no comma.
            if ( name.Contains(","))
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
            string name = Read_From_Device();
            // The six characters after "SW" are kept. For example, "SW1.2345X" gives "1.2345",
            // which is parsed with a decimal point.
            name = name.Remove(0, name.IndexOf("SW") + 2);
            name = name.Remove(6, name.Length - 6);
            if (!was_open) IO.Close();
            return System.Convert.ToDouble(name, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
