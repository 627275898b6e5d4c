using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Threading;
using FTD2XX_NET;
using EnergyMonitoringApp;
using CommonClasses;

namespace EMCore
{
    /**
    * <summary>
    * Diese Klasse steuert die Kommunikation mit einem oder mehreren SEM1.6-Geräten.
    * Sie lässt sich genutzt werden um alle verfügbaren SEM-Geräte zu erkennen, 
    * SEM-Geräte auszulesen, Lastprofile auszulesen, SEM-Geräte zu konfigurieren 
    * und eine Uhrzeitsynchronisation der SEM-Geräte mit dem Betriebssystem durchzuführen.
    * </summary>
    */
    public class AuslesenSem: Auslesen
    {
        private static bool firstTime=true;

        /**
         * <summary>
         * Enthält die Referenz auf die Callback-Schnittstelle des Anwendungsfensters.
         * </summary>
         */
        private IAuslesenCallback cb;

        public bool AllowClockSync
        {
            get 
            { 
                return allowClockSync; 
            }
            set 
            {
                allowClockSync = value;
            }
        }

        /**
         * <summary>
         * Diese Methode ermöglicht es eine Referenz auf ein Objekt zu speichern, dessen Klasse von Schnittstelle IAuslesenCallback abstammt.
         *  </summary>
         * 
         * <param name="_cb">Referenz auf die Callback-Schnittstelle des Anwendungsfensters.</param>
         */
        public void SetCallback(IAuslesenCallback _cb)
        {
            cb = _cb;
        }

        /**
         * <summary>
         * Ermöglicht das Setzen und Auslesen des ausgewählten SEM-Geräts.
         * </summary>
         */
        public int ChosenSEM
        {
            get
            {
                return chosenSEM;
            }

            set
            {
                chosenSEM = value;
            }
        }

        ///<summary>
        ///Beinhaltet eine Referenz auf die ausgewählte SEM.
        ///</summary>
        private FTD2XX_NET.FTDI sem = new FTD2XX_NET.FTDI();

        ///<summary>
        ///Enthält das Geräte.
        ///</summary>
        private EnergyMonitoringApp.Geraet geraet;

        ///<summary>
        ///Index des ausgewählten SEM-Geräts.
        ///</summary>
        private int chosenSEM;
        
        ///<summary>
        ///Puffer, der die rohen Empfangenen Daten als Einzelschritte enthält.
        ///</summary>
        private byte[] semBuffer = new byte[1000 ];
        
        ///<summary>
        ///Puffer, der alle Zeichen als ASCII-Zeichen enthält.
        ///</summary>
        private List<byte> empfangspuffer = new List<byte>();
        
        ///<summary>
        ///Puffer, der Startzeiten der Lastprofile enthält als UNIX-Timestamp.
        ///</summary>
        private List<long> startZeiten = new List<long>();
        
        ///<summary>
        ///Puffer, der Startzeiten der Lastprofile enthält als Char-Position im Empfangspuffer.
        ///</summary>
        private List<int> position = new List<int>();
        
        /// <summary>
        /// Dient zum Speichern der gewählten SEM-Nummer.
        /// </summary>
        private int semNr;

        ///<summary>
        ///Puffer, der im Falle der Lastprofilanzeige angibt ob das Lastprofil mit der aktuellen Position übereinstimmt, und somit sichtbar sein sollte.
        ///</summary>
        private List<bool> sichtbarkeiten = new List<bool>();
        
        ///<summary>
        ///Puffer, der Anzahl der gelesenen Lastprofilsätze enthält.
        ///</summary>
        private List<int> lastprofilSaetze = new List<int>();
        private string[] semListe;
        private EnergyMonitoringApp.Geraet[] semTypes;
        FTDI.FT_STATUS semStatus;
        long ausgabeBytes = 0;
        byte[] tempSendepuffer = new Byte[14];
        Dictionary<string, string> semWerte = new Dictionary<string, string>();
        private int maxDaten;
        private int aktuelleBaudrate;
        private bool allowClockSync = true;
        private int memoryFillLevel;
        private bool readoutStop;
        private bool semConnected;
        private static bool semCleanClosed = false;

        public static bool SemCleanClosed
        {
            get { return semCleanClosed; }
            set { semCleanClosed = value; }
        }

        public delegate void bytesTransmitted(string message);

        ///<summary>
        ///Beinhaltet die Anzahl der gefundenen FTDI-Geräte.
        ///</summary>
        private uint ftdiDeviceCount = 0;


        private uint countOut = 0;
        FTDI.FT_DEVICE_INFO_NODE[] ftdiList;

        private ProgressBar progressBar;

        public AuslesenSem(ProgressBar progressBar)
        {
            this.progressBar = progressBar;
        }

        ///<summary>
        ///Konstruktor.
        ///
        ///</summary>
        public AuslesenSem()
        {
            semStatus = sem.GetNumberOfDevices(ref ftdiDeviceCount);
            if (semStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                Console.WriteLine("Number of FTDI devices: " + ftdiDeviceCount.ToString());
                Console.WriteLine("");
            }
            else
            {
                Console.WriteLine("Failed to get number of devices (error " + semStatus.ToString() + ")");
            }

            // The device list is sized from the count found at construction time. Every search
            // method sizes it again, so the count may change between calls.
            ftdiList = new FTDI.FT_DEVICE_INFO_NODE[(int)ftdiDeviceCount];
        }

