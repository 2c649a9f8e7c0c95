// Stand-in for FTDI's FTD2XX_NET library (not served by any registry here). Only the members that
// BriviNor calls, behaving as the library does on a PC with no FTDI USB device attached: no device
// is listed, none opens, and every other call is a no-op that reports FT_DEVICE_NOT_FOUND.
using System;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS { FT_OK = 0, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR, FT_INSUFFICIENT_RESOURCES, FT_INVALID_PARAMETER, FT_OTHER_ERROR = 17 }

        public class FT_DEVICE_INFO_NODE
        {
            public uint ID;
            public uint LocId;
            public string SerialNumber = "";
            public string Description = "";
            public IntPtr ftHandle = IntPtr.Zero;
        }

        const FT_STATUS NoDevice = FT_STATUS.FT_DEVICE_NOT_FOUND;

        public bool IsOpen { get { return false; } }

        public FT_STATUS GetNumberOfDevices(ref uint count) { count = 0; return FT_STATUS.FT_OK; }
        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] list) { return FT_STATUS.FT_OK; }
        public FT_STATUS OpenByIndex(uint index) { return NoDevice; }
        public FT_STATUS Close() { return NoDevice; }
        public FT_STATUS GetRxBytesAvailable(ref uint count) { count = 0; return NoDevice; }
        public FT_STATUS Write(byte[] data, int numBytes, ref uint written) { written = 0; return NoDevice; }
        public FT_STATUS Read(byte[] data, uint numBytes, ref uint read) { read = 0; return NoDevice; }
        public FT_STATUS Reload(ushort vid, ushort pid) { return NoDevice; }
        public FT_STATUS ResetDevice() { return NoDevice; }
        public FT_STATUS ResetPort() { return NoDevice; }
        public FT_STATUS RestartInTask() { return NoDevice; }
        public FT_STATUS Rescan() { return NoDevice; }
        public FT_STATUS CyclePort() { return NoDevice; }
        public FT_STATUS GetLineStatus(ref byte status) { return NoDevice; }
        public FT_STATUS GetDeviceID(ref uint id) { return NoDevice; }
        public FT_STATUS SetLatency(byte latency) { return NoDevice; }
        public FT_STATUS SetTimeouts(uint read, uint write) { return NoDevice; }
        public FT_STATUS GetCOMPort(out string port) { port = ""; return NoDevice; }
        public FT_STATUS Purge(uint mask) { return NoDevice; }
        public FT_STATUS GetSerialNumber(out string serial) { serial = ""; return NoDevice; }
    }
}
