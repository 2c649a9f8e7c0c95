/*
 * Base for power-analyzer drivers that exchange text commands over the IO link. Queries write a
 * command, pause, then read the reply through Read_From_Device. GetName and GetFirmware open the
 * link if needed, but only GetName closes it again when it did the opening. The configuration
 * methods move the device setup as a block of '#', a digit count, a length and the raw bytes.
 */
using System;
using System.Collections.Generic;

namespace TalteVan.Poweranalyzer
{
    public class HPoweranalyzer
    {
        /// <summary>
        /// Used by every method, so it must be assigned before any call.
        /// </summary>
        public BriviNor.MivomexIO IO;

        public virtual bool Init()
        {
            return false;
        }
  
        /// <summary>
        /// Returns only when the accumulated text ends in a newline. The counter resets on every
        /// chunk, so it times out after about twenty quiet polls of 50 ms plus half of IO.Delay
        /// each. On timeout it returns an empty string.
        /// </summary>
        protected string Read_From_Device()
        {
            string f = "";

            for (int i = 0; i <= 20; i++)
            {

                if (IO.BytesToRead() > 0)
                {

                    f += IO.ReadExisting();
                    i = 0;

                    if (f[f.Length - 1] == '\n')
                        return f;

                }
                System.Threading.Thread.Sleep(50 + (int)IO.Delay / 2);
            }
            return "";        
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>Name of Device</returns>
        public virtual string GetName()
        {
            bool open;
            if (IO.IsOpen())

                open = true;
            else
            {
                open = false;
                IO.Open();
            }

            IO.Write("syst:dev?\n");
            System.Threading.Thread.Sleep(90);
            string dev = Read_From_Device();

            if (!open)
                IO.Close();
            return (dev.Replace("\n", ""));
        }

        /// <summary>
        /// Gets the firmware String list.
        /// </summary>
        /// <returns>the firmware version</returns>
        public virtual double GetFirmware()
        {
            if (!IO.IsOpen())
            {
                IO.Open();
            }
            // Expects the reply "manufacturer,model,serial,version". With exactly four fields, the
            // '.' in the version becomes the culture's currency decimal separator: "1.10" becomes
            // "1,10" on a comma culture and parses as 1.1. Any other field count, an empty reply
            // or a parse error gives 0.0.
            IO.Write("*IDN?\n");
            System.Threading.Thread.Sleep(100);
            string str = Read_From_Device();

            //manufactor, model,serialnumber,firmware version
            if (str.Length > 0)
            {
                string[] co = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if(co.Length == 4)
                {
                    co[3] = co[3].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);

                    try
                    {
                        return double.Parse(co[3]);
                    }
                    catch
                    {
                        return 0.0;
                    }
                }
                return 0.0;
            }
            return 0.0;   
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <returns>byte[] of Configuration</returns>
        public byte[] GetConfiguration()
        {
            string str = "";
            byte[] config = new byte[0];

            // This read has no newline check, because block bytes may include newlines. It keeps
            // appending until about thirty consecutive polls of 20 ms plus IO.Delay bring nothing.
            IO.Write(":SYST:SET?\n");

            for (int i = 0; i <= 30; i++)
            {
                if (IO.BytesToRead() > 0)
                {
                    str += IO.ReadExisting();
                    i = 0;
                }

                System.Threading.Thread.Sleep(20 + (int)IO.Delay);
            }
            // The header after the first '#' is one digit for the digit count, then the length.
            // For example, "#3120…" gives countSize 3 and size 120, and the next 120 characters
            // become bytes, each keeping only its low 8 bits. A short reply, a missing '#', a body
            // shorter than size or malformed digits all yield an empty array.
            if (str.Contains("#") && str.Length > 13)
                str = str.Remove(0, str.IndexOf('#') + 1);
            else
                return config;

            try
            {
                Int16 countSize = Convert.ToInt16(str.Substring(0, 1));
                str = str.Remove(0, 1);

                Int16 size = Convert.ToInt16(str.Substring(0, countSize));
                str = str.Remove(0, countSize);

                if (size <= str.Length)
                {
                    config = new byte[size];

                    for (int i = 0; i < size; i++)
                    {
                        config[i] = (byte)str[i];
                    }
                }
                

                return config;
            }
            catch
            {
                return new byte[0];
            }
        }
        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <returns>True if successful otherwise false</returns>
        public bool SetConfiguration(byte[] Config)
        {
            // Each byte becomes one char behind a header of '#', the digit count of the length,
            // and the length. A 120-byte config is sent as ":SYST:SET #3120", then the bytes and a
            // newline. It returns true without reading any reply.
            string sConfig = "";

            foreach (byte b in Config)
                sConfig += (char)b;

            string count = "#" + Config.Length.ToString().Length.ToString() + Config.Length.ToString();

            IO.Write(":SYST:SET " + count + sConfig + "\n");

            return true;
        }
        /// <summary>
        /// Opens this instance.
        /// </summary>
        public void Open()
        {
            IO.Open();
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            IO.Close();
        }
    }
}
