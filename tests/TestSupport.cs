/*
 * Holds the helpers the tests share. RecordingView takes both the controller's and the model's
 * reports, records them, and sets Done on those that end a request; Wait blocks the test thread
 * until then. Profiles builds power profiles with 15-minute steps and wraps them in slots.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CommonClasses;
using HEMController;
using HEMModel;
using MucProtocol;

// Simulated devices (environment variable, TCP port 49196) are shared by the whole process.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EnergyMonitor.Tests
{
    /// <summary>
    /// Records what the controller reports to the view and waits for the model's update.
    /// </summary>
    public class RecordingView : IControllerToView, IModelToView
    {
        public readonly List<int> Errors = new List<int>();
        public string[] SerialNumbers;
        public MucValues MucValues;
        public object ReadoutData;
        /// <summary>
        /// Returned from readoutFinished; MUC readouts set it to true.
        /// </summary>
        public object ReadoutAnswer = 0;
        public bool Cancel;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public void errorOccurred(int errorCode) { Errors.Add(errorCode); Done.Set(); }
        public void progressChanged(int progress) { }
        /// <summary>
        /// readoutFinished does not set Done, so a successful readout is awaited until the model
        /// reports modelUpdated.
        /// </summary>
        public object readoutFinished(object data) { ReadoutData = data; return ReadoutAnswer; }
        public void readoutCanceled(bool canceled) { Done.Set(); }
        public void mucDetected(MucValues mucValues) { MucValues = mucValues; Done.Set(); }
        public bool isCanceled() { return Cancel; }
        public void semDetected(string[] serialNumbers) { SerialNumbers = serialNumbers; Done.Set(); }
        public void modelUpdated(ProfileData profileData) { Done.Set(); }

        public void Wait()
        {
            // With a window open, the window's views Invoke onto this thread: keep its messages going.
            DateTime end = DateTime.Now.AddSeconds(60);
            // Polls every 10 ms while forms are open so DoEvents runs often, otherwise every
            // second; after 60 seconds it throws.
            while (!Done.WaitOne(System.Windows.Forms.Application.OpenForms.Count > 0 ? 10 : 1000))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("no answer from the controller");
                if (System.Windows.Forms.Application.OpenForms.Count > 0)
                    System.Windows.Forms.Application.DoEvents();
            }
        }
    }

    public static class Profiles
    {
        /// <summary>
        /// The kind is unspecified, so subtracting it from another unspecified DateTime gives the
        /// seconds without any time-zone shift.
        /// </summary>
        public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0);

        /// <summary>A power profile of values every 15 minutes from start (UTC).</summary>
        public static Profile Power(DateTime startUtc, params double[] values)
        {
            List<long> timestamps = new List<long>();
            long start = (long)(startUtc - Epoch).TotalSeconds;
            // Each value comes 900 seconds after the previous one, so three values from start give
            // start, start + 900 and start + 1800.
            for (int i = 0; i < values.Length; i++)
                timestamps.Add(start + 900 * i);
            // Every profile gets unit 27 and the name P, and its part-index list starts empty.
            return new Profile(new UnitDlms(27), 1, 0, "P", new List<double>(values), timestamps, new List<uint>());
        }

        public static ProfileSlot Slot(string name, params Profile[] profiles)
        {
            ProfileSlot slot = new ProfileSlot("NONE", name);
            foreach (Profile p in profiles)
                slot.addProfile(p);
            return slot;
        }
    }
}
