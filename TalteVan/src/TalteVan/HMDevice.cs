/*
 * Wraps one measuring instrument behind a single object with one public driver field per
 * instrument category. Open, close, busy, name, firmware and IO access are forwarded to the
 * drivers that are set, checked in a fixed category order. Connecting starts in
 * GetConnectionOneDevice, which gets an interface object from SelectInterface and hands it to
 * ChooseDevice. ChooseDevice maps the interface's reported name to a driver class, attaches the
 * interface, and keeps the driver only if the instrument's own GetName answer contains that name
 * (and, for power supplies, Init succeeds). The CreateIO overloads build serial, USB, LAN or GPIB
 * interface objects from a port name, and DeviceSelect builds the catalog of supported models from
 * the model arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using TalteVan.Oscilloscope;
using TalteVan.SpectrumAnalyzer;
using TalteVan.Powersupply;
using TalteVan.Functiongenerator;
using BriviNor;
using TalteVan.Poweranalyzer;
using TalteVan.Multimeter;
using TalteVan.LCRMeter;

namespace TalteVan
{
    /// <summary>
    /// The driver fields are public and can be assigned from outside, so the forwarding members do
    /// not assume only one is set. Each takes the first non-null field in the order Oscilloscope,
    /// Spectrumanalyzer, Functiongenerator, Powersupply, Multimeter, LCRMeter, Poweranalyzer.
    /// </summary>
    public class HMDevice
    {
        /// <summary>
        /// Holds the raw interface name that ChooseDevice accepted, for example "HMS1010E" even
        /// though Device becomes HMS1010. It is not the same as GetName, which asks the driver.
        /// "unknow" is the same marker GetName returns and GetConnectionOneDevice rejects, so that
        /// spelling must stay as it is.
        /// </summary>
        public string Name = "unknow";
        /// <summary>
        /// ChooseDevice fills at most one of these slots per call and leaves the others null; a
        /// null field means that category is not in use.
        /// </summary>
        public HSpectrumanalyzer Spectrumanalyzer;
        public HOscilloscope Oscilloscope;
        public HFunctiongenerator Functiongenerator;
        public HPowersupply Powersupply;
        public HMultimeter Multimeter;
        public HLCRMeter LCRMeter;
        public HPoweranalyzer Poweranalyzer;

        /// <summary>
        /// Model catalogs that DeviceSelect joins together. Each starts with a category entry
        /// containing an asterisk, followed by concrete model names. The Multimeter and LCR lists
        /// hold only the category entry. The array lengths set the size of DeviceSelect's result.
        /// </summary>
        string[] AllSpectrumanalyzer = new string[] { "Spectrumanalyzer*", "HMS3000", "HMS3010", "HMS1000", "HMS1010" };
        string[] AllPoweranalyzer = new string[] { "Poweranalyzer*", "HMC8015" };
        string[] AllOscilloscope = new string[] { "Oscilloscope*", "HMO3524", "HMO3522", "HMO2524", "HM1008", "HM1508", "HM2008" };
        string[] AllFunctiongenerator = new string[] { "Functiongenerator* ", "HMF2525", "HMF2550" };
        string[] AllPowersupply = new string[] { "Powersupply* ", "HMP2020", "HMP2030", "HMP4030", "HMP4040" };
        string[] AllMultimeter = new string[] { "Multimeter*" };
        string[] AllLCRMeter = new string[] { "LCR Meter*" };
        /// <summary>
        /// this method returns all supportet Devices
        /// </summary>
        /// <returns>Returns: string with all Devices</returns>
        public string[] DeviceList()
        {
            string[] All = new string[AllOscilloscope.Length + AllSpectrumanalyzer.Length + AllFunctiongenerator.Length + AllPowersupply.Length];
            // The result is whatever DeviceSelect builds for all six category tokens: 5 power
            // supply, 5 spectrum, 7 oscilloscope, 3 function generator, 1 multimeter and 1 LCR
            // entry, 22 strings in that order.
            All = DeviceSelect("HMP,HMS,HMO,HMF,HMM,HMLCR");
            return All;
        }

        /// <summary>
        /// Open the Device
        /// </summary>
        public void Open()
        {
            // Opens every driver that is set, in the fixed category order. With no driver selected
            // this does nothing; each driver's own Open does the actual work.
            if (Oscilloscope != null) Oscilloscope.Open();
            if (Spectrumanalyzer != null) Spectrumanalyzer.Open();
            if (Functiongenerator != null) Functiongenerator.Open();
            if (Powersupply != null) Powersupply.Open();
            if (Multimeter != null) Multimeter.Open();
            if (LCRMeter != null) LCRMeter.Open();
            if (Poweranalyzer != null) Poweranalyzer.Open();
        }
        /// <summary>
        /// Close the Device
        /// </summary>

        public void Close()
        {
            // Mirrors Open for each non-null driver. It must run before ClearAllSubClasses or
            // ChooseDevice drops the references, because afterwards no driver is left to reach the
            // port.
            if (Oscilloscope != null) Oscilloscope.Close();
            if (Spectrumanalyzer != null) Spectrumanalyzer.Close();
            if (Functiongenerator != null) Functiongenerator.Close();
            if (Powersupply != null) Powersupply.Close();
            if (Multimeter != null) Multimeter.Close();
            if (LCRMeter != null) LCRMeter.Close();
            if (Poweranalyzer != null) Poweranalyzer.Close();
        }

        /// <summary>
        /// The getter reads the busy flag from the first non-null driver's IO only. The setter
        /// writes to every non-null driver's IO, so with several drivers set, a read reflects just
        /// one of them. With no driver, a read gives false.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                if (Oscilloscope != null) return Oscilloscope.IO.IsBusy;
                if (Spectrumanalyzer != null) return Spectrumanalyzer.IO.IsBusy;
                if (Functiongenerator != null) return Functiongenerator.IO.IsBusy;
                if (Powersupply != null) return Powersupply.IO.IsBusy;
                if (Multimeter != null) return Multimeter.IO.IsBusy;
                if (LCRMeter != null) return LCRMeter.IO.IsBusy;
                if (Poweranalyzer != null) return Poweranalyzer.IO.IsBusy;
                return false;
            }
            set
            {
                // Unlike the getter, writes go to every non-null driver; with no driver set,
                // nothing changes.
                if (Oscilloscope != null) Oscilloscope.IO.IsBusy = value;
                if (Spectrumanalyzer != null) Spectrumanalyzer.IO.IsBusy = value;
                if (Functiongenerator != null) Functiongenerator.IO.IsBusy = value;
                if (Powersupply != null) Powersupply.IO.IsBusy = value;
                if (Multimeter != null) Multimeter.IO.IsBusy = value;
                if (LCRMeter != null) LCRMeter.IO.IsBusy = value;
                if (Poweranalyzer != null) Poweranalyzer.IO.IsBusy = value;
            }
        }

        /// <summary>
        /// Backing field for Device. ChooseDevice writes it only when a driver is accepted, except
        /// in the HMC804x, NGE/NGA and NGM/NGL/NGU cases, where it is set before Init can still
        /// reject the driver.
        /// </summary>
        private DeviceType device;
        /// <summary>
        /// Device
        /// </summary>
        public DeviceType Device
        {
            get
            {
                return device;
            }
            set
            {
                device = value;
            }
        }
 

        /// <summary>
        /// is the Device open
        /// </summary>
        public bool IsOpen()
        {
                // Answers from the first non-null driver's IO only. It gives false when no driver
                // is selected, which includes the state after a failed ChooseDevice.
                if (Oscilloscope != null) return Oscilloscope.IO.IsOpen();
                if (Spectrumanalyzer != null) return Spectrumanalyzer.IO.IsOpen();
                if (Functiongenerator != null) return Functiongenerator.IO.IsOpen();
                if (Powersupply != null) return Powersupply.IO.IsOpen();
                if (Multimeter != null) return Multimeter.IO.IsOpen();
                if (LCRMeter != null) return LCRMeter.IO.IsOpen();
                if (Poweranalyzer != null) return Poweranalyzer.IO.IsOpen();
            return false;
        }

        /// <summary>
        /// Delegates to the first non-null driver's GetName, the same call ChooseDevice uses to
        /// confirm the instrument. With no driver it returns the "unknow" marker without any IO.
        /// </summary>
        public string GetName()
        {
            if (Oscilloscope != null) return Oscilloscope.GetName();
            else if (Spectrumanalyzer != null) return Spectrumanalyzer.GetName();
            else if (Functiongenerator != null) return Functiongenerator.GetName();
            else if (Powersupply != null) return Powersupply.GetName();
            else if (Multimeter != null) return Multimeter.GetName();
            else if (LCRMeter != null) return LCRMeter.GetName();
            else if (Poweranalyzer != null) return Poweranalyzer.GetName();
            else return "unknow";
        }

        /// <summary>
        /// Uses the same priority as GetName. A result of 0.0 stands for no driver selected, so it
        /// cannot be told apart from a driver that itself reports 0.0.
        /// </summary>
        public double GetFirmware()
        {
            if (Oscilloscope != null) return Oscilloscope.GetFirmware();
            else if (Spectrumanalyzer != null) return Spectrumanalyzer.GetFirmware();
            else if (Functiongenerator != null) return Functiongenerator.GetFirmware();
            else if (Powersupply != null) return Powersupply.GetFirmware();
            else if (Multimeter != null) return Multimeter.GetFirmware();
            else if (LCRMeter != null) return LCRMeter.GetFirmware();
            else if (Poweranalyzer != null) return Poweranalyzer.GetFirmware();
            else return 0.0;
        }

        /// <summary>
        /// Select a specific Device (for example "HMO*" or "HMS3010")
        /// Retuns all supportet devices
        /// </summary>
        /// <param name="dev">string for device selection</param>
        /// <returns>Returns: string with all Devices</returns>
        string[] DeviceSelect(string dev)
        {
            // Each flag is set by a case-sensitive ordinal substring test on dev, so one string
            // can switch on several categories. A model name such as "HMS3010" selects the whole
            // spectrum list, not that single model. The order of tokens in dev does not matter.
            bool HMP = false, HMS = false, HMO = false, HMF = false, HMM = false, HMLCR = false; ;
            // len grows by each selected array's length so that cat is sized exactly. When no
            // token matches, len stays 0 and an empty array is returned.
            int len = 0;
            if (dev.Contains("HMP")) // Powersupply
            {
                HMP = true;
                len = len + AllPowersupply.Length;
            }
            if (dev.Contains("HMS")) // SpectrumAnalyzer
            {
                HMS = true;
                len = len + AllSpectrumanalyzer.Length;
            }
            if (dev.Contains("HMO")) // Oscilloscope
            {
                HMO = true;
                len = len + AllOscilloscope.Length;
            }
            if (dev.Contains("HMF")) // Functiongenerator
            {
                HMF = true;
                len = len + AllFunctiongenerator.Length;
            }
            if (dev.Contains("HMM")) // Multimeter
            {
                HMM = true;
                len = len + AllMultimeter.Length;
            }
            if (dev.Contains("HMLCR")) // LCR-Meter
            {
                HMLCR = true;
                len = len + AllLCRMeter.Length;
            }

            // Allocated once at the summed length. The copy steps below must cover the same
            // categories as the tests above so the writes fill it without gaps or overflow.
            string[] cat = new string[len];

            // schritt is the write offset into cat, advanced by each copied array's length. For
            // "HMS,HMP", power supply entries land at 0..4 and spectrum entries at 5..9, because
            // copying follows this fixed category order, not the order in dev.
            int schritt=0;
            if (HMP == true)
            {
                AllPowersupply.CopyTo(cat, schritt);
                schritt = schritt + AllPowersupply.Length;
            }
            if (HMS == true)
            {
                AllSpectrumanalyzer.CopyTo(cat, schritt);
                schritt = schritt + AllSpectrumanalyzer.Length;
            }
            if (HMO == true)
            {
                AllOscilloscope.CopyTo(cat, schritt);
                schritt = schritt + AllOscilloscope.Length;
            }
            if (HMF == true)
            {
                AllFunctiongenerator.CopyTo(cat, schritt);
                schritt = schritt + AllFunctiongenerator.Length;
            }
            if (HMM == true)
            {
                AllMultimeter.CopyTo(cat, schritt);
                schritt = schritt + AllMultimeter.Length;
            }
            if (HMLCR == true)
            {
                AllLCRMeter.CopyTo(cat, schritt);
                schritt = schritt + AllLCRMeter.Length;
            }
            return cat;
        }

        /// <summary>
        /// GetConnectionOneDevice
        /// </summary>
        public bool GetConnectionOneDevice(string dev,bool portscan,bool autoconnect,string lang,byte cfg, string SettingsPfad)
        {
            // A throwaway instance used only to reach SelectInterface; the interface it returns
            // replaces it.
            MivomexIO io = new MivomexIO();
            // Automatic connection implies scanning ports, so portscan is forced on whatever the
            // caller passed.
            if (autoconnect==true) portscan = true;

            
            // SelectInterface picks and configures the interface from the language, cfg byte, scan
            // flags and settings path. A null result ends the method with false.
            io = io.SelectInterface(lang,autoconnect,cfg,portscan ,SettingsPfad);

            if (io != null)
            {
                if (io is MivomexIO_Demo)
                {
                    // The demo interface is never opened here. It is named HMS3010 only when dev
                    // asks for a spectrum analyzer; otherwise it keeps the name it already had,
                    // and the "unknow" test below decides.
                    if (dev.Contains("HMS") == true) io.Name = "HMS3010";
                }
                else
                {
                    // For real hardware the port is opened just long enough to send the
                    // identification query and read the reply, then closed again. The interface is
                    // therefore closed when it reaches ChooseDevice.
                    io.Open();
                    io.Write("*idn?\n");
                    // The 60 ms pause gives the instrument time to answer before ReadExisting
                    // collects the reply.
                    Thread.Sleep(60);
                    string all = io.ReadExisting();
                    io.Close();
                }
                // From here on, io.Name is the only identity used. The "unknow" marker stops the
                // connection before any driver is built.
                if (io.Name == "unknow") return false;
                // True is returned once a named interface has reached ChooseDevice. Whether a
                // driver was kept shows afterwards in the driver fields and in IsOpen, not in this
                // result.
                ChooseDevice(io);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Shorthand overload that passes empty strings for the language and settings path to the
        /// full version.
        /// </summary>
        public bool GetConnectionOneDevice(string dev, bool portscan, bool autoconnect, byte cfg)
        {
            return GetConnectionOneDevice(dev,portscan,autoconnect, "",cfg,"");
        }

        /// <summary>
        /// Only drops the references and closes nothing. Open, Close and the forwarding members
        /// skip null fields, so a port left open before clearing can no longer be reached through
        /// this object.
        /// </summary>
        public void ClearAllSubClasses()
        {
            Spectrumanalyzer=null;
            Oscilloscope=null;
            Functiongenerator=null;
            Powersupply=null;
            Multimeter=null;
            LCRMeter=null;
            Poweranalyzer=null;
        }
        
        /// <summary>
        /// choose a specific device
        /// </summary>
        public bool ChooseDevice(MivomexIO io)
        {
            // Clearing first means the final check sees only the driver created in this call, so a
            // failed or unknown selection leaves no driver at all, even if one was set before.
            // Name and Device are not reset and keep earlier values when no case accepts.
            ClearAllSubClasses();
            string str;
            bool ni;
            // Every case follows one pattern: build the driver class for that model family, attach
            // io, ask the instrument for its name through the driver, and keep the driver only if
            // that answer contains io.Name. Otherwise the field is set back to null.
            switch (io.Name)
            {
                case "HMS-X":
                    // The generic "HMS-X" name maps to the family-wide DeviceType.HMS rather than
                    // to a model, and Name becomes "HMS-X".
                    Spectrumanalyzer = new HMSx0x0();
                    Spectrumanalyzer.IO = new MivomexIO();
                    Spectrumanalyzer.IO = io;
                    // try to communicate with DevicIO
                    if (Spectrumanalyzer.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMS;
                    }
                    else Spectrumanalyzer = null;
                    break;
                case "HMS3000":
                    Spectrumanalyzer = new HMSx0x0();
                    Spectrumanalyzer.IO = new MivomexIO();
                    Spectrumanalyzer.IO = io;
                    // try to communicate with DevicIO
                    if (Spectrumanalyzer.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMS3000;
                    }
                    else Spectrumanalyzer = null;
                    break;
                case "HMS3010":
                    Spectrumanalyzer = new HMSx0x0();
                    Spectrumanalyzer.IO = new MivomexIO();
                    Spectrumanalyzer.IO = io;
                    // try to communicate with DevicIO
                    if (Spectrumanalyzer.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMS3010;
                    }
                    else Spectrumanalyzer = null;
                    break;
                case "HMS1000":
                    Spectrumanalyzer = new HMSx0x0();
                    Spectrumanalyzer.IO = new MivomexIO();
                    Spectrumanalyzer.IO = io;
                    // try to communicate with DevicIO
                    if (Spectrumanalyzer.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMS1000;
                    }
                    else Spectrumanalyzer = null;
                    break;
                case "HMS1010":
                    Spectrumanalyzer = new HMSx0x0();
                    Spectrumanalyzer.IO = new MivomexIO();
                    Spectrumanalyzer.IO = io;
                    // try to communicate with DevicIO
                    if (Spectrumanalyzer.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMS1010;
                    }
                    else Spectrumanalyzer = null;
                    break;
                // The E variants share the driver and DeviceType of their base model: "HMS1010E"
                // becomes DeviceType.HMS1010 while Name stays "HMS1010E". The instrument's answer
                // must still contain "HMS1010E" to pass.
                case "HMS1010E":
                    Spectrumanalyzer = new HMSx0x0();
                    Spectrumanalyzer.IO = new MivomexIO();
                    Spectrumanalyzer.IO = io;
                    // try to communicate with DevicIO
                    if (Spectrumanalyzer.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMS1010;
                    }
                    else Spectrumanalyzer = null;
                    break;
                // Same mapping for the other E variant: "HMS1000E" becomes DeviceType.HMS1000.
                case "HMS1000E":
                    Spectrumanalyzer = new HMSx0x0();
                    Spectrumanalyzer.IO = new MivomexIO();
                    Spectrumanalyzer.IO = io;
                    // try to communicate with DevicIO
                    if (Spectrumanalyzer.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMS1000;
                    }
                    else Spectrumanalyzer = null;
                    break;

                case "HMO3524":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = new MivomexIO();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO3524;
                    }
                    else Oscilloscope = null;
                    break;
                // A trailing dot in the interface name is accepted as HMO3524. The GetName answer
                // must then contain "HMO3524." including the dot.
                case "HMO3524.":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = new MivomexIO();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO3524;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO3522":
                    // HMO3522 and HMO2524 get their own driver classes; the other oscilloscope
                    // names use the base HOscilloscope.
                    Oscilloscope = new HMO3522();
                    Oscilloscope.IO = new MivomexIO();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO3522;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO2524":
                    Oscilloscope = new HMO2524();
                    Oscilloscope.IO = new MivomexIO();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO2524;
                    }
                    else Oscilloscope = null;
                    break;
                // From here the HMO cases attach io directly; the driver ends up holding io just
                // as in the cases above.
                case "HMO722":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO722;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO724":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO724;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO1022":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO1022;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO1002":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO1002;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO1024":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO1024;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO1202":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO1202;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO1522":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO1522;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO1524":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO1524;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO2022":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO2022;
                    }
                    else Oscilloscope = null;
                    break;
                case "HMO2024":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMO2024;
                    }
                    else Oscilloscope = null;
                    break;
                // Six models share one branch. Enum.Parse turns io.Name, for example "HMO3044",
                // into the DeviceType member of the same name, and throws ArgumentException if
                // DeviceType has no member spelled that way.
                case "HMO3032":
                case"HMO3034":
                case"HMO3042":
                case"HMO3044":
                case "HMO3052":
                case "HMO3054":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = (DeviceType)Enum.Parse(typeof(DeviceType), io.Name);
                    }
                    else Oscilloscope = null;
                    break;

                case "HM1008":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = new MivomexIO();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HM1008;
                    }
                    else Oscilloscope = null;
                    break;
                case "HM1508":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = new MivomexIO();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HM1508;
                    }
                    else Oscilloscope = null;
                    break;
                // Names with the -2 suffix map to their base DeviceType, HM1508 here and HM1008
                // below, while Name keeps the suffix.
                case "HM1508-2":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = new MivomexIO();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HM1508;
                    }
                    else Oscilloscope = null;
                    break;
                case "HM1008-2":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = new MivomexIO();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HM1008;
                    }
                    else Oscilloscope = null;
                    break;
                case "HM2008":
                    Oscilloscope = new HOscilloscope();
                    Oscilloscope.IO = new MivomexIO();
                    Oscilloscope.IO = io;
                    // try to communicate with DevicIO
                    if (Oscilloscope.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HM2008;
                    }
                    else Oscilloscope = null;
                    break;

                // Power supply cases add a second gate: after the name matches, the driver's Init
                // must also succeed before Device is set, otherwise the driver is dropped. Name is
                // assigned before Init, so it keeps the model name even when Init fails.
                case "HMP2030":
                    Powersupply = new HMP2030();
                    Powersupply.IO = new MivomexIO();
                    Powersupply.IO = io;
                    // try to communicate with DevicIO
                    if (Powersupply.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        if (Powersupply.Init()) Device = DeviceType.HMP2030;
                        else Powersupply = null;
                    }
                    else Powersupply = null;
                    break;
                case "HMP2020":
                    Powersupply = new HMP2020();
                    Powersupply.IO = new MivomexIO();
                    Powersupply.IO = io;
                    // try to communicate with DevicIO
                    if (Powersupply.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        if (Powersupply.Init()) Device = DeviceType.HMP2020;
                        else Powersupply = null;
                    }
                    else Powersupply = null;
                    break;
                case "HMP4030":
                    Powersupply = new HMP4030();
                    Powersupply.IO = new MivomexIO();
                    Powersupply.IO = io;
                    // try to communicate with DevicIO
                    if (Powersupply.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        if (Powersupply.Init()) Device = DeviceType.HMP4030;
                        else Powersupply = null;
                    }
                    else Powersupply = null;
                    break;
                case "HMP4040":
                    Powersupply = new HMP4040();
                    Powersupply.IO = new MivomexIO();
                    Powersupply.IO = io;
                    // try to communicate with DevicIO
                    if (Powersupply.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        if (Powersupply.Init()) Device = DeviceType.HMP4040;
                        else Powersupply = null;
                    }
                    else Powersupply = null;
                    break;

                // Four HMC804x names share one driver. The DeviceType is derived from the name by
                // BriviNor.DeviceToEnum.ConvertStringToEnum instead of being a fixed member.
                case "HMC8040":
                case"HMC8041":
                case"HMC8042":
                case"HMC8043":
                    Powersupply = new HMC804x();
                    Powersupply.IO = new MivomexIO();
                    Powersupply.IO = io;
                    // try to communicate with DevicIO
                    if (Powersupply.GetName().Contains(io.Name) == true)
                    {
                        Name = io.Name;
                        // Device is assigned before Init runs, and given to the IO, whose Instrument
                        // tells Init the channel count. If Init then fails the driver is nulled,
                        // but Device still holds this model.
                        Device = BriviNor.DeviceToEnum.ConvertStringToEnum(Name);
                        io.Instrument = Device;
                        if (Powersupply.Init() == false) Powersupply = null;
                    }
                    else Powersupply = null;
                    break;
                // Same flow as the HMC804x group, using the NGE10x driver: Device and
                // io.Instrument are set from the name before Init, and both stay set if Init
                // fails.
                case "NGE102":
                case"NGE103":
                case "NGE102B":
                case "NGE103B":
                case "NGA101":
                case "NGA102":
                case "NGA141":                                  
                case "NGA142":
                    Powersupply = new NGE10x();
                    Powersupply.IO = new MivomexIO();
                    Powersupply.IO = io;
                    // try to communicate with DevicIO
                    if (Powersupply.GetName().Contains(io.Name) == true)
                    {

                        Name = io.Name;
                        Device = BriviNor.DeviceToEnum.ConvertStringToEnum(Name);
                        io.Instrument = Device;
                        if (Powersupply.Init() == false) Powersupply = null;
                    }
                    else Powersupply = null;
                    break;

                // Same flow again with the NGx20x driver, across the NGM, NGL and NGU names.
                case "NGM201":
                case "NGM202":
                case "NGL201":
                case "NGL202":
                case "NGU201":
                case "NGU401":
                    Powersupply = new NGx20x();
                    Powersupply.IO = new MivomexIO();
                    Powersupply.IO = io;
                    // try to communicate with DevicIO
                    if (Powersupply.GetName().Contains(io.Name) == true)
                    {

                        Name = io.Name;
                        Device = BriviNor.DeviceToEnum.ConvertStringToEnum(Name);
                        io.Instrument = Device;
                        if (Powersupply.Init() == false) Powersupply = null;
                    }
                    else Powersupply = null;
                    break;

                    
                    
 
                // Function generator cases compare GetName's answer with a literal model string,
                // which equals the case label and so io.Name. No Init step runs.
                case "HMF2550":
                    Functiongenerator = new HMF25xx();
                    Functiongenerator.IO = new MivomexIO();
                    Functiongenerator.IO = io;
                    //Try to communikate with devicIO
                    str = Functiongenerator.GetName();
                    if (str.Contains("HMF2550") == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMF2550;
                    }
                    else Functiongenerator = null;
                    break;
                case "HMF2525":
                    Functiongenerator = new HMF25xx();
                    Functiongenerator.IO = new MivomexIO();
                    Functiongenerator.IO = io;
                    //Try to communikate with devicIO
                    str = Functiongenerator.GetName();
                    if (str.Contains("HMF2525") == true)
                    {
                        Name = io.Name;
                        Device = DeviceType.HMF2525;
                    }
                    else Functiongenerator = null;
                    break;
                // For the generic name, ni ends up true only when the answer contains none of
                // HMF2525, HMF2550 or HMF25xx; then the driver is dropped.
                case "HMF25xx":
                    Functiongenerator = new HMF25xx();
                    Functiongenerator.IO = new MivomexIO();
                    Functiongenerator.IO = io;
                    //Try to communikate with devicIO
                    str = Functiongenerator.GetName();
                    if (str.Contains("HMF2525") == true) ni=false;
                    else if (str.Contains("HMF2550") == true) ni = false;
                    else if (str.Contains("HMF25xx") == true) ni = false;
                    else ni = true;

                    if (ni == false)
                    {
                        // Any accepted answer without "HMF2525" becomes HMF2550. An answer
                        // containing "HMF2525" gives HMF2525, while one with "HMF2550" or only
                        // "HMF25xx" gives HMF2550.
                        if (str.Contains("HMF2525") == true) Device = DeviceType.HMF2525;
                        else Device = DeviceType.HMF2550;
                        Name = io.Name;
                    }
                    else Functiongenerator = null;
                    break;

                // Single-model multimeter and power analyzer cases: the name check uses the
                // literal model string, and no Init runs.
                case "HMC8012":
                    Multimeter = new HMC8012();
                    Multimeter.IO = new MivomexIO();
                    Multimeter.IO = io;
                    //Try to communikate with devicIO
                    str = Multimeter.GetName();
                    if (str.Contains("HMC8012") == true)
                    {
                        Device = DeviceType.HMC8012;
                        Name = io.Name;
                    }
                    else Multimeter = null;
                    break;

                case "HMC8015":
                    Poweranalyzer = new HMC8015();
                    Poweranalyzer.IO = new MivomexIO();
                    Poweranalyzer.IO = io;
                    //Try to communikate with devicIO
                    str = Poweranalyzer.GetName();
                    if (str.Contains("HMC8015") == true)
                    {
                        Device = DeviceType.HMC8015;
                        Name = io.Name;
                    }
                    else Poweranalyzer = null;
                    break;



                    
                // Unrecognised names build no driver. Because the fields were already cleared, the
                // method returns false, and Name and Device keep whatever they held before.
                default:
                    // Oscilloscope
                    Oscilloscope = null;
                    Spectrumanalyzer = null;
                    break;
            }
            // The MivomexIO getter yields the kept driver's IO, or null when none was kept.
            // Setting Instrument from Device here covers the cases that did not assign it earlier;
            // after a failed selection this step is skipped.
            if (MivomexIO != null) MivomexIO.Instrument = Device;
            // Returns true exactly when this call kept a driver, since every field was cleared at
            // the start.
            if (Oscilloscope != null) return true;
            else if (Powersupply != null) return true;
            else if (Spectrumanalyzer != null) return true;
            else if (Multimeter != null) return true;
            else if (Functiongenerator != null) return true;
            else if (LCRMeter != null) return true;
            else if (Poweranalyzer != null) return true;

            else return false;
        }

        /// <summary>
        /// Exposes the IO of the first non-null driver in the fixed category order, or null when no
        /// driver is set.
        /// </summary>
        public MivomexIO MivomexIO
        {
            get
            {
                if (Oscilloscope != null) return Oscilloscope.IO;
                else if (Spectrumanalyzer != null) return Spectrumanalyzer.IO;
                else if (Functiongenerator != null) return Functiongenerator.IO;
                else if (Powersupply != null) return Powersupply.IO;
                else if (Multimeter != null) return Multimeter.IO;
                else if (LCRMeter != null) return LCRMeter.IO;
                else if (Poweranalyzer != null) return Poweranalyzer.IO;
                else return null;
            }
            set
            {
                // Only the first non-null driver's IO is replaced, so any other driver set from
                // outside keeps its old interface. With no driver set, nothing changes.
                if (Oscilloscope != null)
                {
                    Oscilloscope.IO = value;
                }
                else if (Spectrumanalyzer != null)
                {
                    Spectrumanalyzer.IO = value;
                }
                else if (Functiongenerator != null)
                {
                    Functiongenerator.IO = value;
                }
                else if (Powersupply != null)
                {
                    Powersupply.IO = value;
                }
                else if (Multimeter != null)
                {
                    Multimeter.IO = value;
                }
                else if (LCRMeter != null)
                {
                    LCRMeter.IO = value;
                }
                else if (Poweranalyzer != null)
                {
                    Poweranalyzer.IO = value;
                }
            }
        }

        /// <summary>
        /// The transport is chosen by a case-sensitive substring of portname. "COM3" yields a
        /// serial interface configured with the given line settings, while "com3" or any name
        /// without "COM" gives null. This method only configures the object and does not open it.
        /// </summary>
        public MivomexIO CreateIO(string portname, int baudrate, Handshake handshake, Parity parity, StopBits stopbits)
        {
            MivomexIO io;
            if (portname.Contains("COM") == true)
            {
                io = new MivomexIO_Serialport();
                io.SetParameter(portname, baudrate, handshake, parity, stopbits);
                return io;
            }
            else return null;
        }

        /// <summary>
        /// USB variant: it needs "USB" in portname and passes the device number nr to SetParameter;
        /// other names give null.
        /// </summary>
        public MivomexIO CreateIO(string portname, uint nr)
        {
            MivomexIO io;
            if (portname.Contains("USB") == true)
            {
                io = new MivomexIO_USB();
                io.SetParameter(nr);
                return io;
            }
            else return null;
        }

        /// <summary>
        /// LAN variant: it needs "LAN" in portname and configures IP and Port; portname itself is
        /// not parsed for an address.
        /// </summary>
        public MivomexIO CreateIO(string portname, string IP, int Port)
        {
            MivomexIO io;
            if (portname.Contains("LAN") == true)
            {
                io = new MivomexIO_Ethernet();
                io.SetParameter(IP,Port);
                return io;
            }
            else return null;
        }

        /// <summary>
        /// GPIB variant: it needs "GPIB" in portname and passes the bus address byte; other names
        /// return null.
        /// </summary>
        public MivomexIO CreateIO(string portname, byte Adresse)
        {
            MivomexIO io;
            if (portname.Contains("GPIB") == true)
            {
                io = new MivomexIO_GPIB();
                io.SetParameter(Adresse);
                return io;
            }
            else return null;
        }
    }
}
