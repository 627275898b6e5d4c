/*
 * Holds the current ProfileData and the registered views, applies view and controller requests to
 * its slots and then calls updateViews so every registered view receives the same ProfileData.
 * Database work goes through short-lived Database instances, and any non-empty error code is
 * raised as DatabaseErrorOccurred. exportProfileSlot writes a slot as semicolon-separated text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using CommonClasses;
using System.Windows.Forms;

namespace HEMModel
{
    public class Model : IControllerToModel, IViewToModel
    {

        ProfileData profileData;

        List<IModelToView> profileCallbacks;

        public Model()
        {
            profileData = new ProfileData();

            profileCallbacks = new List<IModelToView>();
        }

        public ProfileData getProfileData()
        {
            return profileData;
        }

        #region profilingIToModel
        public void registerProfileView(IModelToView callbackView)
        {
            profileCallbacks.Add(callbackView);
        }

        public void unregisterProfileView(IModelToView callbackView)
        {
            profileCallbacks.Remove(callbackView);
        }

        public void updateViews(ProfileData profileData)
        {
            foreach (IModelToView view in profileCallbacks)
            {
                view.modelUpdated(profileData);
            }

        }
        #endregion

        public void profileFinished(ProfileData profileData)
        {
            // The passed object replaces the held one, so views and getProfileData see the
            // controller's instance.
            this.profileData = profileData;
            updateViews(profileData);
        }

        public void emptyProfileSlot(int profileSlotIndex)
        {
            // Storing null empties the slot; profileSlotSaved then reports it as saved.
            this.profileData.ProfileSlots[profileSlotIndex] = null;
            updateViews(profileData);
        }

        /// <summary>
        /// The slot at profileSlotIndex must be filled; an empty (null) slot throws before anything
        /// is written.
        /// </summary>
        public void saveProfileSlot(int profileSlotIndex, string profileName)
        {
            profileData.ProfileSlots[profileSlotIndex].Name = (profileName);
            // saveToDatabase marks the slot as saved only when it returns no error.
            string error = profileData.ProfileSlots[profileSlotIndex].saveToDatabase();
            emitDatabaseErrorOccurredEvent(error);
            updateViews(profileData);
        }

        public string databaseProfileList(out List<string> profileList)
        {
            Database database = new Database();
            // Each new Database reads the static DatabasePath, so a path set through
            // setDatabasePath applies to all later calls.
            string error = database.getProfileList(out profileList);
            emitDatabaseErrorOccurredEvent(error);
            return error;
        }

        public event DatabaseErrorOccurredDelegate DatabaseErrorOccurred;

        private void emitDatabaseErrorOccurredEvent(string error)
        {
            // Empty strings mean success and raise nothing; a NullReferenceException thrown from a
            // handler is swallowed.
            if (!error.Equals(""))
                if (DatabaseErrorOccurred != null)
                    try
                    {
                        DatabaseErrorOccurred(error);
                    }
                    catch (NullReferenceException)
                    {
                    }
        }

        public void databaseDeleteProfile(string profileName)
        {
            Database database = new Database();
            string error = database.delete(profileName);
            emitDatabaseErrorOccurredEvent(error);
        }

        public void changeSelectedProfile(int profileSlotIndex, int profileIndex)
        {
            profileData.ProfileSlots[profileSlotIndex].SelectedProfile = profileIndex;
            updateViews(profileData);
        }

        public bool profileSlotSaved(int profileSlotIndex)
        {
            return (profileData.ProfileSlots[profileSlotIndex] == null || profileData.ProfileSlots[profileSlotIndex].Saved);
        }

        /// <summary>
        /// Writes a header with the slot name, an export date label and one "name (unit)" column
        /// per profile, then one row per timestamp of the first profile. Every profile must have at
        /// least as many values as the first, or indexing throws. Closing the StreamWriter at the
        /// end also closes fileStream.
        /// </summary>
        public void exportProfileSlot(int profileSlotIndex, string profileName, FileStream fileStream)
        {
            StreamWriter sw = new StreamWriter(fileStream, System.Text.Encoding.Default);
            List<Profile> profiles = profileData.ProfileSlots[profileSlotIndex].Profiles;

            sw.Write(profileName + ";" + Language.getString("exportDateString"));

            for (int j = 0; j < profiles.Count; j++)
            {
                sw.Write(";{0} ({1})", profiles[j].ProfileName, profiles[j].Unit.getString());
            }
            sw.Write("\n");

            // Timestamps count seconds from the Unix epoch; this DateTime has unspecified kind,
            // which ToLocalTime treats as UTC.
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
            int partIndex = 0;

            for (int i = 0; i < profiles[0].Values.Count; i++)
            {
                DateTime timestamp = startTime.AddSeconds(profiles[0].Timestamps[i]).ToLocalTime();
                sw.Write(";{0}", timestamp.ToString());
                for (int j = 0; j < profiles.Count; j++)
                {
                    sw.Write(";{0} ", profiles[j].Values[i]);
                }
                sw.Write("\n");

                // After the row whose index equals the next part marker, a row of empty fields is
                // written: with PartIndices [1] the blank row follows the second data row.
                if (profiles[0].PartIndices.Count > partIndex && profiles[0].PartIndices[partIndex] == (uint)i)
                {

                    for (int j = 0; j <= profiles.Count; j++)
                    {
                        sw.Write("; ");
                    }
                    sw.Write("\n");
                    partIndex++;
                }

            }
            sw.Close();
        }

        public void changeProfileSlotName(int profileSlotIndex, string profileSlotName)
        {
            profileData.ProfileSlots[profileSlotIndex].Name = profileSlotName;
            updateViews(profileData);
        }

        public void setDatabasePath(string databasePath)
        {
            // Ensures a trailing backslash, e.g. "C:\data" becomes "C:\data\". For "" both sides
            // are -1, so nothing is added and open later reports "DirectoryNotAvailable".
            if (databasePath.LastIndexOf("\\") != databasePath.Length - 1)
                databasePath = databasePath + "\\";
            Database.DatabasePath = databasePath;
        }
    }
}
