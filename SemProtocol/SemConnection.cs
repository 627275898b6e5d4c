/*
 * Reads a device's stored memory over an FTDI USB serial link and returns it as a list of bytes. A
 * caller lists serial numbers and opens one with connect at 300 baud, 7 data bits and even parity.
 * It then calls requestProfile, which runs the programming-mode handshake, queries the memory fill
 * level and downloads the memory. The handshake's identification byte sets deviceType and the baud
 * rate, and deviceType picks the download path. SEM16PLUS memory arrives as raw 8-bit bytes that
 * are rebuilt into text records here, while the SEM16 reply is passed on unchanged. Progress,
 * cancellation and error codes go through the ISemCallback given to the constructor, and
 * requestProfile calls disconnect on its cancel, error and success paths to send the close
 * sequence and close the FTDI handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using FTD2XX_NET;

namespace SemProtocol
{
    public class SemConnection :ISemAction
    {
        /// <summary>
        /// Set by programmingMode from the identification byte: 0x37 gives SEM16PLUS and the only
        /// other accepted byte, 0x35, gives SEM16. It stays NONE until the handshake has run.
        /// </summary>
        public enum DeviceType
        {
            NONE = 0,
            SEM16 = 1,
            SEM16PLUS = 2
        }

        /// <summary>
        /// Milliseconds connect waits before opening the device.
        /// </summary>
        private const int DELAY = 500;
        /// <summary>
        /// Milliseconds getMemoryFillLevel waits between sending its query and reading the reply.
        /// </summary>
        private const int T_SLEEP = 250;
        /// <summary>
        /// DateTime ticks are 100 ns, so 10,000,000 ticks means one second without a received byte,
        /// which ends the SEM16PLUS download.
        /// </summary>
        private const long TIMEOUT = 10000000;

        /// <summary>
        /// Used only by requestProfile, which calls it without a null check, so it must not be
        /// null.
        /// </summary>
        private ISemCallback callback;
        private FTD2XX_NET.FTDI ftdi;
        /// <summary>
        /// Written by programmingMode and read by requestProfile to choose between the two download
        /// branches.
        /// </summary>
        private DeviceType deviceType;

        /// <summary>
        /// Only creates the FTDI object; no device is opened until connect.
        /// </summary>
        public SemConnection(ISemCallback callback)
        {
            this.callback = callback;
            this.ftdi = new FTD2XX_NET.FTDI();
            this.deviceType = DeviceType.NONE;
        }

        /// <summary>
        /// Returns null when the driver lists no device at all. Otherwise it returns the non-empty
        /// serial numbers, which can be an empty array. Status codes from the driver calls are not
        /// checked.
        /// </summary>
        public string[] getSerialNumbers()
        {
            uint ftDeviceCount = 0;
            
            // Retrieve the number of devices
            ftdi.GetNumberOfDevices(ref ftDeviceCount);

            // Allocate storage for device info list
            FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[ftDeviceCount];

            // Populate our device list
            ftdi.GetDeviceList(ftdiDeviceList);

            if (ftdiDeviceList.Length == 0)
            {
                return null;
            }

            List<string> serialNumbers = new List<string>();
            for (int i = 0; i < ftdiDeviceList.Length; i++)
            {
                // An exception while reading one entry skips only that entry.
                try {
                    if (ftdiDeviceList[i].SerialNumber != "")
                    {
                        serialNumbers.Add(ftdiDeviceList[i].SerialNumber);
                    }
                }
                catch {}
            }

            return serialNumbers.ToArray();
        }

        // connect to device with given serial Number
        public void connect(string serialNumber)
        {
            // Waits DELAY (500 ms) before opening. Success is judged by IsOpen rather than by the
            // returned status, and a failed open throws a bare Exception.
            Thread.Sleep(DELAY);
            this.ftdi.OpenBySerialNumber(serialNumber);

            if (this.ftdi.IsOpen)
            {
                // The handshake starts at 300 baud with 7 data bits, even parity and one stop bit;
                // programmingMode raises the baud rate afterwards.
                this.ftdi.SetBaudRate(300);
                this.ftdi.SetDataCharacteristics(FTD2XX_NET.FTDI.FT_DATA_BITS.FT_BITS_7, FTD2XX_NET.FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_EVEN);
                // Sets a read timeout of 1000 ms, so each Read returns after about a second at
                // most even when no data comes. The SEM16 download loop depends on this to detect
                // the end of data.
                this.ftdi.SetTimeouts(1000, 0);
            }
            else
            {
                throw new Exception();
            }
        }

        // requests programming mode
        public void programmingMode()
        {
            // Needs a connection already opened by connect at 300 baud. It sends the 5-byte
            // request, waits at least 200 ms and then reads up to 20 bytes of the device's
            // identification reply.
            uint ftBytesWritten = 0;
            this.ftdi.Write("/?!\r\n", 5, ref ftBytesWritten);

            // t[B]>=200
            Thread.Sleep(200);

            // read just to clear buffer
            byte[] buffer = new byte[1000];

            uint ftBytesReceived = 0;
            this.ftdi.Read(buffer, 20, ref ftBytesReceived);

            byte[] data = new byte[14];
            data[0] = 0x06;
            data[1] = 0x30;
            // The reply byte at offset 4 must be 0x37 or 0x35 and is copied into the
            // acknowledgement. Any other value prints the reply and throws, which requestProfile
            // reports as error code 3.
            if (buffer[4] == 0x37)
            {
                data[2] = 0x37;
            }
            else if (buffer[4] == 0x35)
            {
                data[2] = 0x35;
            }
            else
            {
                Console.WriteLine("\n\n" + new ASCIIEncoding().GetString(buffer));
                throw new Exception();
            }

            data[3] = 0x31;
            data[4] = 0x0d;
            data[5] = 0x0a;

            // Sends the first six bytes of data as the acknowledgement and reads one byte back;
            // only the count received is used, for the console output.
            this.ftdi.Write(data, 6, ref ftBytesWritten);
            this.ftdi.Read(buffer, 1, ref ftBytesReceived);

            Console.WriteLine("\n\n\n ACK:" + ftBytesReceived);

            // The second Read writes at most buffer[0], so buffer[4] still holds the
            // identification byte checked above. A value of 0x37 switches to 38400 baud and
            // SEM16PLUS; otherwise the byte can only be 0x35, which switches to 9600 baud and
            // SEM16.
            if (buffer[4] == 0x37)
            {
                Console.WriteLine("\n High Speed Mode ");
                this.ftdi.SetBaudRate(38400);
                deviceType = DeviceType.SEM16PLUS;
            }
            else 
            {
                Console.WriteLine("\n Standard Mode ");
                this.ftdi.SetBaudRate(9600);
                deviceType = DeviceType.SEM16;
            }
        }

        /// <summary>
        /// Returns the number in the device's reply to a fill-level query. requestProfile uses it
        /// as the expected byte count for SEM16PLUS and as the progress scale for SEM16, and it
        /// must run after programmingMode has set the baud rate.
        /// </summary>
        public int getMemoryFillLevel()
        {
            try
            {
                uint ftBytesTransferred = 0;
                byte[] dataToWrite = new byte[14];
                byte[] buffer = new byte[20];

                // Drains up to 20 pending bytes so that the parse below sees the reply to this
                // query.
                this.ftdi.Read(buffer, 20, ref ftBytesTransferred);

                dataToWrite[0] = 0x01;
                dataToWrite[1] = 0x52;
                dataToWrite[2] = 0x31;
                dataToWrite[3] = 0x02;
                dataToWrite[4] = 0x31;
                dataToWrite[5] = 0x33;
                dataToWrite[6] = 0x31;
                dataToWrite[7] = 0x2e;
                dataToWrite[8] = 0x31;
                dataToWrite[9] = 0x32;
                dataToWrite[10] = 0x38;
                dataToWrite[11] = 0x28;
                dataToWrite[12] = 0x29;
                dataToWrite[13] = 0x03;

                this.ftdi.Write(dataToWrite, 14, ref ftBytesTransferred);

                Thread.Sleep(T_SLEEP);

                uint ftBytesReceived = 0;
                string digits = "";
                // Reads up to 20 bytes after waiting T_SLEEP, so any longer reply is cut off at
                // 20.
                this.ftdi.Read(buffer, 20, ref ftBytesReceived);
                int i = 0;

                // Skips to the first 0x28 byte and then collects the ASCII digits that follow it.
                // For example, 0x28 followed by the characters 1, 2, 3, 4 and then a non-digit
                // gives digits "1234" and returns 1234.
                while (buffer[i] != 0x28 && buffer.Length > i - 2)
                {
                    i++;
                }
                i++;
                while (buffer[i] >= '0' && buffer[i] <= '9')
                {
                    digits += ((char)buffer[i]).ToString();
                    i++;
                }

                return int.Parse(digits);
            }
            catch (Exception e)
            {
                throw new Exception();
            }

        }

        /// <summary>
        /// Runs the whole read after connect: programming mode, then the fill-level query, then a
        /// device-specific download. Progress goes 2, 5, 8 and 10, then rises toward 100. It
        /// returns null when cancelled and throws after reporting error code 3, 4 or 7. Otherwise
        /// it returns rebuilt records framed by 0x02 and 0x03 for SEM16PLUS, or the raw reply for
        /// SEM16.
        /// </summary>
        public List<byte> requestProfile()
        {

            // Cancellation is checked before each stage. Each of these cancel paths first tries
            // disconnect and ignores any failure from it.
            if (callback.isCanceled())
            {
                try {
                    disconnect();
                }
                catch (Exception e) {}
                return null;
            }
            callback.progressChanged(2);

            try
            {
                programmingMode();
            }
            catch (Exception e)
            {
                // Error code 3 means the handshake failed; the caller receives the code through
                // the callback and then a bare Exception.
                try {
                    disconnect();
                }
                catch (Exception ex1) {}

                callback.errorOccurred(3);
                throw new Exception();
            }
            
            int fillLevel = 0;
            try
            {
                callback.progressChanged(5);
                if (callback.isCanceled()) {
                    try {
                        disconnect();
                    }
                    catch (Exception e) {}
                    return null;
                }
                fillLevel = getMemoryFillLevel();
            }
            catch (Exception e)
            {
                // Error code 4 here means the fill-level query failed.
                try {
                    disconnect();
                }
                catch (Exception e1) {}

                callback.errorOccurred(4);
                throw new Exception();
            }
            // An empty memory is rejected before any division by fillLevel in the progress calculations
            // below.
            if (fillLevel == 0)
            {
                // Closes the link first, then reports error code 7 and throws.
                try {
                    disconnect();
                }
                catch (Exception e) {}

                callback.errorOccurred(7);
                throw new Exception();
            }

            // Any exception in this block ends in the catch below, which restores 7E1, disconnects
            // and reports error code 4. This includes the short-download throw and an impossible
            // date in a record.
            try
            {
                callback.progressChanged(8);
                List<byte> result = new List<byte>();
                if (callback.isCanceled())
                {
                    try {
                        disconnect();
                    }
                    catch (Exception e) {}
                    return null;
                }
                 
                byte[] dataToWrite = new byte[14];
                // For SEM16PLUS, the command is sent one byte at a time with 1 ms pauses. The
                // memory is then read as raw binary and rebuilt into text records in this method.
                if (deviceType.Equals(DeviceType.SEM16PLUS))
                {
                    dataToWrite[0] = 0x01;
                    dataToWrite[1] = 0x52;
                    dataToWrite[2] = 0x31;
                    dataToWrite[3] = 0x02;
                    dataToWrite[4] = 0x31;
                    dataToWrite[5] = 0x33;
                    dataToWrite[6] = 0x34;
                    dataToWrite[7] = 0x2e;
                    dataToWrite[8] = 0x31;
                    dataToWrite[9] = 0x32;
                    dataToWrite[10] = 0x38;
                    dataToWrite[11] = 0x28;
                    dataToWrite[12] = 0x29;
                    dataToWrite[13] = 0x03;
                    uint ftBytesTransferred = 0;

                    for (int i = 0; i < 14; i++)
                    {
                        byte[] singleByte = new byte[1];
                        singleByte[0] = dataToWrite[i];

                        ftdi.Write(singleByte, 1, ref ftBytesTransferred);

                        Thread.Sleep(1);
                    }

                    Thread.Sleep(50);

                    // Two bytes are read and discarded. The link then switches to 8 data bits
                    // without parity for the binary memory dump.
                    byte[] sync = new byte[10];
                    ftdi.Read(sync, 2, ref ftBytesTransferred);
                    ftdi.SetDataCharacteristics(FTD2XX_NET.FTDI.FT_DATA_BITS.FT_BITS_8, FTD2XX_NET.FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_NONE);

                    byte[] rec = new byte[200];

                    DateTime d = DateTime.Now;
                    // Records the time of the last received byte. The loop below ends once a full
                    // TIMEOUT of one second passes with no new byte.
                    long lastByteTicks = d.Ticks;
                    // zaehler counts the bytes received and is also the next write position in
                    // memoryCache.
                    int zaehler = 0;
                    byte[] memoryCache = new byte[131702]; // 35 * 3762 + 32

                    int fortschritt = 0;
                    int letzterFortschritt = 0;
                    callback.progressChanged(10);
                    do
                    {
                        // Reads a single byte per call. With the 1000 ms read timeout from
                        // connect, an empty Read simply lets the silence timer keep running.
                        ftdi.Read(rec, 1, ref ftBytesTransferred);

                        if (ftBytesTransferred >= 1)
                        {
                            d = DateTime.Now;
                            lastByteTicks = d.Ticks;
                            memoryCache[zaehler++] = rec[0];

                            // Maps the share of the fill level received onto the range 10 to 100, e.g. a
                            // fill level of 2000 and 1000 bytes give fortschritt 50 and progress 55.
                            fortschritt = zaehler * 100 / fillLevel;
                            // On cancel, the 7E1 framing from connect is restored before
                            // disconnect writes its close sequence.
                            if (callback.isCanceled())
                            {
                                ftdi.SetDataCharacteristics(FTD2XX_NET.FTDI.FT_DATA_BITS.FT_BITS_7, FTD2XX_NET.FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_EVEN);
                                try {
                                    disconnect();
                                }
                                catch (Exception e) {}
                                return null;
                            }
                            // Progress is reported only when the whole percentage grows, so the
                            // callback fires about once per percent rather than once per byte.
                            if (fortschritt > letzterFortschritt)
                            {
                                callback.progressChanged(fortschritt * 90 / 100 + 10);
                                letzterFortschritt = fortschritt;
                            }
                        }
                        // Updated on every pass, whether or not a byte arrived, so the loop
                        // condition measures the silence since lastByteTicks.
                        d = DateTime.Now;
                    }
                    while ((d.Ticks - lastByteTicks) < TIMEOUT);

                    // Switches back to 7 data bits with even parity before disconnect sends its
                    // close sequence.
                    ftdi.SetDataCharacteristics(FTD2XX_NET.FTDI.FT_DATA_BITS.FT_BITS_7, FTD2XX_NET.FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_EVEN);

                    // Receiving fewer bytes than the fill level counts as a failed download and
                    // leads to error code 4. Extra bytes are kept in memoryCache, but decoding
                    // stops starting records at fillLevel.
                    if (zaehler < fillLevel)
                    {
                        throw new Exception();
                    }

                    try
                    {
                        disconnect();
                    }
                    catch (Exception e) { }

                    // Decoding walks memoryCache one record at a time. A record starting with 0xEA
                    // takes 9 bytes and any other record takes 8. Each record becomes a text line
                    // ending in 0x0D 0x0A inside the 0x02 and 0x03 frame.
                    int index = 0;
                    result.Add((byte)0x02);
                    while (index < zaehler && index < fillLevel)
                    {
                        
                        if (memoryCache[index] == 0xEA)
                        {
                            index++;
                            result.Add((byte)0x28);

                            int x = 0;
                            // Each value is a big-endian 16-bit number zero-padded to five digits,
                            // and it always fits because it is at most 65535. For example, bytes
                            // 0x01 0x02 give 258, formatted as 00258 and written as 0025.8.
                            x += memoryCache[index++] << 8;
                            x += memoryCache[index++];
                            string digits = x.ToString("00000");

                            result.Add((byte)digits[0]);
                            result.Add((byte)digits[1]);
                            result.Add((byte)digits[2]);
                            result.Add((byte)digits[3]);
                            result.Add((byte)'.');
                            result.Add((byte)digits[4]);
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);

                            x = 0;
                            x += memoryCache[index++] << 8;
                            x += memoryCache[index++];

                            // The second value gets its decimal point after two digits, so 12345
                            // is written as 12.345.
                            digits = x.ToString("00000");
                            result.Add((byte)digits[0]);
                            result.Add((byte)digits[1]);
                            result.Add((byte)'.');
                            result.Add((byte)digits[2]);
                            result.Add((byte)digits[3]);
                            result.Add((byte)digits[4]);

                            result.Add((byte)0x29);
                            result.Add((byte)0x28);

                            x = 0;
                            // The top bit of the third value's high byte is a flag, not part of
                            // the number. It is masked off here, and it also decides where the
                            // fourth value is placed.
                            bool negative = (memoryCache[index] & 0x80) == 0x80;
                            x += (memoryCache[index++] & 0x7F) << 8;
                            x += memoryCache[index++];

                            digits = x.ToString("00000");
                            result.Add((byte)digits[0]);
                            result.Add((byte)digits[1]);
                            result.Add((byte)digits[2]);
                            result.Add((byte)digits[3]);
                            result.Add((byte)'.');
                            result.Add((byte)digits[4]);
                            result.Add((byte)0x29);

                            x = 0;
                            // The fourth value's top bit is masked off as well. Without the flag,
                            // the value is written first with a zero field after it; with the
                            // flag, the zero field comes first.
                            x += (memoryCache[index++] & 0x7F) << 8;
                            x += memoryCache[index++];
                            if (!negative)
                            {
                                result.Add((byte)0x28);
                                digits = x.ToString("00000");
                                result.Add((byte)digits[0]);
                                result.Add((byte)digits[1]);
                                result.Add((byte)digits[2]);
                                result.Add((byte)digits[3]);
                                result.Add((byte)'.');
                                result.Add((byte)digits[4]);
                                result.Add((byte)0x29);
                                result.Add((byte)0x28);
                                digits = 0.ToString("00000");
                                result.Add((byte)digits[0]);
                                result.Add((byte)digits[1]);
                                result.Add((byte)digits[2]);
                                result.Add((byte)digits[3]);
                                result.Add((byte)'.');
                                result.Add((byte)digits[4]);
                                result.Add((byte)0x29);
                            }
                            else
                            {
                                result.Add((byte)0x28);
                                digits = 0.ToString("00000");
                                result.Add((byte)digits[0]);
                                result.Add((byte)digits[1]);
                                result.Add((byte)digits[2]);
                                result.Add((byte)digits[3]);
                                result.Add((byte)'.');
                                result.Add((byte)digits[4]);
                                result.Add((byte)0x29);
                                result.Add((byte)0x28);
                                digits = x.ToString("00000");
                                result.Add((byte)digits[0]);
                                result.Add((byte)digits[1]);
                                result.Add((byte)digits[2]);
                                result.Add((byte)digits[3]);
                                result.Add((byte)'.');
                                result.Add((byte)digits[4]);
                                result.Add((byte)0x29);

                            }

                        }
                        else
                        {
                            // A record not starting with 0xEA begins directly with its year byte,
                            // so no marker is skipped. A fixed prefix is written first, then the
                            // six date and time bytes.
                            result.Add((byte)0x50);
                            result.Add((byte)0x2E);
                            result.Add((byte)0x30);
                            result.Add((byte)0x31);
                            result.Add((byte)0x28);

                            // Each byte is written as two decimal digits, so 9 becomes 09. The
                            // year is taken as 2000 plus that value.
                            String yy = memoryCache[index++].ToString("00");
                            String MM = memoryCache[index++].ToString("00");
                            String dd = memoryCache[index++].ToString("00");
                            String hh = memoryCache[index++].ToString("00");
                            String mm = memoryCache[index++].ToString("00");
                            String ss = memoryCache[index++].ToString("00");
                            // An impossible date, such as month 0, makes the DateTime constructor
                            // throw, which aborts the whole read with error code 4.
                            DateTime date = new DateTime(int.Parse(yy) + 2000, int.Parse(MM), int.Parse(dd), int.Parse(hh), int.Parse(mm), int.Parse(ss));
                            // The flag digit is 1 when that date falls in daylight saving time
                            // under this machine's local time zone, and 0 otherwise.
                            if (date.IsDaylightSavingTime())
                            {
                                result.Add((byte)0x31);
                            }
                            else
                            {
                                result.Add((byte)0x30);
                            }
                            result.Add((byte)yy[0]);
                            result.Add((byte)yy[1]);
                            result.Add((byte)MM[0]);
                            result.Add((byte)MM[1]);
                            result.Add((byte)dd[0]);
                            result.Add((byte)dd[1]);
                            result.Add((byte)hh[0]);
                            result.Add((byte)hh[1]);
                            result.Add((byte)mm[0]);
                            result.Add((byte)mm[1]);
                            result.Add((byte)ss[0]);
                            result.Add((byte)ss[1]);
                            result.Add((byte)0x29);
                            result.Add((byte)0x28);
                            // The seventh byte of the record is written as two uppercase hex
                            // digits, for example 0x3A as 3A.
                            string hexDigits = memoryCache[index++].ToString("X2");
                            result.Add((byte)hexDigits[0]);
                            result.Add((byte)hexDigits[1]);
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            // The eighth byte is written in decimal, so 7 gives one digit and 42
                            // gives two.
                            string decimalDigits = memoryCache[index++].ToString();
                            result.Add((byte)decimalDigits[0]);
                            if (decimalDigits.Length > 1)
                            {
                                result.Add((byte)decimalDigits[1]);
                            }
                            result.Add((byte)0x29);


                            // The rest of the line is fixed text that does not depend on the
                            // received bytes.
                            result.Add((byte)0x28);
                            result.Add((byte)'4');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'1');
                            result.Add((byte)'.');
                            result.Add((byte)'5');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'W');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'1');
                            result.Add((byte)'1');
                            result.Add((byte)'.');
                            result.Add((byte)'5');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'A');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'1');
                            result.Add((byte)'2');
                            result.Add((byte)'.');
                            result.Add((byte)'5');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'V');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'3');
                            result.Add((byte)'.');
                            result.Add((byte)'5');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'V');
                            result.Add((byte)'A');
                            result.Add((byte)'R');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'4');
                            result.Add((byte)'.');
                            result.Add((byte)'5');
                            result.Add((byte)0x29);

                            result.Add((byte)0x28);
                            result.Add((byte)'V');
                            result.Add((byte)'A');
                            result.Add((byte)'R');
                            result.Add((byte)0x29);

                        }
                        result.Add((byte)0x0D);
                        result.Add((byte)0x0A);
                    }
                    // Closes the frame that was opened with 0x02 before the first record.
                    result.Add((byte)0x03);

                }
                else
                {
                    // For SEM16, the code drains pending input, sends a 12-byte command and
                    // collects the device's reply unchanged.
                    byte[] rec = new byte[20];
                    uint ftBytesTransferred = 0;
                    ftdi.Read(rec, 20, ref ftBytesTransferred);

                    dataToWrite[0] = 0x01;
                    dataToWrite[1] = 0x52;
                    dataToWrite[2] = 0x35;
                    dataToWrite[3] = 0x02;
                    dataToWrite[4] = 0x50;
                    dataToWrite[5] = 0x2e;
                    dataToWrite[6] = 0x30;
                    dataToWrite[7] = 0x31;
                    dataToWrite[8] = 0x28;
                    dataToWrite[9] = 0x3b;
                    dataToWrite[10] = 0x29;
                    dataToWrite[11] = 0x03;

                    ftdi.Write(dataToWrite, 12, ref ftBytesTransferred);

                    Thread.Sleep(205);
                    int fortschritt = 0;
                    int letzterFortschritt = 0;
                    callback.progressChanged(10);
                    do
                    {
                        // Progress assumes about five reply bytes per fill-level unit. For
                        // example, with fillLevel 400 and 1000 bytes received, 1000 * 100 / 2000 =
                        // 50, which is reported as 55.
                        fortschritt = result.Count * 100 / (fillLevel * 5);
                        if (fortschritt > letzterFortschritt)
                        {
                            callback.progressChanged(fortschritt * 90 / 100 + 10);
                            letzterFortschritt = fortschritt;
                        }

                        if (callback.isCanceled())
                        {
                            try {
                                disconnect();
                            }
                            catch (Exception e) {}
                            return null;
                        }
                        // Each Read waits up to the 1000 ms read timeout. The loop ends at the
                        // first Read that returns no bytes, which is taken as the end of the
                        // reply.
                        ftdi.Read(rec, 1000, ref ftBytesTransferred);

                        for (long i = 0; i < ftBytesTransferred; i++)
                        {
                            result.Add(rec[i]);
                        }
                    }
                    while (ftBytesTransferred != 0);

                    try
                    {
                        disconnect();
                    }
                    catch (Exception e) { };

                    Console.Write("---> Ausgabe 2: " + result.Count + " \n");
                }

                // Echoes the whole result to the console as characters.
                Console.WriteLine();
                for (int i = 0; i < result.Count; i++)
                {
                    Console.Write((char)result[i]);
                }
                Console.WriteLine();
                Console.WriteLine();

                // A cancel that arrives after the download still discards the result, although the
                // device has already been disconnected at this point.
                callback.progressChanged(100);
                if (callback.isCanceled())
                {
                    return null;
                }
                return result;

            }
            catch (Exception e)
            {
                // Resets the framing to 7E1, since the failure may have happened during the 8-bit
                // SEM16PLUS transfer.
                ftdi.SetDataCharacteristics(FTD2XX_NET.FTDI.FT_DATA_BITS.FT_BITS_7, FTD2XX_NET.FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_EVEN);
                try {
                    disconnect();
                } catch (Exception ex1) {}
                
                callback.errorOccurred(4);
                throw new Exception();
            }
        }

        /*
         *  close connection at interface:
         *  [SOH] B 0 [ETX] [SOH] B 0 [ETX]
         */
        public void disconnect()
        {
            // Waits one second, sends the four-byte close sequence twice and then closes the FTDI
            // handle, so ftdi must have been opened by connect.
            Thread.Sleep(1000);
            byte[] dataToWrite = new byte[4];





            dataToWrite[0] = 0x01;
            dataToWrite[1] = 0x42;
            dataToWrite[2] = 0x30;
            dataToWrite[3] = 0x03;
            byte[] singleByte = new byte[1];

            long[] zeiten = new long[4];
            long previousMicros;
            uint ftBytesWritten;
            DateTime d = DateTime.Now;
            previousMicros = d.Ticks / 10;


            ftBytesWritten = 0;

            // Each byte is written on its own and followed by a busy wait on DateTime.Now of
            // 10,000 ticks, which is 1 ms.
            for (int p = 0; p < 2; p++) {
                for (int i = 0; i < 4; i++)
                {
                    singleByte[0] = dataToWrite[i];

                    this.ftdi.Write(singleByte, 1, ref ftBytesWritten);



                    d = DateTime.Now;
                    long waitStartTicks = d.Ticks;
                    do
                    {
                        d = DateTime.Now;
                    } while ((d.Ticks - waitStartTicks) < 10000);

                    d = DateTime.Now;
                    // zeiten holds the microseconds (ticks / 10) that each byte's write and wait
                    // took. The four values of each pass are printed to the console.
                    zeiten[i] = d.Ticks / 10 - previousMicros;
                    d = DateTime.Now;
                    previousMicros = d.Ticks / 10;
                }
                for(int u = 0; u < 4; u++)
                {
                    Console.Write(" " + zeiten[u]);
                }
                // Leaves a 200 ms gap between the two copies of the sequence.
                Thread.Sleep(200);
            }
            this.ftdi.Close();



            Console.WriteLine(" VERBINDUNG GESCHLOSSEN: ");



        }
    }
}
