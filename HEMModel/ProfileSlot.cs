/*
 * Groups the profiles read from one device under a slot name and device type, and tracks which
 * profile is selected and whether the last database save of the slot succeeded.
 */
using System;
using System.Collections.Generic;
using CommonClasses;

namespace HEMModel
{
    public class ProfileSlot
    {
        string deviceType;
        string name;
        List<Profile> profiles;

        bool saved;
        /// <summary>
        /// Index into profiles chosen by the view; it is not checked against the list length.
        /// </summary>
        int selectedProfile;

        public ProfileSlot(string deviceType, string name)
        {
            this.deviceType = deviceType;
            this.name = name;
            this.profiles = new List<Profile>();
            this.selectedProfile = 0;
        }

        public int SelectedProfile
        {
            get { return selectedProfile; }
            set { selectedProfile = value; }
        }

        public List<Profile> Profiles { get { return this.profiles; } }

        public void addProfile(Profile profile)
        {
            profiles.Add(profile);
        }

        /// <summary>
        /// Matches names exactly and case-sensitively; load uses it to skip repeated profileName
        /// rows.
        /// </summary>
        public bool existsProfile(string profileName)
        {
            for (int i = 0; i < profiles.Count; i++)
            {
                if (profiles[i].ProfileName.Equals(profileName))
                    return true;
            }
            return false;
        }

        public string DeviceType { get { return this.deviceType; } set { this.deviceType = value; } }

        public string Name { get { return this.name; } set { this.name = value; } }

        public bool Saved { get { return saved; } set { saved = value; } }

        /// <summary>
        /// Marks the slot as saved when the database returns no error.
        /// </summary>
        public string saveToDatabase()
        {
            Database database = new Database();
            string error = database.save(this);
            Saved = error.Equals("");
            return error;
        }


    }
}