        /**
         * <summary>
         * Threadmethode, die auf die Daten der SEM wartet und diese dann auch ausliest.
         * </summary>
         */
        public void continuousReadout()
        {
            //Wenn die ContinuousReadout Threadmethode das erste mal gestartet wird, pausiere 1 Sekunde bis sucheSemContinousReadout()
            //Seine Arbeit aufgenommen hat, erst dann kommt es nicht zu Aktualisierungsproblemen der Benutzeroberfläche
            if (firstTime)
            {
                firstTime = false;
                Thread.Sleep(1000);
            }
            Console.WriteLine("THREAD GESTARTET: ");
            try
            {
                
                while (true)
                { 
                    //Suche nach Semgeräten, solange welche vorhanden sind, wird auch ausgelesen
                    if (!semConnected)
                    {
                        // Keeps searching until at least one SEM answers. Each search opens and
                        // probes every FTDI device in turn. Exceptions inside the search are
                        // swallowed, and the search simply starts again.
                        int semCount;
                        do
                        {
                            semCount = 0;
                            if (readoutStop == true)
                            {
                                cb.semAvailabilityChanged(AnzeigeStatus.STOP);
                                Console.WriteLine("SEM ANGEHALTEN(1)!");
                                return;
                            }
                            try
                            {

                                if (!sucheSemContinuous())
                                {
                                    cb.semAvailabilityChanged(AnzeigeStatus.STOP);
                                    Console.WriteLine("SEM ANGEHALTEN(2)!");
                                    return;
                                }
                                if (readoutStop == true)
                                {
                                    cb.semAvailabilityChanged(AnzeigeStatus.STOP);
                                    Console.WriteLine("SEM ANGEHALTEN(3)!");
                                    return;
                                }
                                if (SemCount > 0)
                                {
                                    //es sind Semgeräte vorhanden
                                    cb.semAvailabilityChanged(AnzeigeStatus.OK);
                                    Console.WriteLine("SEM GEFUNDEN!");
                                }
                                else
                                {
                                    //keine SEM vorhanden
                                    cb.semAvailabilityChanged(AnzeigeStatus.NOSEM);
                                    Console.WriteLine("KEIN SEM(2)!");
                                }
                                // SemCount needs semListe and semTypes from sucheSemContinuous.
                                // After a stop they are null, which is why every stop check
                                // returns before reaching this line.
                                semCount = SemCount;
                            }
                            catch (Exception)
                            {
                                
                            }   
                        }
                        while (semCount == 0);
                    }

                    AnzeigeStatus status = AnzeigeStatus.OK;
                    // Tries the meters in order and stops at the first successful readout. The
                    // method returns after one readout, so continuous updates depend on the caller
                    // starting it again. A NOSEM result ends the for loop, and the while loop then
                    // reconnects.
                    for (int j = 0; j < semTypes.Length && status != AnzeigeStatus.NOSEM; j++)
                    {
                        //Einlesen, falls ein SEM zur Verfügung steht
                        if (semTypes[j] != EnergyMonitoringApp.Geraet.NONE)
                        {
                            chosenSEM = j;
                            Console.WriteLine("SEM AUSLESEN...");
                            status = leseWerte(progressBar);
                            Console.WriteLine("AUSLESEROUTINE BEENDET: " + semWerte.Count);
                            switch (status)
                            {
                                case (AnzeigeStatus.OK):
                                    Console.WriteLine("SEM AUSGELESEN!");
                                    // Marks the device as connected so the next start skips the
                                    // search. disconnect() inside leseWerte has already cleared
                                    // this flag, so the assignment here sets it again.
                                    semConnected = true;
                                    cb.displayValues(semWerte);
                                    return;
                                case (AnzeigeStatus.STOP):
                                    Console.WriteLine("SEM ANGEHALTEN(4)!"); 
                                    allowClockSync = true;
                                    semConnected = false;
                                    cb.semAvailabilityChanged(AnzeigeStatus.STOP);
                                    return;
                                case (AnzeigeStatus.NOSEM):
                                    Console.WriteLine("KEIN SEM(3)!");
                                    allowClockSync = true;
                                    semConnected = false;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                Console.WriteLine("THREAD BEENDET: ");
            }


        }
        //ReadSettings from SEM

        /**
         * <summary>
         * Liest die im Display des SEM-Geräts eingestellten Konfigurationsparameter ein.
         * </summary>
         */
        public void readConfiguration()
        {
            cb.progressChanged(10);
            Thread.Sleep(500);
            cb.progressChanged(20);
            try
            {

                int abortCount = 0;
                // Waits up to 41 × 200 ms (about 8 s) for SemCleanClosed before opening the port.
                // disconnect sets it once the port is free.
                while (!SemCleanClosed)
                {
                    Thread.Sleep(200);
                    if ((abortCount += 1) > 40)
                    {
                        throw new Exception();
                    }
                }
                cb.progressChanged(40);
                semWerte = new Dictionary<string, string>();
                programmingMode();

                cb.progressChanged(50);
                //Intervallzeit
                if (!leseWert("0.8.4", "", "Interval")) throw new Exception();
                cb.progressChanged(60);
                //Messzeit
                if (!leseWert("130.128", "", "MeasureTime")) throw new Exception(); 
                cb.progressChanged(70);
                //Tarif
                if (!leseWert("129.128", "", "Tariff")) throw new Exception();
                cb.progressChanged(80);
                //CO2-Rate
                if (geraet == EnergyMonitoringApp.Geraet.SEM16PLUS)
                    if (!leseWert("133.128", "", "CO2Factor")) throw new Exception();
                cb.progressChanged(90);

                disconnect();
                cb.progressChanged(100);
                cb.displayConfiguration(semWerte);
            }
            catch (Exception ex)
            {
                try
                {
                    disconnect();
                }
                catch { }
                
                MessageBox.Show(Language.getString("semConnectionErrorMessage")
                        + "\n" + Language.getString("semConnectionErrorInstruction1")
                        + "\n" + Language.getString("semConnectionErrorInstruction2")
                        + "\n" + Language.getString("semConnectionErrorInstruction3")
                        + "\n"
                        , Language.getString("semConnectionErrorHead"));
                cb.afterSpecialAction();
                Console.Write(ex.ToString());
            }
        }

        /**
         * <summary>
         * Schreibt die als Parameter übergebenen Konfigurationsdaten in das SEM-Gerät.
         * </summary>
         */
        public void writeConfiguration(object data)
        {
            try
            {
                Dictionary<string, string> values = (Dictionary<string, string>)data;
                cb.progressChanged(10);
                programmingMode();
                cb.progressChanged(20);
                if (values.ContainsKey("Interval")) schreibeWert("0.8.4", values["Interval"]);
                cb.progressChanged(35);
                if (values.ContainsKey("MeasureTime")) schreibeWert("130.128", values["MeasureTime"]);
                cb.progressChanged(50);
                if (values.ContainsKey("Tariff")) schreibeWert("129.128", values["Tariff"]);
                cb.progressChanged(65);
                if (values.ContainsKey("CO2Factor")) schreibeWert("133.128", values["CO2Factor"]);
                cb.progressChanged(80);
                disconnect();
                cb.progressChanged(100);
                cb.afterSpecialAction();
            }
            catch (Exception ex)
            {
                try
                {
                    disconnect();
                }
                catch { }

                MessageBox.Show(Language.getString("semConnectionErrorMessage")
                        + "\n" + Language.getString("semConnectionErrorInstruction1")
                        + "\n" + Language.getString("semConnectionErrorInstruction2")
                        + "\n" + Language.getString("semConnectionErrorInstruction3")
                        + "\n"
                        , Language.getString("semConnectionErrorHead"));
                cb.afterSpecialAction();
                Console.Write(ex.ToString());
            }
        }

        /**
         * <summary>
         * Liest alle SEM-Geräte aus, die an den USB-Ports des Rechners angeschlossen sind.
         * Es wird eine Liste der im System vorhanden SEM-Geräte zurück gegeben.
         * </summary>
         */
        public string[] getDeviceList()
        {
            // Returns the serial number of every FTDI device, not only of SEM meters. The probe
            // happens in sucheSem.
            semStatus = sem.GetNumberOfDevices(ref ftdiDeviceCount);
            ftdiList = new FTDI.FT_DEVICE_INFO_NODE[(int)ftdiDeviceCount];
            sem.GetDeviceList(ftdiList);

            semListe = new string[ftdiList.Length];
            string[] devicesList = new string[ftdiList.Length];
            for (int i = 0; i < ftdiList.Length; i++)
            {
                semListe[i] = ftdiList[i].SerialNumber;
                devicesList[i] = ftdiList[i].SerialNumber;
            }
            return devicesList;
        }

        /**
         * <summary>
         * Dieselbe Methode wie sucheSem(). Einziger Unterschied, sie bricht die Suche ab, wenn das Auslesen angehalten wurde.
         * Die Methode kommt daher im Continousreadout zum Einsatz.
         * </summary>
         * <returns> Gibt ein Boolean zurück, der anzeigt, ob der Sucheablauf unterbrochen wurde oder nicht.</returns>
         * 
         */
        public bool sucheSemContinuous()
        {
            semStatus = sem.GetNumberOfDevices(ref ftdiDeviceCount);
            ftdiList = new FTDI.FT_DEVICE_INFO_NODE[(int)ftdiDeviceCount];
            sem.GetDeviceList(ftdiList);

            semListe = new string[ftdiList.Length];
            semTypes = new EnergyMonitoringApp.Geraet[ftdiList.Length];
            for (int i = 0; i < ftdiList.Length; i++)
            {
                // Checked before each probe. A stop leaves semListe and semTypes null, and
                // SemCount then throws.
                if (readoutStop == true)
                {
                    semListe = null;
                    semTypes = null;

                    return false;
                }
                semListe[i] = ftdiList[i].SerialNumber;
                semTypes[i] = isSEM(ftdiList[i].SerialNumber);
            }
            return true;
        }

        /**
         * <summary>
         * Prüft welche SEM-Geräte im System vorhanden sind und liest deren Seriennummern aus.
         * </summary>
         * */
        public void sucheSem()
        {
            semStatus = sem.GetNumberOfDevices(ref ftdiDeviceCount);
            ftdiList = new FTDI.FT_DEVICE_INFO_NODE[(int)ftdiDeviceCount];
            sem.GetDeviceList(ftdiList);

            semListe = new string[ftdiList.Length];
            semTypes = new EnergyMonitoringApp.Geraet[ftdiList.Length];
            for (int i = 0; i < ftdiList.Length; i++)
            {
                semListe[i] = ftdiList[i].SerialNumber;
                semTypes[i] = isSEM(ftdiList[i].SerialNumber);
            }
        }


        /**
         * <summary>
        * Gibt die Anzahl gefundener SEM-Geräte im System zurück
        * </summary>
         * */
        public int SemCount
        {
            get
            {
                int counter = 0;
                for (int i = 0; i < semListe.Length; i++)
                {
                    if (semTypes[i] != EnergyMonitoringApp.Geraet.NONE) counter++;
                }
                return counter;
            }
        }

        /**
         * <summary>
         * Gibt einen String-Array mit den Seriennummern der verfügbaren SEM-Geräte im System zurück
         * </summary>
         * */
        public string[] SemListe
        {
            get { return semListe; }

        }


        /**
         * <summary>
         * Gibt einen Geräte-Array mit den gefundenen SEM-Geräten zurück
         * </summary>
         * */
        public EnergyMonitoringApp.Geraet[] SemTypes
        {
            get { return semTypes; }

        }

        /**
         * <summary>
         * Prüft, ob es sich bei dem als Parameter übergebene SEM-Gerät in einen gültiges SEM-Gerät handelt,
         * indem die Identifikation des Geräts abgefragt wird.
         * Als Parameter wird die Seriennummer des abzufragenden Geräts übergeben.
         * Es wird der Typ des übergebenen SEM-Geräts zurückgegeben.
         * </summary>
         * */
        public EnergyMonitoringApp.Geraet isSEM(string serialNumber)
        {
            byte[] receiveBuffer = new byte[20];

            try
            {

                // Open the FTDI device
                semStatus = sem.OpenBySerialNumber(serialNumber);
                // Serial settings are 7 data bits, 1 stop bit and even parity. The timeouts are
                // 1000 ms for reads and 0 for writes. Every identification and command exchange
                // relies on these settings.
                sem.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_7, FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_EVEN);
                sem.SetTimeouts(1000, 0);
                // Anfrage für allgemeine Geräteinformationen SEM16 oder SEM16-Plus
                sem.SetBaudRate(300);
                aktuelleBaudrate = 300;
                Thread.Sleep(200);
                sem.Write("/?!\r\n", 5, ref countOut);
                Thread.Sleep(200);
                sem.Read(receiveBuffer, 20, ref countOut);

                // The reply must match "/nzr" at bytes 0-3 and "SEM" at bytes 5-7. Byte 4 gives
                // the type: '5' means SEM16, and any other value means SEM16PLUS. Anything else,
                // including an open that fails, yields NONE with the port closed.
                if (receiveBuffer[0] == '/' && receiveBuffer[1] == 'n' && receiveBuffer[2] == 'z' && receiveBuffer[3] == 'r' && receiveBuffer[5] == 'S' && receiveBuffer[6] == 'E' && receiveBuffer[7] == 'M')
                {
                    // A recognised device is logged off through disconnect(). This adds more than
                    // a second to every positive probe.
                    disconnect();
                    if (receiveBuffer[4] == '5')
                    {
                        return EnergyMonitoringApp.Geraet.SEM16;
                    }
                    else
                    {
                        return EnergyMonitoringApp.Geraet.SEM16PLUS;
                    }
                }
                else
                {
                    sem.Close();
                    return EnergyMonitoringApp.Geraet.NONE; 
                }
            }
            catch (Exception)
            {
                sem.Close();
                return EnergyMonitoringApp.Geraet.NONE;
            }
        }

        /**
         * <summary>
         * Veranlasst eine einzelne SEM mit seriennummer serialNumber zu öffnen.
         * </summary>
         */
        public void oeffneSem(string serialNumber)
        {
            // Open the FTDI device
            sem.OpenBySerialNumber(serialNumber);
            sem.SetBaudRate(300);
            aktuelleBaudrate = 300;
            sem.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_7, FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_EVEN);
            sem.SetTimeouts(1000, 0);
        }


        /**
         * <summary>
         * Ermöglicht das Speichern des Geräts.
         * </summary>
         * */
        public EnergyMonitoringApp.Geraet Geraet
        {
            get { return geraet; }
            set { geraet = value; }
        }

        /**
         * <summary>
         * Ermöglicht das Setzen der Key/Value Paare der Konfiguration und der aktuellen Messwerte.
         * Anmerkung:
         * Konfigurationswerte und Messwerte
         * können im Speicher-Dictionary "SemWerte" abgelegt werden
         * da beide Werte in letztendlich im selben Format übertragen werden
         * </summary>
         * */
        public Dictionary<string, string> SemWerte
        {
            get { return semWerte; }
            set { semWerte = value; }
        }

        /**
         * <summary>
         * Dient zum Auslesen der Rohdaten des SEM-Geräts beim Pairing und Scanning
         * </summary>
         * */
        public void leseRohdaten()
        {
            try
            {
                Thread.Sleep(200);
                programmingMode();
                if (Geraet == EnergyMonitoringApp.Geraet.SEM16PLUS)
                {
                    tempSendepuffer[0] = 1;
                    tempSendepuffer[1] = (byte)'R';
                    tempSendepuffer[2] = (byte)'1';
                    tempSendepuffer[3] = 2;
                    tempSendepuffer[4] = (byte)'1';
                    tempSendepuffer[5] = (byte)'3';
                    tempSendepuffer[6] = (byte)'4';
                    tempSendepuffer[7] = (byte)'.';
                    tempSendepuffer[8] = (byte)'1';
                    tempSendepuffer[9] = (byte)'2';
                    tempSendepuffer[10] = (byte)'8';
                    tempSendepuffer[11] = (byte)'(';
                    tempSendepuffer[12] = (byte)')';
                    tempSendepuffer[13] = 3;
                    // The 14-byte request (SOH R1 STX 134.128() ETX) is sent one byte per write,
                    // with a 1 ms pause between bytes. Timestamps in the loop below are measured
                    // from the last byte received.
                    for (int i = 0; i < 14; i++)
                    {
                        Byte[] workBuffer = new byte[1];
                        workBuffer[0] = tempSendepuffer[i];
                        sem.Write(workBuffer, 1, ref countOut);
                        Thread.Sleep(1);
                    }
                    Thread.Sleep(50);
                    DateTime startDateTime, endDateTime;
                    // The meter answers STX '(' before its memory; these two bytes are read first.
                    // Then the line switches to 8 data bits with no parity because the load profile
                    // arrives as raw binary. Every other exchange uses 7 data bits with even
                    // parity, which is restored below once the transfer has ended.
                    sem.Read(semBuffer, 2, ref countOut);
                    sem.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8, FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_NONE);
                    semBuffer = new byte[200];
                    startDateTime = DateTime.Now;
                    long lastReceiveTime = startDateTime.Ticks;
                    //Auslesen des Binärstrings
                    //Array zum Auslesen der SEM
                    int semOffset = 0;
                    byte[] semReadBuffer = new byte[131702];
                    do
                    {

                        sem.Read(semBuffer, 1, ref countOut);
                        if (countOut >= 1)
                        {
                            startDateTime = DateTime.Now;
                            lastReceiveTime = startDateTime.Ticks;
                            //schreibe in Puffer
                            semReadBuffer[semOffset++] = semBuffer[0];
                            //Für Status
                            ausgabeBytes = semOffset;
                        }
                        endDateTime = DateTime.Now;
                    }
                    while (endDateTime.Ticks - lastReceiveTime < 1000000);
                    sem.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_7, FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_EVEN);
                    //Dekodieren der Binärdaten
                    int readOffset = 0;
                    empfangspuffer.Add(2);
                    //Ausgabe wie von SEM31 erzeugen
                    while (readOffset < semOffset && readOffset < memoryFillLevel)
                    {
                        //Statusbyte oder Timestampdatum erkennen und herausfiltern
                        if (semReadBuffer[readOffset] == 234)
                        {
                            readOffset++;
                            empfangspuffer.Add((byte)'(');
                            int zwischenspeicher = 0x0000; //Für Unterscheidung negativer Zahlen
                            // First value, padded to five digits, with a dot inserted before the
                            // last digit. Example: bytes 0x01 0x2C give 300, which is written as
                            // "00300" and emitted as (0030.0).
                            zwischenspeicher += (semReadBuffer[readOffset++] << 8) + semReadBuffer[readOffset++];
                            string inhalt = (zwischenspeicher).ToString("00000");
                            empfangspuffer.Add((byte)inhalt[0]); empfangspuffer.Add((byte)inhalt[1]); empfangspuffer.Add((byte)inhalt[2]); empfangspuffer.Add((byte)inhalt[3]); empfangspuffer.Add((byte)'.'); empfangspuffer.Add((byte)inhalt[4]);
                            empfangspuffer.Add((byte)')');
                            empfangspuffer.Add((byte)'(');
                            zwischenspeicher = 0x0000;
                            // Second value, with the dot inserted after two digits. Example: 300
                            // is written as "00300" and emitted as (00.300).
                            zwischenspeicher += (semReadBuffer[readOffset++] << 8) + semReadBuffer[readOffset++];
                            inhalt = (zwischenspeicher).ToString("00000");
                            empfangspuffer.Add((byte)inhalt[0]); empfangspuffer.Add((byte)inhalt[1]); empfangspuffer.Add((byte)'.'); empfangspuffer.Add((byte)inhalt[2]); empfangspuffer.Add((byte)inhalt[3]); empfangspuffer.Add((byte)inhalt[4]);
                            empfangspuffer.Add((byte)')');
                            empfangspuffer.Add((byte)'(');
                            zwischenspeicher = 0x0000;

                            // The top bit of the high byte is masked off before the third value is
                            // formatted, so this value stays within 0..32767. It uses the same 4.1
                            // layout as the first value.
                            zwischenspeicher += ((semReadBuffer[readOffset++] & 0x7F) << 8) + semReadBuffer[readOffset++];

                            inhalt = (zwischenspeicher).ToString("00000");
                            empfangspuffer.Add((byte)inhalt[0]); empfangspuffer.Add((byte)inhalt[1]); empfangspuffer.Add((byte)inhalt[2]); empfangspuffer.Add((byte)inhalt[3]); empfangspuffer.Add((byte)'.'); empfangspuffer.Add((byte)inhalt[4]);
                            empfangspuffer.Add((byte)')');
                            // Skips the two trailing bytes of the nine-byte measurement record.
                            // They are not put into the output.
                            readOffset += 2;

                        }
                        //Datumsstring
                        else
                        {
                            empfangspuffer.Add((byte)'P'); empfangspuffer.Add((byte)'.'); empfangspuffer.Add((byte)'0'); empfangspuffer.Add((byte)'1'); empfangspuffer.Add((byte)'(');

                            //Format des Datumstrings ist YYMMDDhhmmss,
                            //wobei YY = Anzahl der Jahre seit 2000

                            String year, month, day, hour, minute, second;
                            // The six date bytes are binary values, YY MM DD hh mm ss, with years
                            // counted from 2000. Each byte is printed with two digits. An invalid
                            // combination makes the DateTime constructor below throw, which aborts
                            // the whole readout.
                            year = semReadBuffer[readOffset++].ToString("00");
                            month = semReadBuffer[readOffset++].ToString("00");
                            day = semReadBuffer[readOffset++].ToString("00");
                            hour = semReadBuffer[readOffset++].ToString("00");
                            minute = semReadBuffer[readOffset++].ToString("00");
                            second = semReadBuffer[readOffset++].ToString("00");



                            // Sonmmerzeit überprüfen
                            DateTime aktuellZeitpunkt = new DateTime((int.Parse(year) + 2000), int.Parse(month), int.Parse(day), int.Parse(hour), int.Parse(minute), int.Parse(second));
                            // The daylight-saving flag comes from this computer's local time zone
                            // rules applied to the meter timestamp. It is written as the first
                            // character of the 13-character timestamp that sem2UnixTime expects.
                            if (aktuellZeitpunkt.IsDaylightSavingTime())
                            {
                                empfangspuffer.Add((byte)'1');
                            }
                            else
                            {
                                empfangspuffer.Add((byte)'0');
                            }

                            empfangspuffer.Add((byte)year[0]); empfangspuffer.Add((byte)year[1]);
                            empfangspuffer.Add((byte)month[0]); empfangspuffer.Add((byte)month[1]);
                            empfangspuffer.Add((byte)day[0]); empfangspuffer.Add((byte)day[1]);
                            empfangspuffer.Add((byte)hour[0]); empfangspuffer.Add((byte)hour[1]);
                            empfangspuffer.Add((byte)minute[0]); empfangspuffer.Add((byte)minute[1]);
                            empfangspuffer.Add((byte)second[0]); empfangspuffer.Add((byte)second[1]);

                            empfangspuffer.Add((byte)')');

                            empfangspuffer.Add((byte)'(');

                            // The status byte is rendered as two hex digits. The measuring interval
                            // that follows is written in decimal, and only its first two digits
                            // are kept.
                            string stateString = semReadBuffer[readOffset++].ToString("X2");
                            empfangspuffer.Add((byte)stateString[0]);
                            empfangspuffer.Add((byte)stateString[1]);
                            empfangspuffer.Add((byte)')');

                            empfangspuffer.Add((byte)'(');
                            string messtakt = semReadBuffer[readOffset++].ToString();
                            empfangspuffer.Add((byte)messtakt[0]);
                            if (messtakt.Length > 1) empfangspuffer.Add((byte)messtakt[1]);
                            empfangspuffer.Add((byte)')');

                            // Everything from here to the end of the line is fixed text. It gives
                            // timestamp lines the same number of bracketed fields as the other
                            // meter type produces. sucheLastgaenge relies on the order: date,
                            // status, interval.
                            empfangspuffer.Add((byte)'(');
                            empfangspuffer.Add((byte)'3');
                            empfangspuffer.Add((byte)')');

                            //Leistung Y |3:1.5*255, Verbrauch im letzten Intervall
                            empfangspuffer.Add((byte)'(');
                            empfangspuffer.Add((byte)'1');
                            empfangspuffer.Add((byte)'.');
                            empfangspuffer.Add((byte)'5');
                            empfangspuffer.Add((byte)')');

                            //Leistungseinheit W |3:1.5*255
                            empfangspuffer.Add((byte)'(');
                            empfangspuffer.Add((byte)'W');
                            empfangspuffer.Add((byte)')');

                            //Leistungsskalierung 1
                            empfangspuffer.Add((byte)'(');
                            empfangspuffer.Add((byte)'1');
                            empfangspuffer.Add((byte)'1');
                            empfangspuffer.Add((byte)'.');
                            empfangspuffer.Add((byte)'5');
                            empfangspuffer.Add((byte)')');

                            //VZ A
                            empfangspuffer.Add((byte)'(');
                            empfangspuffer.Add((byte)'A');
                            empfangspuffer.Add((byte)')');

                            //VW 12.5
                            empfangspuffer.Add((byte)'(');
                            empfangspuffer.Add((byte)'1');
                            empfangspuffer.Add((byte)'2');
                            empfangspuffer.Add((byte)'.');
                            empfangspuffer.Add((byte)'5');
                            empfangspuffer.Add((byte)')');

                            //VV V
                            empfangspuffer.Add((byte)'(');
                            empfangspuffer.Add((byte)'V');
                            empfangspuffer.Add((byte)')');
                        }

                        // Every record, whether measurement or timestamp, ends with CR LF.
                        // sucheLastgaenge counts lines by this pair, and leseLastgang restarts its
                        // field counter at CR.
                        empfangspuffer.Add((byte)13);
                        empfangspuffer.Add((byte)10);
                    }
                    empfangspuffer.Add(3);
                }
                else
                {
                    // For the other meter type, any leftover bytes are read and discarded first.
                    // Then a P.01 request is sent with the value ";", and the text reply is
                    // collected unchanged until a read returns no bytes.
                    sem.Read(semBuffer, 20, ref countOut);
                    tempSendepuffer[0] = 1;
                    tempSendepuffer[1] = (byte)'R';
                    tempSendepuffer[2] = (byte)'5';
                    tempSendepuffer[3] = 2;
                    tempSendepuffer[4] = (byte)'P';
                    tempSendepuffer[5] = (byte)'.';
                    tempSendepuffer[6] = (byte)'0';
                    tempSendepuffer[7] = (byte)'1';
                    tempSendepuffer[8] = (byte)'(';
                    tempSendepuffer[9] = (byte)';';
                    tempSendepuffer[10] = (byte)')';
                    tempSendepuffer[11] = 3;
                    sem.Write(tempSendepuffer, 12, ref countOut);
                    Thread.Sleep(205);
                    Console.WriteLine("\nGo " + countOut);
                    Console.Write("\n\n");
                    do
                    {
                        sem.Read(semBuffer, 1000, ref countOut);
                        for (int i = 0; i < countOut; i++)
                        {
                            empfangspuffer.Add(semBuffer[i]);
                            Console.Write((char)semBuffer[i]);
                        }
                        ausgabeBytes += countOut;
                        Console.Write("\n" + ausgabeBytes);
                    } while (countOut != 0);
                    Console.Write("---> Ausgabe 2: " + empfangspuffer.Count + " \n");

                }
                return;

            }
            catch (Exception e)
            {
                //Thread-Abbruch - Ok, keine Fehlermeldung
                if (!e.GetType().ToString().Equals("System.Threading.ThreadAbortException"))
                    fehlerAusgeben(1);
                return;
            }
            finally
            {
                disconnect();
            }
        }


