/*
 * Drives a GPIB instrument through the NationalInstruments NI4882 Device class at board 0 and the
 * primary address set by SetParameter. Open creates the Device and marks the connection open.
 * Lesen, called from BytesToRead and Read, moves bytes from the device into an internal list, and
 * Read then serves callers from that list in order. GetPortNames finds responding addresses by
 * opening and writing to each one in turn, then closes. SetTimeout maps a fixed set of strings
 * onto the library's timeout values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NationalInstruments.NI4882;
using System.Runtime.InteropServices;

namespace BriviNor
{
    public class MivomexIO_GPIB : MivomexIO
    {
        /// <summary>
        /// Opened is set by Open and cleared by Close. FoundGPIBLib is set to true in the
        /// constructor and is never cleared, so every library-dependent branch runs.
        /// </summary>
        bool Opened = false;
        bool FoundGPIBLib = false;
        /// <summary>
        /// Holds bytes already taken from the device but not yet given to a caller. Lesen appends
        /// to it, Read removes from its front, and Open clears it.
        /// </summary>
        List<byte> Buffer;
        byte primaryAddress;
        public byte PrimaryAdress
        {
            get => this.primaryAddress;
            set => this.primaryAddress = value;
        }


        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetWindowsDirectory(System.Text.StringBuilder sb, int length);

        private static string GetWindowsOrdner()
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            GetWindowsDirectory(s, 260);
            return s.ToString();
        }

        private Device device = null;
        public MivomexIO_GPIB()
        {
            FoundGPIBLib = true;
            ConnectionsType = ConnectionType.GPIB;
            Buffer = new List<byte>();

        }

        public override bool IsOpen()
        {
            return Opened;
        }
        public override int BytesToRead()
        {
            // Tops up Buffer first, so the count includes whatever the device had ready.
            if (FoundGPIBLib) Lesen();
            return Buffer.Count;
        }

        public override bool Write(byte[] data, int length)
        {

            if (FoundGPIBLib)
            {
                try
                {
                    device.Write(data);
                }
                catch
                {
                    Close();
                    return false;
                }
                // Success when the IOComplete flag is set in the status; other flags may also be
                // set.
                if ((device.LastStatus & GpibStatusFlags.IOComplete) == GpibStatusFlags.IOComplete)
                {
                    return true;
                }
            }
            return false;
        }
        public override bool Read(byte[] data, int length)
        {
            if (FoundGPIBLib)
            {

                // Reads from the device only when the buffer is short, then serves from the front
                // of Buffer. An exact match copies everything and clears it. Extra bytes stay
                // queued: with 10 buffered and length 4, the first 4 are copied and 6 remain. Too
                // few bytes are all copied but return false: with 2 buffered and length 4, data
                // gets 2 bytes, Buffer empties, and the result is false.
                if (Buffer.Count < length) Lesen();

                if (Buffer.Count == length)
                {
                    for (int ix = 0; ix < length; ix++)
                    {
                        data[ix] = Buffer[ix];
                    }
                    Buffer.Clear();
                    return true;
                }
                else if (Buffer.Count > length)
                {
                    for (int ix = 0; ix < length; ix++)
                    {
                        data[ix] = Buffer[0];
                        Buffer.RemoveAt(0);
                    }
                    return true;
                }
                else
                {
                    int count = Buffer.Count;
                    for (int ix = 0; ix < count; ix++)
                    {
                        data[ix] = Buffer[0];
                        Buffer.RemoveAt(0);
                    }
                    return false;
                }

            }
            return false;
        }
        public override bool Open()
        {
            if (FoundGPIBLib)
            {
                try
                {
                    // Board index 0 at the stored primary address. DefaultBufferSize is 40 MiB (40
                    // × 1024 × 1024), and the I/O timeout starts at 300 ms. Any exception from the
                    // library returns false, and Opened is then left as it was.
                    device= new Device(0, PrimaryAdress);
                    device.DefaultBufferSize = 41943040;
                    Opened = true;
                    Buffer.Clear();

                    device.IOTimeout = TimeoutValue.T300ms;
                    device.SerialPollResponseTimeout = TimeoutValue.T1s;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        public override bool SetTimeout(string s)
        {
            if (device != null)
            {

                // Only these six exact strings are accepted. Any other string, or a call before
                // Open has created a device, returns false and leaves the timeout as it was.
                switch (s)
                {
                    case "30ms":
                        device.IOTimeout = TimeoutValue.T30ms;
                        break;
                    case "300ms":
                        device.IOTimeout = TimeoutValue.T300ms;
                        break;
                    case "1s":
                        device.IOTimeout = TimeoutValue.T1s;
                        break;
                    case "3s":
                        device.IOTimeout = TimeoutValue.T3s;
                        break;
                    case "10s":
                        device.IOTimeout = TimeoutValue.T10s;
                        break;
                    case "100s":
                        device.IOTimeout = TimeoutValue.T100s;
                        break;
                    default:
                        return false;
                }

                return true;
            }
            return false;
        }
        public override void Close()
        {

            // Opened is cleared only when a device exists, and the device is disposed but the
            // field keeps the reference.
            if (device != null)
            {
                Opened = false;
                device.Dispose();
            }

        }
        public override string[] GetPortNames()
        {
            System.Collections.Generic.List<string> ports = new System.Collections.Generic.List<string>();
            if (FoundGPIBLib)
            {
                if (Open())
                {
                    // Addresses 0 to 30 are tried on the one opened device. An address is listed,
                    // zero-padded as in "GPIB 07", when writing the identification query does not
                    // throw. Close runs afterwards even if Open failed.
                    for (byte ix = 0; ix < 31; ix++)
                    {
                        device.PrimaryAddress = ix;
                        try
                        {
                            device.Write("*idn?\n");
                            ports.Add("GPIB " + ix.ToString().PadLeft(2, '0'));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                Close();
            }
            return ports.ToArray();
        }

        public override void SetParameter(byte Adresse)
        {
            PrimaryAdress = Adresse;
        }
        public override string[] GetParameter()
        {
            string[] strAns = new string[1];
            strAns[0] = PrimaryAdress.ToString();
            return strAns;
        }

        public override byte[] ReadByteArray()
        {
            byte[] data = new byte[] { };

            // When the connection is not open, or the library throws, the result is an empty array
            // rather than null.
            if (Opened)
            {
                try
                {
                    data = device.ReadByteArray();
                }
                catch (Exception e) { Console.Write(e.Message); }
                return data;
            }
            else
                return data = new byte[] { };
        }


        private void Lesen()
        {
            try
            {
                // Reads only when the last library operation moved at least one byte, and swallows
                // all errors, so a failed read simply adds nothing to Buffer.
                if (Opened && device.LastCount > 0)
                {
                    Buffer.AddRange(device.ReadByteArray());
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
