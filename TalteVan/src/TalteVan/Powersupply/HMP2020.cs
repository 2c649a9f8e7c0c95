/*
 * Drives a two-channel supply over the shared IO link by writing text commands and reading the
 * replies. Init opens the link, selects each channel in turn, reads its voltage and current maxima
 * into the inherited arrays, and then closes the link. GetName and GetFirmware open the link only
 * if it was closed, and they close it again only in that case. The output and local commands write
 * on the link as it stands.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace TalteVan.Powersupply
{
    internal class HMP2020 : HPowersupply
    {
        /// <summary>
        /// Sets the length of both limit arrays and the number of channels Init walks. The select
        /// command numbers channels from 1.
        /// </summary>
        const int NummberOfChannels = 2;
        public HMP2020()
        {
            Error = "";
            MaxVoltageAtChannel = new double[NummberOfChannels];
            MaxCurrentAtChannel = new double[NummberOfChannels];
        }
        public override bool Init()
        {
            IO.Open();
            if (!IO.IsOpen()) return false;
            string U, I;

            for (int i = 0; i < NummberOfChannels; i++)
            {
                I = "";
                U = "";
                this.IO.Write("inst out" + (i + 1).ToString() + "\n");
                // Gives the device time to switch channel before the queries. The pause grows with
                // the link's Delay.
                System.Threading.Thread.Sleep(100 + IO.Delay);
                this.IO.Write("volt max?\n");
                I = Read_From_Device();
                this.IO.Write("currn max?\n");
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
                    // A reply that does not parse zeroes this channel's limits, closes the link
                    // and makes Init fail. Channels filled earlier keep their values.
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
            Error = "";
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
            System.Threading.Thread.Sleep(70);
            string name = Read_From_Device();
            // The *idn? reply is split on commas and its second field is returned. A reply with no
            // comma is returned whole.
            if (name.Contains(","))
            {
                if (!was_open)IO.Close();
                return name.Split(',')[1];
            }
            else
            {
                if (!was_open)IO.Close();
                return name;
            }
            
        }

        public override double GetFirmware()
        {
            bool was_open;
            if (IO.IsOpen()) was_open = true; else { was_open = false; IO.Open(); }
            this.IO.Write("*idn?\n");
            string name = Read_From_Device();
            // Keeps the six characters after "SW". For example, "SW1.2345X" gives "1.2345", parsed
            // with a decimal point.
            name = name.Remove(0, name.IndexOf("SW") + 2);
            name = name.Remove(6,name.Length-6);
            if (!was_open) IO.Close();
            return System.Convert.ToDouble(name, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
