/*
 * Checks MUC detection and load-profile readout through the Controller. The unit is either a
 * MucUnit that the fixture starts from a unit file it writes, or a listener a test runs itself.
 * Controller calls finish on another thread, so each test hands over a RecordingView, waits on it,
 * and then reads the reported errors, MucValues or the profile the model stored in slot 0. The
 * unit file's electricity, gas and heat profiles each probe one rule: counters turning into rates,
 * a bad-quality record ending a part, and a falling counter ending a part. DetectCallback runs the
 * same detection through MucThread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CommonClasses;
using HEMController;
using HEMModel;
using MucProtocol;
using MucSimulator;
using Xunit;

namespace EnergyMonitor.Tests
{
    /// <summary>Runs the MUC stand-in on 127.0.0.1:49196 with a unit file written here, for the MUC tests.</summary>
    public class MucUnitFixture : IDisposable
    {
        readonly string file = Path.GetTempFileName();
        readonly MucUnit unit;

        public MucUnitFixture()
        {
            // Profile lines give an index, a name, an OBIS code whose first field is the medium,
            // and an interval in minutes. Record lines give the profile index, a time on the day
            // before today, the counter and a status.
            File.WriteAllLines(file, new[] {
                "password = geheim", "device = MUC-T1", "order = 1234", "hardware = 1.0", "firmware = 2.3",
                "profile 1 E1 1-0:1.8.0 15 30 0", "profile 2 G1 7-0:3.0.0 60 13 -3", "profile 3 H1 6-0:1.0.0 60 30 3",
                "1 today-1T00:00 1000 0", "1 today-1T00:15 1100 0", "1 today-1T00:30 1150 1",
                // gas: the bad-quality record at 02:00 ends a part
                "2 today-1T00:00 1.000 0", "2 today-1T01:00 1.500 0", "2 today-1T02:00 2.000 8",
                "2 today-1T03:00 2.600 0", "2 today-1T04:00 3.000 0",
                // heat: the counter falls at 02:00 (meter exchanged)
                "3 today-1T00:00 5000000 0", "3 today-1T01:00 5010000 0", "3 today-1T02:00 3000 0", "3 today-1T03:00 13000 0" });
            // The unit reads the file when constructed and listens from start until stop in
            // Dispose, so all MucTests tests share one running unit.
            unit = new MucUnit(file);
            unit.start();
        }

        public void Dispose()
        {
            unit.stop();
            File.Delete(file);
        }
    }

    /// <summary>Job 3: detect a MUC and read out a load profile through the Controller.</summary>
    public class MucTests : IClassFixture<MucUnitFixture>
    {
        /// <summary>
        /// Unix seconds of yesterday at 00:00 UTC, the time these assertions expect for the unit
        /// file's today-1T00:00 records.
        /// </summary>
        static readonly long Day = (long)(DateTime.UtcNow.Date.AddDays(-1) - Profiles.Epoch).TotalSeconds;

        static RecordingView Detect(string password)
        {
            RecordingView view = new RecordingView();
            // mucDetect returns at once; Wait blocks until mucDetected or errorOccurred sets Done.
            new Controller().mucDetect("127.0.0.1", password, view);
            view.Wait();
            return view;
        }

        static Profile Readout(Model model, int profileIndex)
        {
            // MucProfileRequest casts readoutFinished's answer to bool: true keeps the readout.
            RecordingView view = new RecordingView { ReadoutAnswer = true };
            model.registerProfileView(view);
            // The target slot is 0. Wait ends on modelUpdated or on an error, since
            // readoutFinished does not set Done.
            new Controller().mucReadout("127.0.0.1", "geheim", profileIndex, DateTime.MinValue, DateTime.MinValue, view, model, 0);
            view.Wait();
            Assert.Empty(view.Errors);
            return model.getProfileData().ProfileSlots[0].Profiles[0];
        }

        [Fact]
        public void DetectReturnsTheUnitsProfilesAndMedia()
        {
            MucValues values = Detect("geheim").MucValues;

            Assert.Equal(Language.getString("mucMediumElectricity") + " (E1)", values.getMediumString(0));
            Assert.Equal(Language.getString("mucMediumGas") + " (G1)", values.getMediumString(1));
            // Index 3 is past the unit's three profiles and gives an empty string. The media 1, 7
            // and 6 are the first fields of the OBIS codes.
            Assert.Equal("", values.getMediumString(3));
            Assert.Equal(new byte[] { 1, 7, 6 }, new[] { values.getMedium(0), values.getMedium(1), values.getMedium(2) });
            Assert.Equal(new[] { 15, 60 }, new[] { values.ProfileInterval[0], values.ProfileInterval[1] });
            Assert.Equal(3.0, values.MucMeterValues[1].MeterValue, 6);
        }

        [Fact]
        public void ReadoutTurnsWhCountersIntoWatts()
        {
            Profile profile = Readout(new Model(), 0);

            Assert.Equal(27, profile.Unit.Number);
            // (1100 − 1000) Wh in 15 minutes is 400 W, and (1150 − 1100) Wh is 200 W. The first
            // record only seeds the difference, so the timestamps start at 00:15.
            Assert.Equal(new double[] { 400, 200 }, profile.Values);
            Assert.Equal(new[] { Day + 900, Day + 1800 }, profile.Timestamps);
        }

        [Fact]
        public void WrongPasswordGivesError2()
        {
            Assert.Equal(new[] { 2 }, Detect("falsch").Errors);
        }

        [Fact]
        public void BadQualityEndsThePartAndTheNextRecordOnlyStartsTheNewOne()
        {
            Profile profile = Readout(new Model(), 1);

            Assert.Equal(15, profile.Unit.Number);
            // Gas rises by 0.5 in the hour to 01:00, giving 0.5. The bad 02:00 record is dropped,
            // 03:00 only restarts, and the rise of 0.4 in the hour to 04:00 gives 0.4.
            Assert.Equal(new[] { 0.5, 0.4 }, profile.Values.ConvertAll(v => Math.Round(v, 6)));
            Assert.Equal(new[] { Day + 3600, Day + 4 * 3600 }, profile.Timestamps);
            Assert.Equal(new uint[] { 0 }, profile.PartIndices);
        }

        [Fact]
        public void FallingCounterEndsThePartAndStartsTheNewOneAtItsValue()
        {
            Profile profile = Readout(new Model(), 2);

            // Heat gives 5010000 − 5000000 = 10000 at 01:00. The drop to 3000 ends the part, and
            // 13000 − 3000 = 10000 gives the value at 03:00.
            Assert.Equal(new double[] { 10000, 10000 }, profile.Values);
            Assert.Equal(new[] { Day + 3600, Day + 3 * 3600 }, profile.Timestamps);
            Assert.Equal(new uint[] { 0 }, profile.PartIndices);
        }

        [Fact]
        public void ReadoutIntoAStoredMucProfileRestartsAtItsSecondToLastSample()
        {
            Model model = new Model();
            ProfileSlot stored = new ProfileSlot("MUC", "stored");
            stored.addProfile(new Profile(new UnitDlms(27), 1, 0, "E1", new List<double> { 111, 999 },
                new List<long> { Day + 900, Day + 1800 }, new List<uint>()));
            model.getProfileData().ProfileSlots[0] = stored;

            Profile profile = Readout(model, 0);

            // 111 stays: the readout starts at 00:15, so its first rate is the one at 00:30.
            Assert.Equal(new double[] { 111, 200 }, profile.Values);
            Assert.Equal(new[] { Day + 900, Day + 1800 }, profile.Timestamps);
        }

        [Fact]
        public void TheOldThreadReportsTheDetectedUnitAndItsValues()
        {
            DetectCallback callback = DetectCallback.Detect();
            Assert.True(callback.Detected);
            Assert.NotNull(callback.Values);
        }
    }

    /// <summary>Records what MucThread reports to the MUC options.</summary>
    class DetectCallback : MucThread.IMucThreadToMucOptions
    {
        /// <summary>
        /// Set by errorOccurred or valuesReadoutFinished; detectMucCallback alone does not release
        /// Detect.
        /// </summary>
        readonly System.Threading.ManualResetEvent done = new System.Threading.ManualResetEvent(false);
        public readonly List<int> Errors = new List<int>();
        public bool Detected;
        public MucValues Values;
        public void progressProfileChanged(int progress) { }
        public void progressValuesChanged(int progress) { }
        public void errorOccurred(int errorCode, string errorMessage) { Errors.Add(errorCode); done.Set(); }
        public void cancelReadoutCallback(bool cancelFinished) { }
        public void detectMucCallback(bool mucDetected) { Detected = mucDetected; }
        public void valuesReadoutFinished(MucValues mucValues) { Values = mucValues; done.Set(); }
        public void profileReadoutFinished(MucProfile mucProfile) { }

        public static DetectCallback Detect()
        {
            DetectCallback callback = new DetectCallback();
            new MucThread().detectMuc("127.0.0.1", "geheim", callback);
            // Fails the test if neither an error nor the values arrive within 10 seconds.
            Assert.True(callback.done.WaitOne(10000));
            // A second report would come within the unit's 500 ms answer time.
            System.Threading.Thread.Sleep(1000);
            return callback;
        }
    }

    /// <summary>Cases the stand-in can't give: no unit listening, a login refused by a unit the test plays, block headers in a profile.</summary>
    public class MucConnectionTests
    {
        [Fact]
        public void TheOldThreadReportsOnlyError1WhenNoUnitListens()
        {
            // MucTests' fixture runs only for that class, so no unit listens here and the
            // connection fails. The one-second wait in Detect lets any second report arrive before
            // the single error 1 is checked.
            Assert.Equal(new[] { 1 }, DetectCallback.Detect().Errors);
        }

        [Fact]
        public void DetectHangsUpWhenTheLoginIsRefused()
        {
            // The test plays the unit itself on MucUnit.Port and accepts the connection that
            // mucDetect opens.
            TcpListener listener = new TcpListener(IPAddress.Loopback, MucUnit.Port);
            listener.Start();
            try
            {
                RecordingView view = new RecordingView();
                new Controller().mucDetect("127.0.0.1", "falsch", view);
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    // A 5-second read timeout makes a missing request fail the test instead of
                    // hanging it.
                    stream.ReadTimeout = 5000;
                    stream.Read(new byte[14], 0, 14);
                    byte[] info = System.Text.Encoding.ASCII.GetBytes("M Typ: 1 HW: 1.0 FW: 2.0");
                    MemoryStream reply = new MemoryStream();
                    // The reply frame carries a device info text, with its length bytes computed
                    // from that text; no further answer follows it.
                    reply.Write(new byte[] { 2, 0x80, 0x10, 0, (byte)(info.Length + 7), 0, 0, (byte)info.Length }, 0, 8);
                    reply.Write(info, 0, info.Length);
                    reply.WriteByte(3);
                    stream.Write(reply.ToArray(), 0, (int)reply.Length);
                    view.Wait();
                    // The request hangs up before it reports; a client left open would only be closed
                    // by the garbage collector, much later.
                    Assert.True(client.Client.Poll(200000, SelectMode.SelectRead));
                    // Poll returning true together with a Read of 0 bytes means the controller
                    // closed its side of the connection.
                    Assert.Equal(0, stream.Read(new byte[16], 0, 16));
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void BlockHeadersAddNoTimestampsAndFramesJoinWhole()
        {
            byte[] header = { 0, 0x65, 0x00, 0x00, 0x00, 0, 0, 0 };
            byte[] records = { 2, 0x65, 0x00, 0x00, 0x00, 0, 30, 0, 0, 0x03, 0xE8, 0,
                               2, 0x65, 0x00, 0x03, 0x84, 0, 30, 0, 0, 0x04, 0x4C, 0 };
            // The header adds no timestamp and the first record only seeds the counter, so the two
            // records give one value and one timestamp, the second record's.
            MucProfile profile = new MucProfile(MucUtilities.concatenateByteArrays(header, records), 15);

            Assert.Equal(new double[] { 400 }, profile.ProfileValues);
            Assert.Equal(new long[] { 0x65000384 }, profile.Timestamps);
        }
    }
}
