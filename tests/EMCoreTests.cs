/*
 * Exercises the EMCore readout classes against SEM meters described by the text lines
 * SemSimulation writes, and against a TCP listener that answers like a MUC unit. Each SEM test
 * builds an AuslesenSem, finds the meters with sucheSem or getDeviceList, and then reads. Present
 * values land in SemWerte, configuration reaches the AuslesenCallback, and raw memory is split
 * into load profiles. The load-profile test hands the chosen profile to Lastgang and then
 * KostenBerechnen to check the energy and cost arithmetic. Calls that may raise a modal message
 * box run inside a MessageBoxCloser, so the test thread is not left waiting on the box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EMCore;
using EnergyMonitoringApp;
using Xunit;

namespace EnergyMonitor.Tests
{
    /// <summary>Closes the message boxes AuslesenSem shows, while it is not disposed.</summary>
    sealed class MessageBoxCloser : IDisposable
    {
        volatile bool stop;
        readonly Thread thread;

        public MessageBoxCloser()
        {
            // Every 100 ms the loop looks for open forms whose type is declared inside MessageBox
            // and posts Close to them with BeginInvoke, so each box is closed on the thread that
            // owns it.
            thread = new Thread(() =>
            {
                while (!stop)
                {
                    Thread.Sleep(100);
                    try
                    {
                        // ToArray takes a snapshot because OpenForms can change while boxes open
                        // and close; an InvalidOperationException from that is dropped, and the
                        // next pass tries again.
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                            if (f.GetType().DeclaringType == typeof(MessageBox)) f.BeginInvoke((Action)f.Close);
                    }
                    catch (InvalidOperationException) { }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose() { stop = true; thread.Join(); }
    }

    class AuslesenCallback : IAuslesenCallback
    {
        public Dictionary<string, string> Configuration;
        public void displayValues(Dictionary<string, string> werte) { }
        public void semAvailabilityChanged(AuslesenSem.AnzeigeStatus status) { }
        public void displayConfiguration(Dictionary<string, string> werte) { Configuration = new Dictionary<string, string>(werte); }
        public void progressChanged(int progress) { }
        public void afterSpecialAction() { }
    }

    /// <summary>Jobs 19-21: EMCore's AuslesenSem, Lastgang and KostenBerechnen with the simulated SEM meters.</summary>
    public class EMCoreTests
    {
        /// <summary>
        /// One SEM16PLUS meter. Its register values 24 and 0.485 come back as MeasureTime and
        /// CO2Factor in the configuration test, and its last sample line supplies the present
        /// values.
        /// </summary>
        static readonly string[] Plus = { "meter FT01 SEM16PLUS 15", "register 129.128 0.3000", "register 130.128 24",
            "register 133.128 0.485", "register 14.7 50.00",
            "2024-03-04 08:00 120.0 0.610 231.2 35.0", "2024-03-04 08:15 1880.0 8.050 229.6 -12.5" };
        /// <summary>
        /// A SEM16 meter with a run of three samples and, after a gap, a run of two, which
        /// sucheLastgaenge finds as two load profiles.
        /// </summary>
        static readonly string[] Sem16 = { "meter FT02 SEM16 15", "register 14.7 49.98",
            "2024-03-05 18:00 60.0 0.300 230.0", "2024-03-05 18:15 2100.0 9.200 228.5", "2024-03-05 18:30 980.0 4.300 230.4",
            "2024-03-06 07:00 55.0 0.280 231.5", "2024-03-06 07:15 57.5 0.290 231.2" };

        [Fact]
        public void FoundMeterGivesItsPresentValues()
        {
            SemSimulation.Use(Plus);
            AuslesenSem sem = new AuslesenSem();
            sem.sucheSem();
            Assert.Equal(new[] { Geraet.SEM16PLUS }, sem.SemTypes);

            sem.ChosenSEM = 0;
            Assert.Equal(AuslesenSem.AnzeigeStatus.OK, sem.leseWerte(null));
            // leseWerte fills 17 entries taken from the newest sample line (1880.0, not 120.0),
            // keeping the meter's zero-padded text, so 8.050 becomes "08.050".
            Assert.Equal(17, sem.SemWerte.Count);
            Assert.Equal("1880.0", sem.SemWerte["aktLeistung"]);
            Assert.Equal("08.050", sem.SemWerte["aktStrom"]);
            Assert.Equal("229.6", sem.SemWerte["aktSpannung"]);
            Assert.Equal("00000.500", sem.SemWerte["arbeitGesamt"]);
            // The negative reactive value -12.5 is reported under blindLeistungNeg as its
            // magnitude, "0012.5".
            Assert.Equal("0012.5", sem.SemWerte["blindLeistungNeg"]);
        }

        [Fact]
        public void ConfigurationIsWrittenAndReadBackAndTheClockSet()
        {
            SemSimulation.Use(Plus);
            AuslesenSem sem = new AuslesenSem();
            sem.getDeviceList();
            AuslesenCallback callback = new AuslesenCallback();
            sem.SetCallback(callback);
            using (new MessageBoxCloser())
            {
                // Interval and Tariff are written; readConfiguration then returns them merged with
                // the MeasureTime and CO2Factor registers as the file set them.
                sem.writeConfiguration(new Dictionary<string, string> { { "Interval", "30" }, { "Tariff", "0.2500" } });
                sem.readConfiguration();
                // synchronize sets the meter clock, so the following leseWerte reports today's
                // date as yyMMdd and a time of day no more than 10 seconds behind the test's
                // clock.
                sem.synchronize();
                sem.leseWerte(null);
            }

            Assert.Equal(new Dictionary<string, string> { { "Interval", "30" }, { "MeasureTime", "24" }, { "Tariff", "0.2500" },
                { "CO2Factor", "0.485" } }, callback.Configuration);
            Assert.Equal(DateTime.Now.ToString("yyMMdd"), sem.SemWerte["datum"]);
            TimeSpan uhr = DateTime.ParseExact(sem.SemWerte["uhrzeit"], "HHmmss", CultureInfo.InvariantCulture).TimeOfDay;
            Assert.InRange((DateTime.Now.TimeOfDay - uhr).TotalSeconds, 0, 10);
        }

        [Theory]
        [InlineData("SEM16")]
        [InlineData("SEM16PLUS")]
        public void EnergyAndCostsOfALoadProfilePartReadFromTheMeter(string type)
        {
            // Swaps the Sem16 header for one naming the given type and keeps its register and
            // sample lines, so both types read the same data.
            SemSimulation.Use(new[] { "meter FT02 " + type + " 15" }.Concat(Sem16.Skip(1)).ToArray());
            AuslesenSem sem = new AuslesenSem();
            sem.getDeviceList();
            Assert.True(sem.MaxDaten > 0);
            using (new MessageBoxCloser())
                sem.leseRohdaten();
            // sucheLastgaenge splits the raw data at the gap into two profiles; leseLastgang then
            // loads the first, with the values 60, 2100 and 980.
            Assert.True(sem.sucheLastgaenge());
            Assert.Equal(2, sem.StartZeiten.Count);
            sem.leseLastgang(sem.StartZeiten[0]);
            Lastgang lastgang = new Lastgang();
            lastgang.Auslesen(sem);
            KostenBerechnen kosten = new KostenBerechnen(lastgang);

            // (60 + 2100 + 980) W for 15 minutes each; the costs per hour scale to the 30 minutes
            // from the first to the last value.
            double energie = 3140 * 0.25 / 1000;
            // 3140 W × 0.25 h / 1000 gives 0.785 kWh. At 0.3 per kWh that costs 0.2355, which is
            // 0.471 per hour, 11.304 per day, 339.12 per 30-day month and 4125.96 per 365-day
            // year.
            Assert.Equal(energie, lastgang.berechneteEnergie(), 9);
            Assert.Equal(energie * 0.3, kosten.berechneKosten(0.3), 9);
            Assert.Equal(energie * 2 * 0.3, kosten.berechneKostenStunde(0.3), 9);
            Assert.Equal(energie * 2 * 0.3 * 24, kosten.berechneKostenTag(0.3), 9);
            Assert.Equal(energie * 2 * 0.3 * 24 * 30, kosten.berechneKostenMonat(0.3), 9);
            Assert.Equal(energie * 2 * 0.3 * 24 * 365, kosten.berechneKostenJahr(0.3), 9);
        }

        [Fact]
        public void MeterNumbersAreReadTheSameInAnyCulture()
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            try
            {
                foreach (string culture in new[] { "en-US", "de-DE", "fr-FR" })
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                    // de-DE and fr-FR use a comma as decimal separator, so string2double has to
                    // parse the meter's point-separated text the same way under all three
                    // cultures.
                    Assert.Equal(30.0, new AuslesenSem().string2double("0030.0"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void ConfigurationCanBeReadRightAfterASearch()
        {
            SemSimulation.Use(Plus);
            AuslesenSem.SemCleanClosed = false;
            AuslesenSem sem = new AuslesenSem();
            sem.sucheSem();
            AuslesenCallback callback = new AuslesenCallback();
            sem.SetCallback(callback);
            using (new MessageBoxCloser())
                sem.readConfiguration();
            Assert.Equal("15", callback.Configuration["Interval"]);
        }

        [Fact]
        public void DeviceInformationTellsTheTypeOfTheNumberedMeter()
        {
            // Both meters are in one file, and Auslesen takes a meter's index in file order: 1 is
            // the SEM16 and 0 is the SEM16PLUS.
            SemSimulation.Use(Plus.Concat(Sem16).ToArray());
            DeviceInformation info = new DeviceInformation();
            info.Auslesen(1);
            Assert.Equal(Geraet.SEM16, info.Geraet);
            info.Auslesen(0);
            Assert.Equal(Geraet.SEM16PLUS, info.Geraet);
        }

        [Fact]
        public void EnergyLeavesOutTheGapMarkersOfAReadout()
        {
            Lastgang lastgang = new Lastgang();
            // The -1 entry counts for nothing: (100 + 300) W for 15 minutes each is 0.1 kWh.
            lastgang.List1 = new List<double> { 100, -1, 300 };
            lastgang.Timestamp.AddRange(new long[] { 0, 900, 1800 });
            Assert.Equal(0.1, lastgang.berechneteEnergie(), 9);
        }

        [Fact]
        public void AppendedProfileFollowsOneIntervalAfterTheFirst()
        {
            Lastgang erster = new Lastgang(), zweiter = new Lastgang();
            erster.Timestamp.AddRange(new long[] { 0, 900 });
            erster.List1.AddRange(new double[] { 1, 2 });
            zweiter.Timestamp.AddRange(new long[] { 5000, 5900 });
            zweiter.List1.AddRange(new double[] { 3, 4 });
            // anhaengen returns the joined profile. The second profile's own timestamps 5000 and
            // 5900 are dropped, and its values are placed at 1800 and 2700, continuing the
            // 900-second steps.
            Assert.Equal(new long[] { 0, 900, 1800, 2700 }, erster.anhaengen(zweiter).Timestamp);
        }

        [Fact]
        public void MucValuesAreReadFromTheNewestReplyAndTheReadEndsWhenTheUnitHangsUp()
        {
            // verbinden is given only the address, so the listener must be on the port AuslesenMuc
            // connects to.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 49196);
            listener.Start();
            Task unit = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    // For each value the unit reads one 6-byte request and sends a fixed reply
                    // that differs only in the byte wert. After the second reply, the using block
                    // closes the connection.
                    foreach (byte wert in new byte[] { 5, 7 })
                    {
                        stream.Read(new byte[6], 0, 6);
                        byte[] antwort = { 2, 0x80, 0x20, 0, 34, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 2, (byte)'M', (byte)'1',
                            0, 5, (byte)'1', (byte)'.', (byte)'8', (byte)'.', (byte)'0', 0, 0, 0, 0, 30, 0, 0, 0, 0, wert, 3 };
                        stream.Write(antwort, 0, antwort.Length);
                    }
                }
            });
            try
            {
                AuslesenMuc muc = new AuslesenMuc();
                Assert.True(muc.verbinden("127.0.0.1"));
                muc.leseWerte();
                Assert.Equal("5 Wh", muc.Zaehlerstaende[0]);
                // The second read runs in a task bounded to 10 seconds. The unit hangs up after
                // answering, and the read must return instead of waiting for more data.
                Assert.True(Task.Run(() => muc.leseWerte()).Wait(10000));
                Assert.Equal("7 Wh", muc.Zaehlerstaende[0]);
                muc.trennen();
            }
            finally
            {
                // Stopped in finally, so the port is free for the next listener even after a
                // failed assertion.
                listener.Stop();
            }
        }
    }
}
