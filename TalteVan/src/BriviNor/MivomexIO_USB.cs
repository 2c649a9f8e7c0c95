/*
 * Backs the MivomexIO transport with one FTDI D2XX handle, so the base class's string, line and
 * *IDN? helpers run over USB. A device is picked either by FTDI index (DeviceNr, set by Open(uint)
 * or SetParameter(uint)) or, when SCPI_Name is set, by matching device descriptions and *idn?
 * replies. The listing and scan methods reuse the same handle, opening and closing each device in
 * turn, so they close any current connection; only GetPortNamesWithCOM reopens it afterwards.
 * ftStatus holds the last driver status and is shared by all methods.
 */
using System;
using System.Collections.Generic;
using FTD2XX_NET;

namespace BriviNor
{/// <summary>
    /// Implementierung der USB-Schnittstelle
    /// </summary>
    public class MivomexIO_USB : MivomexIO
    {
        /// <summary>
        /// Overwritten by most driver calls, including BytesToRead, so it is only meaningful right
        /// after the call that set it.
        /// </summary>
        FTDI.FT_STATUS ftStatus = new FTDI.FT_STATUS();
        /// <summary>
        /// Index used by Open() when SCPI_Name is empty, and by the reopen steps inside Write.
        /// </summary>
        uint DeviceNr = 0;
        uint DeviceLocation = 0; //Dependent on the USB pysical port instead of the identifiger
        /// <summary>
        /// Filled by ListDevices; if GetNumberOfDevices throws, the count from the previous call is
        /// returned.
        /// </summary>
        uint numDevs;

        public FTDI ftdi;
        public int Timeout;
        public MivomexIO_USB()
        {
            ftdi = new FTDI();
            DeviceNr = 0;

            // Tells code that holds a MivomexIO which transport this object uses.
            ConnectionsType = ConnectionType.USB;
        }

        /// <summary>
        /// Zeigt ob die Schnittstelle geöffnet ist
        /// </summary>
        /// <returns>true/false</returns>
        public override bool IsOpen()
        {
            return ftdi.IsOpen;
        }

        /// <summary>
        /// Zeigt die Anzahl der Bytes im Inputpuffer
        /// </summary>
        /// <returns></returns>
        public override int BytesToRead()
        {
            uint x = 0;
            // The count of bytes waiting in the driver's receive queue; the base ReadExisting and
            // ReadLine loop on it.
            ftStatus = ftdi.GetRxBytesAvailable(ref x);
            return (int)x;
        }
        /// <summary>
        /// Schreit ein Byte-Array in den Ausgabepuffer
        /// </summary>
        /// <param name="data">Zeichenkette</param>
        /// <param name="length">Länge</param>
        /// <returns>eeOK</returns>
        public override bool Write(byte[] data, int length)
        {
            // Success needs the driver to report that all bytes were sent, so a partial write
            // returns false.
            uint SentContent = 0; //counting bytes
            ftStatus = FTDI.FT_STATUS.FT_OK;
            ftStatus = ftdi.Write(data, length, ref SentContent);




            if (ftStatus != FTDI.FT_STATUS.FT_OK)//Behebung von Bug bei der Verbindung
            {
                // On an IO error the handle is closed and reopened at DeviceNr. The data is not
                // sent again, so the result depends on the reopen status and the byte count from
                // the failed write.
                if (ftStatus == FTDI.FT_STATUS.FT_IO_ERROR)
                {
                    ftStatus = ftdi.Close();
                    ftStatus = ftdi.OpenByIndex(DeviceNr);
                }
                else
                {
                    // Every call here overwrites ftStatus, so only the status of the final
                    // OpenByIndex reaches the check below.
                    ftStatus = ftdi.Reload(0x0403, 0x6001);//FTDI default PID and VID
                    ftStatus = ftdi.ResetDevice();
                    ftStatus = ftdi.ResetPort();
                    ftStatus = ftdi.RestartInTask();
                    ftStatus = ftdi.Rescan();
                    ftStatus = ftdi.CyclePort();
                    byte test = 0;
                    ftStatus = ftdi.GetLineStatus(ref test);
                    uint X = 0;
                    ftStatus = ftdi.GetDeviceID(ref X);
                    ftStatus = ftdi.Close();
                    ftStatus = ftdi.OpenByIndex(DeviceNr);
                }
            }
            // Example: "*IDN?\r\n" is 7 bytes and succeeds only with FT_OK and SentContent 7.
            if (ftStatus == FTDI.FT_STATUS.FT_OK && length == SentContent)
                return true;
            return false;
        }

