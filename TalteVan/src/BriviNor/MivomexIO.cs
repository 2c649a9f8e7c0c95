using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Diagnostics;


namespace BriviNor
{
    /// <summary>
    /// Base type for every connection. The virtual members return false, 0 or empty and do nothing,
    /// so an instance of this class acts like a link that never opens. The non-virtual helpers
    /// (string Write, ReadExisting, ReadLine, ReadTo, GetDeviceInfo) work only through the
    /// overridden Open, Write, Read and BytesToRead.
    /// </summary>
    public class MivomexIO
    {
        public ConnectionType ConnectionsType = ConnectionType.NONE;//verwendete Schnittstelle
        /// <summary>
        /// Besides display, MivomexIO_USB.Open() uses a non-empty value as the device name to open
        /// by, ahead of the stored device index.
        /// </summary>
        public string SCPI_Name = "";//Nur für die Anzeige im der GUI
        public string Name = "unknow";//Nur für die Anzeige im der GUI
        internal bool _IsBusy = false;
        private int _delay;//In ms
        private string _serialnumber;
        private string _vendor;
        private DeviceType _instrument;
        public int Delay
        {
            get
            {
                return _delay;
            }
            set
            {
                _delay = value;
            }
        }
        /// <summary>
        /// Liefert den Status der Schnittstelle
        /// </summary>
        /// <returns>true wenn geöffnet</returns>
        public virtual bool IsOpen()
        {
            return false;
        }


        /// <summary>
        /// Initiiert ein MivomexIO-Objeckt
        /// </summary>
        public MivomexIO()
        {
            ConnectionsType = ConnectionType.NONE;
            Delay = 0;
            IsBusy = false;
            Instrument = DeviceType.NONE;
        }

        /// <summary>
        /// Zeigt das Formular zur Auswahl des Instruments
        /// </summary>
        /// <param name="lang">Sprache (de oder en)</param>
        /// <param name="autoconnect">Verbinden mit letzten Instrument</param>
        /// <param name="cfg">Byte für jede mögliches Konfigurationenelement</param>
        /// <param name="PortScan">Nach COM, USB usw. scannen</param>
        /// <returns> Neues MivomexIO-Objeckt</returns>
        public MivomexIO SelectInterface(string lang, bool autoconnect, byte cfg, bool PortScan, string SettingsPfad)
        {
            // The result is whatever the dialog holds in IO after it closes, so callers should
            // keep working with the returned object rather than with this one.
            Form_SelectInterface f = new Form_SelectInterface(this, autoconnect, lang, cfg, PortScan, SettingsPfad, true);
            f.ShowDialog();
            return f.IO;
        }
        public MivomexIO SelectInterface(string lang, byte cfg, bool PortScan)
        {
            Form_SelectInterface f = new Form_SelectInterface(this, false, lang, cfg, PortScan);
            f.ShowDialog();
            return f.IO;
        }
        public MivomexIO SelectInterface()
        {
            // Shortcut for the dialog with no language, configuration byte 0 and port scanning
            // switched on.
            return SelectInterface(null, 0, true);
        }

