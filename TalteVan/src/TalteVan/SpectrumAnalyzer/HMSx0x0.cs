/*
 * Drives a spectrum receiver with text commands sent over the inherited IO channel. It covers
 * single-frequency readings, option and identity queries, and a background frequency scan. Each
 * query writes a command, sleeps a fixed time, then reads the reply with Read_From_Device.
 * StartMeasurement hands the shared Measurement to a BackgroundWorker, whose DoWork checks
 * firmware, interface and mode, sends the scan settings, starts the scan and forwards each
 * received line through ReportProgress. Measurment_ProgressChanged parses those lines into
 * frequency/level pairs, stores them in Measurement and batches them for the progress event;
 * Measurment_RunWorkerCompleted flushes the rest, raises the ready event and sends a scan abort.
 */
using System;
using System.Globalization;
using System.Threading;

using BriviNor;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;

namespace TalteVan.SpectrumAnalyzer
{
    
	class HMSx0x0: HSpectrumanalyzer 
	{
        /// <summary>
        /// Line terminator appended to every command written to the device; DoWork also splits the
        /// scan reply stream into lines on this character.
        /// </summary>
        private const string NL = "\n";
        /// <summary>
        /// Millisecond delays passed to Thread.Sleep between writes and reads. TimingStandardSetzen
        /// sets them and the constructor may override them from timing.dat. ReciverModeSetFINAL
        /// uses Wait_SetPRE_After_MODERMOD, and ReciverModeGetPRE uses the three Wait_GetPRE
        /// values.
        /// </summary>
        private int Wait_SetPRE_After_MODERMOD;
        private int Wait_SetPRE_After_Any;
        private int Wait_GetPRE_After_RMODFREQ;
        private int Wait_GetPRE_After_TRIGSOFT;
        private int Wait_GetPRE_After_RMODDAT;
        private int Wait_GetFIN_After_RMODFREQ;
        private int Wait_GetFIN_After_RMODDAT;

        /// <summary>
        /// Resets all seven delays to their defaults. The constructor calls it first and again from
        /// its catch, so a timing.dat that fails partway replaces any values already read from it
        /// with the defaults.
        /// </summary>
        private void TimingStandardSetzen()
        {
            Wait_SetPRE_After_MODERMOD = 2000;
            Wait_SetPRE_After_Any      = 0;
            Wait_GetPRE_After_RMODFREQ = 100;
            Wait_GetPRE_After_TRIGSOFT = 150;
            Wait_GetPRE_After_RMODDAT = 20;
            Wait_GetFIN_After_RMODFREQ = 2000;
            Wait_GetFIN_After_RMODDAT  = 20;
        }

        private MeasurementReadyEventHandler measurementReady;
        private MeasurementProgressChangedEventHandler measurementProgressChanged;

        /// <summary>
        /// Parallel buffers holding the frequency, level and spectrum index of points not yet sent
        /// in a progress event. They are always added to and cleared together, so the same position
        /// in each list describes one point.
        /// </summary>
        private List<double> xBuffer = new List<double>();
        private List<double> yBuffer = new List<double>();
        private List<int> zBuffer = new List<int>();

