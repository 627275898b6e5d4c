// Stand-in for the MUC communication unit, the device that MucProtocol.MucConnection reaches over
// TCP on port 49196. It listens on 127.0.0.1:49196 and answers login (0x0010), values (0x0020,
// firmware 2.x layout) and load profile (0x0030) requests. Every answer is computed from the
// unit's data file (format: see stubs/muc-unit.txt). Start: mono MucSimulator.exe <data file>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MucSimulator
{
    public class MucUnit
    {
        public const int Port = 49196;

        // Interval codes of the values answer: 0 = 5, 1 = 15, 2 = 30, 3 = 60 minutes.
        static readonly int[] Intervals = { 5, 15, 30, 60 };

        // Profile records sent per 0x8030 data frame.
        const int RecordsPerFrame = 20;

        class LoadProfile
        {
            public string meterID, obis;
            public int intervalCode;
            public byte unit;
            public sbyte scale;
            public List<long> times = new List<long>();
            public List<uint> counters = new List<uint>();
            public List<byte> qualities = new List<byte>();
        }

        Dictionary<string, string> settings = new Dictionary<string, string>();
        LoadProfile[] profiles = new LoadProfile[4];
        TcpListener listener;
        List<TcpClient> clients = new List<TcpClient>();

        public MucUnit(string dataFile)
        {
            foreach (string line in File.ReadAllLines(dataFile))
            {
                string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0 || f[0].StartsWith("#"))
                    continue;
                if (line.Contains("="))
                    settings[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                else if (f[0] == "profile")
                {
                    LoadProfile p = new LoadProfile();
                    p.meterID = f[2];
                    p.obis = f[3];
                    p.intervalCode = Array.IndexOf(Intervals, int.Parse(f[4]));
                    p.unit = byte.Parse(f[5]);
                    p.scale = sbyte.Parse(f[6]);
                    if (p.intervalCode < 0)
                        throw new InvalidDataException("interval must be 5, 15, 30 or 60 minutes: " + line);
                    profiles[int.Parse(f[1]) - 1] = p;
                }
                else
                {
                    LoadProfile p = profiles[int.Parse(f[0]) - 1];
                    p.times.Add(parseTime(f[1]));
                    p.counters.Add((uint)Math.Round(double.Parse(f[2], CultureInfo.InvariantCulture) / Math.Pow(10, p.scale)));
                    p.qualities.Add(byte.Parse(f[3]));
                }
            }
            if (new Version(settings["firmware"]) < new Version(2, 0))
                throw new InvalidDataException("firmware below 2.0 (FW1 layout) is not played by this stand-in");
        }

        /// <summary>UTC time "2025-03-01T00:15", or "today-1T00:15" counted from today (UTC).</summary>
        static long parseTime(string text)
        {
            DateTime time;
            if (text.StartsWith("today"))
            {
                int t = text.IndexOf('T');
                time = DateTime.UtcNow.Date.AddDays(t > 5 ? int.Parse(text.Substring(5, t - 5)) : 0) + TimeSpan.Parse(text.Substring(t + 1));
            }
            else
                time = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            return (long)(time - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public void start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Thread thread = new Thread(acceptClients);
            thread.IsBackground = true;
            thread.Start();
        }

        public void stop()
        {
            listener.Stop();
            lock (clients)
                foreach (TcpClient client in clients.ToArray())
                    client.Close();
        }

        void acceptClients()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients)
                        clients.Add(client);
                    Thread thread = new Thread(serve);
                    thread.IsBackground = true;
                    thread.Start(client);
                }
            }
            catch (Exception) { } // the listener was stopped
        }

        /// <summary>Answers one client's frames until it closes the connection.</summary>
        void serve(object o)
        {
            TcpClient client = (TcpClient)o;
            try
            {
                NetworkStream stream = client.GetStream();
                BinaryReader reader = new BinaryReader(stream);
                bool loggedIn = false;
                // Frame: 02 | command u16 | length u16 (payload + 4) | payload | 03
                while (reader.ReadByte() == 2)
                {
                    int command = reader.ReadByte() << 8 | reader.ReadByte();
                    byte[] request = reader.ReadBytes((reader.ReadByte() << 8 | reader.ReadByte()) - 4);
                    if (reader.ReadByte() != 3)
                        break;
                    int index = 0;
                    if (command == 0x0010)
                    {
                        loggedIn = getString(request, ref index) == settings["password"];
                        Console.WriteLine("login: " + (loggedIn ? "granted" : "denied"));
                        MemoryStream answer = new MemoryStream();
                        answer.WriteByte((byte)(loggedIn ? 1 : 0));
                        writeString(answer, settings["device"] + " Typ: " + settings["order"] + " HW: "
                            + settings["hardware"] + " FW: " + settings["firmware"]);
                        send(stream, 0x8010, answer);
                    }
                    else if (command == 0x0020 && loggedIn)
                        send(stream, 0x8020, values());
                    else if (command == 0x0030 && loggedIn)
                        sendProfile(stream, request);
                    else
                        break;
                }
            }
            catch (Exception) { } // closed by the client or by stop()
            finally
            {
                lock (clients)
                    clients.Remove(client);
                client.Close();
            }
        }

        /// <summary>u8 N, 4 x meter id, 4 x OBIS, 4 x interval code, then each profile's latest counter.</summary>
        MemoryStream values()
        {
            List<LoadProfile> filled = new List<LoadProfile>(Array.FindAll(profiles, p => p != null && p.times.Count > 0));
            MemoryStream answer = new MemoryStream();
            answer.WriteByte((byte)filled.Count);
            foreach (LoadProfile p in profiles)
                writeString(answer, p == null ? "" : p.meterID);
            foreach (LoadProfile p in profiles)
                writeString(answer, p == null ? "" : p.obis);
            foreach (LoadProfile p in profiles)
                answer.WriteByte((byte)(p == null ? 0 : p.intervalCode));
            foreach (LoadProfile p in filled)
            {
                int last = p.times.Count - 1;
                writeString(answer, p.meterID);
                writeString(answer, p.obis);
                writeU32(answer, p.times[last]);
                answer.WriteByte(p.unit);
                answer.WriteByte((byte)p.scale);
                writeU32(answer, p.counters[last]);
            }
            Console.WriteLine("values: " + filled.Count + " profiles");
            return answer;
        }

        /// <summary>Request: meter id, OBIS, u32 start, u32 end. Answer: the records in between, then the empty end frame.</summary>
        void sendProfile(Stream stream, byte[] request)
        {
            int index = 0;
            string meterID = getString(request, ref index);
            string obis = getString(request, ref index);
            long start = readU32(request, index), end = readU32(request, index + 4);
            LoadProfile p = Array.Find(profiles, x => x != null && x.meterID == meterID && x.obis == obis);
            MemoryStream frame = new MemoryStream();
            int sent = 0;
            for (int i = 0; p != null && i < p.times.Count; i++)
            {
                if (p.times[i] < start || p.times[i] > end)
                    continue;
                // Record type 2: u32 time | s8 scale | u8 unit | u32 counter | u8 quality
                frame.WriteByte(2);
                writeU32(frame, p.times[i]);
                frame.WriteByte((byte)p.scale);
                frame.WriteByte(p.unit);
                writeU32(frame, p.counters[i]);
                frame.WriteByte(p.qualities[i]);
                if (++sent % RecordsPerFrame == 0)
                {
                    send(stream, 0x8030, frame);
                    frame = new MemoryStream();
                }
            }
            if (frame.Length > 0)
                send(stream, 0x8030, frame);
            send(stream, 0x8030, new MemoryStream());
            Console.WriteLine("profile " + meterID + " " + obis + ": " + sent + " records");
        }

        static void send(Stream stream, int command, MemoryStream payload)
        {
            MemoryStream frame = new MemoryStream();
            frame.WriteByte(2);
            frame.WriteByte((byte)(command >> 8));
            frame.WriteByte((byte)command);
            frame.WriteByte((byte)((payload.Length + 4) >> 8));
            frame.WriteByte((byte)(payload.Length + 4));
            payload.WriteTo(frame);
            frame.WriteByte(3);
            frame.WriteTo(stream);
        }

        static string getString(byte[] data, ref int index)
        {
            int length = data[index] << 8 | data[index + 1];
            index += length + 2;
            return Encoding.ASCII.GetString(data, index - length, length);
        }

        static void writeString(MemoryStream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.WriteByte((byte)(bytes.Length >> 8));
            stream.WriteByte((byte)bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        static long readU32(byte[] data, int index)
        {
            return (long)data[index] << 24 | (long)data[index + 1] << 16 | (long)data[index + 2] << 8 | data[index + 3];
        }

        static void writeU32(MemoryStream stream, long value)
        {
            for (int shift = 24; shift >= 0; shift -= 8)
                stream.WriteByte((byte)(value >> shift));
        }

        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono MucSimulator.exe <data file>   (see stubs/muc-unit.txt)");
                Environment.Exit(1);
            }
            new MucUnit(args[0]).start();
            Console.WriteLine("MUC stand-in listening on 127.0.0.1:" + Port + " with " + args[0] + " (Ctrl+C ends it)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