        /**
         * <summary>
         * Erstellt KDF-Frame zum Auslesen der Werte.
         * </summary>
         */
        private static byte[] erzeugeFrame(string obis, string value)
        {
            // Frame layout: SOH, 'R', '1', STX, OBIS, '(', value, ')', ETX. That is seven fixed
            // bytes, with no block check character. Example: "0.8.4" with "" gives 12 bytes.
            // Characters are cast straight to bytes, so only ASCII input survives unchanged.
            byte[] frame = new byte[7 + obis.Length + value.Length];
            int count = 0;
            frame[count++] = 0x01;
            frame[count++] = (byte)'R';
            frame[count++] = (byte)'1';
            frame[count++] = 0x02;
            for (int i = 0; i < obis.Length; i++)
            {
                frame[count++] = (byte)obis[i];
            }
            frame[count++] = (byte)'(';
            for (int i = 0; i < value.Length; i++)
            {
                frame[count++] = (byte)value[i];
            }
            frame[count++] = (byte)')';
            frame[count] = 0x03;
            return frame;
        }

        /**
         * <summary>
         * Erstellt KDF-Frame zum Setzen der Konfig-Werte.
         * </summary>
         */
        public static byte[] erzeugeWriteFrame(string obis, string value)
        {
            // Same layout as erzeugeFrame, with command 'W' in place of 'R'. Example: "0.8.4" with
            // "15" gives 7 + 5 + 2 = 14 bytes.
            byte[] frame = new byte[7 + obis.Length + value.Length];
            int count = 0;
            frame[count++] = 0x01;
            frame[count++] = (byte)'W';
            frame[count++] = (byte)'1';
            frame[count++] = 0x02;
            for (int i = 0; i < obis.Length; i++)
            {
                frame[count++] = (byte)obis[i];
            }
            frame[count++] = (byte)'(';
            for (int i = 0; i < value.Length; i++)
            {
                frame[count++] = (byte)value[i];
            }
            frame[count++] = (byte)')';
            frame[count] = 0x03;
            return frame;
        }