        /// <summary>
        /// Lock-free subscription: read the current delegate, combine it with the new handler, and
        /// store the result with CompareExchange only if the field still holds what was read.
        /// Otherwise the loop retries with the newer value, so concurrent subscribers are not lost.
        /// </summary>
        public override event MeasurementReadyEventHandler MeasurementProgressReady
        {
            add
            {
                MeasurementReadyEventHandler handler = this.measurementReady;
                MeasurementReadyEventHandler handler2;
                do
                {
                    handler2 = handler;
                    MeasurementReadyEventHandler value2 = (MeasurementReadyEventHandler)Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<MeasurementReadyEventHandler>(ref this.measurementReady, value2, handler2);
                }
                while (handler != handler2);
            }
            // Mirrors add, using Delegate.Remove in the same compare-and-retry loop.
            remove
            {
                MeasurementReadyEventHandler handler = this.measurementReady;
                MeasurementReadyEventHandler handler2;
                do
                {
                    handler2 = handler;
                    MeasurementReadyEventHandler value2 = (MeasurementReadyEventHandler)Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<MeasurementReadyEventHandler>(ref this.measurementReady, value2, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Same compare-and-retry pattern for the progress event. Measurment_ProgressChanged and
        /// Measurment_RunWorkerCompleted both invoke its backing field.
        /// </summary>
        public override event MeasurementProgressChangedEventHandler MeasurementProgressChanged
        {
            add
            {
                MeasurementProgressChangedEventHandler handler = this.measurementProgressChanged;
                MeasurementProgressChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    MeasurementProgressChangedEventHandler value2 = (MeasurementProgressChangedEventHandler)Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<MeasurementProgressChangedEventHandler>(ref this.measurementProgressChanged, value2, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                MeasurementProgressChangedEventHandler handler = this.measurementProgressChanged;
                MeasurementProgressChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    MeasurementProgressChangedEventHandler value2 = (MeasurementProgressChangedEventHandler)Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<MeasurementProgressChangedEventHandler>(ref this.measurementProgressChanged, value2, handler2);
                }
                while (handler != handler2);
            }
        }
            
        /// <summary>
        /// Starts from the default delays, then overrides them from timing.dat in the application
        /// base directory when that file exists.
        /// </summary>
        public HMSx0x0()
		{
            TimingStandardSetzen();
            string path = AppDomain.CurrentDomain.BaseDirectory + "timing.dat";

            try
            {
                if (System.IO.File.Exists(path))
                {
                    HConfiguration.CfgFile hms = new HConfiguration.CfgFile(path);

                    Console.WriteLine("Loading timings");

                    // Each key is read with an empty section name and echoed to the console, so
                    // the delays in effect can be seen at startup.
                    Wait_SetPRE_After_MODERMOD = hms.getValue_INT32("", "Wait_SetPRE_After_MODERMOD");
                    Console.WriteLine("Wait_SetPRE_After_MODERMOD: {0}", Wait_SetPRE_After_MODERMOD);
                    Wait_SetPRE_After_Any = hms.getValue_INT32("", "Wait_SetPRE_After_Any");
                    Console.WriteLine("Wait_SetPRE_After_Any: {0}", Wait_SetPRE_After_Any);
                    Wait_GetPRE_After_RMODFREQ = hms.getValue_INT32("", "Wait_GetPRE_After_RMODFREQ");
                    Console.WriteLine("Wait_GetPRE_After_RMODFREQ: {0}", Wait_GetPRE_After_RMODFREQ);
                    Wait_GetPRE_After_TRIGSOFT = hms.getValue_INT32("", "Wait_GetPRE_After_TRIGSOFT");
                    Console.WriteLine("Wait_GetPRE_After_TRIGSOFT: {0}", Wait_GetPRE_After_TRIGSOFT);
                    Wait_GetPRE_After_RMODDAT = hms.getValue_INT32("", "Wait_GetPRE_After_RMODDAT");
                    Console.WriteLine("Wait_GetPRE_After_RMODDAT: {0}", Wait_GetPRE_After_RMODDAT);
                    Wait_GetFIN_After_RMODFREQ = hms.getValue_INT32("", "Wait_GetFIN_After_RMODFREQ");
                    Console.WriteLine("Wait_GetFIN_After_RMODFREQ: {0}", Wait_GetFIN_After_RMODFREQ);
                    Wait_GetFIN_After_RMODDAT = hms.getValue_INT32("", "Wait_GetFIN_After_RMODDAT");
                    Console.WriteLine("Wait_GetFIN_After_RMODDAT: {0}", Wait_GetFIN_After_RMODDAT);
                }
            }
            catch
            {
                // Any exception while reading the file restores all delays to the defaults,
                // including the ones already loaded.
                TimingStandardSetzen();
            }
		}

        #region non Interface functions
        public override bool ReciverModeSetPRE(string unit, string RBW, string RefLvl, bool Preamp, string meastime, string Detector)
        {
            // Sends nothing and ignores every argument; the result is always true.
            return true;
        }
        public override string ReciverModeGetPRE(string freq, int MeasTime_ms)
        {
            // Sets the frequency, waits for the device to tune, waits again for the measurement
            // itself, then queries the data and reads the reply.
            IO.Write(":RMOD:FREQ "+freq + NL);
            System.Threading.Thread.Sleep(Wait_GetPRE_After_RMODFREQ);

            // Total wait before the data query, e.g. MeasTime_ms 100 with default delays: 100 +
            // 150 + IO.Delay ms.
            int timeout = MeasTime_ms + Wait_GetPRE_After_TRIGSOFT + IO.Delay;
            System.Threading.Thread.Sleep(timeout);
            IO.Write(":RMOD:DAT?"+NL);
            System.Threading.Thread.Sleep(Wait_GetPRE_After_RMODDAT);

            String result = "";

            result = Read_From_Device();

            // The raw reply string is returned unparsed; an empty reply yields "-1000" instead.
            if (result.Length > 0)
            {
                return result;
            }
            else
                return "-1000";
            
        }
        public override bool ReciverModeSetFINAL(Unit unit, RBW rbw, int RefLvl, bool Preamp)
        {
            // Every setting goes out in one write as a semicolon-chained command: mode, unit,
            // reference level, detector, preamp, sweep mode, attenuation and RBW, in that order.
            string mode = ":SYST:MODE RMOD;";

            string bandw = "";
            string RBW1 = "";
            // CISPR bandwidths map to the device's named filters and the fixed ones to plain Hz
            // values. An RBW value without a case leaves RBW1 empty, which sends ":BAND:RBW ;".
            switch (rbw)
            {
                case RBW.CISPR120kHz:
                    RBW1 = "C120K";
                    break;
                case RBW.CISPR1MHz:
                    RBW1 = "C1M";
                    break;
                case RBW.CISPR200Hz:
                    RBW1 = "C200";
                    break;
                case RBW.CISPR9kHz:
                    RBW1 = "C9K";
                    break;
                case RBW.F1kHz:
                    RBW1 = "1000";
                    break;
                case RBW.F10kHz:
                    RBW1 = "10000";
                    break;
                case RBW.F100kHz:
                    RBW1 = "100000";
                    break;
                case RBW.F1MHz:
                    RBW1 = "1000000";
                    break;
                case RBW.F200kHz:
                    RBW1 = "200000";
                    break;
                case RBW.F300kHz:
                    RBW1 = "300000";
                    break;
                case RBW.F30kHz:
                    RBW1 = "30000";
                    break;
                case RBW.F3kHz:
                    RBW1 = "3000";
                    break;
            }
            bandw = string.Format(":BAND:RBW {0};", RBW1);

            string output = "";
            switch (unit)
            {
                case Unit.dBm:
                    output = "DBM";
                    break;
                case Unit.dbuV:
                    output = "DBUV";
                    break;
            }
            string unitT = string.Format(":AMPL:UNIT {0};", output);

            // The detector is always quasi-peak here; no parameter selects it.
            string detec1 = "QPEA";
            string detec = string.Format(":RMOD:DET {0};", detec1);
            string att = ":AMPL:ATT LNOI;";
            string Reflevel = string.Format(":AMPL:RLEV {0};", RefLvl);
            string PAMP = "";
            if (Preamp)
            {
                PAMP = ":MEAS:PAMP ON;";
            }
            else
            {
                PAMP = ":MEAS:PAMP OFF;";
            }
            string SWEEP = ":SWEEP:MODE CONT;";

            IO.Write(mode + unitT + Reflevel + detec + PAMP + SWEEP + att + bandw + NL);
            // With the default delay this sleeps 2000 + 1500 = 3500 ms, giving the mode switch
            // time to settle before the mode is queried.
            System.Threading.Thread.Sleep(Wait_SetPRE_After_MODERMOD + 1500);

            IO.Write(":SYST:MODE?" + NL);
            System.Threading.Thread.Sleep(200);
            string answer = Read_From_Device();

            // Success means the mode reply contains "rmod" in any letter case.
            if (answer.ToLower().Contains("rmod"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds the same command chain as ReciverModeSetFINAL from raw strings, with no enum
        /// mapping and no device traffic. Unit and RBW are inserted verbatim, and the detector is
        /// again fixed to quasi-peak.
        /// </summary>
        private string SettingStringReciverModeSetFINAL(string unit, string RBW, string RefLvl, bool Preamp)
        {
            string mode = ":SYST:MODE RMOD;";

            string bandw = "";
            string RBW1 = RBW;
            bandw = string.Format(":BAND:RBW {0};", RBW1);


            string output = unit;
            string unitT = string.Format(":AMPL:UNIT {0};", output);

            string detec1 = "QPEA";
            string detec = string.Format(":RMOD:DET {0};", detec1);
            string att = ":AMPL:ATT LNOI;";
            string Reflevel = string.Format(":AMPL:RLEV {0};", RefLvl);
            string PAMP = "";
            if (Preamp)
            {
                PAMP = ":MEAS:PAMP ON;";
            }
            else
            {
                PAMP = ":MEAS:PAMP OFF;";
            }
            string SWEEP = ":SWEEP:MODE CONT;";

            return (mode + unitT + Reflevel + detec + PAMP + SWEEP + att + bandw + NL);
        }

        /// <summary>
        /// Performs a manual measurement on a single frequency
        /// </summary>
        /// <param name="Meastime">Measurement time in ms</param>
        /// <param name="freq">Frequency</param>
        /// <returns></returns>
        public override HMSpectrumPoint ReceiverValue(ulong freq, int Meastime)
        {
            // The point starts with only the requested frequency set. Every failure path returns
            // it like that, so callers see whatever level HMSpectrumPoint gives by default.
            HMSpectrumPoint temp = new HMSpectrumPoint(freq);
          
            IO.Write(":RMOD:FREQ "+freq.ToString()+ NL);
            // The wait scales with the measurement time, e.g. Meastime 100 gives (int)(100 * 2.2)
            // = 220 ms.
            System.Threading.Thread.Sleep((int)(Meastime*2.2));
            IO.Write(":RMOD:DATA?" + NL);

			System.Threading.Thread.Sleep(70);

            String result = ""; 

            result =Read_From_Device(); 

            if (result.Length > 0)
            {
                // Empty entries are dropped, so doubled commas do not create extra fields.
                string[] temp2 = result.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Only a reply with exactly two fields, frequency then level, is parsed; any other
                // count returns the point unchanged.
                if (temp2.Length ==2)
                {

                    for (int i = 0; i < temp2.Length; i++)
                    {
                        string temp3 = "";
                        // Keeps only characters that can appear in a number, e.g. " 1.5E+08Hz"
                        // becomes "1.5E+08", so units and whitespace around the values do not
                        // break the conversion.
                        foreach (char c in temp2[i])
                        {
                            switch (c)
                            {
                                case '0':
                                case '1':
                                case '2':
                                case '3':
                                case '4':
                                case '5':
                                case '6':
                                case '7':
                                case '8':
                                case '9':
                                case '.':
                                case ',':
                                case 'E':
                                case 'e':// exponential part
                                case '+':
                                case '-':
                                    temp3 += c;
                                    break;
                                default:
                                    break;
                            }

                        }

                        temp2[i] = temp3;
                    }

                    temp2[0] = temp2[0].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                    temp2[1] = temp2[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);

                    double f = 0;
                    double a = 0;

                    // If either field fails to convert, the point is returned without a level.
                    try
                    {
                        f = Convert.ToDouble(temp2[0]);
                        a = Convert.ToDouble(temp2[1]);
                    }
                    catch (Exception)
                    {
                        f = double.MinValue;
                        a = double.MinValue;
                        return temp;
                    }

                    // The level is stored only when the reported frequency equals the requested
                    // one exactly; a reply for any other frequency is discarded.
                    if(temp.Frequency == f)
                        temp.Level = a;

                   
                }
                return temp;
            }
            else
                return temp;
        }



        /// <summary>
        /// Set Sweep Mode to Continious 
        /// </summary>
        public override void SetSweepModeContinous()
        {
            // Switches the sweep to continuous, then sends a software trigger, with 200 ms pauses
            // before, between and after the two writes.
            System.Threading.Thread.Sleep(200);
            IO.Write("sweep:mode continuous" + NL);
            System.Threading.Thread.Sleep(200);
            IO.Write("trig:soft" + NL);
            System.Threading.Thread.Sleep(200);
        }
		
		/// <summary>
		/// Checks if Preamplifier is present 
		/// </summary>
		/// <returns>Preamplifier Present</returns>
		public override bool CheckPreamplifier()
		{          
            // Remembers whether the port was already open, so it can be closed again after the
            // query only if this method opened it.
            bool COMisOpen;
            if (IO.IsOpen())
                COMisOpen = true;
            else
            {
                COMisOpen = false;
                IO.Open();
            }

       	   IO.Write("syst:option:pamp?" + NL);

           String reply = Read_From_Device();
            
            if (!COMisOpen)
                IO.Close();

            // The match is case-sensitive: only an uppercase "ENABLE" in the reply counts.
            if (reply.Contains("ENABLE"))
                return true;
            else
                return false;
		}

        /// <summary>
        /// Checks if HMS3000 has the optionnal EMC Option HMS-Z3000 installed
        /// </summary>
        /// <returns>true, if option is installed</returns>
        public override bool GetEmcOption()
        {
            bool COMisOpen;
            if (IO.IsOpen())
                COMisOpen = true;
            else
            {
                COMisOpen = false;
                IO.Open();
            }

            IO.Write("*opt?" + NL);
            System.Threading.Thread.Sleep(50);

            String result = Read_From_Device();
            
            if (!COMisOpen)
                IO.Close();

            // The option counts as installed when the option reply contains "hv213" in any letter
            // case.
            if (result != null &&  result.Length > 0  && result.ToLower().Contains("hv213"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks if HMS3000 has 3G Option HMS-H3G installed
        /// </summary>
        /// <returns>true, if option is installed</returns>
        public override bool Get3GOption()
        {
            bool COMisOpen;
            if (IO.IsOpen())
                COMisOpen = true;
            else
            {
                COMisOpen = false;
                IO.Open();
            }

            // Known model types answer from this fixed table without any device traffic. Only the
            // generic HMS type asks the device.
            switch (this.IO.Instrument)
			{
				case DeviceType.HMS1000:  
						return false;
				case DeviceType.HMS1000E: 
						return false;
				case DeviceType.HMS1010:  
						return false;
				case DeviceType.HMS1010E: 
						return false;
                case DeviceType.HMS3000:
						return true;
				case DeviceType.HMS3010:  
						return true;
                case DeviceType.HMS:      
                {					
                    IO.Write("*OPT?" + NL);

                    System.Threading.Thread.Sleep(50);

                    String result = Read_From_Device();

                    if (!COMisOpen)
                        IO.Close();

                    // For the generic type, the option is present when the option reply contains
                    // "hv212" in any letter case.
                    if (result != null && result.Length > 0 && result.ToLower().Contains("hv212"))
                        return true;
                    else
                        return false;
                }

                default: 
                    return false;
			}
        }
        
        
        /// <summary>
        /// Plays audio during measurement
        /// </summary>
        /// <param name="type">AM or FM modulation</param>
        /// <param name="volume">Volume in percent(0-100)</param>
        /// <param name="duration">Duration in milliseconds</param>
        public override void Demodualtion(string volume, string type, int duration)
        {
            // Selects modulation type and volume in one chained write, then switches demodulation
            // on for the duration and off again. The whole call blocks for about duration + 300
            // ms.
            IO.Write(":RMOD:AUD:MOD " + type + ";:RMOD:AUD:VOL " + volume + NL);
            System.Threading.Thread.Sleep(100); 
            IO.Write(":RMOD:AUD:DEM ON" + NL);
            System.Threading.Thread.Sleep(duration+100);
            IO.Write(":RMOD:AUD:DEM OFF" + NL);
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// Return deice name
        /// </summary>
        /// <returns></returns>
        public override string GetName()
        {
           
            bool COMisOpen;
            if (IO.IsOpen())
                COMisOpen = true;
            else
            {
                COMisOpen = false;
                IO.Open();
            }

            IO.Write("syst:dev?"+NL);
            System.Threading.Thread.Sleep(90);
            string result =  Read_From_Device();
            if (!COMisOpen)
            
                IO.Close();
            
            // Newlines are removed so the device name comes back as a single line.
            return result.Replace("\n", "");
        }
        
        /// <summary>
        /// Return Firmware Version 
        /// </summary>
        /// <returns></returns>
        public override double  GetFirmware()
        {
            bool COMisOpen;
            if (IO.IsOpen())
                COMisOpen = true;
            else
            {
                COMisOpen = false;
                IO.Open();
            }

            IO.Write("*IDN?" + NL);
            System.Threading.Thread.Sleep(100);
            string result = Read_From_Device();
            
            string save = result;

            // An empty reply, or one without "SW", yields firmware 0, which DoWork treats as too
            // old.
            if(result == "" || !result.Contains("SW"))
                return 0;

            // Drops everything up to and including "SW", then keeps six characters, e.g.
            // "...,SW01.234X" gives "01.234". Fewer than six characters after "SW" makes Remove
            // throw.
            result = result.Remove(0, result.IndexOf("SW") + 2);
            result = result.Remove(6, result.Length - 6);
            result = result.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
            if (!COMisOpen)
            IO.Close();
            
            double res = 0;

            try
            {
                res = Convert.ToDouble(result);
            }

            catch
            {
               //For Some HMS3010 the nummber is not reconized by system
                MessageBox.Show("Please contact support of BELLEFEN & PRISATOR\nCan not parse string: "+result + "\nSource string_: "+ save+"\n actual firmware version will be set to 1.233!", "IO Functions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The fallback equals DoWork's minimum firmware, so an unparsable version still
                // lets a scan start after the user dismisses the dialog.
                res = 1.233;
            }
            return res;
        }

        /// <summary>
        /// Retruns Hardware version 
        /// </summary>
        /// <returns></returns>
        public override double GetHardware()
        {
            bool COMisOpen;
            if (IO.IsOpen())
                COMisOpen = true;
            else
            {
                COMisOpen = false;
                IO.Open();
            }

            IO.Write("*idn?" + NL);
            System.Threading.Thread.Sleep(90);
            string result = Read_From_Device();
            
            if (!COMisOpen)
                IO.Close();

            // Hardware is the fourth comma field with "HW" removed, parsed with a decimal point;
            // a field that is no number gives 0.
            string[] res = result.Split(new char[] { ',' });
            // A reply with fewer than four comma fields has no hardware field and yields 0.
            if (res.Length < 4)
                return 0;

            if(res[3].Contains("HW"))
                res[3] =  res[3].Replace("HW", "");
            double hw;
            if (!double.TryParse(res[3], NumberStyles.Float, CultureInfo.InvariantCulture, out hw))
                return 0;
            return hw;

        }

        /// <summary>
        /// Return device vendor
        /// </summary>
        /// <returns></returns>
        public override string GetVendor()
        {
            bool COMisOpen;
            if (IO.IsOpen())
                COMisOpen = true;
            else
            {
                COMisOpen = false;
                IO.Open();
            }

            IO.Write("*idn?" + NL);
            System.Threading.Thread.Sleep(90);
            string result = Read_From_Device();
            
            if (!COMisOpen)
                IO.Close();

            string[] res = result.Split(new char[] { ',' });
            // The vendor is the first comma field; a reply without commas is returned whole.
            return res[0] ;

        }

        /// <summary>
        /// Returns Serialnummber 
        /// </summary>
        /// <returns></returns>
        public override int GetSerialnummber()
        {
            bool COMisOpen;
            if (IO.IsOpen())
                COMisOpen = true;
            else
            {
                COMisOpen = false;
                IO.Open();
            }

            IO.Write("*idn?" + NL);
            System.Threading.Thread.Sleep(90);
            string result = Read_From_Device();
            
            if (!COMisOpen)
                IO.Close();

            string[] res = result.Split(new char[] { ',' });

            // The serial number is the third comma field. A reply with two fields, or a third
            // field that is not an integer, reaches the catch and yields -1; a reply with no
            // commas yields -1 directly.
            if (res.Length > 1)
            {
                try
                {
                    return Convert.ToInt32(res[2]);
                }
                catch
                {
                    return -1;
                }
            }
            else 
            {
                return -1; 
            }
        }

        #endregion

        #region SPEkTRUM MEASUREMENT FUNCTIONS

        /// <summary>
        /// Starts the asynchrone Spektrum measurment 
        /// </summary>
        /// <returns>True if thread is Running</returns>
        public override bool StartMeasurement()
        {

            // A new scan starts only when no worker is busy; otherwise the call returns false and
            // the running scan continues.
            if (!bgWorker.IsBusy)
            {
                xBuffer.Clear();
                yBuffer.Clear();
                zBuffer.Clear();

                // A fresh worker is built for each scan, with progress reporting and cancellation
                // enabled and the three handlers of this class attached.
                bgWorker = new BackgroundWorker();
                bgWorker.WorkerReportsProgress = true;
                bgWorker.WorkerSupportsCancellation = true;
                bgWorker.DoWork += new DoWorkEventHandler(Measurment_DoWork);
                bgWorker.ProgressChanged += new ProgressChangedEventHandler(Measurment_ProgressChanged);
                bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Measurment_RunWorkerCompleted);

                // Prepares the spectrum of Measurement using the 3G option result, which may query
                // the device. This happens before the worker starts, so DoWork receives a ready
                // Measurement.
                Measurement.SpectrumApply(Get3GOption());

                // The shared Measurement is passed as the worker argument. DoWork and the
                // completion handlers therefore work on the same object.
                bgWorker.RunWorkerAsync(Measurement);
                return true;
            }

            return false;

            
        }

        /// <summary>
        /// Stop an existing measurement
        /// </summary>
		public override void StopMeasurement()
		{
            // Sends the device-side abort first, then cancels and discards the worker. Any later
            // StartMeasurement finds a new, idle worker.
            bool COMisOpen = IO.IsOpen();
            if (!COMisOpen)
                IO.Open();

            IO.Write("MEAS:SCAN:ABORT" + NL);

            if (bgWorker.IsBusy)
                bgWorker.CancelAsync();    

            bgWorker.Dispose();

            bgWorker = new BackgroundWorker(); 
            if (!COMisOpen)
                IO.Close();
		}
		
        
        /// <summary>
        /// Display the spectrum measurment 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void Measurment_DoWork(object sender, DoWorkEventArgs e)
		{
            // Minimum firmware accepted for a scan; GetFirmware's parse-failure fallback returns
            // exactly this value.
            double FirmwarevorderungMesstimeoption = 1.233;
            BackgroundWorker worker = (BackgroundWorker)sender; 
            HMSMeasurement mess = (HMSMeasurement)e.Argument;
            
            // Each step below runs only while e.Cancel is still false, so the first failed check
            // skips everything after it up to the stop time and port close.
            mess.StartTime = DateTime.Now;
            mess.Result = MeasurementResult.Running;
            string temp = "";
            
            // A percentage of 0 is reinterpreted as a MeasurementStage by
            // Measurment_ProgressChanged, so this number selects the handler branch, not a bar
            // position.
            worker.ReportProgress(0,MeasurementError.NONE);

            IO.Open();
           
            double work =  GetFirmware();
            if (work < FirmwarevorderungMesstimeoption)
            {
                worker.ReportProgress(0,MeasurementError.FWIsTooOld);
                mess.Result = MeasurementResult.FWIsTooOld;
                e.Cancel = true;
            }

            // Scanning is refused over GPIB; every other connection type continues.
            if (!e.Cancel && IO.ConnectionsType == ConnectionType.GPIB)
            {
                worker.ReportProgress(0,MeasurementError.NotSupportedInterface);
                mess.Result = MeasurementResult.NotSupportedInterface;
                e.Cancel = true;
            }
           
            if (!e.Cancel)
            {
                // Switches to receiver mode, waits 1500 ms, then confirms the switch by checking
                // that the mode reply contains "RMOD" (case-sensitive).
                IO.Write(":SYST:MODE RMOD"+NL);
                System.Threading.Thread.Sleep(1500);

                IO.Write(":SYST:MODE?" + NL);
                temp = Read_From_Device();
                if (!temp.Contains("RMOD"))
                {
                    worker.ReportProgress(0, MeasurementError.RMODisNotActive);
                    e.Cancel = true;
                }
                temp = "";
            }

            if (!e.Cancel)
            {
                worker.ReportProgress(20, MeasurementStage.Preparation);
                // Sends the scan settings built from mess, then waits 2500 ms. Continuous sweep in
                // the :SWEEP:MODE? reply is the check that the settings arrived.
                IO.Write(CreateSettingsStringForHMS(mess));
                System.Threading.Thread.Sleep(2500);
                
                IO.Write(":SWEEP:MODE?" + NL);
                temp = Read_From_Device();
                if (!temp.Contains("CONT"))
                {
                    worker.ReportProgress(0, MeasurementError.NoAnswerFormDevice);
                    e.Cancel = true;
                }
                temp = "";
            }
			
            if (!e.Cancel)
            {
                System.Threading.Thread.Sleep(200);

                // Discards any unread input so stale replies are not taken as scan lines.
                IO.ReadExisting();
                // Poll limit: the loop ends after 50 consecutive polls that yield no complete
                // line.
                int timeout = 50;
                int timetoread = 0;


                IO.Write(":MEAS:SCAN" + NL);

                timetoread = 0;
                while (timetoread < timeout)
                {
                    // Received text accumulates in temp. Each complete line up to '\n' is cut off
                    // and reported, and a partial line stays in temp until its end arrives.
                    temp += IO.ReadExisting();
                    int temp2 = temp.IndexOf('\n');

                    while (temp2 >= 0)
                    {
                        // A complete line resets the idle counter, so a scan that keeps sending
                        // data never times out.
                        timetoread = 0;
                        string toaddin = temp.Substring(0, temp2 + 1);
                        temp = temp.Remove(0, temp2 + 1);
                        Console.WriteLine(toaddin);
                        if (toaddin.Trim().Length > 0)
                            worker.ReportProgress(1, toaddin);
                        temp2 = temp.IndexOf('\n');

                    }

                    // Poll interval grows with the measurement time, e.g. MeasTime 0.1 gives
                    // IO.Delay + 50 ms. Fifty idle polls then take at least 2.5 s.
                    System.Threading.Thread.Sleep (IO.Delay + (int)(mess.MeasTime*500));
                    timetoread++;
                }
                // The loop leaves only when the counter reaches the limit, so "connectionfailed"
                // is reported whenever no cancellation is pending. Measurment_ProgressChanged
                // requests cancellation when it sees an abort or finish line.
                if (timetoread == timeout && !worker.CancellationPending)
                {
                    worker.ReportProgress(1, "connectionfailed");
                }
                
            }
            
            
            // The stop time is set and the port closed on every path, including the early
            // cancellations above.
            mess.StopTime = DateTime.Now;
			IO.Close();
		}

        /// <summary>
        /// Creates HMS settings string
        /// </summary>
        /// <param name="m">Object with measurent configuraton</param>
        /// <returns></returns>
        private string CreateSettingsStringForHMS(HMSMeasurement m)
        {
            // Builds the scan settings for DoWork. It has no mode command because DoWork has
            // already switched to receiver mode.
            string bandw = "";
            string RBW1 = "";
            // Same RBW mapping as ReciverModeSetFINAL; an unmapped value leaves the band command
            // empty.
            switch (m.RBW) { 
                    case RBW.CISPR120kHz:
                     RBW1 = "C120K";
                         break ;
                    case RBW.CISPR1MHz:
                        RBW1 = "C1M";
                    break;
                    case RBW.CISPR200Hz:
                    RBW1 = "C200";
                    break;
                    case RBW.CISPR9kHz:
                    RBW1 = "C9K";
                    break;
                    case RBW.F1kHz:
                    RBW1 = "1000";
                    break;
                    case RBW.F10kHz:
                    RBW1 = "10000";
                    break;
                    case RBW.F100kHz:
                    RBW1 = "100000";
                    break;
                    case RBW.F1MHz:
                    RBW1 = "1000000";
                    break;
                    case RBW.F200kHz:
                    RBW1 = "200000";
                    break;
                    case RBW.F300kHz:
                    RBW1 = "300000";
                    break;
                    case RBW.F30kHz:
                    RBW1 = "30000";
                    break;
                    case RBW.F3kHz:
                    RBW1 = "3000";
                    break;
              
                        
                }
            bandw = string.Format(":BAND:RBW {0};",  RBW1);


            string output = "";
            switch (m.Unit)
            {
                case Unit.dBm:  
                    output = "DBM";
                break;
                case Unit.dbuV:  
                    output = "DBUV";
                break;
                                          
            }
            string unit = string.Format(":AMPL:UNIT {0};", output);
         
            string detec1 = "";
            // The detector comes from the measurement here, unlike the fixed quasi-peak in
            // ReciverModeSetFINAL; an unmapped value leaves it empty.
            switch (m.Detector)
            {
                case Detector.AVG:    
                     detec1 = "AVG";
                break;
                case Detector.PEAK:
                    detec1 = "PEAK";
                break;
                case Detector.QPEAK: 
                    detec1 = "QPEA";
                break;
                case Detector.RMS:
                    detec1 = "RMS";
                break;
                                          
            }
            string detec = string.Format(":RMOD:DET {0};",  detec1);
            string att = ":AMPL:ATT LNOI;";
            // Measurement time is formatted with two integer and three fractional digits, and the
            // culture separator is changed to a point. For example, 0.05 becomes "00.050" even
            // where the culture writes "00,050".
            string meastime = string.Format(":RMOD:MTIM {0};",  m.MeasTime.ToString("00.000").Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator,"."));
            string Reflevel = string.Format(":AMPL:RLEV {0};",  m.ReferenzLevel.ToString());
            string PAMP = "";
            if (m.Preamplifier)
            {
                PAMP = ":MEAS:PAMP ON;";
            }
            else
            {
                PAMP = ":MEAS:PAMP OFF;";
            }
            string SWEEP = ":SWEEP:MODE CONT;";
            // Start, stop and step are formatted with the default ToString of their types.
            string start = string.Format(":MEAS:SCAN:START {0};",  m.StartFrequency);
            string stop = string.Format(":MEAS:SCAN:STOP {0};",  m.StopFrequency);
            string step = string.Format(":MEAS:SCAN:STEP {0};",  m.StepFrequency);

            // Command order: unit, reference level, detector, measurement time, preamp, sweep,
            // attenuation, scan range and step, then RBW. The whole chain is one line ended by NL.
            return (unit + Reflevel + detec + meastime + PAMP + SWEEP + att + start + stop + step + bandw + NL);
        }

        /// <summary>
        /// Check if the maes has Finish 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Measurment_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			try
			{
                // Results are delivered only when someone subscribes to the ready event. Without a
                // subscriber the buffer flush, the unscanned-frequency check and its dialog are
                // all skipped.
                if (this.measurementReady != null)
				{
                    if (measurementProgressChanged != null && xBuffer.Count > 0) // Send rest of bufer
                    {
                        // Percentage from the last buffered frequency across the scan range, e.g.
                        // start 150000, stop 30000000, last 15075000 gives 14925000 * 100 /
                        // 29850000 = 50.
                        int percentage = (int)((xBuffer[xBuffer.Count - 1] - Measurement.StartFrequency) * 100 / (Measurement.StopFrequency - Measurement.StartFrequency));
                        try
                        {
                            measurementProgressChanged(this, new MeasurementProgressChangedEventArgs(xBuffer.ToArray(), yBuffer.ToArray(), zBuffer.ToArray(), percentage, MeasurementStage.Measuring, MeasurementError.NONE));
                        }
                        catch (Exception) { }

                        xBuffer.Clear();
                        yBuffer.Clear();
                        zBuffer.Clear();
                    }

                    bool finished = true;

                    if (Measurement.Result == MeasurementResult.Finished)
                    {
                        // A finished scan is checked for spectrum entries that got no value. Any
                        // index returned changes the result to NotAllFrequencysWereScanned before
                        // the event fires.
                        int[] CheckArray = Measurement.CheckFrequencyForApplying();

                        if (CheckArray.Length > 0)
                        {
                            Measurement.Result = MeasurementResult.NotAllFrequencysWereScanned;

                            this.measurementReady(this, new MeasurementReadyEventArgs(Measurement, e.Cancelled, e.Error));

                            finished = false;

                            string error = "";
                            foreach (int index in CheckArray)
                            {
                                // The dialog lists each unscanned entry as "frequency : level",
                                // one per line.
                                error += Measurement.Spectrum[index].Frequency + " : " + Measurement.Spectrum[index].Level + "\n";
                            }

                            MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    // The ready event fires exactly once per completion: either in the unscanned
                    // branch above or here.
                    if (finished)
                    {
                        this.measurementReady(this, new MeasurementReadyEventArgs(Measurement, e.Cancelled, e.Error));
                    }
                }

                if (IO != null)
                {
                    bool COMisOpen = IO.IsOpen();
                    if (!COMisOpen)
                        IO.Open();

                    // A scan abort goes to the device on every non-GPIB connection, even after a
                    // normal finish. The port is reopened for this if needed and its previous
                    // state restored.
                    if (IO.ConnectionsType != ConnectionType.GPIB)
                        IO.Write(":MEAS:SCAN:ABORT" + NL);

                    if (!COMisOpen)
                        IO.Close();
                }
                // A fresh idle worker replaces the finished one, so IsBusy is false for the next
                // StartMeasurement.
                bgWorker = new BackgroundWorker();
				
			}
			catch(Exception ex)
			{
				// Any exception in the completion path is shown to the user instead of being
				// rethrown on the UI thread.
				MessageBox.Show(ex.Message );
			}
		}
		
        /// <summary>
        /// Creates Percentag for Progressbar and shows the Spectrumpoint 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void Measurment_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Nothing is parsed or stored without a progress subscriber, so points are not written
            // into Measurement in that case.
            if (measurementProgressChanged != null)
            {
                // The number given to ReportProgress in DoWork is cast to MeasurementStage here
                // and picks the branch. It is not used as a percentage.
                switch ((MeasurementStage)e.ProgressPercentage)
                {
                    case MeasurementStage.Measuring:
                        {
                            double a = 0;
                            double b = 0;

                            string temp = (string)e.UserState;
                            string[] values = temp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                            // A line without commas marks the end of the scan. Its text sets the
                            // result, with any unrecognized text counting as a connection failure.
                            // The buffer is flushed and the worker is asked to cancel, which stops
                            // "connectionfailed" from being reported if the poll loop has not yet
                            // timed out.
                            if (values.Length == 1) //Exit of Measurement
                            {
                                if (values[0].ToLower().Contains("abort")) { Measurement.Result = MeasurementResult.Aborted; }
                                else if (values[0].ToLower().Contains("finish")) { Measurement.Result = MeasurementResult.Finished; }
                                else if (values[0].ToLower().Contains("connectionfailed")) { Measurement.Result = MeasurementResult.ConnectionFail; }
                                else Measurement.Result = MeasurementResult.ConnectionFail;   //Falls was unvorhergesehenes passieren sollte

                                if (xBuffer.Count > 0)  // clear Bufer or send Last value
                                {
                                    float percentage = (float)((xBuffer[xBuffer.Count - 1] - Measurement.StartFrequency) * 100 / (Measurement.StopFrequency - Measurement.StartFrequency));

                                    measurementProgressChanged(this, new MeasurementProgressChangedEventArgs(xBuffer.ToArray(), yBuffer.ToArray(), zBuffer.ToArray(), percentage, MeasurementStage.Measuring, MeasurementError.NONE));

                                    xBuffer.Clear();
                                    yBuffer.Clear();
                                    zBuffer.Clear();
                                }

                                ((BackgroundWorker)sender).CancelAsync();
                            }
                            else if (values.Length == 2)
                            {
                                // Each of the two fields is reduced to numeric characters, as in
                                // ReceiverValue, before conversion; lines with three or more
                                // fields are ignored.
                                for (int i = 0; i < values.Length; i++)
                                {
                                    string temp2 = "";
                                    foreach (char c in values[i])
                                    {
                                        switch (c)
                                        {
                                            case '0':
                                            case '1':
                                            case '2':
                                            case '3':
                                            case '4':
                                            case '5':
                                            case '6':
                                            case '7':
                                            case '8':
                                            case '9':
                                            case '.':
                                            case ',':
                                            case 'E':
                                            case 'e': // Exponential part
                                            case '+':
                                            case '-':
                                                temp2 += c;
                                                break;
                                            default:
                                                break;
                                        }

                                    }

                                    values[i] = temp2;
                                }

                                values[0] = values[0].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                values[1] = values[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                try
                                {
                                    a = Convert.ToDouble(values[0]);
                                    b = Convert.ToDouble(values[1]);

                                    // Frequency is truncated to an integer to find its spectrum
                                    // entry. The returned index is negative when the measurement
                                    // holds no such frequency.
                                    int Index = Measurement.SetLevelAtFrequency((ulong)a, b);

                                    if (Index >= 0)
                                    {
                                        float percentage = (float)((a - Measurement.StartFrequency) * 100 / (Measurement.StopFrequency - Measurement.StartFrequency));

                                        // Percentage is capped at 100 for points reported beyond
                                        // the stop frequency.
                                        if (percentage > 100) percentage = 100;

                                        xBuffer.Add(a);
                                        yBuffer.Add(b);
                                        zBuffer.Add(Index);

                                        // Points are sent in batches once the buffer holds
                                        // PointsToReportProgress - 1 entries, e.g. 10 sends every
                                        // 9 points. A value of 0 disables batching, so points wait
                                        // for the final flush.
                                        if (PointsToReportProgress != 0 && xBuffer.Count >= PointsToReportProgress - 1)
                                        {
                                            measurementProgressChanged(this, new MeasurementProgressChangedEventArgs(xBuffer.ToArray(), yBuffer.ToArray(), zBuffer.ToArray(), percentage, MeasurementStage.Measuring, MeasurementError.NONE));

                                            xBuffer.Clear();
                                            yBuffer.Clear();
                                            zBuffer.Clear();
                                        }


                                    }
                                    else
                                    {
                                        // A frequency with no spectrum entry is reported alone,
                                        // with percentage 0 and CantFindFreqInMeasurement, and is
                                        // not buffered.
                                        measurementProgressChanged(this, new MeasurementProgressChangedEventArgs(new double[] { a }, new double[] { b }, new int[1], 0, MeasurementStage.Measuring, MeasurementError.CantFindFreqInMeasurement));
                                    }

                                    
                                }
                                catch (Exception)
                                {
                                    // A line that fails to convert is dropped without any event.
                                    a = double.MinValue;
                                    b = double.MinValue;
                                }
                            }

                        }
                        break;

                    // Preparation and End carry no points. UserState is cast to MeasurementError
                    // and passed on, with percentage 0 or 100 respectively.
                    case MeasurementStage.Preparation: this.measurementProgressChanged(this, new MeasurementProgressChangedEventArgs(new double[0], new double[0], new int[0], 0, MeasurementStage.Preparation, (MeasurementError)e.UserState)); break;
                    case MeasurementStage.End: this.measurementProgressChanged(this, new MeasurementProgressChangedEventArgs(new double[0], new double[0], new int[0], 100, MeasurementStage.End, (MeasurementError)e.UserState)); break;
                }
			}
		}

        #endregion

	}
}