        /// <summary>
        /// Liefert die Anzahl der empfangenen Bytes
        /// </summary>
        /// <returns>Anzahl</returns>
        public virtual int BytesToRead()
        {
            return 0;
        }
        /// <summary>
        /// Sendet eine Zeichenfolge an das Instrument ohne '\n' zu senden
        /// </summary>
        /// <param name="s">Zu sendende Zeichenfolge</param>
        /// <returns>Erfolg (true oder false)</returns>
        public bool Write(string s)
        {
            // Each char is cut to its low byte: 'A' (0x41) is sent as 0x41, but U+20AC is sent as
            // 0xAC. The byte count always equals s.Length.
            byte[] data = new byte[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                data[i] = (byte)s[i];
            }
            return Write(data, s.Length);
        }
        /// <summary>
        /// Sendet einen Bytestream
        /// </summary>
        /// <param name="data">zu Sendendes Array</param>
        /// <param name="length">Länge</param>
        /// <returns>Erfolg</returns>
        public virtual bool Write(byte[] data, int length)
        {
            return false;
        }
        /// <summary>
        /// Sendet ein Byte
        /// </summary>
        /// <param name="b">zu sendendes Byte</param>
        /// <returns>Erfolg (true oder false)</returns>
        public bool Write(byte b)
        {
            byte[] data = new byte[1];
            data[0] = b;
            return Write(data, 1);

        }
        /// <summary>
        /// Liest aus dem Eingangspuffer
        /// </summary>
        /// <param name="data">Byte-Array in welches der die Daten geschrieben werden</param>
        /// <param name="length">Länge</param>
        /// <returns>Erfolg (true | false)</returns>
        public virtual bool Read(byte[] data, int length)
        {
            return false;
        }
        /// <summary>
        /// Öffnet eine Verbindung zu den bereits konfigurierten Kanal 
        /// </summary>
        /// <returns>Erfolg (true oder false)</returns>
        public virtual bool Open()
        {
            return false;
        }
        /// <summary>
        /// Schließt die Verbindung
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// Sucht alle vorhandenen/möglichen COM-Ports
        /// </summary>
        /// <returns>Liste mit Gereate bezeichung</returns>
        public virtual String[] GetPortNames()
        {
            // By default only devices whose FTDI description contains "mivomex" are listed.
            return GetPortNames(true);
        }
        /// <summary>
        /// Sucht alle vorhandenen/möglichen COM-Ports
        /// </summary>
        /// <param name="Hamegonly">zb. MivomexIO_USB: Es werden nur Mivomex und R&S Geräte angezeigt</param>
        /// <returns>Liste mit Gereate bezeichung</returns>
        public virtual String[] GetPortNames(bool Hamegonly)
        {
            MivomexIO_Serialport PS = new MivomexIO_Serialport();
            MivomexIO_USB USB = new MivomexIO_USB();
            MivomexIO_GPIB GPIB = null;
            MivomexIO_Ethernet ETH = new MivomexIO_Ethernet();
            MivomexIO_Demo W = new MivomexIO_Demo();
            // If the GPIB constructor throws, GPIB stays null and its ports are left out. The
            // serial, USB and network entries are still returned.
            try
            {
                GPIB = new MivomexIO_GPIB();
            }
            catch (Exception EE)
            {
                Console.WriteLine("Can not creat list with GPIB Ports because of" + EE.Message);
            }

            List<string> e = new List<string>();
            List<string> Seriell = new List<string>();
            List<string> USBSerialportlist = new List<string>();
            Seriell.AddRange(PS.GetPortNames());
            USBSerialportlist.AddRange(USB.GetPortNamesWithCOM(Hamegonly));
            // USB entries have the form "USB 0 / COM5". The part after '/' is trimmed to "COM5"
            // and removed from the plain serial list, so a USB adapter's COM port is not listed
            // twice.
            foreach (string s in USBSerialportlist)
            {
                if (s.Contains("COM"))
                {//Listet auch alle benutzten COM-Ports des USB mit uns
                    Seriell.Remove(s.Split('/')[1].TrimEnd().TrimStart());
                }
            }
            // Final order: plain COM ports, USB, network, then GPIB.
            e.AddRange(Seriell);
            e.AddRange(USBSerialportlist);
            e.AddRange(ETH.GetPortNames());
            if (GPIB != null)
                e.AddRange(GPIB.GetPortNames());

            return e.ToArray();
        }

        /// <summary>
        /// Reset,Purge und OpenPort des Kanals
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// Leert den Input-Buffer
        /// </summary>
        public virtual void Purge()
        {
        }
        /// <summary>
        /// Setzt die Parameter und öffnet den Kanal
        /// </summary>
        /// <param name="portname">Name der Seriellen Schnittstelle</param>
        /// <param name="baudrate">Baurate</param>
        /// <param name="handshake">CTS/DTR|Xoff/Xon|None|RTS|RTS/Xoff</param>
        /// <param name="parity">Even|Mark|None|Odd|Space</param>
        /// <param name="stopbits">None|One|OnePointFive|Two</param>
        public virtual void SetParameter(string portname,
            int baudrate, Handshake handshake, Parity parity, StopBits stopbits)
        {
        }
        /// <summary>
        /// Liste der aktuellen Einstellungen
        /// </summary>
        /// <returns>String-Array mit Einstellungen[0] bis [6]={portname,bauderate,boundrate,databits,handshake,parity,stopbits}</returns>
        public virtual String[] GetParameter()
        {
            return new string[0];
        }


