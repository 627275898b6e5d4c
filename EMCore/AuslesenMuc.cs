/*
 * Talks to a metering unit over TCP port 49196 using framed binary messages. Each request starts
 * with 0x02, then a two-byte command ID and a two-byte length, and ends with 0x03. A reply carries
 * the same command ID with its top bit set, for example 0x8020 for 0x0020. verbinden must run
 * first, because it creates the stream, the receive buffer and the header array that Login,
 * leseWerte, leseLastprofil and trennen use. leseWerte and leseLastprofil both call leseRohdaten,
 * which fills kopf and empfangspuffer, and then parse those. Results go into fields exposed as
 * properties and into the inherited lists.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;
using System.Text;

namespace EMCore
{
    public class AuslesenMuc : Auslesen
    {
        /// <summary>
        /// Stream of tcpClient. It is set by verbinden and written and read by every request.
        /// </summary>
        NetworkStream stream;
        TcpClient tcpClient;//Tcp-Verbindung
        string[] zaehlerstaende;//Zählerstände
        long startZeit;//Startzeit
        long endZeit;//Endzeit
        string[] obis;//ObisCodes
        string[] zaehlerNummer;//Zählernummern
        long[] zeitstempel;//Zeitstempel
        bool auslesungErfolgt;//Ausleusung
        string [] zSEinheit;//Einheiten
        /// <summary>
        /// Unit code byte of the first record of the last load profile read.
        /// </summary>
        int lPEinheit;
        /// <summary>
        /// Seconds between the baseline record and the first later record with state 0, set by
        /// leseLastprofil. It keeps its old value when no such record arrives.
        /// </summary>
        int interval;

        /// <summary>
        /// Holds everything read after the five header and length bytes of the last reply,
        /// including the closing 0x03 and any further bytes received before the stream ended or
        /// timed out.
        /// </summary>
        List<byte> empfangspuffer;//Empfangspuffer
        /// <summary>
        /// Local offset from UTC in seconds, added to each load-profile timestamp. At UTC+2 it is
        /// about 7200.
        /// </summary>
        double utcDifferenz;
        /// <summary>
        /// Start byte and the two command-ID bytes of the last reply, for example 02 80 20 for an
        /// answer to command 0x0020.
        /// </summary>
        byte[] kopf;//Kopf

        /// <summary>
        /// Set by Login from the length-prefixed string that follows the profile count.
        /// </summary>
        private string identification;
        /// <summary>
        /// Set to speicherNr at the end of each leseLastprofil call.
        /// </summary>
        private int activeLoadProfile;
        private int activeMedium;
        private int activePeriod;

        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }
        public string Identification
        {
            get { return identification; }
            set { identification = value; }
        }
        public int ActiveLoadProfile
        {
            get { return activeLoadProfile; }
            set { activeLoadProfile = value; }
        }
        public int ActiveMedium
        {
            get { return activeMedium; }
            set { activeMedium = value; }
        }
        public int ActivePeriod
        {
            get { return activePeriod; }
            set { activePeriod = value; }
        }

        /// <summary>
        /// One source code per load profile, copied from bytes 1 to 4 of the leseWerte reply.
        /// getMedium maps it to a medium number. It stays null until leseWerte parses a reply.
        /// </summary>
        private byte[] lpSource;
        /// <summary>
        /// Bytes 5 to 8 of the leseWerte reply, one per profile.
        /// </summary>
        private byte[] period = new byte[4];



        /// <summary>
        /// Sent as a single byte, so only values 0 to 255 reach the unit unchanged.
        /// </summary>
        int speicherNr = 1;//Nummer des Lastganges

        //Konstruktor setzt utcDifferenz auf die aktuelle Lokalzeit abzüglich UTC
        public AuslesenMuc()
        {
            // Computed once, so a later change of the local offset does not affect timestamps.
            utcDifferenz = (DateTime.Now - DateTime.UtcNow).TotalSeconds;
        }
        //Verbindet mit einer IP Adresse
        public bool verbinden(string ip)
        {
            empfangspuffer = new List<byte>();//Neuer Empfangspuffer
            auslesungErfolgt = false;

            // Start byte plus two-byte command ID, filled by leseRohdaten.
            kopf = new byte[3];

            try
            {
                // IPAddress.Parse throws on malformed text, and the catch below turns that into
                // the same message and false result as a refused connection.
                IPAddress MyIpAddress = IPAddress.Parse(ip);//IP aus der IpAdress-Klasse speichern

                tcpClient = new TcpClient();

                tcpClient.Connect(MyIpAddress, 49196);//Verbindung über die IP und den festen Port 49196 aufbauen
                // Reads that wait longer than 500 ms fail with an IOException. leseRohdaten ends
                // its payload loop on it, while reads inside Login let it propagate to the caller.
                tcpClient.ReceiveTimeout = 500;
                stream = tcpClient.GetStream();//Stream zum Datenaustausch initialisieren
                return true;
            }
            catch (Exception)
            {
                // Parse can fail before a new client exists, hence the null check.
                if (tcpClient != null) tcpClient.Close();
                MessageBox.Show(CommonClasses.Language.getString("mucErrorConnectionPart1")+" " + ip+ " "+ CommonClasses.Language.getString("mucErrorConnectionPart2"),CommonClasses.Language.getString("mucErrorConnectionHead"));
                return false;
            }
        }

        /// <summary>
        /// Sends command 0x0010 with the password and returns the number of load profiles from the
        /// reply, or 0xFF when ReadResponse rejects the reply. identification changes only on
        /// success.
        /// </summary>
        public byte Login(string password)
        {
            byte[] sendeBuffer = null;
            // ASCII encoding turns characters outside ASCII into '?'.
            byte[] passwortBytes = System.Text.Encoding.ASCII.GetBytes(password);

            MemoryStream loginMemory = new MemoryStream();
            loginMemory.WriteByte(0x02);
            loginMemory.WriteByte(0x00);
            loginMemory.WriteByte(0x10);
            // The length field counts the command ID, itself, the two-byte password length and the
            // password, but not the start and end bytes. A 4-character password gives 10, sent as
            // 00 0A.
            loginMemory.WriteByte((byte)((password.Length + 6 & 0xFF00)));
            loginMemory.WriteByte((byte)((password.Length + 6 & 0x00FF)));
            // The password length follows as its own two-byte field.
            loginMemory.WriteByte((byte)((password.Length & 0xFF00)));
            loginMemory.WriteByte((byte)((password.Length & 0xFF)));
            loginMemory.Write(passwortBytes, 0, passwortBytes.Length);
            loginMemory.WriteByte(0x03);

            sendeBuffer = loginMemory.ToArray();
            stream.Write(sendeBuffer, 0, sendeBuffer.Length);
            
            // The reply to command 0x0010 must carry the ID 0x8010.
            byte[] response = ReadResponse(0x8010);
            if (response != null)
            {
                MemoryStream ms = new MemoryStream(response);
                BinaryReader br = new BinaryReader(ms);
                // The first payload byte is the number of load profiles, followed by the
                // length-prefixed identification.
                byte numLP = br.ReadByte();
                identification = ReadString(br);
                return (numLP);
            }
            else
                return (0xFF);
        }
        /// <summary>
        /// Reads one reply frame directly from the stream. It returns the payload only when the
        /// start byte is 0x02, the ID equals CmdId and the frame ends with 0x03, and null
        /// otherwise. The length includes the two ID and two length bytes, so 4 means an empty
        /// payload and smaller values are rejected. On a start-byte or ID mismatch, the rest of
        /// that frame stays unread in the stream.
        /// </summary>
        private byte[] ReadResponse(ushort CmdId)
        {
            BinaryReader br = new BinaryReader(stream);
            byte startByte = br.ReadByte();
            
            // Big-endian, so the bytes 80 10 give 0x8010.
            int empfangeneCmdId = (br.ReadByte() << 8) | br.ReadByte();
            if (startByte == 0x02 && empfangeneCmdId == CmdId)
            {
                int DataLen = (br.ReadByte() << 8) | br.ReadByte();
                if (DataLen < 4)
                    return (null);
                // ReadBytes waits for the whole payload, even when it comes in several segments.
                byte[] Data = br.ReadBytes(DataLen - 4);
                if (Data.Length == DataLen - 4 &&
                    br.ReadByte() == 0x03)
                    return (Data);
            }
            return (null);
        }

        /// <summary>
        /// Reads a big-endian two-byte length and then that many bytes, mapping each byte to the
        /// char with the same code. A length of 0 yields an empty string.
        /// </summary>
        private static string ReadString(BinaryReader br)
        {
            string str = "";
            int Len = (br.ReadByte() << 8) | br.ReadByte();
            for (int i = 0; i < Len; i++)
            {
                str += ((char)br.ReadByte()).ToString();
            }
            return (str);
        }

        public byte[] LpSource
        {
            get
            {
                return (lpSource);
            }
        }

        //Liest alle Werte 
        public void leseWerte()
        {


            // Sends command 0x0020 with no payload and parses the reply. Byte 0 is the meter
            // count, bytes 1 to 4 the profile sources, bytes 5 to 8 the periods, and one record
            // per meter starts at byte 9. A NullReferenceException while sending or reading only
            // shows a message box, after which the header check below still runs.
            byte[] sendeBuffer = new byte[6];
            this.lpSource = new byte[4];

            //Anfrage zusammenbauen
            sendeBuffer[0] = 0x02;//Fixheader
            sendeBuffer[1] = 0x00;//  Befehl-ID
            sendeBuffer[2] = 0x20;//  
            // Length 4 covers only the command ID and the length field itself.
            sendeBuffer[3] = 0x00;//Länge
            sendeBuffer[4] = 0x04;//  
            sendeBuffer[5] = 0x03;//Endbyte

            try
            {
                stream.Write(sendeBuffer, 0, 6);//Senden

                this.leseRohdaten();//Rohdaten lesen
            }
            catch (NullReferenceException)
            {
                MessageBox.Show(CommonClasses.Language.getString("mucErrorNetworkMessage"),CommonClasses.Language.getString("mucErrorNetworkHead"));
            }


         // Requires the 0x8020 reply header and at least the nine fixed bytes. Otherwise every
         // result array keeps its previous contents.
         if (kopf[0] == 0x02 && kopf[1] == 0x80 && kopf[2] == 0x20 && empfangspuffer.Count >= 9)
         {
            int zaehlerAnzahl = empfangspuffer[0];

            //Herausfinden, welche Profile aktiv sind
            for (int i = 0; i < 4; i++)
                this.lpSource[i] = empfangspuffer[i + 1];
            for (int i = 0; i < 4; i++)
                this.period[i] = empfangspuffer[i + 5];

            // Arrays are sized for the announced count and shrunk below if fewer complete records
            // are in the buffer.
            zaehlerstaende = new String[zaehlerAnzahl];
            obis = new String[zaehlerAnzahl];
            zSEinheit = new String[zaehlerAnzahl];
            zeitstempel = new long[zaehlerAnzahl];
            zaehlerNummer = new String[zaehlerAnzahl];

            //Erstes Byte, das die ZählerID beinhaltet
            int pos = 9;
            int gelesen = 0;

            //Für jeden Zähler wird die Zählernummer, Obis-Code, Einheit, Zeitstempel und der Zählerstand ausgelesen
            for (int i = 0; i < zaehlerAnzahl; i++)
            {
                // Each record holds a two-byte length and the meter number, a two-byte length and
                // the OBIS text, a four-byte timestamp, a unit byte, a signed scaler byte and a
                // four-byte value. A field that would run past the buffer end stops parsing after
                // the last complete record.
                if (!verfuegbar(pos, 2))
                    break;

                String str = "";
                {
                    int nummerLaenge = empfangspuffer[pos++] << 8 | empfangspuffer[pos++];
                    if (!verfuegbar(pos, nummerLaenge))
                        break;
                    for (int j = 0; j < nummerLaenge; j++)
                    {
                        str += ((char)empfangspuffer[pos++]).ToString();
                    }
                }
                zaehlerNummer[i] = str;

                if (!verfuegbar(pos, 2))
                    break;
                int obisLaenge = empfangspuffer[pos++] << 8 | empfangspuffer[pos++];
                //Obis-Code, Zeitstempel (4), Einheit (1), Skalierer (1) und Wert (4)
                if (!verfuegbar(pos, obisLaenge + 10))
                    break;

                char[] c = new char[obisLaenge];

                for (int j = 0; j < obisLaenge; j++)
                {
                    c[j] = (char)empfangspuffer[pos++];
                }
                obis[i] = new string(c);

                // Big-endian, so 00 00 01 00 gives 256.
                zeitstempel[i] = empfangspuffer[pos++] << 24 | empfangspuffer[pos++] << 16 | empfangspuffer[pos++] << 8 | empfangspuffer[pos++];

                // Stored as the decimal text of the unit code and parsed back a few lines below.
                zSEinheit[i] = "" + empfangspuffer[pos++];

                // Signed power of ten, so 0xFE means -2.
                sbyte skalierer = (sbyte)empfangspuffer[pos++];

                // Combined as a 32-bit int before widening, so a first byte of 0x80 or more gives
                // a negative value.
                Int64 rohwert = empfangspuffer[pos++] << 24 | empfangspuffer[pos++] << 16 | empfangspuffer[pos++] << 8 | empfangspuffer[pos++];

                string einheitString = getUnitString(int.Parse(zSEinheit[i]));


                //Multiplikation mit 10 hoch Code
                double wert = rohwert * System.Math.Pow(10, skalierer);
                // Energy above 1000 Wh is shown in kWh. Raw 123456 with scaler -1 gives 12345.6
                // Wh, stored as 12.3456 kWh.
                if (wert > 1000 && einheitString.Equals("Wh"))
                {
                    wert = wert / 1000.0;
                    einheitString = "k" + einheitString;
                }

                // ToString uses the current culture, so the decimal separator follows the system
                // settings.
                zaehlerstaende[i] = wert.ToString() + " " + einheitString;
                gelesen++;
            }

            // Cuts the unfilled tail so every array's length equals the number of complete
            // records. The meter number already stored for a cut-off record is dropped with it.
            if (gelesen < zaehlerAnzahl)
            {
                Array.Resize(ref zaehlerstaende, gelesen);
                Array.Resize(ref obis, gelesen);
                Array.Resize(ref zSEinheit, gelesen);
                Array.Resize(ref zeitstempel, gelesen);
                Array.Resize(ref zaehlerNummer, gelesen);
            }
         }
        }

        /// <summary>
        /// True when anzahl bytes starting at pos lie inside empfangspuffer, and false for negative
        /// inputs. For example, pos 9 and anzahl 4 need at least 13 buffered bytes.
        /// </summary>
        private bool verfuegbar(int pos, int anzahl)
        {
            return pos >= 0 && anzahl >= 0 && pos + anzahl <= empfangspuffer.Count;
        }

        public int SpeicherNr
        {
            get { return speicherNr; }
            set { speicherNr = value; }
        }

        /// <summary>
        /// Requests load profile speicherNr between startZeit and endZeit with command 0x0030. It
        /// turns the reply into hourly rates appended to LastgangNormiert, with a matching entry
        /// appended to Timestamp. The first record only sets the baseline. Later records with state
        /// 0 or 1 add the change in scaled value times 3600, divided by the seconds since the
        /// previous used record. State 2 adds -1, and other states add nothing. The lists are not
        /// cleared, so repeated calls append.
        /// </summary>
        public void leseLastprofil()
        {

            byte[] sendeBuffer = new byte[15];
           
            sendeBuffer[0] = 0x02;
            sendeBuffer[1] = 0x00;
            sendeBuffer[2] = 0x30;
            sendeBuffer[3] = 0x00;
            // Length 13 covers two ID bytes, two length bytes, the profile number and two
            // four-byte times.
            sendeBuffer[4] = 0x0D;
            sendeBuffer[5] = (byte)this.speicherNr;          //Nummer des Lastganges
            // Only the low 32 bits of startZeit and endZeit are sent, so 0x01020304 goes out as 01
            // 02 03 04.
            sendeBuffer[6] = (byte)((startZeit & 0xFF000000) >> 24);	//Startzeit  0xAABBCCDD
            sendeBuffer[7] = (byte)((startZeit & 0x00FF0000) >> 16);	//             AA = Byte4
            sendeBuffer[8] = (byte)((startZeit & 0x0000FF00) >> 8);		//             BB = Byte3
            sendeBuffer[9] = (byte)((startZeit & 0x000000FF));		//             CC = Byte2
            sendeBuffer[10] = (byte)((endZeit & 0xFF000000) >> 24);	//             DD = Byte1
            sendeBuffer[11] = (byte)((endZeit & 0x00FF0000) >> 16);
            sendeBuffer[12] = (byte)((endZeit & 0x0000FF00) >> 8);
            sendeBuffer[13] = (byte)((endZeit & 0x000000FF));

            sendeBuffer[14] = 0x03;
            stream.Write(sendeBuffer, 0, 15);

            this.leseRohdaten();
            
            // Only a 0x8030 reply is parsed, but activeLoadProfile below is set either way.
            if (kopf[0] == 0x02 && kopf[1] == 0x80 && kopf[2] == 0x30)
            {
                int tempUnix = 0;
                sbyte tempScaler = 0;
                byte tempUnit = 0;
                int tempValue = 0;
                byte tempState = 0;

                int tempUnixOld = 0;
                int tempValueOld = 0;
                bool firstRead = true;
                sbyte tempScalerOld = 0;
                bool intervalPending = true;

                // Stops 13 bytes before the end so that a full record, the marker plus 12 data
                // bytes, always fits. With fewer than 14 buffered bytes nothing is parsed.
                for (int i = 0; i < (empfangspuffer.Count - 13 /*für Startwert und Endwert anpassen*/); )
                {
                    // A record starts at a 0x02 whose next byte is not 0x80 and whose byte after
                    // that is not 0x30. At any other position the scan advances three bytes.
                    if (empfangspuffer[i] == 0x02 && empfangspuffer[i + 1] != 0x80 && empfangspuffer[i + 2] != 0x30)
                    {
                        i = i + 1;
                        //Zeitstempel
                         tempUnix = empfangspuffer[i++] << 24;
                         tempUnix += empfangspuffer[i++] << 16;
                         tempUnix += empfangspuffer[i++] << 8;
                         tempUnix += empfangspuffer[i++];
                         tempScaler = (sbyte)empfangspuffer[i++];//Skalierer
                         tempUnit = empfangspuffer[i++];//Einheit
                         tempValue = empfangspuffer[i++] << 24;//Wert
                         tempValue += empfangspuffer[i++] << 16;
                         tempValue += empfangspuffer[i++] << 8;
                         tempValue += empfangspuffer[i++];
                         // State 0 and 1 produce a value, 2 a -1 placeholder, and any other value
                         // is skipped.
                         tempState = empfangspuffer[i++];
                        
                         //Liste erstellen, in der der komplette normierte Lastgang gespeichert wird
                         if (firstRead == false)
                         {
                             // The interval is taken once, from the first state-0 record after the
                             // baseline, as its distance in seconds to the last used record.
                             // Timestamps 900 s apart give 900.
                             if (intervalPending && tempState == 0)
                             {
                                 interval = tempUnix - tempUnixOld;
                                 intervalPending = false;
                             }
                             if (tempState == 0 || tempState == 1)
                             {
                                 double tempValueOldDouble = tempValueOld * System.Math.Pow(10, tempScalerOld);
                                 double tempValueDouble = tempValue * System.Math.Pow(10, tempScaler);

                                 // Example: previous value 1000, now 1250, both with scaler 0, 900
                                 // s apart gives 250 * 3600 / 900 = 1000 per hour. Equal
                                 // timestamps divide by zero in double arithmetic and give
                                 // infinity or NaN.
                                 LastgangNormiert.Add((tempValueDouble - tempValueOldDouble) * 3600 / (tempUnix - tempUnixOld));
                                 // Shifted by utcDifferenz to local time.
                                 Timestamp.Add(tempUnix + (long)utcDifferenz);
                                 // Only records with state 0 or 1 move the baseline.
                                 tempScalerOld = tempScaler;
                                 tempValueOld = tempValue;
                                 tempUnixOld = tempUnix;
                             }
                             else if (tempState == 0x02)
                             {
                                 // State 2 leaves the baseline unchanged, so the next used
                                 // record's rate spans the whole gap.
                                 LastgangNormiert.Add(-1);
                                 Timestamp.Add(tempUnix + (long)utcDifferenz);
                             }
                         }
                         else
                         {
                             // The first record's unit is kept as the profile unit, and its value
                             // and time only seed the baseline.
                             lPEinheit = tempUnit;

                             firstRead = false;

                             tempScalerOld = tempScaler;
                             tempValueOld = tempValue;
                             tempUnixOld = tempUnix;
                         }
                    }
                    else
                        i = i + 3;
                }
            }
            activeLoadProfile = speicherNr;
        }

        

        /// <summary>
        /// Reads one reply: three header bytes into kopf, two length bytes that are discarded, then
        /// every following byte into empfangspuffer. The length field is not used to find the end.
        /// The buffer grows until the stream ends or a read times out, so it holds the closing 0x03
        /// and anything else received before the timeout. A header byte missing because the stream
        /// ended is stored as 0xFF, and a timeout during the header reads propagates to the caller.
        /// </summary>
        public void leseRohdaten()
        {
            byte[] temp = new byte[2];
            empfangspuffer.Clear();//Only this reply is parsed, not the bytes of an earlier one

            for (int i = 0; i < 3; i++)
            {
                kopf[i] = (byte)stream.ReadByte();
            }

            // The payload end is found by timeout, not by these length bytes.
            stream.Read(temp, 0, 2);
            do
            {
                try
                {
                    // The loop condition holds for every byte value, so the loop ends only through
                    // the two breaks.
                    int gelesen = stream.ReadByte();
                    if (gelesen < 0) break;//The unit closed the connection
                    this.empfangspuffer.Add((byte)gelesen);				//Einlesen der Varialen Länge
                }
                catch (IOException)
                {
                    // A timeout raised through ReceiveTimeout marks the end of the reply.
                    break;
                }
            }
            while (this.empfangspuffer[this.empfangspuffer.Count - 1] >= 0x00);
        }

        /// <summary>
        /// Needs a successful verbinden first, because otherwise stream may be null.
        /// </summary>
        public void trennen()
        {
            stream.Close();
            tcpClient.Close();
        }

        /// <summary>
        /// Unit codes as decimal text, index-aligned with Zaehlerstaende, Obis, ZaehlerNummer and
        /// Zeitstempel.
        /// </summary>
        public string[] einheit
        {
            get { return zSEinheit; }
        }

        public string[] Zaehlerstaende
        {
            get { return zaehlerstaende; }
            set { zaehlerstaende = value; }
        }
        public string[] Obis
        {
            get { return obis; }
            set { obis = value; }
        }
        /// <summary>
        /// Read by leseLastprofil, so it must be set before that call.
        /// </summary>
        public long StartZeit
        {
            get { return startZeit; }
            set { startZeit = value; }
        }
        public long EndZeit
        {
            get { return endZeit; }
            set { endZeit = value; }
        }
        /// <summary>
        /// Counts every byte kept from the last reply after its five header and length bytes.
        /// </summary>
        public int EmpfangeneBytes
        {
            get { return empfangspuffer.Count; }
        }
        public bool AuslesungErfolgt
        {
            get { return auslesungErfolgt; }
            set { auslesungErfolgt = value; }
        }
        public string[] ZaehlerNummer
        {
            get { return zaehlerNummer; }
            set { zaehlerNummer = value; }
        }
        public long[] Zeitstempel
        {
            get { return zeitstempel; }
            set { zeitstempel = value; }
        }

        //Einheit zum DLMS-Code
        public static string getUnitString(int DLMS_CODE)
        {
            // Maps the DLMS unit codes found in leseWerte records. 255 and unknown codes give an
            // empty string, so no unit text is appended. Code 30 gives Wh, which leseWerte may
            // turn into kWh.
            switch (DLMS_CODE)
            {
                case 13:
                    return "m³";
                case 17:
                    return "m³/h";
                case 19:
                    return "l";
                case 25:
                    return "J";
                case 27:
                    return "W";
                case 30:
                    return "Wh";
                case 33:
                    return "A";
                case 35:
                    return "V";
                case 255:
                    return "";
                default:
                    return "";
            }
        }

        //Medium anhand des ersten Zeichens des Obis-Codes
        public static string getMediumFromObis(string obis)
        {
            // Only the first character counts, so "7-0:3.0.0*255" gives gas. An unknown leading
            // character returns the code itself, and an empty string throws.
            if (obis[0] == '1')
                return CommonClasses.Language.getString("mucMediumElectricity");
            if (obis[0] == '6')
                return CommonClasses.Language.getString("mucMediumHeat");
            if (obis[0] == '7')
                return CommonClasses.Language.getString("mucMediumGas");
            if (obis[0] == '8')
                return CommonClasses.Language.getString("mucMediumWater");
            return obis;
        }

        public static string getMediumString(int medium)
        {
            // Uses the same numbers as the OBIS first digits and as getMedium's results. Other
            // values give an empty string.
            if (medium == 1)
                return CommonClasses.Language.getString("mucMediumElectricity");
            if (medium == 6)
                return CommonClasses.Language.getString("mucMediumHeat");
            if (medium == 7)
                return CommonClasses.Language.getString("mucMediumGas");
            if (medium == 8)
                return CommonClasses.Language.getString("mucMediumWater");
            return "";
        }

        public static string getProfileTypeString(int profileType)
        {
            // Types 1 to 11 map to localized texts, and anything else gives an empty string.
            switch (profileType)
            {
                case 1:
                    return CommonClasses.Language.getString("mucProfileType01");
                case 2:
                    return CommonClasses.Language.getString("mucProfileType02");
                case 3:
                    return CommonClasses.Language.getString("mucProfileType03");
                case 4:
                    return CommonClasses.Language.getString("mucProfileType04");
                case 5:
                    return CommonClasses.Language.getString("mucProfileType05");
                case 6:
                    return CommonClasses.Language.getString("mucProfileType06");
                case 7:
                    return CommonClasses.Language.getString("mucProfileType07");
                case 8:
                    return CommonClasses.Language.getString("mucProfileType08");
                case 9:
                    return CommonClasses.Language.getString("mucProfileType09");
                case 10:
                    return CommonClasses.Language.getString("mucProfileType10");
                case 11:
                    return CommonClasses.Language.getString("mucProfileType11");
                default:
                    return "";
            }
        }

        //Beschreibung der Messgröße zum Obis-Code
        public static string getObisDescription(string obis)
        {
            // Matches the full code text exactly. An unmatched code is returned unchanged so it
            // can still be shown. 1-0:1.7.1*255 shares the text of 1-0:1.7.0*255.
            if (obis.Equals("1-0:1.8.0*255"))
                return CommonClasses.Language.getString("mucMeasurand10180");
            if (obis.Equals("7-0:3.0.0*255"))
                return CommonClasses.Language.getString("mucMeasurand70300");
            if (obis.Equals("6-0:1.0.0*255"))
                return CommonClasses.Language.getString("mucMeasurand60100");
            if (obis.Equals("8-0:1.0.0*255"))
                return CommonClasses.Language.getString("mucMeasurand80100");
            if (obis.Equals("1-0:1.8.1*255"))
                return CommonClasses.Language.getString("mucMeasurand10181");
            if (obis.Equals("1-0:1.8.2*255"))
                return CommonClasses.Language.getString("mucMeasurand10182");
            if (obis.Equals("1-0:1.8.3*255"))
                return CommonClasses.Language.getString("mucMeasurand10183");
            if (obis.Equals("1-0:1.8.4*255"))
                return CommonClasses.Language.getString("mucMeasurand10184");
            if (obis.Equals("1-0:16.8.1*255"))
                return CommonClasses.Language.getString("mucMeasurand101681");
            if (obis.Equals("1-0:2.8.1*255"))
                return CommonClasses.Language.getString("mucMeasurand10281");
            if (obis.Equals("1-0:1.7.0*255"))
                return CommonClasses.Language.getString("mucMeasurand10170");
            if (obis.Equals("1-0:2.7.0*255"))
                return CommonClasses.Language.getString("mucMeasurand10270");
            if (obis.Equals("1-0:0.2.2*255"))
                return CommonClasses.Language.getString("mucMeasurand10022");
            if (obis.Equals("1-0:2.8.0*255"))
                return CommonClasses.Language.getString("mucMeasurand10280");
            if (obis.Equals("1-0:2.8.2*255"))
                return CommonClasses.Language.getString("mucMeasurand10282");
            if (obis.Equals("1-0:15.7.0*255"))
                return CommonClasses.Language.getString("mucMeasurand101570");
            if (obis.Equals("1-0:1.7.1*255"))
                return CommonClasses.Language.getString("mucMeasurand10170");
            if (obis.Equals("1-0:21.7.255*255"))
                return CommonClasses.Language.getString("mucMeasurand10217255");
            if (obis.Equals("1-0:41.7.255*255"))
                return CommonClasses.Language.getString("mucMeasurand10417255");
            if (obis.Equals("1-0:61.7.255*255"))
                return CommonClasses.Language.getString("mucMeasurand10617255");
            if (obis.Equals("8-1:1.0.0*255"))
                return CommonClasses.Language.getString("mucMeasurand81100");
            if (obis.Equals("8-2:1.0.0*255"))
                return CommonClasses.Language.getString("mucMeasurand82100");
            return obis;
        }

        //Medium des Lastprofils anhand der Quelle
        public int getMedium(int profileIndex)
        {
            // Returns 0 when lpSource is still null, profileIndex is outside 0 to 3, or the source
            // is unknown. Source 5 gives 6, which getMediumString shows as heat.
            try
            {
                int source = lpSource[profileIndex];
                if (source == 1 || source == 2 || source == 3 || source == 7 || source == 11)
                    return 1;
                if (source == 5 || source == 9)
                    return 6;
                if (source == 4 || source == 8)
                    return 7;
                if (source == 6 || source == 10)
                    return 8;
            }
            catch
            {
            }
            return 0;
        }

        public static bool profileTypeIsElectricity(int profileType)
        {
            // Types 4, 6, 8 and 10 are not electricity. Every other number, including unknown
            // ones, counts as electricity.
            if (profileType == 4 || profileType == 6 || profileType == 8 || profileType == 10)
                return false;
            return true;
        }

        public static bool mediumIsPower(int medium)
        {
            // Media 1 and 6, electricity and heat in getMediumString, count as power, while 7, 8
            // and every other value do not.
            if (medium == 1 || medium == 6)
                return true;
            return false;
        }
    }
}
