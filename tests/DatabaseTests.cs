/*
 * Runs the profile database and CSV export through Model and Controller the way the program calls
 * them. Each test instance makes its own temporary folder, points the model's database path at it,
 * gathers DatabaseErrorOccurred messages in a list and deletes the folder in Dispose, so no test
 * sees another's stored profiles. The helpers list the stored names, load a name into slot 1
 * through the controller and a registered view, and write the older layout with EMCore.Datenbank,
 * whose private file field is pointed into the test folder by reflection. The tests check round
 * trips, saving twice under one name, converting the older layout and the error for a missing
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CommonClasses;
using EMCore;
using HEMController;
using HEMModel;
using Xunit;

namespace EnergyMonitor.Tests
{
    /// <summary>Jobs 4, 5, 7, 8 and 18: the profile database and the CSV export, as the program calls them.</summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// Its Kind is unspecified. The export test treats it as UTC when it works out the local
        /// time it expects.
        /// </summary>
        static readonly DateTime Start = new DateTime(2024, 3, 1, 0, 0, 0);

        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts with its own empty
        /// folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Model model = new Model();
        /// <summary>
        /// Tests that expect success assert this list is empty, so an error raised during the
        /// operation fails them.
        /// </summary>
        readonly List<string> errors = new List<string>();

        public DatabaseTests()
        {
            Directory.CreateDirectory(folder);
            model.setDatabasePath(folder);
            model.DatabaseErrorOccurred += errors.Add;
        }

        public void Dispose() { Directory.Delete(folder, true); }

        List<string> Names()
        {
            List<string> names;
            Assert.Equal("", model.databaseProfileList(out names));
            return names;
        }

        ProfileSlot Load(string name)
        {
            RecordingView view = new RecordingView();
            model.registerProfileView(view);
            // The load goes into slot 1, and the slot is read only after Wait returns on the view
            // registered just before.
            new Controller().databaseLoad(name, view, model, 1);
            view.Wait();
            return model.getProfileData().ProfileSlots[1];
        }

        /// <summary>Writes the older layout through EMCore.Datenbank, its file moved from the user's documents.</summary>
        Datenbank OldDatabase(string name, double[] werte, params long[] zeiten)
        {
            Datenbank old = new Datenbank();
            typeof(Datenbank).GetField("datenDatei", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(old, folder + "\\database.db");
            Lastgang lastgang = new Lastgang();
            lastgang.List1.AddRange(werte);
            lastgang.Timestamp.AddRange(zeiten);
            // List1 and Timestamp are filled from the same index order, so werte[i] is stored with
            // zeiten[i].
            old.speichern(lastgang, name);
            return old;
        }

        [Fact]
        public void SavedSlotIsListedLoadedAndDeleted()
        {
            // Its timestamps come from a three-value Power profile at Start, so they match the
            // power profile's times. Unit 33 and part index 1 are checked after the reload.
            Profile current = new Profile(new UnitDlms(33), 1, 1, "I", new List<double> { 0.5, 0.25, 0.75 }, Profiles.Power(Start, 0, 0, 0).Timestamps, new List<uint> { 1 });
            model.getProfileData().ProfileSlots[0] = Profiles.Slot("", Profiles.Power(Start, 1.5, 2, 3), current);

            model.saveProfileSlot(0, "home");
            Assert.Equal(new[] { "home" }, Names());
            ProfileSlot loaded = Load("home");
            // The assertions run after the delete, so the loaded slot is checked once the stored
            // entry is gone, and Names must then be empty.
            model.databaseDeleteProfile("home");

            Assert.Equal(new double[] { 1.5, 2, 3 }, loaded.Profiles[0].Values);
            Assert.Equal(current.Timestamps, loaded.Profiles[1].Timestamps);
            Assert.Equal(new uint[] { 1 }, loaded.Profiles[1].PartIndices);
            Assert.Equal(33, loaded.Profiles[1].Unit.Number);
            Assert.Empty(Names());
            Assert.Empty(errors);
        }

        [Fact]
        public void SavingAgainUnderTheSameNameReplacesTheStoredProfiles()
        {
            model.getProfileData().ProfileSlots[0] = Profiles.Slot("", Profiles.Power(Start, 1, 2));
            model.saveProfileSlot(0, "home");
            // The values are changed in place in slot 0 before the second save. A single profile
            // holding 7 and 8 after loading shows the save replaced the first one rather than
            // adding to it.
            model.getProfileData().ProfileSlots[0].Profiles[0].Values = new List<double> { 7, 8 };
            model.saveProfileSlot(0, "home");

            ProfileSlot loaded = Load("home");

            Assert.Single(loaded.Profiles);
            Assert.Equal(new double[] { 7, 8 }, loaded.Profiles[0].Values);
            Assert.Empty(errors);
        }

        [Fact]
        public void ExportWritesOneRowPerReadingAndAnEmptyRowAfterEachPart()
        {
            Profile power = Profiles.Power(Start, 1, 2);
            // Part index 0 ends a part after the first reading, so the export puts the row "; ; "
            // between the readings at Start and Start + 15 minutes.
            power.PartIndices.Add(0);
            model.getProfileData().ProfileSlots[0] = Profiles.Slot("a", power);
            string file = Path.Combine(folder, "a.csv");

            using (FileStream stream = new FileStream(file, FileMode.Create))
                model.exportProfileSlot(0, "a", stream);

            string[] lines = File.ReadAllLines(file);
            // Start is read as UTC and turned into local time. String concatenation formats it
            // with the current culture, so the expected rows follow the machine's settings.
            DateTime first = DateTime.SpecifyKind(Start, DateTimeKind.Utc).ToLocalTime();
            Assert.Equal(new[] { ";" + first + ";1 ", "; ; ", ";" + first.AddMinutes(15) + ";2 " }, lines.Skip(1));
            Assert.EndsWith(";P (W)", lines[0]);
        }

        [Fact]
        public void OlderDatabaseIsConvertedIntoProfilesOnFirstUse()
        {
            // The timestamps are given out of order (1800, then 900). After loading they come back
            // as 900, 1800 with the values 6, 5.5, so each value stays paired with its time.
            OldDatabase("old", new double[] { 5.5, 6 }, 1800, 900);

            Assert.Equal(new[] { "old" }, Names());
            ProfileSlot loaded = Load("old");

            Assert.Equal("NONE", loaded.DeviceType);
            Assert.Equal(new long[] { 900, 1800 }, loaded.Profiles[0].Timestamps);
            Assert.Equal(new double[] { 6, 5.5 }, loaded.Profiles[0].Values);
            Assert.Empty(errors);
        }

        [Fact]
        public void OlderLayoutKeepsAProfileThatAnEmptyOneWouldReplaceAndStaysUsable()
        {
            Datenbank old = OldDatabase("old", new double[] { 5.5 }, 900);
            using (new MessageBoxCloser())
            {
                // Saving an empty Lastgang under an existing name is expected to leave the stored
                // 5.5 in place, and the older database must still list "old" afterwards.
                old.speichern(new Lastgang(), "old");
                Assert.Equal(new[] { 5.5 }, old.laden("old", new Lastgang()).List1);
            }
            Assert.Equal(new[] { "old" }, old.uebersicht());
        }

        [Fact]
        public void EmptyOlderDatabaseIsReplacedByANewOne()
        {
            // Deleting its only entry leaves an older database that is empty. The model's save
            // must then work, and only "home" may be listed.
            OldDatabase("old", new double[] { 1 }, 900).loeschen("old");
            model.getProfileData().ProfileSlots[0] = Profiles.Slot("", Profiles.Power(Start, 1));

            model.saveProfileSlot(0, "home");

            Assert.Equal(new[] { "home" }, Names());
            Assert.Empty(errors);
        }

        [Fact]
        public void MissingFolderRaisesDirectoryNotAvailable()
        {
            // The subfolder is never created. The save is expected to raise exactly one error,
            // "DirectoryNotAvailable", and leave slot 0 marked as not saved.
            model.setDatabasePath(Path.Combine(folder, "missing"));
            model.getProfileData().ProfileSlots[0] = Profiles.Slot("", Profiles.Power(Start, 1));

            model.saveProfileSlot(0, "home");

            Assert.Equal(new[] { "DirectoryNotAvailable" }, errors);
            Assert.False(model.profileSlotSaved(0));
        }
    }
}