        /// <summary>
        /// Setzt die Device-Nummer
        /// </summary>
        /// <param name="nr">Nummer(für mehrere gleichzeitig angeschlossene Geräte wichtig)</param>
        public virtual void SetParameter(uint nr)
        {
        }

        /// <summary>
        /// Alternative SetParameter-Funktion
        /// </summary>
        /// <param name="IP">Anzuzeigende IP-Adresse</param>
        /// <param name="Port">zu verwendender Port</param>
        public virtual void SetParameter(string IP, int Port)
        {
        }

        /// <summary>
        /// Setzt die Keysighten/GPIB-Adresse
        /// </summary>
        /// <param name="Adresse">Adresse des Instruments</param>
        public virtual void SetParameter(byte Adresse)
        {
        }
        /// <summary>
        /// Offline-Modus
        /// </summary>
        /// <param name="OutputFile">Pfad nicht gefunden -> Ausgabe-Steuerzeichen</param>
        /// <param name="InputFile">Pfad nicht gefunden -> Endlosschleife, Eingabe-Steuerzeichen</param>
        public virtual void SetParameter(string OutputFile, string InputFile)
        {
        }
        /// <summary>
        /// Sub-CLass overrids
        /// </summary>
        public virtual void SetParameter()
        {
        }
        /// <summary>
        /// Lesen des Eingangspuffers
        /// </summary>
        /// <returns>byte[]</returns>

