/*
 * Applies one of five operations, chosen by the integer operation, to profiles already held in the
 * model. Operations 0, 1 and 2 add, subtract or attach one chosen profile from each of two slots
 * into a new single-profile slot. Operations 3 and 4 cut or shift every profile of the slot at
 * profileToUpdate in place. Each operation reads ProfileData from the model, writes the result
 * back into ProfileSlots[profileToUpdate] and calls profileFinished; other values of operation do
 * nothing. Result slots get device type NONE and a label from Language, so a later MUC readout
 * never treats them as a matching MUC slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommonClasses;
using HEMModel;

namespace HEMController
{
    public class ProcessingProfileRequest : ProfileRequest
    {
        private int operation;
        private int profileIndex1;
        private int profileIndex2;

        private int selectedIndex1;
        private int selectedIndex2;

        /// <summary>
        /// Window for a cut (start and end) and target for a shift (start only); both are converted
        /// to UTC seconds since the Unix epoch before use.
        /// </summary>
        private DateTime startTime;
        private DateTime endTime;

        private IControllerToView callbackView;

        private IControllerToModel callbackModel;

        private int profileToUpdate;

        public ProcessingProfileRequest(int operation, int profileIndex1, int profileIndex2, int selectedIndex1, int selectedIndex2, 
            DateTime startTime, DateTime endTime, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate)
        {
            this.operation = operation;
            this.profileIndex1 = profileIndex1;
            this.profileIndex2 = profileIndex2;

            this.selectedIndex1 = selectedIndex1;
            this.selectedIndex2 = selectedIndex2;

            this.startTime = startTime;
            this.endTime = endTime;

            this.callbackView = callbackView;
            this.callbackModel = callbackModel;

            this.profileToUpdate = profileToUpdate;
        }

        private Profile joinProfiles(Profile profile1, Profile profile2)
        {
            return  null;
        }

        /// <summary>
        /// Returns a trimmed copy that keeps only samples whose timestamps fall within [startTime,
        /// endTime], inclusive at both ends. Values and timestamps are removed together, and the
        /// source profile is left unchanged because all three lists are copied first.
        /// </summary>
        private Profile cutProfile(Profile profile)
        {
            Profile newProfile = new Profile(profile.Unit, profile.Medium, profile.ProfileIndex, profile.ProfileName, 
                new List<double>(profile.Values), new List<long>(profile.Timestamps), new List<uint>(profile.PartIndices));

            long longStartTime = (long)(startTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            long longEndTime = (long)(endTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;

            int removedAtBeginning = 0;
            int removedAtEnd = 0;

            // The index advances only when a sample is kept, because RemoveAt shifts the following
            // items down. removedAtBeginning counts every sample earlier than the start, and the
            // part index adjustment below relies on that count.
            for (int i = 0; i < newProfile.Timestamps.Count;)
            {
                if (newProfile.Timestamps[i] < longStartTime)
                {
                    newProfile.Timestamps.RemoveAt(i);
                    newProfile.Values.RemoveAt(i);
                    ++removedAtBeginning;
                }
                else if (newProfile.Timestamps[i] > longEndTime)
                {
                    newProfile.Timestamps.RemoveAt(i);
                    newProfile.Values.RemoveAt(i);
                    ++removedAtEnd;
                }
                else
                {
                    ++i;
                }
            }

            // A part index marks the last sample before a break. Indices at or below the number of
            // samples cut from the front are dropped, and the rest shift down by that number. Any
            // index that would now point at the last sample or beyond is also dropped, since no
            // part follows it. Example: 10 samples with breaks [2, 6], with 3 cut from the front
            // and 2 from the end, leave 5 samples; 2 is dropped and 6 becomes 3, which is kept
            // because 3 + 2 is not more than 5.
            for (int i = 0; i < newProfile.PartIndices.Count; )
            {
                if (newProfile.PartIndices[i] >= removedAtBeginning + 1)
                {
                    newProfile.PartIndices[i] -= (uint)removedAtBeginning;

                    if (newProfile.PartIndices[i] + 2 > newProfile.Timestamps.Count)
                    {
                        newProfile.PartIndices.RemoveAt(i);
                    }
                    else
                    {
                        ++i;
                    }
                }
                else
                {
                    newProfile.PartIndices.RemoveAt(i);
                }
            }

            return newProfile;
        }

        /// <summary>
        /// Shifts every timestamp by the same amount so the first sample lands on startTime,
        /// changing the profile in place; for example, a first timestamp of 1000 and a start of
        /// 4600 adds 3600 s to each timestamp. Expects at least one timestamp.
        /// </summary>
        private void moveProfile(Profile profile)
        {
            long longStartTime = (long)(startTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;

            long difference = longStartTime - profile.Timestamps[0];

            for (int i = 0; i < profile.Timestamps.Count; ++i)
            {
                profile.Timestamps[i] = profile.Timestamps[i] + difference;
            }
        }

        public override void run()
        {
            switch (operation)
            {
                case 0: //Add
                {
                    ProfileData profileData = callbackModel.getProfileData();

                    ProfileSlot profileSlot1 = profileData.ProfileSlots[profileIndex1];
                    ProfileSlot profileSlot2 = profileData.ProfileSlots[profileIndex2];

                    ProfileSlot result = new ProfileSlot("NONE", Language.getString("controlColorLabelAdd"));

                    // Factor 1 without the attach flag; subtract passes -1, and attach passes 1
                    // with true.
                    result.Profiles.Add(Profile.addProfiles(profileSlot1.Profiles[selectedIndex1], profileSlot2.Profiles[selectedIndex2], 1, false));

                    profileData.ProfileSlots[profileToUpdate] = result;
                    callbackModel.profileFinished(profileData);

                    break;
                }

                case 1: //Subtract
                {
                    ProfileData profileData = callbackModel.getProfileData();

                    ProfileSlot profileSlot1 = profileData.ProfileSlots[profileIndex1];
                    ProfileSlot profileSlot2 = profileData.ProfileSlots[profileIndex2];

                    ProfileSlot result = new ProfileSlot("NONE", Language.getString("controlColorLabelSub"));

                    result.Profiles.Add(Profile.addProfiles(profileSlot1.Profiles[selectedIndex1], profileSlot2.Profiles[selectedIndex2], -1, false));

                    profileData.ProfileSlots[profileToUpdate] = result;
                    callbackModel.profileFinished(profileData);

                    break;
                }

                case 2: //Attach
                {
                    ProfileData profileData = callbackModel.getProfileData();

                    ProfileSlot profileSlot1 = profileData.ProfileSlots[profileIndex1];
                    ProfileSlot profileSlot2 = profileData.ProfileSlots[profileIndex2];

                    ProfileSlot result = new ProfileSlot("NONE", Language.getString("controlColorLabelAttach"));

                    result.Profiles.Add(Profile.addProfiles(profileSlot1.Profiles[selectedIndex1], profileSlot2.Profiles[selectedIndex2], 1, true));

                    profileData.ProfileSlots[profileToUpdate] = result;
                    callbackModel.profileFinished(profileData);

                    break;
                }

                case 3: //Cut
                {
                    ProfileData profileData = callbackModel.getProfileData();

                    ProfileSlot profileSlot = profileData.ProfileSlots[profileToUpdate];

                    // The cut copies are built first and committed only if the first profile keeps
                    // more than one sample; otherwise the slot stays untouched and the model is
                    // not notified. The array has room for four profiles.
                    Profile[] profiles = new Profile[4];

                    for (int j = 0; j < profileSlot.Profiles.Count; ++j)
                    {
                        profiles[j] = cutProfile(profileSlot.Profiles[j]);
                    }

                    if (profiles[0].Timestamps.Count > 1)
                    {
                        for (int j = 0; j < profileSlot.Profiles.Count; ++j)
                        {
                            profileSlot.Profiles[j] = profiles[j];
                        }

                        profileSlot.DeviceType = "NONE";
                        profileSlot.Name = Language.getString("controlColorLabelCut");

                        callbackModel.profileFinished(profileData);
                    }

                    break;
                }

                case 4: //Shift
                {
                    ProfileData profileData = callbackModel.getProfileData();

                    ProfileSlot profileSlot = profileData.ProfileSlots[profileToUpdate];

                    for (int j = 0; j < profileSlot.Profiles.Count; ++j)
                    {
                        moveProfile(profileSlot.Profiles[j]);
                    }

                    profileSlot.DeviceType = "NONE";
                    profileSlot.Name = Language.getString("controlColorLabelShifted");

                    callbackModel.profileFinished(profileData);

                    break;
                }

                default:
                {
                    break;
                }
            }
        }
    }
}