        /**
         * <summary>
         * Extrahiert misthilfe von '(' und ')' die über die serielle Schnittstelle gelesenen Messwerte.
         * </summary>
         */
        private static string extrahiereWert(byte[] byteArray)
        {
            string rValue = "";
            int i = 0;
            while (byteArray[i] != '(' && byteArray.Length > i - 1) i++;
            i++;
            while (byteArray[i] != ')' && byteArray[i] != 0 && byteArray.Length > i) rValue += ((char)byteArray[i++]).ToString();
            return rValue;
        }

        /**
         * <summary>
         * Schreibt einen einzelnen Wert anhand seiner Obiscode.
         * </summary>
         */
        public void schreibeWert(string obis, string value)
        {
            byte[] frame = erzeugeWriteFrame(obis, value);

            sem.Write(frame, frame.Length, ref countOut);

            Thread.Sleep(50);

            // Auslesen der rückgabe des Geräts (ACK)
            sem.Read(semBuffer, 30, ref countOut);
            if (countOut == 0 || semBuffer[0] != 0x06)
                throw new Exception("SEM did not accept " + obis + "(" + value + ")");
        }

        /**
         * <summary>
         * Liest einen einzelnen Wert anhand seiner Obiscode aus.
         * </summary>
         */
        public bool leseWert(string obis, string value, string name)
        {

            string wert = "NICHT DEFINIERT!";
            long antwortgenerierDauer = 0;
            // Up to three attempts. The first byte must arrive within 500 ms. After that, reading
            // stops at ETX or after 50 ms without a new byte. Replies longer than 60 bytes throw
            // and count as a failed attempt. After the final failure, false is returned and
            // nothing is stored.
            for (int i = 0; i < 3; i++)
            {

                try
                {
                    Thread.Sleep(50);
                    //Frame vorbereiten
                    byte[] frame = erzeugeFrame(obis, value);
                    sem.Write(frame, frame.Length, ref countOut);
                    Console.Write(obis + " ");
                    byte[] wertBuffer = new byte[60];
                    int wertOffset = 0;
                    //Timeout-Stop-Zeit bleibt an dieser struktur so best :)
                    DateTime startDateTime, endDateTime;
                    //Warten auf den den ersten Empfangsbyte, falls das SEM-Gerät die Startsequenz sendet.
                    startDateTime = DateTime.Now;
                    do
                    {
                        sem.Read(semBuffer, 1, ref countOut);
                        endDateTime = DateTime.Now;
                        antwortgenerierDauer = ((endDateTime.Ticks) - (startDateTime.Ticks)) / 10000L;
                    }
                    while (countOut == 0 && antwortgenerierDauer < 500);
                    //Exception, wenn das SEM-Gerät wohl nicht geantwortet hat
                    if (antwortgenerierDauer >= 500)
                    {
                        sem.Read(semBuffer, 100, ref countOut);
                        throw new Exception();
                    }

                    startDateTime = DateTime.Now;
                    //Lesen der Wertestrings
                    do
                    {
                        
                        sem.Read(semBuffer, 1, ref countOut);
                        if (countOut == 1)
                        {
                            startDateTime = DateTime.Now;
                            wertBuffer[wertOffset++] = semBuffer[0];
                            
                        }
                        endDateTime = DateTime.Now;
                        antwortgenerierDauer = ((endDateTime.Ticks) - (startDateTime.Ticks)) / 10000L;
                        if (semBuffer[0] == 3 && wertOffset != 0)
                            break;
                    }
                    while (antwortgenerierDauer < 50);

                    wert = extrahiereWert(wertBuffer);

                    Console.WriteLine(name + " " + wert + " " + i);
                    if (wert.CompareTo("ERROR_invalid_command") != 0 && wert.CompareTo("ERROR_invalid_address") != 0 && wert.CompareTo("ERROR_invalid_data") != 0)
                    {
                        // Dictionary.Add throws if name is already present. That exception lands
                        // in the catch below, so a duplicate name uses up the retries and returns
                        // false.
                        semWerte.Add(name, wert);
                        return true;
                    }
                    else
                    {
                        // An ERROR reply drains the port and restarts the whole session: log off,
                        // reopen, handshake. The session may then use a different baud rate.
                        Thread.Sleep(100);
                        sem.Read(semBuffer, 100, ref countOut);
                        disconnect();
                        programmingMode();
                    }


                }
                catch (Exception)
                {
                    sem.Read(semBuffer, 100, ref countOut);
                    Thread.Sleep(50);
                }
            }

            sem.Read(semBuffer, 100, ref countOut);
            Thread.Sleep(200);
            return false;
        }