        public virtual byte[] ReadByteArray()
        {
            return new byte[1];
        }
        public virtual bool SetTimeout(string Timeout)
        {
            return false;
        }
        /// <summary>
        /// Alle Bytes im Eingangspuffer als string-Variable
        /// </summary>
        /// <returns></returns>
        public string ReadExisting()
        {
            // Reads exactly the count reported at this moment, so bytes that arrive during the
            // call stay in the buffer. Each byte becomes the char of the same value, and the
            // result is "" when nothing is waiting.
            int length = BytesToRead();
            string s = "";

            if (length > 0)
            {
                byte[] b = new byte[length];
                Read(b, length);
                for (int i = 0; i < length; i++)
                {
                    s += (char)b[i];
                }
            }
            return s;
        }
        /// <summary>
        /// Liest genau ein Byte aus dem Eingangspuffer
        /// </summary>
        /// <returns>Byte</returns>
        public byte ReadByte()
        {
            byte[] b = new byte[1];
            // If Read fails, the zero-initialised byte is returned, so a 0 here cannot be told
            // apart from a received 0x00.
            Read(b, 1);
            return b[0];
        }
        /// <summary>
        /// Liest eine bestimme Anzahl von Bytes aus dem Eingangspuffer
        /// </summary>
        /// <param name="NummberOfBytes">Anzahl</param>
        /// <returns>Byte[Anzahl]</returns>
        public byte[] ReadByte(int NummberOfBytes)
        {
            byte[] b = new byte[NummberOfBytes];
            Read(b, NummberOfBytes);
            return b;
        }
        /// <summary>
        /// Liest einen Char aus dem Eingangspuffer
        /// </summary>
        /// <returns>Char</returns>
        public char ReadChar()
        {
            byte[] b = new byte[1];
            Read(b, 1);
            return (char)b[0];
        }
        /// <summary>
        /// Liefert den Eingangspuffer bis zu ersten Zeilenumbruch 
        /// </summary>
        /// <returns>string</returns>
        public string ReadLine()
        {
            string s = "";
            byte kr;
            // Does not wait for more data. If the buffer runs empty before LF (0x0a), the partial
            // line is returned. The LF is dropped, but a preceding CR stays in the string.
            while (BytesToRead() > 0)
            {
                kr = ReadByte();
                if (kr == 0x0a)
                    break;
                s += (char)kr;
            }
            return s;
        }
        /// <summary>
        /// Liest eine zeichen aus den Eingangspuffer bis das angegeben Zeichen gefunden wird
        /// </summary>
        /// <param name="Zeichen">Endzeichen</param>
        /// <returns>string</returns>
        public string ReadTo(char Zeichen)
        {
            string s = "";
            // There is no time limit: this returns once the end character has been read or a read
            // fails, and that character is not part of the result.
            byte[] d = new byte[1];
            while (true)
            {
                if (!Read(d, 1))
                    break;
                char b = (char)d[0];
                if (b == Zeichen)
                    break;
                s += b;
            }
            return s;
        }
        /// <summary>
        /// Liest ein Zeichen aus den Eingangspuffer solange bis eine bestimmte Zeichenfolge erkannt wird
        /// </summary>
        /// <param name="Zeichenkette">Endzeichenfolge</param>
        /// <param name="Timeout">Maximaldauer</param>
        /// <returns>string</returns>
        public string ReadTo(string Zeichenkette, int Timeout)
        {
            string s = "";
            Stopwatch w = new Stopwatch();
            w.Start();
            // Busy-polls for up to Timeout milliseconds. On timeout, everything collected so far
            // is returned, without the end sequence.
            while (w.ElapsedMilliseconds <= Timeout)
            {
                if (BytesToRead() > 0)
                {
                    s += ReadChar();
                    if (s.EndsWith(Zeichenkette))
                    {
                        // Replace removes every occurrence of the end sequence, not only the
                        // trailing one: with end "OK", the text "LOOK OK" becomes "LO ".
                        s = s.Replace(Zeichenkette, "");
                        break;
                    }
                }

            }
            return s;

        }
        /// <summary>
        /// Liefert die String-Response auf *IDN?
        /// </summary>
        /// <returns>String-response des Gerätes</returns>
        public string GetDeviceInfo()
        {


            string response = "";
            // Despite its name, WasClosed is true when the link was already open. Only a link
            // opened here is closed again afterwards.
            bool WasClosed;
            if (IsOpen())
                WasClosed = true;
            else
            {
                Open();//Das Instrument selbst öffnen
                WasClosed = false;
            }
            if (IsOpen())
            {
                // Discards stale input so the response holds only the answer to this query.
                ReadExisting();
                Write("*IDN?\r\n");
                // Fixed 50 ms wait. Any part of the answer arriving later is not read.
                System.Threading.Thread.Sleep(50);
                response = ReadExisting();
                if (!WasClosed)
                    Close();
                // The *IDN? reply is comma-separated as manufacturer, model, serial number,
                // firmware. Example: "ACME,X1,1234,1.0" gives Vendor "ACME", Name "X1",
                // Serialnumber "1234".
                if (response.Contains(","))
                {
                    // RemoveEmptyEntries shifts the fields when one is empty: "ACME,,1234" makes
                    // "1234" the Name.
                    string[] S = response.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (S.Length > 0)
                    {
                        Vendor = S[0];
                    }

                    if (S.Length > 1)
                    {

                        Name = S[1];
                        Instrument = DeviceToEnum.ConvertStringToEnum(S[1]);

                    }
                    if (S.Length > 2)
                        Serialnumber = S[2];
                }
                else Instrument = DeviceType.NONE;
            }
            else
            {
                Instrument = DeviceType.NONE;
            }

            // Name keeps its previous value ("unknow" by default) when no usable reply came.
            // Instrument == NONE is what signals the failure.
            return Name;
        }
        /// <summary>
        /// Seriennummer des des Instruments
        /// </summary>
        public string Serialnumber
        {
            get { return _serialnumber; }
            set { _serialnumber = value; }
        }
        /// <summary>
        /// Hersteller des Instruments
        /// </summary>
        public string Vendor
        {
            get { return _vendor; }
            set { _vendor = value; }
        }
        /// <summary>
        /// Instrument
        /// </summary>
        public DeviceType Instrument
        {
            get { return _instrument; }
            set { _instrument = value; }
        }

        /// <summary>
        /// Gerät wird gerade als Busy angesehen
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { _IsBusy = value; }
        }
    }
}
