// Stand-in for the FTDI driver's managed wrapper FTD2XX_NET (a device driver, served by no registry).
// Only the members that 002_EMCore and 007_SemProtocol call. Without a simulation it behaves like a
// machine with no adapter plugged in: zero devices, opening fails.
using System;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR, FT_OTHER_ERROR }

        public class FT_DATA_BITS { public const byte FT_BITS_7 = 7; public const byte FT_BITS_8 = 8; }
        public class FT_STOP_BITS { public const byte FT_STOP_BITS_1 = 0; public const byte FT_STOP_BITS_2 = 2; }
        public class FT_PARITY { public const byte FT_PARITY_NONE = 0; public const byte FT_PARITY_ODD = 1; public const byte FT_PARITY_EVEN = 2; }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
            public string Description;
        }

        public bool IsOpen { get { return false; } }

        public FT_STATUS GetNumberOfDevices(ref uint devcount) { devcount = 0; return FT_STATUS.FT_OK; }
        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist) { return FT_STATUS.FT_OK; }
        public FT_STATUS OpenBySerialNumber(string serialnumber) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS Close() { return FT_STATUS.FT_OK; }
        public FT_STATUS SetBaudRate(uint BaudRate) { return FT_STATUS.FT_DEVICE_NOT_OPENED; }
        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity) { return FT_STATUS.FT_DEVICE_NOT_OPENED; }
        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout) { return FT_STATUS.FT_DEVICE_NOT_OPENED; }
        public FT_STATUS Write(string dataBuffer, int numBytesToWrite, ref uint numBytesWritten) { numBytesWritten = 0; return FT_STATUS.FT_DEVICE_NOT_OPENED; }
        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten) { numBytesWritten = 0; return FT_STATUS.FT_DEVICE_NOT_OPENED; }
        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead) { numBytesRead = 0; return FT_STATUS.FT_DEVICE_NOT_OPENED; }
    }
}
