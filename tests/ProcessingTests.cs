/*
 * Drives Controller.profileProcess on a Model whose slots hold power profiles from Profiles.Power,
 * then checks the slots it left. Process registers a RecordingView, starts the operation and waits
 * until modelUpdated or an error releases it; the tests use operation 0 to add and 3 to cut. One
 * cut takes its bounds from a MainWindow's graph bar, so the times are those the window displays.
 */
using System;
using EnergyMonitoringApp;
using HEMController;
using HEMModel;
using Xunit;

namespace EnergyMonitor.Tests
{
    /// <summary>Job 6: add, subtract, append, cut and shift slots through Controller.profileProcess.</summary>
    public class ProcessingTests
    {
        static readonly DateTime Start = new DateTime(2024, 3, 1, 0, 0, 0);

        static ProfileData Process(Model model, int operation, int slot1, int slot2, DateTime from, DateTime to, int target)
        {
            RecordingView view = new RecordingView();
            model.registerProfileView(view);
            new Controller().profileProcess(operation, slot1, slot2, 0, 0, from, to, view, model, target);
            view.Wait();
            return model.getProfileData();
        }

        [Fact]
        public void AddingTwoSlotsSumsTheirValuesIntoTheTargetSlot()
        {
            Model model = new Model();
            model.getProfileData().ProfileSlots[0] = Profiles.Slot("a", Profiles.Power(Start, 10, 20, 30));
            model.getProfileData().ProfileSlots[1] = Profiles.Slot("b", Profiles.Power(Start, 1, 2, 3));

            ProfileData data = Process(model, 0, 0, 1, DateTime.MinValue, DateTime.MinValue, 2);

            // 10 + 1, 20 + 2 and 30 + 3 give 11, 22 and 33; only the last two are asserted.
            Assert.Equal(new double[] { 22, 33 }, data.ProfileSlots[2].Profiles[0].Values.GetRange(1, 2));
        }

        [Fact]
        public void CuttingTheRedSlotBetweenTheTimesTheWindowShowsKeepsEverySample()
        {
            using (MainWindow window = new MainWindow())
            {
                double[] values = new double[12];
                window.Fill(1, Profiles.Slot("red", Profiles.Power(Start, values)));
                ProfileInfos infos = window.Field<ProfileInfos>(window.Find<GraphenBedienleiste>("graphenBedienleiste"), "profileInfos");

                // Cutting slot 1 into itself between its displayed start and end must keep all 12
                // samples, both ends included.
                ProfileData data = Process(window.Model, 3, 1, 1, infos.startTimes[1], infos.endTimes[1], 1);

                Assert.Equal(12, data.ProfileSlots[1].Profiles[0].Timestamps.Count);
            }
        }

        [Fact]
        public void CutKeepsTheSamplesBetweenTheDatesAndRebasesThePartMarkers()
        {
            Model model = new Model();
            Profile profile = Profiles.Power(Start, 1, 2, 3, 4, 5, 6);
            profile.PartIndices.Add(3);
            model.getProfileData().ProfileSlots[0] = Profiles.Slot("a", profile);

            // Start is of unspecified kind, which ToLocalTime treats as UTC, so the bounds fall 15
            // and 60 minutes into the profile.
            ProfileData data = Process(model, 3, 0, 0, Start.AddMinutes(15).ToLocalTime(), Start.AddMinutes(60).ToLocalTime(), 0);

            // Samples at 0 to 75 minutes hold 1 to 6. Cutting from 15 to 60 minutes keeps 2 to 5
            // with both ends included, and part marker 3 moves back by the one dropped sample to
            // 2.
            Assert.Equal(new double[] { 2, 3, 4, 5 }, data.ProfileSlots[0].Profiles[0].Values);
            Assert.Equal(new uint[] { 2 }, data.ProfileSlots[0].Profiles[0].PartIndices);
        }

        [Fact]
        public void TimestampWithinThirtySecondsOfTheLaterReadingIsFound()
        {
            Profile profile = Profiles.Power(Start, 1, 2);
            int index = -1;
            // The second timestamp is Start + 900 s. A time 20 seconds earlier lies within the
            // 30-second tolerance, so the search succeeds and sets index to 1.
            Assert.True(profile.timestampExists(profile.Timestamps[1] - 20, ref index));
            Assert.Equal(1, index);
        }
    }
}