        public bool ReadoutStop
        {
            get { return readoutStop; }
            set { readoutStop = value; }
        }

        public void startReadout()
        {
            readoutStop = false;
        }

        public void stopReadout()
        {
            readoutStop = true;
        }

        public void toggleReadout()
        {
            readoutStop = !readoutStop;
        }

        public enum AnzeigeStatus { STOP, OK, NOSEM, CONFREAD, CONFWRITE, CLOCKSYN, NOTHING }
        /**
        * <summary>
        * Liest alle relevanten werte aus und speichert sie.
        *  </summary>
        */
        public AnzeigeStatus leseWerte(ProgressBar progressBar)
        {
            try
            {
                // Each value is read only while readoutStop is false. A stop returns STOP at once
                // after logging off. Single leseWert failures are ignored, so OK can come with an
                // incomplete semWerte. Only an exception from the handshake gives NOSEM. finally
                // calls disconnect() a second time after the early log-off.
                SemWerte.Clear();
                programmingMode();

                Console.WriteLine("BAUDRATE: " + aktuelleBaudrate);

                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                leseWert("1.7.1", "", "aktLeistung");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                leseWert("1.8.1", "", "arbeitGesamt");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                leseWert("11.7", "", "aktStrom");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                leseWert("12.7", "", "aktSpannung");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                leseWert("14.7", "", "aktFrequenz");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                // Reached only when programmingMode has identified the device as SEM16PLUS.
                if (geraet == EnergyMonitoringApp.Geraet.SEM16PLUS)
                {
                    leseWert("13.7", "", "aktLeistungsfaktor");
                    if (readoutStop == true)
                    {
                        disconnect();
                        return AnzeigeStatus.STOP;
                    }
                    leseWert("132.128", "", "aktPhasenwinkel");
                    if (readoutStop == true)
                    {
                        disconnect();
                        return AnzeigeStatus.STOP;
                    }
                    leseWert("133.129", "", "co2");
                    if (readoutStop == true)
                    {
                        disconnect();
                        return AnzeigeStatus.STOP;
                    }
                    leseWert("3.7.1", "", "blindLeistungPos");
                    if (readoutStop == true)
                    {
                        disconnect();
                        return AnzeigeStatus.STOP;
                    }
                    leseWert("4.7.1", "", "blindLeistungNeg");
                    if (readoutStop == true)
                    {
                        disconnect();
                        return AnzeigeStatus.STOP;
                    }
                    leseWert("9.7.1", "", "scheinLeistung");
                    if (readoutStop == true)
                    {
                        disconnect();
                        return AnzeigeStatus.STOP;
                    }
                }
                leseWert("129.129", "", "kostenProJahr");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                leseWert("129.130", "", "kosten");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                leseWert("130.130", "", "messDauerGesamt");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                leseWert("130.131", "", "messDauerOn");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }

                //Datum
                leseWert("0.9.2", "", "datum");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }
                //Uhrzeit
                leseWert("0.9.1", "", "uhrzeit");
                if (readoutStop == true)
                {
                    disconnect();
                    return AnzeigeStatus.STOP;
                }

