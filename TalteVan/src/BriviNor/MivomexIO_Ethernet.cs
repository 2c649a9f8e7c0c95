/*
 * Talks to a device over a TCP socket to a configured IPv4 address and port. SetParameter stores
 * the address, and Open first pings it, then builds a new socket and connects. Write, Read,
 * BytesToRead, Purge and IsOpen all work on the socket in the shared field, so Open must succeed
 * before they move data. Some failures are shown in message boxes, and others are returned as
 * false or 0.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;


namespace BriviNor
{
    public class MivomexIO_Ethernet : MivomexIO
    {
        private Socket sockel;
        private string ipAddress;
        private int port;
        public string IP
        {
            get => this.ipAddress;
            set => this.ipAddress = value;
        }
        public int Port
        {
            get => this.port;
            set => this.port = value;
        }
        public Socket Socket
        {
            get
            {
                return sockel;
            }
            set
            {
                sockel = value;
            }
        }
        public MivomexIO_Ethernet()
        {
            try
            {
                // The constructor's socket is only a placeholder: Open replaces it before
                // connecting. The second SendTimeout value, 20000 ms, is the one that applies.
                // ReceiveTimeout stays at 1 ms until Open sets its own.
                sockel = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                sockel.SendTimeout = 1;
                sockel.ReceiveTimeout = 1;
                ConnectionsType = ConnectionType.LAN;
                sockel.SendBufferSize = 1048576;
                sockel.SendTimeout = 20000;
                Delay = 100;
            }
            catch (Exception e)
            {
                MessageBox.Show("Can not creat ethernet connection\n" + e.ToString());
            }
        }

        public override int BytesToRead()
        {
            try
            {
                // Available gives the number of bytes already received and waiting. Any exception
                // is logged to the console and reported as 0 bytes.
                return sockel.Available;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                return 0;
            }
        }
        public override bool Write(byte[] data, int length)
        {
            try
            {
                sockel.Send(data, length, SocketFlags.None);
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Write error\n" + e.ToString());
            }
            return false;
        }
        public override bool Read(byte[] data, int length)
        {
            // Receive returns as soon as any data arrives, so true means at least one byte was
            // read, not that all length bytes were filled. If nothing arrives within
            // ReceiveTimeout, Receive throws, and that exception is not caught here.
            return sockel.Receive(data, length, SocketFlags.None) > 0;
        }
        public override bool Open()
        {
            // An already-connected socket is kept as it is. Otherwise the host must answer a ping
            // within 5 ms before a new socket is made with 5 s timeouts and a 128 KiB receive
            // buffer. A failed ping returns false at once, and a failed connect still ends up at
            // the final Connected check.
            if (!sockel.Connected)
            {
                if (IP != null)
                {
                    System.Net.NetworkInformation.Ping Pingobja = new System.Net.NetworkInformation.Ping();
                    System.Net.NetworkInformation.PingReply PingAnwt;
                    try
                    {
                        PingAnwt = Pingobja.Send(IP, 5);
                    }
                    catch
                    {
                        return false;
                    }
                    if (PingAnwt.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        sockel = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                        sockel.ReceiveTimeout = 5000;
                        sockel.SendTimeout = 5000;
                        sockel.ReceiveBufferSize = 1024 * 128;
                        try
                        {
                            System.Net.EndPoint eout = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(IP), Port);
                            if (eout != null)
                            {
                                sockel.Connect(eout);
                                ConnectionsType = ConnectionType.LAN;
                            }
                        }
                        catch (Exception e) { MessageBox.Show(e.Message); }
                    }
                }
            }
            return sockel.Connected;
        }
        public override void Close()
        {
            try
            {
                sockel.Close();
            }
            catch
            {
                System.Diagnostics.Debugger.Break();
            }
        }
        public override string[] GetPortNames()
        {
            return new string[] { "LAN" };
        }
        public override void Reset()
        {

        }

        public override void Purge()
        {
            // Pending received bytes are read into a scratch buffer and thrown away. For example,
            // with 300 bytes waiting and a send buffer of 1048576, one Read of 300 is requested.
            // Because Receive may return fewer bytes, some data can remain afterwards.
            byte[] Buffer = new byte[sockel.SendBufferSize];
            if (sockel.Available > 0)
                Read(Buffer, Math.Min(sockel.Available, Buffer.Length));
        }
        public override bool IsOpen()
        {
            return sockel.Connected;
        }
        public override void SetParameter(string ip, int port)
        {
            IP = ip;
            Port = port;
        }
        public override string[] GetParameter()
        {
            return new string[]
        {
            IP,
            Port.ToString()
        };
        }
        /// <summary>
        /// Same reachability test as Open, but with a timeout the caller chooses. A thrown ping
        /// error and any non-success status both give false.
        /// </summary>
        public bool Ping(int timeout)
        {
            System.Net.NetworkInformation.Ping Pingobja = new System.Net.NetworkInformation.Ping();
            System.Net.NetworkInformation.PingReply PingAnwt;
            try
            {
                PingAnwt = Pingobja.Send(IP, timeout);
            }
            catch
            {
                return false;
            }
            if (PingAnwt.Status == System.Net.NetworkInformation.IPStatus.Success)
            {
                
                return true;
            }
            return false;
        }
    }
}