        /// <summary>
        /// Liest aus dem Input-Buffer
        /// </summary>
        /// <param name="data">Byte-Array</param>
        /// <param name="length">Länge</param>
        /// <returns>eeOK</returns>
        public override bool Read(byte[] data, int length)
        {
            // Never waits: if fewer than length bytes are queued, it returns false and leaves data
            // untouched. This is what ends the base ReadTo(char) once the queue is empty, and why
            // ReadByte then yields 0.
            if (BytesToRead() < length)
                return false;
            uint ReadCount = 0;
            ftStatus = ftdi.Read(data, (uint)length, ref ReadCount);
            if (ftStatus == FTDI.FT_STATUS.FT_OK && length == ReadCount)
                return true;
            return false;
        }
        /// <summary>
        /// Öffnet eine Verbindung zu den bereits konfigurierten Kanal 
        /// </summary>
        /// <returns>eeOK</returns>

        public override bool Open()
        {
            // A stored name takes priority over the stored index.
            if (SCPI_Name != "")
            {
                return Open(SCPI_Name);
            }
            else
            {
                return Open(DeviceNr);
            }
        }

        /// <summary>
        /// Öffnet den USB-Kanal
        /// </summary>
        /// <param name="nr">Nummer</param>
        /// <returns>Erfolg (true|false)</returns>
        public bool Open(uint nr)
        {
            // Stored so that later Open() calls and the reconnects in Write use the same device.
            DeviceNr = nr;
            try
            {
                ftStatus = ftdi.OpenByIndex(DeviceNr);
            }
            catch (Exception EE)
            {
                // The exception is only logged, and ftStatus keeps its earlier value, so the check
                // below sees that earlier status.
                Console.WriteLine("MivomexIO_USB.Open:" + EE.Message);
            }

            if (ftStatus != FTDI.FT_STATUS.FT_OK)//Behebung von Bug bei der Verbindung
            {

                // Restarts and resets the device but does not try to open it again; the result
                // comes from IsOpen.
                ftStatus = ftdi.RestartInTask();
                Reset();

            }
            // Runs whether or not the open worked, and its status is ignored.
            ftdi.SetLatency(2);
            return ftdi.IsOpen;


        }
        /// <summary>
        /// Öffnet das Gerät mit dem angegebenen Namen
        /// </summary>
        /// <param name="DeviceName">Name des Gerätes (nur im Photon,partiell)</param>
        /// <returns></returns>
        public bool Open(string DeviceName)
        {
            // Stored so that a later Open() reconnects by name.
            SCPI_Name = DeviceName;

            string ScpiName = DeviceName;
            // OpenByIndex reuses this one handle, so any open device is closed first.
            if (ftdi.IsOpen)
            {
                ftdi.Close();
            }


            // The device list array is sized from this count.
            uint n = (uint)ListDevices();

            FTDI.FT_DEVICE_INFO_NODE[] ftDevice = new FTDI.FT_DEVICE_INFO_NODE[n];

            ftdi.GetDeviceList(ftDevice);
            string x = "";
            for (int i = 0; i < n; i++)
            {
                x += ftDevice[i].ftHandle.ToString();
                x += "\n";
            }


            for (uint i = 0; i < n; i++)
            {
                string desc = ftDevice[i].Description.ToLower();
                FTDI.FT_STATUS status;
                // Descriptions containing "mivomex" or "r&s" are opened and queried. Such a device
                // is accepted when its reply contains the name, ignoring case; for example, the
                // name "abc" matches the reply "Vendor,ABC,123". Any other device is accepted only
                // when its description equals the name, ignoring case, and no query is sent.
                if ((desc.Contains("mivomex") || desc.Contains("r&s")))
                {
                    status = ftdi.OpenByIndex(i);
                    if (status == FTDI.FT_STATUS.FT_OK)
                    {
                        ftdi.GetDeviceList(ftDevice);
                        Purge();
                        // Both terminator forms are sent. After 300 ms, whatever has arrived is
                        // read, and the match is checked on all of it.
                        Write("*idn?\r\n");
                        Write("*idn?\n");
                        System.Threading.Thread.Sleep(300);
                        string s = ReadExisting();
                        if (s.ToLower().Contains(ScpiName.ToLower()))
                            return true;
                        // A device that does not match is closed and the search goes on, so the
                        // first match in FTDI index order wins.
                        Close();
                    }
                }
                else if (desc == ScpiName.ToLower())
                {
                    status = ftdi.OpenByIndex(i);
                    if (status == FTDI.FT_STATUS.FT_OK)
                        return true;
                    Close();
                }






            }
            // No device matched, so the handle is left closed.
            Close();
            return false;
        }

