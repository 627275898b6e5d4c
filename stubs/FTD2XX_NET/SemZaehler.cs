// Part of the FTD2XX_NET stand-in: a simulated SEM meter behind the adapter (see FTDI.cs).
// The meters come from the file named by SEM_SIMULATION (format: see stubs/sem-meters.txt).
// Session as SemProtocol and EMCore drive it (IEC 62056-21 style, no BCC):
// at 300 baud 7E1 "/?!" CR LF -> "/nzr" + baud character + type + CR LF ('7' SEM16PLUS, '5' SEM16);
// ACK '0' Z Y CR LF -> ACK, then the rate that Z names (at most the meter's own);
// SOH R1 STX obis() ETX -> STX (value) ETX; SOH W1 STX obis(value) ETX -> ACK (NAK if not writable);
// SOH B0 ETX -> back to 300 baud. 131.128 gives the bytes of the load-profile memory; the SEM16PLUS
// answers 134.128 with STX '(' and then, at 8N1, the binary memory; the SEM16 answers
// R5 P.01(;) with the memory as text. All values are computed from the meter's samples and settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace FTD2XX_NET
{
    internal class SemZaehler
    {
        private struct Messwert { public DateTime Zeit; public double P, I, U, Q; }

        private const byte SOH = 1, STX = 2, ETX = 3, ACK = 6, NAK = 0x15;
        private static readonly uint[] Baudraten = { 300, 600, 1200, 2400, 4800, 9600, 19200, 38400 };
        /// <summary>Reaction time of the meter before it answers, in ticks.</summary>
        private const long Reaktion = 200000;
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        private static string geladenerPfad;
        private static List<SemZaehler> geladen = new List<SemZaehler>();

        public string Seriennummer;
        private bool plus;
        private int intervall;
        private readonly List<Messwert> werte = new List<Messwert>();
        /// <summary>Settings: the file's register lines, the interval 0.8.4 and what W1 writes.</summary>
        private readonly Dictionary<string, string> register = new Dictionary<string, string>();
        private TimeSpan uhrAbweichung;

        public FTDI.Leitung Leitung;
        private int zustand; // 0 idle, 1 identified (waiting for the option), 2 programming mode
        private readonly List<byte> puffer = new List<byte>();

        /// <summary>The meters of the SEM_SIMULATION file, read again when the variable names another file.</summary>
        public static List<SemZaehler> Alle()
        {
            string pfad = Environment.GetEnvironmentVariable("SEM_SIMULATION");
            if (string.IsNullOrEmpty(pfad) || !File.Exists(pfad)) return new List<SemZaehler>();
            if (pfad != geladenerPfad)
            {
                geladen = Lesen(pfad);
                geladenerPfad = pfad;
            }
            return geladen;
        }

        private static List<SemZaehler> Lesen(string pfad)
        {
            List<SemZaehler> liste = new List<SemZaehler>();
            string[] zeilen = File.ReadAllLines(pfad);
            for (int n = 0; n < zeilen.Length; n++)
            {
                string[] t = zeilen[n].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0 || t[0].StartsWith("#")) continue;
                SemZaehler z = liste.Count > 0 ? liste[liste.Count - 1] : null;
                if (t[0] == "meter" && t.Length == 4 && (t[2] == "SEM16PLUS" || t[2] == "SEM16"))
                {
                    z = new SemZaehler();
                    z.Seriennummer = t[1];
                    z.plus = t[2] == "SEM16PLUS";
                    z.intervall = int.Parse(t[3], Inv);
                    z.register["0.8.4"] = t[3];
                    liste.Add(z);
                }
                else if (z != null && t[0] == "register" && t.Length == 3)
                {
                    z.register[t[1]] = t[2];
                }
                else if (z != null && (t.Length == 5 || t.Length == 6))
                {
                    Messwert m = new Messwert();
                    m.Zeit = DateTime.Parse(t[0] + " " + t[1], Inv);
                    m.P = double.Parse(t[2], Inv);
                    m.I = double.Parse(t[3], Inv);
                    m.U = double.Parse(t[4], Inv);
                    m.Q = t.Length == 6 ? double.Parse(t[5], Inv) : 0;
                    z.werte.Add(m);
                }
                else
                {
                    throw new InvalidDataException(pfad + " line " + (n + 1) + ": " + zeilen[n]);
                }
            }
            // Each clock runs on from the end of its meter's memory.
            foreach (SemZaehler z in liste)
            {
                if (z.werte.Count > 0)
                    z.uhrAbweichung = z.werte[z.werte.Count - 1].Zeit.AddMinutes(z.intervall) - DateTime.Now;
            }
            return liste;
        }

        private DateTime Uhr { get { return DateTime.Now + uhrAbweichung; } }

        /// <summary>Idle at 300 baud 7E1, as the meter is when a session starts.</summary>
        public void Ruhe()
        {
            Leitung = new FTDI.Leitung(300, 7, 0, 2);
            zustand = 0;
            puffer.Clear();
        }

        /// <summary>One byte from the host has arrived at the time zeit (ticks).</summary>
        public void Hoeren(FTDI ftdi, byte b, long zeit)
        {
            puffer.Add(b);
            long ab = zeit + Reaktion;
            string text = Encoding.ASCII.GetString(puffer.ToArray());
            if (b == ETX && puffer[0] == SOH)
            {
                if (zustand == 2 || (puffer.Count > 1 && puffer[1] == 'B')) Befehl(ftdi, text, ab);
                puffer.Clear();
            }
            else if (b == '\n' && zustand < 2 && text.StartsWith("/?") && text.EndsWith("!\r\n"))
            {
                Senden(ftdi, "/nzr" + (plus ? "7SEM16PLUS" : "5SEM16") + "\r\n", ab);
                zustand = 1;
                puffer.Clear();
            }
            else if (b == '\n' && zustand == 1 && puffer.Count == 6 && puffer[0] == ACK)
            {
                int z = puffer[2] - '0';
                if (z >= 0 && z <= (plus ? 7 : 5) && (puffer[3] == '1' || puffer[3] == '6'))
                {
                    ftdi.Senden(new byte[] { ACK }, Leitung, ab);
                    Leitung.Baud = Baudraten[z];
                    zustand = 2;
                }
                else Ruhe();
                puffer.Clear();
            }
            else if (b == '\n' || puffer.Count > 200)
            {
                puffer.Clear();
            }
        }

        private void Senden(FTDI ftdi, string text, long ab)
        {
            ftdi.Senden(Encoding.ASCII.GetBytes(text), Leitung, ab);
        }

        /// <summary>A frame SOH cmd [STX data] ETX in programming mode.</summary>
        private void Befehl(FTDI ftdi, string frame, long ab)
        {
            string cmd = frame.Substring(1, 2);
            int klammer = frame.IndexOf('(');
            int stx = frame.IndexOf((char)STX);
            string obis = stx > 0 && klammer > stx ? frame.Substring(stx + 1, klammer - stx - 1) : "";
            string wert = klammer > 0 ? frame.Substring(klammer + 1, Math.Max(0, frame.IndexOf(')') - klammer - 1)) : "";
            if (cmd == "B0")
            {
                Ruhe();
            }
            else if (cmd == "R1" && obis == "134.128" && plus)
            {
                // Two sync bytes at 7E1, then the meter switches to 8N1 for the binary memory.
                Senden(ftdi, "\u0002(", ab);
                ftdi.Senden(Speicher().ToArray(), new FTDI.Leitung(Leitung.Baud, 8, 0, 0), ab + 2000000);
            }
            else if (cmd == "R5" && obis == "P.01" && !plus)
            {
                Senden(ftdi, Profiltext(), ab);
            }
            else if (cmd == "R1")
            {
                string antwort = Wert(obis);
                Senden(ftdi, "\u0002(" + (antwort ?? "ERROR_invalid_address") + ")\u0003", ab);
            }
            else if (cmd == "W1")
            {
                ftdi.Senden(new byte[] { Schreiben(obis, wert) ? ACK : NAK }, Leitung, ab);
            }
            else
            {
                Senden(ftdi, "\u0002(ERROR_invalid_command)\u0003", ab);
            }
        }

        private bool Schreiben(string obis, string wert)
        {
            DateTime d;
            if (obis == "0.9.2" && DateTime.TryParseExact(wert, "yyMMdd", Inv, DateTimeStyles.None, out d))
                uhrAbweichung = d.Date + Uhr.TimeOfDay - DateTime.Now;
            else if (obis == "0.9.1" && DateTime.TryParseExact(wert, "HHmmss", Inv, DateTimeStyles.None, out d))
                uhrAbweichung = Uhr.Date + d.TimeOfDay - DateTime.Now;
            else if (register.ContainsKey(obis) && wert != "")
                register[obis] = wert;
            else
                return false;
            return true;
        }

        private double Einstellung(string obis)
        {
            double d;
            return register.ContainsKey(obis) && double.TryParse(register[obis], NumberStyles.Float, Inv, out d) ? d : 0;
        }

        /// <summary>A register's value: a setting, or computed from the samples and the clock; null if the meter has none.</summary>
        private string Wert(string obis)
        {
            if (register.ContainsKey(obis)) return register[obis];
            Messwert m = werte.Count > 0 ? werte[werte.Count - 1] : new Messwert();
            double stunden = werte.Count * intervall / 60.0;
            double energie = werte.Sum(w => w.P) * intervall / 60.0 / 1000;
            double schein = m.U * m.I;
            switch (obis)
            {
                case "1.7.1": return m.P.ToString("0000.0", Inv);
                case "1.8.1": return energie.ToString("00000.000", Inv);
                case "11.7": return m.I.ToString("00.000", Inv);
                case "12.7": return m.U.ToString("000.0", Inv);
                case "129.130": return (energie * Einstellung("129.128")).ToString("0000.00", Inv);
                case "129.129": return (stunden > 0 ? energie / stunden * 8760 * Einstellung("129.128") : 0).ToString("0000.00", Inv);
                case "130.130": return stunden.ToString("00000.00", Inv);
                case "130.131": return (werte.Count(w => w.P > 0) * intervall / 60.0).ToString("00000.00", Inv);
                case "131.128": return Speicher().Count.ToString(Inv);
                case "0.9.2": return Uhr.ToString("yyMMdd", Inv);
                case "0.9.1": return Uhr.ToString("HHmmss", Inv);
            }
            if (!plus) return null;
            switch (obis)
            {
                case "13.7": return (schein > 0 ? m.P / schein : 0).ToString("0.00", Inv);
                case "132.128": return (Math.Atan2(m.Q, m.P) * 180 / Math.PI).ToString("000.0", Inv);
                case "133.129": return (energie * Einstellung("133.128")).ToString("0000.000", Inv);
                case "3.7.1": return Math.Max(m.Q, 0).ToString("0000.0", Inv);
                case "4.7.1": return Math.Max(-m.Q, 0).ToString("0000.0", Inv);
                case "9.7.1": return schein.ToString("0000.0", Inv);
            }
            return null;
        }

        /// <summary>
        /// The load-profile memory: before each run of samples without a gap a header
        /// yy MM dd hh mm ss status interval (status 0x40: switched on), then per sample 0xEA and four
        /// big-endian u16: power 0.1 W, current 0.001 A, voltage 0.1 V (bit 15: reactive power
        /// negative), reactive power 0.1 var.
        /// </summary>
        private List<byte> Speicher()
        {
            List<byte> s = new List<byte>();
            for (int i = 0; i < werte.Count; i++)
            {
                Messwert m = werte[i];
                if (i == 0 || m.Zeit != werte[i - 1].Zeit.AddMinutes(intervall))
                {
                    s.AddRange(new byte[] { (byte)(m.Zeit.Year - 2000), (byte)m.Zeit.Month, (byte)m.Zeit.Day,
                        (byte)m.Zeit.Hour, (byte)m.Zeit.Minute, (byte)m.Zeit.Second, 0x40, (byte)intervall });
                }
                s.Add(0xEA);
                int u = (int)Math.Round(m.U * 10) | (m.Q < 0 ? 0x8000 : 0);
                foreach (int v in new[] { (int)Math.Round(m.P * 10), (int)Math.Round(m.I * 1000), u, (int)Math.Round(Math.Abs(m.Q) * 10) })
                {
                    s.Add((byte)(v >> 8));
                    s.Add((byte)v);
                }
            }
            return s;
        }

        /// <summary>The SEM16's text form of its memory, STX ... ETX, one line per record.</summary>
        private string Profiltext()
        {
            StringBuilder t = new StringBuilder("\u0002");
            List<byte> s = Speicher();
            for (int i = 0; i < s.Count; )
            {
                if (s[i] == 0xEA)
                {
                    t.Append("(" + (((s[i + 1] << 8) + s[i + 2]) / 10.0).ToString("0000.0", Inv) + ")");
                    t.Append("(" + (((s[i + 3] << 8) + s[i + 4]) / 1000.0).ToString("00.000", Inv) + ")");
                    t.Append("(" + ((((s[i + 5] & 0x7F) << 8) + s[i + 6]) / 10.0).ToString("0000.0", Inv) + ")\r\n");
                    i += 9;
                }
                else
                {
                    DateTime zeit = new DateTime(2000 + s[i], s[i + 1], s[i + 2], s[i + 3], s[i + 4], s[i + 5]);
                    t.Append("P.01(" + (TimeZoneInfo.Local.IsDaylightSavingTime(zeit) ? "1" : "0") + zeit.ToString("yyMMddHHmmss", Inv)
                        + ")(" + s[i + 6].ToString("X2") + ")(" + s[i + 7] + ")(3)(1.5)(W)(11.5)(A)(12.5)(V)\r\n");
                    i += 8;
                }
            }
            return t.Append("\u0003").ToString();
        }
    }
}
