using System.IO.Ports;

namespace BriviNor
{
    /// <summary>
    /// Saves all settings for the interface
    /// </summary>
    public class ISettings
    {
        /// <summary>
        /// SelectedDevice and Interface start empty; the serial and LAN fields below hold the
        /// defaults for each link.
        /// </summary>
        public string SelectedDevice = "";
        public string Interface = "";
        //Serial port
        public int Com_Baudrate = 9600;
        public StopBits Com_StopBits = StopBits.One;
        /// <summary>
        /// RTS handshake is the default, and the serial SetParameter raises RtsEnable only for this
        /// value.
        /// </summary>
        public Handshake Com_Handshake = Handshake.RequestToSend;
        public System.IO.Ports.Parity Com_Parity = Parity.None;
        //ethernet
        // The setting MIVOMEX_LAN_IP (environment) points the default at another host, e.g. this machine.
        public string LAN_IP = System.Environment.GetEnvironmentVariable("MIVOMEX_LAN_IP") ?? "192.168.10.10";
        public int LAN_Port = 50000;
    }
}
