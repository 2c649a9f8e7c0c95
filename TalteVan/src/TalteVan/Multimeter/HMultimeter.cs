/*
 * Drives a multimeter over a MivomexIO link by writing SCPI text commands and polling for replies.
 * Read_From_Device and GetConfiguration reset their loop counter whenever data arrives, so their
 * timeouts count only consecutive quiet polls. The configuration methods move settings as an IEEE
 * 488.2 definite-length block. IO must be assigned before any call.
 */
using System;
using System.Collections.Generic;

namespace TalteVan.Multimeter
{
    // Summary description for HMultimeter.
    public class HMultimeter
    {
        public BriviNor.MivomexIO IO;
        public string Error = "";

        public HMultimeter()
        {
        }
        public void Open()
        {
            IO.Open();
        }
        public void Close()
        {
            IO.Close();
        }

        protected string Read_From_Device()
        {
            string Totalbuf = "";

            // Gives up after 21 quiet polls in a row, each of 50 + Delay/2 ms, and returns an
            // empty string. It returns as soon as the collected text ends with a newline.
            for (int i = 0; i <= 20; i++)
            {

                if (IO.BytesToRead() > 0)
                {
                    Totalbuf += IO.ReadExisting();
                    i = 0;
                    if (Totalbuf[Totalbuf.Length - 1] == '\n') return Totalbuf;
                }
                System.Threading.Thread.Sleep(50 + IO.Delay / 2);
            }
            return "";
        }
        
        public virtual string GetName()
        {
            // Records whether the port was already open, so that only a port opened here is closed
            // again.
            bool IsOpen;
            if (this.IO.IsOpen())
            {
                IsOpen = true;
            }
            else
            {
                IsOpen = false;
                this.IO.Open();
            }
            this.IO.Write("syst:dev?\n");
            System.Threading.Thread.Sleep(90);
            string s = Read_From_Device();
            if (!IsOpen)
            {
                this.IO.Close();
            }
            return s.Replace("\n", "");
        }

        public virtual double GetFirmware()
        {
            // Unlike GetName, a port opened here is left open.
            if (!this.IO.IsOpen())
            {
                this.IO.Open();
            }
            this.IO.Write("*IDN?\n");
            System.Threading.Thread.Sleep(100);
            string dev = Read_From_Device();
            if (dev.Length > 0)
            {
                String[] sdev = dev.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Needs exactly four comma fields. For "A,B,C,1.05" plus a newline, the fourth
                // field is parsed to 1.05 after its dot is swapped for the current culture's
                // separator. Any other field count, an empty reply or a parse failure gives 0.
                if (sdev.Length == 4)
                {

                    sdev[3] = sdev[3].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                    try
                    {
                        return Double.Parse(sdev[3]);
                    }
                    catch
                    {
                        return 0;
                    }
                } return 0;
            }
            else return 0;
        }

        public byte[] GetConfiguration()
        {
            string sdata = "";
            byte[] Data = new byte[] { };
            IO.Write(":SYST:SET?\n");
            const double taimout = 30;
            // Ends after 31 quiet polls in a row, each of 20 + Delay ms. There is no newline
            // check, so it always waits out that quiet period.
            for (int i = 0; i <= taimout; i++)
            {

                if (IO.BytesToRead() > 0)
                {
                    sdata += IO.ReadExisting();
                    i = 0;
                }
                System.Threading.Thread.Sleep(20 + IO.Delay);
            }
            // Keeps only the text after the first '#'. A reply with no '#', or of 13 characters or
            // fewer, gives an empty array.
            if (sdata.Contains("#") && sdata.Length > 13) sdata = sdata.Remove(0, sdata.IndexOf('#') + 1);
            else return Data;
            try
            {
                // The first digit counts the length digits, and those digits give the byte count:
                // "#210ABCDEFGHIJ" gives str1 2, len 10 and the bytes of "ABCDEFGHIJ". Too little
                // data leaves Data empty, and a non-digit header throws into the catch.
                int str1 = Convert.ToInt16(sdata.Substring(0, 1));
                sdata = sdata.Remove(0, 1);
                int len = Convert.ToInt16(sdata.Substring(0, str1));
                sdata = sdata.Remove(0, str1);
                if (len <= sdata.Length)
                {
                    Data = new byte[len];
                    for (int i = 0; i < len; i++)
                    {
                        Data[i] = (byte)sdata[i];
                    }
                }
                return Data;
            }
            catch
            {
                return new byte[] { };
            }
        }
        public bool SetConfiguration(byte[] Config)
        {
            string strdata = "";
            foreach (byte b in Config) strdata += (char)(b);
            // Builds the same block: 5 bytes become "#15" followed by them, and 120 bytes become
            // "#3120" followed by them. The method returns true whatever the device does.
            strdata = "#" + Config.Length.ToString().Length.ToString() + Config.Length.ToString() + strdata;
            IO.Write(":SYST:SET " + strdata + "\n");            
            return true;
        }
    }


    class HMC8012:HMultimeter
    {
        public HMC8012()
            : base()
        {
            
        }
    }

}
