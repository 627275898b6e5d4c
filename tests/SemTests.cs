/*
 * Tests SEM meter search and readout. SemSimulation writes meter lines to a new temp file and
 * points the SEM_SIMULATION environment variable at it, and the FTDI layer serves those meters.
 * Detection and readout go through the Controller with a RecordingView, while the cancel test
 * opens a SemProtocol.SemConnection directly and inspects its private ftdi field. The sample lines
 * contain a gap, so a readout has to come back split into two parts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using HEMController;
using HEMModel;
using Xunit;

namespace EnergyMonitor.Tests
{
    /// <summary>Points the FTD2XX_NET stand-in (SEM_SIMULATION) at a meter file written for the test.</summary>
    static class SemSimulation
    {
        public static void Use(params string[] lines)
        {
            // Each call gets a new Guid-named file, so no test reads lines that another test
            // wrote.
            string path = Path.Combine(Path.GetTempPath(), "sem-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(path, lines);
            // The variable is process-wide, which is why the assembly runs its tests one at a
            // time.
            Environment.SetEnvironmentVariable("SEM_SIMULATION", path);
        }
    }

    /// <summary>Job 2: SEM meters searched and read out through Controller.semDetect and semReadout.</summary>
    public class SemTests
    {
        // Two parts: the meter was off from 08:45 to 12:45.
        static readonly string[] Samples = {
            "2024-03-04 08:00 120.0 0.610 231.2 35.0",
            "2024-03-04 08:15 1850.0 8.050 229.6 -12.5",
            "2024-03-04 08:30 640.0 2.830 230.2 20.0",
            "2024-03-04 13:00 80.0 0.420 232.1 25.0",
            "2024-03-04 13:15 410.5 1.820 231.4 0.0" };

        static List<double> Column(int i)
        {
            // Parses field i of each sample line with the invariant culture; fields 2 to 5 are the
            // columns that readout profiles 0 to 3 are compared with.
            return Samples.Select(l => double.Parse(l.Split(' ')[i], CultureInfo.InvariantCulture)).ToList();
        }

        static ProfileSlot Readout(string serial, RecordingView view)
        {
            Model model = new Model();
            model.registerProfileView(view);
            new Controller().semReadout(serial, view, model, 0);
            view.Wait();
            // Slot 0 stays null when the readout reports an error instead of data.
            return model.getProfileData().ProfileSlots[0];
        }

        [Fact]
        public void DetectListsTheMetersSerialNumbers()
        {
            SemSimulation.Use("meter FT01 SEM16PLUS 15", "meter FT02 SEM16 15");
            RecordingView view = new RecordingView();
            new Controller().semDetect(view);
            view.Wait();
            Assert.Equal(new[] { "FT01", "FT02" }, view.SerialNumbers);
        }

        [Theory]
        [InlineData("SEM16PLUS")]
        [InlineData("SEM16")]
        public void ReadoutGivesTheSamplesInPartsSplitAtTheGap(string type)
        {
            SemSimulation.Use(new[] { "meter FT01 " + type + " 15" }.Concat(Samples).ToArray());
            ProfileSlot slot = Readout("FT01", new RecordingView());

            Assert.Equal(Column(2), slot.Profiles[0].Values);
            Assert.Equal(Column(3), slot.Profiles[1].Values);
            Assert.Equal(Column(4), slot.Profiles[2].Values);
            // The sample times are read as local time and converted to UTC seconds since
            // Profiles.Epoch, the same way the readout stamps them.
            Assert.Equal(Samples.Select(l => (long)(DateTime.Parse(l.Substring(0, 16), CultureInfo.InvariantCulture)
                .ToUniversalTime() - Profiles.Epoch).TotalSeconds), slot.Profiles[0].Timestamps);
            // There is one part marker for the single gap, which lies between the third and fourth
            // samples.
            Assert.Equal(new List<uint> { 2 }, slot.Profiles[0].PartIndices);
            // Only the SEM16PLUS records reactive power, as the fourth (idle power) profile.
            if (type == "SEM16PLUS")
                Assert.Equal(Column(5), slot.Profiles[3].Values);
            else
                Assert.Equal(3, slot.Profiles.Count);
        }

        [Fact]
        public void ReadoutOfAnEmptyMemoryReportsError7()
        {
            SemSimulation.Use("meter FT01 SEM16PLUS 15");
            RecordingView view = new RecordingView();
            ProfileSlot slot = Readout("FT01", view);
            // A meter with no sample lines gives error 7 and leaves slot 0 empty.
            Assert.Equal(new List<int> { 7 }, view.Errors);
            Assert.Null(slot);
        }

        /// <summary>Cancels once the readout has reported the given progress.</summary>
        class CancelAt : SemProtocol.ISemCallback
        {
            public int At, Progress;
            public void errorOccurred(int errorCode) { }
            public void progressChanged(int progress) { Progress = progress; }
            /// <summary>
            /// isCanceled turns true once the reported progress reaches At, so the cancel lands at
            /// a chosen point of the readout.
            /// </summary>
            public bool isCanceled() { return Progress >= At; }
        }

        [Theory]
        [InlineData("SEM16PLUS", 5)]
        [InlineData("SEM16PLUS", 10)]
        [InlineData("SEM16", 10)]
        public void CancelledReadoutLogsOffAndClosesTheAdapter(string type, int progress)
        {
            SemSimulation.Use(new[] { "meter FT01 " + type + " 15" }.Concat(Samples).ToArray());
            SemProtocol.SemConnection connection = new SemProtocol.SemConnection(new CancelAt { At = progress });
            connection.connect("FT01");

            // A cancelled requestProfile gives null. The private ftdi field is then read by
            // reflection to check that the adapter is closed as well.
            Assert.Null(connection.requestProfile());
            FTD2XX_NET.FTDI ftdi = (FTD2XX_NET.FTDI)typeof(SemProtocol.SemConnection)
                .GetField("ftdi", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(connection);
            Assert.False(ftdi.IsOpen);
        }
    }
}