        /// <summary>
        /// Schließt den USB-Kanal
        /// </summary>
        public override void Close()
        {

            // Exceptions from the driver's Close are only logged.
            if (IsOpen())
            {
                try
                {
                    ftdi.Close();
                }
                catch (Exception EE)
                {
                    System.Console.WriteLine(EE.Message);
                }

            }
        }

        /// <summary>
        /// Liefert die verwendeten COM-Ports zurück
        /// </summary>
        /// <returns>String-Array "USB c" wobei c die Nummer ist</returns>
        public override string[] GetPortNames()
        {
            // Lists "USB 0" up to "USB z-1" from the raw device count, without filtering or
            // looking up COM ports.
            int z = ListDevices();
            string[] s = new string[z];
            for (int i = 0; i < z; i++)
            {
                s[i] = "USB " + i.ToString();
            }
            return s;
        }
        public override string[] GetPortNames(bool MivomexOnly)
        {
            uint deviceCount = 0;
            // Sets 200 ms read and write timeouts before listing the devices.
            ftdi.SetTimeouts(200, 200);
            ftdi.GetNumberOfDevices(ref deviceCount);
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[deviceCount];
            ftdi.GetDeviceList(ftdiDeviceList);
            List<string> Ret = new List<string>();
            for (uint i = 0; i < deviceCount; i++)
            {

                // Here n is the raw FTDI index, so filtered lists can have gaps. Only "mivomex" is
                // matched, whereas Open(string) and Scan also accept "r&s".
                if (ftdiDeviceList[i].Description.ToLower().Contains("mivomex") || (!MivomexOnly))
                {
                    string COM = "";
                    // Each listed device is briefly opened to ask for its COM port. The entry
                    // becomes "USB 3 / COM7", or "USB 3" when the driver reports no port.
                    ftStatus = ftdi.OpenByIndex(i);
                    ftStatus = ftdi.GetCOMPort(out COM);
                    Close();
                    if (COM == "")
                        Ret.Add("USB " + i.ToString());
                    else
                        Ret.Add("USB " + i.ToString() + " / " + COM);
                }
            }
            return Ret.ToArray();


        }
        /// <summary>
        /// Unlike GetPortNames(bool), y counts only the listed devices. For example, with the
        /// filter on, FTDI devices 0 (other) and 1 (mivomex) give "USB 0 / COMx" for index 1. The
        /// base GetPortNames splits on '/' to remove these COM ports from the serial list, so the "
        /// / " format matters.
        /// </summary>
        public string[] GetPortNamesWithCOM(bool Hamegonly)
        {
            uint deviceCount = 0;
            ftdi.SetTimeouts(200, 200);
            ftdi.GetNumberOfDevices(ref deviceCount);
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[deviceCount];
            ftdi.GetDeviceList(ftdiDeviceList);
            List<string> Ret = new List<string>();
            int y = 0;
            // The connection is closed for the listing and then reopened through Open(), which
            // uses SCPI_Name or DeviceNr.
            bool wasOpen = ftdi.IsOpen;
            if (wasOpen) Close();
            for (uint i = 0; i < deviceCount; i++)
            {

                if (ftdiDeviceList[i].Description.ToLower().Contains("mivomex") || (!Hamegonly))
                {
                    string COM = "";
                    // Opened by index directly, so DeviceNr keeps the configured device.
                    ftStatus = ftdi.OpenByIndex(i);
                    ftStatus = ftdi.GetCOMPort(out COM);
                    Close();
                    if (COM == "")
                        Ret.Add("USB " + y.ToString());
                    else
                        Ret.Add("USB " + y.ToString() + " / " + COM);
                    y++;
                }
            }
            if (wasOpen) Open();
            return Ret.ToArray();


        }
        /// <summary>
        /// Reset,Purge und OpenPort des Kanals
        /// </summary>
        public override void Reset()
        {
            // Statuses are ignored, and the device is not reopened here.
            ftdi.ResetDevice();
            ftdi.ResetPort();
        }
        /// <summary>
        /// Datenbuffer löschen (Errors)
        /// </summary>
        public override void Purge()
        {
            // In FTD2XX_NET, 1 clears the receive buffer and 2 clears the transmit buffer.
            ftdi.Purge(1);
            ftdi.Purge(2);
        }
        /// <summary>
        /// Setzt die Nummer des Zugriffs
        /// </summary>
        /// <param name="nr">Nummer</param>
        public override void SetParameter(uint nr)
        {


            // Copies the location, ID, serial number and description of entry nr. nr must be below
            // the current device count, or the array index throws.
            DeviceNr = nr;
            uint deviceCount = 0;
            ftdi.SetTimeouts(200, 200);
            ftdi.GetNumberOfDevices(ref deviceCount);
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[deviceCount];
            ftdi.GetDeviceList(ftdiDeviceList);
            DeviceLocation = ftdiDeviceList[nr].LocId;

            ID = ftdiDeviceList[nr].ID;
            SerialNumber = ftdiDeviceList[nr].SerialNumber;
            Description = ftdiDeviceList[nr].Description;
        }