                return AnzeigeStatus.OK;
            }
            catch (Exception)
            {
                Console.WriteLine("NOSEM-EXCEPTION!");
                return AnzeigeStatus.NOSEM;
            }
            finally
            {
                disconnect();
            }
        }

        /**
         * <summary>
         * Methode zum Synchronisieren der Systemuhr mit der Uhrzeit im SEM-Gerät. Dabei wird das Datum und die Uhrzeit mit Hilfe eines KDF-Frames in den SEM-Speicher geschrieben.
         * </summary>
         */
        public void synchronize()
        {
            
            try
            {
                cb.progressChanged(10);
                programmingMode();
                cb.progressChanged(30);
                DateTime now = DateTime.Now;

                //Codesegemt aus leseWert - START
                bool datumGelungen = false, uhrzeitGelungen = false;
                int counter = 0;
                do
                {
                    if (!datumGelungen)
                    {
                        //Frame vorbereiten
                        byte[] frame = erzeugeWriteFrame("0.9.2", now.ToString("yyMMdd"));
                        sem.Write(frame, frame.Length, ref countOut);

                        Thread.Sleep(50);

                        // Auslesen der rückgabe des Geräts (ACK)
                        sem.Read(semBuffer, 30, ref countOut);
                        // 0x06 (ACK) as the first byte marks success. Date and time are retried
                        // independently, up to four rounds in total. Both use the single DateTime
                        // captured above, so a retried time write sends a time that is already
                        // past.
                        if (countOut > 0 && semBuffer[0] == 6)
                        {
                            datumGelungen = true;
                            cb.progressChanged(50);
                        }
                    }

                    if (!uhrzeitGelungen)
                    {
                        //Frame vorbereiten
                        byte[] frame = erzeugeWriteFrame("0.9.1", now.ToString("HHmmss"));
                        sem.Write(frame, frame.Length, ref countOut);
                        Thread.Sleep(50);

                        // Auslesen der rückgabe des Geräts (ACK)
                        sem.Read(semBuffer, 30, ref countOut);
                        if (countOut > 0 && semBuffer[0] == 6)
                        {
                            uhrzeitGelungen = true;
                            cb.progressChanged(50);
                        }
                    }
                    //codesegemt aus leseWert - ENDE
                    counter++;
                    // After four rounds without both acknowledgements, this falls into the error
                    // dialog.
                    if (counter > 3) throw new Exception();

                }
                while (!(datumGelungen & uhrzeitGelungen));
                cb.progressChanged(70);
                disconnect();
                cb.progressChanged(100);
                MessageBox.Show(Language.getString("semClockSyncSucess"));
                cb.afterSpecialAction();
            }
            catch (Exception)
            {
                try
                {
                    disconnect();
                }
                catch { }

                MessageBox.Show(Language.getString("semConnectionErrorMessage")
                        + "\n" + Language.getString("semConnectionErrorInstruction1")
                        + "\n" + Language.getString("semConnectionErrorInstruction2")
                        + "\n" + Language.getString("semConnectionErrorInstruction3")
                        + "\n"
                        , Language.getString("semConnectionErrorHead"));
                cb.afterSpecialAction();
            }

        }

        /**
         * <summary>
         * Methode zum Auslesen eines Lastgangs anhand des Zeitstempels des ersten Lastprofilsatzes,
         * mittels des kompletten Pufferinhalts der Daten aus dem Datenfeld empfangspuffer.
         * Der Pufferinhalt muss zuvor mit der Methode leseRohdaten() gefüllt werden.
         * Die mit der Methode leseRohdaten() eingelesenen aber noch nicht normierten Werte müssen mit der Methode leseLastgang() normiert werden.
         * Hierbei werden die Werte ins Datenfeld LastgangNormiert abgelegt und es wird ein Zeitstempel für jeden Wert ins Datenfeld Timestamp erzeugt.
         *  </summary>
         * 
         * <param name="zeitstempel">Bestimmt den Zeitstempel des ersten Lastprofilsatzes eines ganzen Lastprofilsatz-Blocks. Anhand dieser Information
         * erfolgt das Normieren.</param>
         */
        public void leseLastgang(long zeitstempel)
        {
            try
            {
                int posEnde = 0;
                int feldNr = 0;
                //BEstimmung Position im Puffer, wo der erste Wert des Lastprofilsatzes(des ausgewählten Lastgangs) beginnt!                
                string zwischenspeicher = "";
                // sucheLpNr is evaluated several times. It returns the first block starting at or
                // after zeitstempel, or block 0 if there is none. The range runs up to the byte
                // before the next block's timestamp, or to the end of the buffer for the last
                // block.
                int posStart = position[sucheLpNr(zeitstempel)];
                if (sucheLpNr(zeitstempel) < position.Count - 1)
                {
                    posEnde = position[sucheLpNr(zeitstempel) + 1] - 1;
                }
                else posEnde = (empfangspuffer.Count - 1);
                for (int i = posStart; i < posEnde && i < empfangspuffer.Count; i++)
                {
                    //überspringe das Startbyte
                    if (empfangspuffer[i] == 2)
                    {
                        i++;
                    }

                    //überspringe die Zeitstempelzeile
                    if (empfangspuffer[i] == 'P')
                    {
                        // Skips a whole timestamp line up to its LF. The LF is then left for the
                        // loop to pass over.
                        while (empfangspuffer[i] != 10)
                        {
                            i++;
                        }
                    }
                    //lies Leistungswert
                    if (empfangspuffer[i] == '(')
                    {
                        i++;
                        while (empfangspuffer[i] != ')')
                        {
                            zwischenspeicher += ((char)empfangspuffer[i]).ToString();
                            i++;
                        }
                        // Only the first bracketed field of each line is stored, and feldNr resets at
                        // CR. With the layout from leseRohdaten, that is the 4.1-formatted first
                        // value.
                        if (feldNr == 0)
                        {
                            LastgangNormiert.Add(string2double(zwischenspeicher));
                            // The timestamp is the block start plus interval minutes times the
                            // number of values already in Timestamp, minus one second. Timestamp
                            // is not cleared here, so the result only lines up when Timestamp is
                            // empty before each block is read. Example: a start of 1000000 with an
                            // interval of 15 gives 999999 for the first value and 1000899 for the
                            // second.
                            Timestamp.Add((startZeiten[sucheLpNr(zeitstempel)] + ((Intervalle[sucheLpNr(zeitstempel)] * 60) * (Timestamp.Count))) - 1);
                        }
                        feldNr++;
                        zwischenspeicher = "";

                    }
                    if (empfangspuffer[i] == 13)
                    {
                        feldNr = 0;
                        i++;
                    }


                }

            }
            catch (Exception) { }
        }

        /**
         *<summary>
         * Gibt an, ob eine Verbindung zum SEM-Gerät besteht.
         *</summary>
         * */
        public bool SemConnected
        {
            get { return semConnected; }
            set { semConnected = value; }
        }

        /**
         *<summary>
         *Sich von der SEM trennen.
         *</summary>
         *
         */
        public void disconnect()
        {
            // Waits one second before logging off so any reply still in transit can arrive first.
            // The sign-off frame is SOH 'B' '0' ETX. Each byte goes out on its own, followed by a
            // busy-wait of 10000 ticks, which is one millisecond. The whole frame is sent twice,
            // 200 ms apart, and only then is the port closed. byteAbstaende and letzteZeit only hold the
            // microsecond gaps between bytes for the console log.
            Thread.Sleep(1000);
            byte[] abmeldeFrame = new byte[4];
            abmeldeFrame[0] = 1;
            abmeldeFrame[1] = (byte)'B';
            abmeldeFrame[2] = (byte)'0';
            abmeldeFrame[3] = 3;
            byte[] sendeByte = new byte[1];
            long[] byteAbstaende = new long[4];

            DateTime zeitstempel;
            long letzteZeit = ((DateTime.Now.Ticks) / 10);
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    sendeByte[0] = (abmeldeFrame[j]);
                    sem.Write(sendeByte, 1, ref countOut);
                    zeitstempel = DateTime.Now;
                    long sendeTicks = zeitstempel.Ticks;
                    do
                    {
                        zeitstempel = DateTime.Now;
                    }
                    while ((zeitstempel.Ticks) - (sendeTicks) < (10000));
                    byteAbstaende[j] = (((zeitstempel.Ticks) / 10) - letzteZeit);
                    zeitstempel = DateTime.Now;
                    letzteZeit = ((zeitstempel.Ticks) / 10);
                }
                for (int k = 0; k < 4; k++) Console.Write(" " + byteAbstaende[k]);
                Thread.Sleep(200);
            }
            // semConnected is cleared here on every call, so any path that ends in disconnect()
            // forces the next continuousReadout pass to search for devices again.
            sem.Close();
            semConnected = false;
            SemCleanClosed = true;

            Console.WriteLine(" VERBINDUNG GESCHLOSSEN: ");
        }
        

        /**
         * <summary>
         *Durchsucht empfangspuffer nach Lastprofilzeitstempeln und füllt startZeiten und position
         * </summary>
         * @return boolean
         */
        public bool sucheLastgaenge()
        {
            int zeilenlaenge = 0;
            string datum = "";
            string lastDatum = "";
            string zwischen = "";
            string messtakt = "";
            string sessionID = "0";
            string zwischenseriennummer = "1";
            int letzterZeitstempelSichtbarkeitZaehler = 0;

            Console.WriteLine("\n\nEmpfangene Lastprofil-Daten:");
            for (int i = 0; i < empfangspuffer.Count; i++)
            {

                if (empfangspuffer[i] == 2)
                {
                    i++;
                }

                if (empfangspuffer[i] == 'P')
                {
                    datum = "";
                    zwischen = "";
                    messtakt = "";
                    int aktuellePosition = i;
                    letzterZeitstempelSichtbarkeitZaehler++;
                    // Skips "P.01(" (five characters), so the loop below reads the 13-character
                    // timestamp. A timestamp text of "ERROR" aborts the search and returns false.
                    i += 5;

                    while (empfangspuffer[i] != ')')
                    {
                        datum += ((char)empfangspuffer[i++]).ToString();
                        if (datum.Equals("ERROR")) return false;
                    }
                    // Each "+= 2" steps over ")(" into the next bracketed field. Fields must come
                    // in this order: date, status, interval, and then the two fields read at the end
                    // of this block.
                    i += 2;
                    while (empfangspuffer[i] != ')') { zwischen += ((char)empfangspuffer[i++]).ToString(); }
                    i += 2;
                    while (empfangspuffer[i] != ')') { messtakt += ((char)empfangspuffer[i++]).ToString(); }
                    Console.WriteLine("ALT: " + sem2UnixTime(lastDatum) + " NEU " + sem2UnixTime(datum));

                    // A timestamp starts a new load profile block only if it lies past the end of
                    // the previous block. The end is the previous start plus the number of lines
                    // since then times the interval in seconds. Both sides are compared in units
                    // of 100 s, with 1 subtracted from the new side. Example: a start of 1000000,
                    // 4 lines and an interval of 15 give an expected 1003600, so 36; a new stamp
                    // must give 38 or more after the subtraction. Timestamps that do not pass this
                    // test are treated as part of the running block.
                    if ((lastDatum != "") && sem2UnixTime(datum) / 100 - 1 > (sem2UnixTime(lastDatum) + zeilenlaenge * Convert.ToInt32(messtakt) * 60) / 100)
                    {
                        // A block is marked invisible when it holds fewer than two lines that are
                        // not timestamp lines. The counter includes the timestamp line that closed
                        // the block.
                        if ((zeilenlaenge - letzterZeitstempelSichtbarkeitZaehler) < 2)
                        {
                            sichtbarkeiten.Add(false);
                        }
                        else sichtbarkeiten.Add(true);
                        //Zeitstempelposition muss hinzugefügt werden sonst gibt es einen Fehler
                        position.Add(aktuellePosition);
                        Intervalle.Add(Convert.ToInt32(messtakt));
                        startZeiten.Add(sem2UnixTime(datum));
                        lastprofilSaetze.Add(zeilenlaenge - letzterZeitstempelSichtbarkeitZaehler);
                        zeilenlaenge = 0;
                        letzterZeitstempelSichtbarkeitZaehler = 0;
                    }
                    else if (lastDatum == "")
                    {
                        position.Add(aktuellePosition);
                        Intervalle.Add(Convert.ToInt32(messtakt));
                        startZeiten.Add(sem2UnixTime(datum));
                        lastprofilSaetze.Add(zeilenlaenge);
                        letzterZeitstempelSichtbarkeitZaehler = 0;
                        zeilenlaenge = 0;

                    }

                    lastDatum = datum;

                    //Status und Profilkennung überspringen
                    i += 2;
                    while (empfangspuffer[i] != ')') { sessionID += empfangspuffer[i++].ToString(); }
                    i += 2;
                    zwischenseriennummer = "";
                    while (empfangspuffer[i] != ')') { zwischenseriennummer += ((char)empfangspuffer[i++]).ToString(); }
                }

                // Lines are counted by CR LF pairs. The counter resets whenever a new block
                // starts, so zeilenlaenge is always relative to the most recent block start.
                if (empfangspuffer[i] == 10 && empfangspuffer[i - 1] == 13)
                {
                    zeilenlaenge++;
                }
            }
            // Adds the visibility entry for the last block. That block has no following timestamp
            // to close it, so one extra line is subtracted, which the earlier check does not do.
            // sichtbarkeiten therefore gets one entry more than position.
            if ((zeilenlaenge - letzterZeitstempelSichtbarkeitZaehler - 1) < 2) sichtbarkeiten.Add(false); else sichtbarkeiten.Add(true);
            Console.WriteLine(" \n\n\nEs sind " + startZeiten.Count + " Lastgänge vorhanden");
            Console.WriteLine(" Die Startzeiten sind");
            for (int i = 0; i < startZeiten.Count; i++)
            {
                Console.Write(startZeiten[i] + " ");
            }
            Console.WriteLine("\nZeile: " + zeilenlaenge);
            for (int i = 0; i < position.Count; i++)
            {
                Console.Write(position[i] + " ");
            }

            Console.WriteLine("\n\n");
            return true;
        }

        public void anfrage(string anfrage)
        {
        }

        public string byteArrayToString(byte[] input)
        {
            return System.Text.Encoding.ASCII.GetString(input);
        }

        /// <summary>
        /// Wandelt den SEM internen Zeitstempel in einen UNIX-Zeitstempel um.
        /// Das erste Zeichen ist die Sommerzeitkennung, danach folgt YYMMDDhhmmss.
        /// </summary>
        public long sem2UnixTime(string semTime)
        {
            long ergebnis = 0;
            // Only a 13-character string is converted. Any other length returns 0. Character 0 is
            // the daylight-saving flag; it is checked to be a digit but otherwise ignored. The
            // rest is YYMMDDhhmmss with years from 2000. The result counts seconds since 1970
            // without any time zone shift.
            if (semTime.Length == 13)
            {
                Convert.ToInt32(semTime[0].ToString());
                int jahr = Convert.ToInt32(semTime[1].ToString() + semTime[2].ToString());
                int monat = Convert.ToInt32(semTime[3].ToString() + semTime[4].ToString());
                int tag = Convert.ToInt32(semTime[5].ToString() + semTime[6].ToString());
                int stunde = Convert.ToInt32(semTime[7].ToString() + semTime[8].ToString());
                int minute = Convert.ToInt32(semTime[9].ToString() + semTime[10].ToString());
                int sekunde = Convert.ToInt32(semTime[11].ToString() + semTime[12].ToString());
                ergebnis = (long)(new DateTime(2000 + jahr, monat, tag, stunde, minute, sekunde) - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            }
            return ergebnis;
        }

        /// <summary>
        ///  Sucht den nähsten Lastprofil-Zeitstempel, der nächster ist als der als Parameter übergebene Zeitstempel.
        /// </summary>
        public int sucheLpNr(long zeitstempel)
        {
            int ergebnis = 0;
            for (int i = 0; i < startZeiten.Count; i++)
            {
                // Assumes startZeiten is in ascending order, as sucheLastgaenge fills it in buffer
                // order.
                if (startZeiten[i] >= zeitstempel)
                {
                    ergebnis = i;
                    break;
                }
            }
            return ergebnis;
        }

        /// <summary>
        /// Konvertiert einen SEM-String in eine Zahl.
        /// </summary>
        public double string2double(string zahl)
        {
            return double.Parse(zahl, System.Globalization.CultureInfo.InvariantCulture);
        }

        ///<summary>
        ///Prüft ob am ausgewählten Port ein SEM steckt.
        ///</summary>
        public void CheckDevice()
        {
            try
            {
                sem.Write("/?!\r\n", 5, ref countOut);

                Thread.Sleep(200);
                sem.Read(semBuffer, 20, ref countOut);
                Console.Write("-----> Ausgabe1: ");
                for (int i = 4; i < semBuffer.Length; i++)
                {
                    Console.Write((char)(semBuffer[i]));
                }
                // Unlike isSEM, this only looks at byte 4: '7' means SEM16PLUS and '5' means
                // SEM16. The port is closed in every case.
                if (semBuffer[4] == '7')
                {
                    geraet = EnergyMonitoringApp.Geraet.SEM16PLUS;
                }
                else if (semBuffer[4] == '5')
                {
                    geraet = EnergyMonitoringApp.Geraet.SEM16;
                }
                else
                {
                    geraet = EnergyMonitoringApp.Geraet.NONE;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                sem.Close();
            }

        }

        /// <summary>
        /// Ermöglicht das Setzen des Datenfelds position.
        /// </summary>
        public List<int> Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Veranlasst das Setzen des Datenfelds sichtbarkeiten.
        /// </summary>
        public List<bool> Sichtbarkeiten
        {
            get { return sichtbarkeiten; }
            set { sichtbarkeiten = value; }
        }

        /// <summary>
        /// Veranlasst das Setzen des Datenfelds semNr.
        /// </summary>
        public int SemNr
        {
            get { return semNr; }
            set { semNr = value; }
        }

        /// <summary>
        /// Veranlasst das Setzen des Datenfelds startZeiten.
        /// </summary>
        public List<long> StartZeiten
        {
            get { return startZeiten; }
            set { startZeiten = value; }
        }

        ///<summary>
        ///Ermöglicht das Setzen der Anzahl Bytes der letzten Datenübertragung.
        ///</summary>
        public long AusgabeBytes
        {
            get { return ausgabeBytes; }
            set { ausgabeBytes = value; }
        }

        /// <summary>
        /// Fragt die maximale Anzahl der im Lastprofil-Speicher des SEM-Geräts abgelegten Daten ab.
        /// </summary>
        public int MaxDaten
        {
            get
            {
                try
                {
                    programmingMode();

                    sem.Read(semBuffer, 20, ref countOut);
                    tempSendepuffer[0] = 1;
                    tempSendepuffer[1] = (byte)'R';
                    tempSendepuffer[2] = (byte)'1';
                    tempSendepuffer[3] = 2;
                    tempSendepuffer[4] = (byte)'1';
                    tempSendepuffer[5] = (byte)'3';
                    tempSendepuffer[6] = (byte)'1';
                    tempSendepuffer[7] = (byte)'.';
                    tempSendepuffer[8] = (byte)'1';
                    tempSendepuffer[9] = (byte)'2';
                    tempSendepuffer[10] = (byte)'8';
                    tempSendepuffer[11] = (byte)'(';
                    tempSendepuffer[12] = (byte)')';
                    tempSendepuffer[13] = 3;
                    sem.Write(tempSendepuffer, 14, ref countOut);
                    Thread.Sleep(250);
                    sem.Read(semBuffer, 20, ref countOut);

                    string zahl = "";
                    int i = 0;
                    while (semBuffer[i] != '(' && semBuffer.Length > i - 2) i++;
                    i++;
                    while (semBuffer[i] >= '0' && semBuffer[i] <= '9')
                    {
                        zahl += ((char)semBuffer[i]).ToString();
                        i++;
                    }
                    maxDaten = int.Parse(zahl);

                    //Ausloggen
                    tempSendepuffer[0] = 1;
                    tempSendepuffer[1] = (byte)'B';
                    tempSendepuffer[2] = (byte)'0';
                    tempSendepuffer[3] = 3;
                    sem.Write(tempSendepuffer, 4, ref countOut);
                    sem.Close();
                    memoryFillLevel = maxDaten;
                    return maxDaten;
                }
                catch (Exception)
                {
                    fehlerAusgeben(1);
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// Ausgabe einer Fehlermeldung, die grundsätzlich nur aufgerufen wird falls die Verbindung zum SEM verloren ging während ein Datentransfer stattfand.
        /// </summary>
        public void fehlerAusgeben(int fehlerCode)
        {
            if (fehlerCode == 1)
            {
                MessageBox.Show(Language.getString("semConnectionErrorMessage")
                        + "\n" + Language.getString("semConnectionErrorInstruction1")
                        + "\n" + Language.getString("semConnectionErrorInstruction2")
                        + "\n" + Language.getString("semConnectionErrorInstruction3")
                        + "\n"
                        , Language.getString("semConnectionErrorHead"));
                sem.Close();
            }
        }

        public void programmingMode()
        {
            // Every session starts at 300 baud with the sign-on "/?!" CR LF. Character 4 of the
            // identification reply selects the meter type: '7' or '5'. Anything else throws before
            // any mode switch is sent.
            Thread.Sleep(500);
            // chosenSEM indexes semListe, so one of the search methods must have filled semListe
            // first.
            oeffneSem(semListe[chosenSEM]);
            sem.Write("/?!\r\n", 5, ref countOut);
            Thread.Sleep(200);

            semBuffer = new byte[1000];
            sem.Read(semBuffer, 20, ref countOut);
            // The option acknowledge is ACK, '0', a baud-rate character, a mode character, CR LF.
            // Mode '1' is programming mode. The baud character is taken from the meter's own
            // reply, and the local rate is switched to match right after: 38400 for '7', 9600
            // otherwise.
            tempSendepuffer[0] = 0x06;
            tempSendepuffer[1] = (byte)'0';
            //SEM16-Plus
            if (semBuffer[4] == '7')
            {
                tempSendepuffer[2] = (byte)'7';
            }
            //SEM16
            else if (semBuffer[4] == '5')
            {
                tempSendepuffer[2] = (byte)'5';
            }
            else throw new Exception();
            tempSendepuffer[3] = (byte)'1';
            tempSendepuffer[4] = 0x0D;
            tempSendepuffer[5] = 0x0A;
            sem.Write(tempSendepuffer, 6, ref countOut);
            byte[] ackBuffer = new byte[1];
            // The acknowledge byte is read but not checked. Success is only proven by the first
            // reply that arrives at the new baud rate.
            sem.Read(ackBuffer, 1, ref countOut);
            Console.WriteLine("\n\n\n ACK:" + countOut);

            if (semBuffer[4] == '7')
            {
                Console.WriteLine("\n High Speed Mode ");
                sem.SetBaudRate(38400);
                aktuelleBaudrate = 38400;
                // Also overwrites geraet. Code that branches on geraet after this call sees the
                // type reported by the meter, not the type set from outside.
                geraet = EnergyMonitoringApp.Geraet.SEM16PLUS;
            }
            else
            {
                Console.WriteLine("\n Standard Mode ");
                sem.SetBaudRate(9600);
                aktuelleBaudrate = 9600;
                geraet = EnergyMonitoringApp.Geraet.SEM16;
            }
        }


        public void manufacterMode()
        {
            oeffneSem(semListe[chosenSEM]);
            sem.Write("/?!\r\n", 5, ref countOut);
            Thread.Sleep(200);

            sem.Read(semBuffer, 20, ref countOut);
            tempSendepuffer[0] = 0x06;
            tempSendepuffer[1] = (byte)'0';
            //SEM16-Plus
            if (semBuffer[4] == '7')
            {
                tempSendepuffer[2] = (byte)'7';
            }
            //SEM16
            else if (semBuffer[4] == '5')
            {
                tempSendepuffer[2] = (byte)'5';
            }
            else throw new Exception();
            // Same handshake as programmingMode, but with mode character '6' and a 200 ms pause
            // before reading the acknowledge. geraet is not updated here.
            tempSendepuffer[3] = (byte)'6';
            tempSendepuffer[4] = 0x0D;
            tempSendepuffer[5] = 0x0A;
            sem.Write(tempSendepuffer, 6, ref countOut);
            Thread.Sleep(200);
            byte[] ackBuffer = new byte[1];
            sem.Read(ackBuffer, 1, ref countOut);
            Console.WriteLine("\n\n\n ACK:" + ackBuffer[0]);
            //High-Speed-Mode
            if (semBuffer[4] == '7')
            {
                Console.WriteLine("\n High Speed Mode ");
                sem.SetBaudRate(38400);
                aktuelleBaudrate = 38400;
            }
            //Standard-Mode
            else
            {
                Console.WriteLine("\n Standard Mode ");
                sem.SetBaudRate(9600);
                aktuelleBaudrate = 9600;
            }
        }
        
    }
}
