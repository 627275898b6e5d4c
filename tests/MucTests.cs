using System;
using System.Collections.Generic;
using System.IO;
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
            File.WriteAllLines(file, new[] {
                "password = geheim", "device = MUC-T1", "order = 1234", "hardware = 1.0", "firmware = 2.3",
                "profile 1 E1 1-0:1.8.0 15 30 0", "profile 2 G1 7-0:3.0.0 60 13 -3", "profile 3 H1 6-0:1.0.0 60 30 3",
                "1 today-1T00:00 1000 0", "1 today-1T00:15 1100 0", "1 today-1T00:30 1150 1",
                // gas: the bad-quality record at 02:00 ends a part
                "2 today-1T00:00 1.000 0", "2 today-1T01:00 1.500 0", "2 today-1T02:00 2.000 8",
                "2 today-1T03:00 2.600 0", "2 today-1T04:00 3.000 0",
                // heat: the counter falls at 02:00 (meter exchanged)
                "3 today-1T00:00 5000000 0", "3 today-1T01:00 5010000 0", "3 today-1T02:00 3000 0", "3 today-1T03:00 13000 0" });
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
        static readonly long Day = (long)(DateTime.UtcNow.Date.AddDays(-1) - Profiles.Epoch).TotalSeconds;

        static RecordingView Detect(string password)
        {
            RecordingView view = new RecordingView();
            new Controller().mucDetect("127.0.0.1", password, view);
            view.Wait();
            return view;
        }

        static Profile Readout(Model model, int profileIndex)
        {
            // MucProfileRequest casts readoutFinished's answer to bool: true keeps the readout.
            RecordingView view = new RecordingView { ReadoutAnswer = true };
            model.registerProfileView(view);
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
            Assert.Equal(new[] { 0.5, 0.4 }, profile.Values.ConvertAll(v => Math.Round(v, 6)));
            Assert.Equal(new[] { Day + 3600, Day + 4 * 3600 }, profile.Timestamps);
            Assert.Equal(new uint[] { 0 }, profile.PartIndices);
        }

        [Fact]
        public void FallingCounterEndsThePartAndStartsTheNewOneAtItsValue()
        {
            Profile profile = Readout(new Model(), 2);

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
    }
}