        /// <summary>
        /// Liefert die aktuellen Einstellungen
        /// </summary>
        /// <returns>String-Array, Eintrag 0: Nummer des Devices</returns>
        public override string[] GetParameter()
        {
            // The only entry is the FTDI index.
            string[] ws = new string[1];
            ws[0] = DeviceNr.ToString();
            return ws;
        }
        /// <summary>
        /// Liefert die Anzahl der angeschlossenen FTDI-Geräte
        /// </summary>
        /// <returns></returns>
        public int ListDevices()
        {
            try
            {
                ftdi.GetNumberOfDevices(ref numDevs);
            }
            catch (Exception EE)
            {
                System.Console.WriteLine(EE.Message);
            }


            return (int)numDevs;
        }
        /// <summary>
        /// Claims the serialnumber
        /// </summary>
        /// <param name="nr"></param>
        /// <returns></returns>

        public string GetDeviceSerial(uint nr)
        {
            // Closes any connection, opens nr (which also sets DeviceNr), reads the serial and
            // closes again. When the open fails, the text "Could not open" is returned in place of
            // a serial.
            if (ftdi.IsOpen) Close();
            Open(nr);
            if (!ftdi.IsOpen)
            {
                return "Could not open";
            }
            string SerialNumber = "";
            ftdi.GetSerialNumber(out SerialNumber);
            Close();

            return SerialNumber;

        }

        /// <summary>
        /// Programm scannt alle vorhandenen Mivomex/R&S-Geräte
        /// </summary>
        /// <returns>string array mit allen gefundenen Namen</returns>
        public string[] Scan()
        {

            List<string> l = new List<string>();


            if (ftdi.IsOpen)
            {

                Close();
            }

            uint uiNumDevs = 0;

            // Determine the number of FTDI devices connected to the machine
            ftdi.GetNumberOfDevices(ref uiNumDevs);

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftDeviceList = new FTDI.FT_DEVICE_INFO_NODE[uiNumDevs];

            // Populate our device list
            ftdi.GetDeviceList(ftDeviceList);
            for (uint i = 0; i < uiNumDevs; i++)
            {
                string z = ftDeviceList[i].Description.ToLower();
                // Only "*idn?\r\n" is sent, and the second comma field is kept. For example, the
                // reply "V,NAME,123" adds "NAME", and a reply without a comma adds nothing.
                if (z.Contains("mivomex") || z.Contains("r&s"))
                {
                    FTDI.FT_STATUS ftStatus = ftdi.OpenByIndex(i);
                    if (ftStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        Purge();
                        Write("*idn?\r\n");
                        System.Threading.Thread.Sleep(300);
                        string s = ReadExisting();
                        try
                        {
                            string[] WW = s.Split(new char[] { ',' });
                            if (WW.Length > 1)
                                l.Add(WW[1]);
                        }
                        catch
                        {
                            l.Add("?");
                        }
                        // Each device is closed after its query, and any connection open before
                        // the scan is not restored.
                        Close();
                    }
                }

            }
            return l.ToArray();
        }

        /// <summary>
        /// Set only by SetParameter(uint), from the same list entry as DeviceLocation.
        /// </summary>
        public uint ID { get; private set; }
        public string SerialNumber { get; private set; }
        public string Description { get; private set; }
    }
}
