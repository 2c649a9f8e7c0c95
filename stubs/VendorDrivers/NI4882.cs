// Stand-in for NI's NationalInstruments.NI4882 GPIB library (not served by any registry here). Only
// the members that MivomexIO_GPIB calls. As on a PC without the NI-488.2 driver, opening a device
// fails, so no GPIB port is listed or opened.
using System;

namespace NationalInstruments.NI4882
{
    public enum TimeoutValue { T30ms, T300ms, T1s, T3s, T10s, T100s }

    [Flags]
    public enum GpibStatusFlags { None = 0, IOComplete = 0x100 }

    public class Device : IDisposable
    {
        public Device(int boardNumber, byte primaryAddress)
        {
            throw new DllNotFoundException("NI-488.2 driver (ni4882.dll) is not installed");
        }
        public int DefaultBufferSize { get; set; }
        public TimeoutValue IOTimeout { get; set; }
        public TimeoutValue SerialPollResponseTimeout { get; set; }
        public byte PrimaryAddress { get; set; }
        public GpibStatusFlags LastStatus { get; private set; }
        public int LastCount { get; private set; }
        public void Write(byte[] data) { }
        public void Write(string data) { }
        public byte[] ReadByteArray() { return new byte[0]; }
        public void Dispose() { }
    }
}
