// Stand-in for the FTDI driver's managed wrapper FTD2XX_NET (a device driver, served by no registry).
// Only the members that EMCore and SemProtocol call. It simulates an adapter with SEM meters
// behind it (SemZaehler.cs), read from the text file named by the environment variable SEM_SIMULATION
// (e.g. SEM_SIMULATION=stubs/sem-meters.txt). Without the variable or the file it behaves like a
// machine with no adapter plugged in: zero devices, opening fails.
// The serial line is simulated byte by byte: every byte takes its time on the line (start bit, data
// bits, parity, stop bit at the baud rate), and a byte is only heard when both ends use the same baud
// rate; with other data bits or parity the receiver gets the wrong bits, as on a real line.
// Read waits like the driver until the asked number of bytes is there or the read timeout runs out.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS { FT_OK, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED }

        public class FT_DATA_BITS { public const byte FT_BITS_7 = 7; public const byte FT_BITS_8 = 8; }
        public class FT_STOP_BITS { public const byte FT_STOP_BITS_1 = 0; }
        public class FT_PARITY { public const byte FT_PARITY_NONE = 0; public const byte FT_PARITY_EVEN = 2; }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
        }

        /// <summary>Line settings of one end: baud rate, data bits, stop bits (0 = one) and parity.</summary>
        internal struct Leitung
        {
            public uint Baud; public byte Bits; public byte Stop; public byte Parity;

            public Leitung(uint baud, byte bits, byte stop, byte parity) { Baud = baud; Bits = bits; Stop = stop; Parity = parity; }

            /// <summary>Time of one byte on the line, in ticks of 100 ns.</summary>
            public long Zeichendauer
            {
                get { return (1 + Bits + (Parity != 0 ? 1 : 0) + (Stop == 0 ? 1 : 2)) * 10000000L / Baud; }
            }

            /// <summary>What a receiver with these settings gets for a byte sent with the settings von; -1 when it hears nothing.</summary>
            public int Empfange(byte b, Leitung von)
            {
                if (von.Baud != Baud) return -1;
                int bits = b & ((1 << von.Bits) - 1);
                if (von.Parity != 0)
                {
                    int einsen = 0;
                    for (int i = 0; i < von.Bits; i++) einsen += (bits >> i) & 1;
                    // Even parity (2) makes the number of ones even, odd parity (1) makes it odd.
                    bits |= ((einsen + (von.Parity == 2 ? 0 : 1)) & 1) << von.Bits;
                }
                return bits & ((1 << Bits) - 1);
            }
        }

        private struct Zeichen
        {
            public long Ankunft; public byte Wert; public Leitung Leitung;
        }

        private SemZaehler zaehler;
        private Leitung leitung;
        private uint readTimeout;
        private long sendeFrei;
        private long zaehlerSendeFrei;
        private readonly Queue<byte> empfangen = new Queue<byte>();
        private readonly Queue<Zeichen> unterwegs = new Queue<Zeichen>();

        private static long Jetzt { get { return DateTime.UtcNow.Ticks; } }

        public bool IsOpen { get { return zaehler != null; } }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)SemZaehler.Alle().Count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            List<SemZaehler> alle = SemZaehler.Alle();
            for (int i = 0; i < devicelist.Length && i < alle.Count; i++)
            {
                devicelist[i] = new FT_DEVICE_INFO_NODE();
                devicelist[i].SerialNumber = alle[i].Seriennummer;
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            Close();
            zaehler = SemZaehler.Alle().Find(z => z.Seriennummer == serialnumber);
            if (zaehler == null) return FT_STATUS.FT_DEVICE_NOT_FOUND;
            // The driver's defaults after opening: 9600 baud, 8N1, no read timeout (wait for ever).
            leitung = new Leitung(9600, 8, 0, 0);
            readTimeout = 0;
            zaehler.Ruhe();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            zaehler = null;
            empfangen.Clear();
            unterwegs.Clear();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetBaudRate(uint BaudRate)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            Ankommen();
            leitung.Baud = BaudRate;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            Ankommen();
            leitung = new Leitung(leitung.Baud, DataBits, StopBits, Parity);
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            readTimeout = ReadTimeout;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Write(string dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            return Write(Encoding.ASCII.GetBytes(dataBuffer), numBytesToWrite, ref numBytesWritten);
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            for (int i = 0; i < numBytesToWrite && i < dataBuffer.Length; i++)
            {
                // The meter hears the byte once it has crossed the line.
                sendeFrei = Math.Max(Jetzt, sendeFrei) + leitung.Zeichendauer;
                int gehoert = zaehler.Leitung.Empfange(dataBuffer[i], leitung);
                if (gehoert >= 0) zaehler.Hoeren(this, (byte)gehoert, sendeFrei);
                numBytesWritten++;
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            long gewollt = Math.Min(numBytesToRead, dataBuffer.Length);
            long ende = Jetzt + readTimeout * 10000L;
            while (true)
            {
                Ankommen();
                long jetzt = Jetzt;
                if (empfangen.Count >= gewollt || (readTimeout != 0 && jetzt >= ende)) break;
                long bis = unterwegs.Count > 0 ? unterwegs.Peek().Ankunft : (readTimeout != 0 ? ende : jetzt + 10000000L);
                if (readTimeout != 0) bis = Math.Min(bis, ende);
                Thread.Sleep((int)Math.Max(1, (bis - jetzt + 9999) / 10000));
            }
            while (numBytesRead < gewollt && empfangen.Count > 0)
            {
                dataBuffer[numBytesRead++] = empfangen.Dequeue();
            }
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// The meter sends bytes with its line settings, starting at ab (ticks) or when its
        /// previous bytes are out.
        /// </summary>
        internal void Senden(byte[] daten, Leitung mit, long ab)
        {
            long t = Math.Max(ab, zaehlerSendeFrei);
            foreach (byte b in daten)
            {
                t += mit.Zeichendauer;
                Zeichen z = new Zeichen();
                z.Ankunft = t; z.Wert = b; z.Leitung = mit;
                unterwegs.Enqueue(z);
            }
            zaehlerSendeFrei = t;
        }

        /// <summary>Takes the bytes that have arrived by now into the receive buffer, as the settings of this moment decode them.</summary>
        private void Ankommen()
        {
            long jetzt = Jetzt;
            while (unterwegs.Count > 0 && unterwegs.Peek().Ankunft <= jetzt)
            {
                Zeichen z = unterwegs.Dequeue();
                int wert = leitung.Empfange(z.Wert, z.Leitung);
                if (wert >= 0) empfangen.Enqueue((byte)wert);
            }
        }
    }
}
