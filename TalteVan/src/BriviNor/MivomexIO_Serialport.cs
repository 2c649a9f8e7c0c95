/*
 * Wraps a System.IO.Ports SerialPort as a MivomexIO connection. SetParameter configures the port
 * name and line settings, and Open must then succeed before Read and Write work. Read keeps
 * calling until the requested count has arrived or the 200 ms read timeout throws. Errors in
 * Write, Read and Open come back as false instead of exceptions.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using FTD2XX_NET;

namespace BriviNor
{
    public class MivomexIO_Serialport : MivomexIO
    {
        private SerialPort Port;

        public MivomexIO_Serialport()
        {
            Port = new SerialPort();
            // Writes may block for up to 10 s. A read that gets no byte within 200 ms throws, and
            // Read turns that into false.
            Port.WriteTimeout = 10000;
            Port.ReadTimeout = 200;			
            Port.ReadBufferSize = 1024 * 1024 * 8;
			Port.WriteBufferSize = 1024 * 1024 * 1;
            ConnectionsType = ConnectionType.COM;
        }

        public override bool IsOpen()
        {
            return Port.IsOpen;
        }
        public override int BytesToRead()
        {
            if (Port.IsOpen)
                return Port.BytesToRead;
            else
                return 0;
        }
        public override bool Write(byte[] data, int length)
        {
            try
            {
                Port.Write(data, 0, length);
                return true;
            }
            catch { return false; }
        }
        public override bool Read(byte[] data, int length)
        {
            try
            {
                int got = 0;
                // SerialPort.Read can return fewer bytes than asked, so the offset moves on each
                // time. For length 10, a first call giving 4 is followed by a request for the
                // remaining 6 at offset 4.
                while (got < length)
                    got += Port.Read(data, got, length - got);
                return true;
            }
            catch { return false; }
        }
        public override bool Open()
        {
            try
            {
                Port.Open();
                ConnectionsType = ConnectionType.COM;
                return true;
            }
            catch { return false; }
        }
        public override void Close()
        {
            Port.Close();
        }
        public override string[] GetPortNames()
        {
            FTDI ftdichip = new FTDI();
            return SerialPort.GetPortNames();
        }

        public override void SetParameter(string portname, int baudrate, Handshake handshake, Parity parity, StopBits stopbits)
        {
            Port.BaudRate = baudrate;			
			Port.Handshake = handshake;
			// RTS is driven high only for RequestToSend handshaking and is turned off for every
			// other mode.
			if ( handshake == Handshake.RequestToSend )
				Port.RtsEnable = true;
			else
				Port.RtsEnable = false;
			Port.Parity = parity;
            Port.PortName = portname;
            Port.StopBits = stopbits;
        }
        public SerialPort Serialport
        {
            get
            {
                return Port;
            }
            set
            {
                Port = value;
            }
        }
		public override string[] GetParameter()
		{
			// Drops the first three characters of the port name, so "COM3" is reported as "3". The
			// other entries are the enum and number names.
			return  new string []{
			Port.PortName.ToString().Remove(0, 3),
            Port.BaudRate.ToString(),
            Port.Handshake.ToString(),
            Port.Parity.ToString(),
            Port.StopBits.ToString()
            };
		}

        public static string ReadExisting(SerialPort com)
        {
            // Reads whatever is waiting and maps each byte to the char with the same code, so 0x41
            // becomes 'A' and bytes above 127 become U+0080 to U+00FF.
            byte[] data = new byte[com.BytesToRead];
            com.Read(data, 0, data.Length);
            string ans = "";
            foreach (byte c in data)
                ans += (char)c;
            return ans;
        }
    }
}
