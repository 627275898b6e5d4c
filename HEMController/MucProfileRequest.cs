/*
 * Reads a load profile from a MUC over the network, merges it into a matching profile slot or
 * creates a new one, stores the slot in the model and asks the model to save it. run connects,
 * logs in, decides the time window, requests the profile and disconnects, then asks the view
 * through readoutFinished(null) whether to keep the data. The window start comes from a matching
 * slot already in the model or, failing that, one loaded from the database under a composed name,
 * so repeated readouts fetch only recent data. Cancellation is checked after each network phase.
 */
using System;
using System.Collections.Generic;
using CommonClasses;

using MucProtocol;
using HEMModel;

namespace HEMController
{
    public class MucProfileRequest : ProfileRequest, IMucCallback
    {
        private String ipAddress;
        private String password;
        
        private int profileIndex;
        
        private DateTime startTime;
        private DateTime endTime;

        private IControllerToView callbackView;

        private IControllerToModel callbackModel;

        private int profileToUpdate;

        public MucProfileRequest(String ipAddress, String password, int profileIndex, DateTime startTime, 
            DateTime endTime, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate)
        {
            this.ipAddress = ipAddress;
            this.password = password;

            this.profileIndex = profileIndex;

            this.startTime = startTime;
            this.endTime = endTime;

            this.callbackView = callbackView;
            this.callbackModel = callbackModel;

            this.profileToUpdate = profileToUpdate;
        }

        #region ---------------------- IMucCallback ----------------------

        public void errorOccurred(int errorCode)
        {
            callbackView.errorOccurred(errorCode);
        }

        public void progressChanged(int progress)
        {
            callbackView.progressChanged(progress);
        }

        public bool isCanceled()
        {
            return callbackView.isCanceled();
        }

        #endregion

        public override void run()
        {
            MucValues mucValues = null;
            MucProfile rawProfileData = null;

            IMucAction mucConnection = new MucConnection(this);

            ProfileSlot profileSlot = null;
            ProfileData profileData = null;

            try
            {
                mucConnection.connect(ipAddress, 49196, 500);
            }
            catch (Exception e)
            {
                mucConnection.disconnect();
                if (callbackView.isCanceled())
                {
                    callbackView.readoutCanceled(true);
                    return;
                }
                else
                {
                    callbackView.errorOccurred(1);
                    return;
                }
            }

            if (callbackView.isCanceled())
            {
                mucConnection.disconnect();
                callbackView.readoutCanceled(true);
                return;
            }

            try
            {
                MucLoginResponse loginResponse = mucConnection.login(password);

                // The start and end times given to the constructor are replaced here: the window
                // is the last 34 days up to now in UTC, unless a matching stored slot moves the
                // start later below.
                endTime = DateTime.UtcNow;
                startTime = endTime.AddDays(-34);

                if (loginResponse.Access == 1)
                {
                    mucValues = mucConnection.requestValues(loginResponse.FirmwareVersion);

                    profileData = callbackModel.getProfileData();
                    profileSlot = profileData.ProfileSlots[profileToUpdate];
                    String profileName;

                    // A slot matches when it came from a MUC and its first profile has the same
                    // profile index and medium as the one requested; only then can its timestamps
                    // set the start and its data be merged later.
                    if (profileSlot != null && profileSlot.DeviceType.Equals("MUC")
                        && profileSlot.Profiles[0].ProfileIndex == profileIndex
                        && profileSlot.Profiles[0].Medium == mucValues.getMedium(profileIndex))
                    {
                        List<long> timestamps = profileSlot.Profiles[0].Timestamps;
                        if (timestamps.Count > 1)
                        {
                            // Timestamps are seconds since the Unix epoch. The window restarts at
                            // the second-to-last stored sample, so the new readout overlaps the
                            // stored data; for example, stored timestamps ending 1000, 1900 give a
                            // start of the epoch plus 1000 s.
                            startTime = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(timestamps[timestamps.Count - 2]);
                        }
                    }
                    else
                    {
                        Database database = new Database();
                        // Composed the same way as the name that new slots below are given and
                        // saved under, so a slot saved by an earlier readout can be looked up
                        // here.
                        profileName = "MUC" + ", " +
                            MucUtilities.getMediumFromObis(mucValues.getMedium(profileIndex).ToString())
                            + " (" + profileIndex + ")";
                        profileSlot = database.load(profileName);
                        if (profileSlot != null && profileSlot.DeviceType.Equals("MUC")
                            && profileSlot.Profiles[0].ProfileIndex == profileIndex
                            && profileSlot.Profiles[0].Medium == mucValues.getMedium(profileIndex))
                        {
                            List<long> timestamps = profileSlot.Profiles[0].Timestamps;
                            if (timestamps.Count > 1)
                            {
                                startTime = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(timestamps[timestamps.Count - 2]);
                            }
                        }
                        else
                        {
                            // A loaded slot that does not match is discarded, so the merge step
                            // below creates a fresh slot.
                            profileSlot = null;
                        }
                    }

                    rawProfileData = mucConnection.requestProfile(mucValues, profileIndex, startTime, endTime);
                }
                else
                {
                    mucConnection.disconnect();
                    if (callbackView.isCanceled())
                    {
                        callbackView.readoutCanceled(true);
                        return;
                    }
                    else
                    {
                        callbackView.errorOccurred(2);
                        return;
                    }
                }
            }
            catch(Exception e)
            {
                mucConnection.disconnect();
                if (callbackView.isCanceled())
                {
                    callbackView.readoutCanceled(true);
                    return;
                }
                else
                {
                    callbackView.errorOccurred(1);
                    return;
                }
            }

            mucConnection.disconnect();   
         

            if (callbackView.isCanceled())
            {
                callbackView.readoutCanceled(true);
                return;
            }

            // rawProfileData is non-null here because every path that leaves the try block without
            // returning assigns it; an empty readout is reported as error 6.
            if (rawProfileData.Timestamps.Count == 0)
            {
                callbackView.errorOccurred(6);
                return;
            }

            // The view answers readoutFinished with a boolean; false discards the readout without
            // touching the model.
            bool keepReadout = (bool)callbackView.readoutFinished(null);
            Console.WriteLine("\nStatus: " + keepReadout);

            if (keepReadout)
            {
                Profile profile = new Profile(rawProfileData.Unit, mucValues.getMedium(profileIndex), (byte)profileIndex, 
                    mucValues.getMediumString(profileIndex), rawProfileData.ProfileValues, rawProfileData.Timestamps, rawProfileData.PartIndices);

                String profileName;

                if (profileSlot != null && profileSlot.DeviceType.Equals("MUC")
                        && profileSlot.Profiles[0].ProfileIndex == profileIndex
                        && profileSlot.Profiles[0].Medium == mucValues.getMedium(profileIndex))
                {
                    // Merges the new readout into the stored first profile with
                    // Profile.addProfiles using factor 1 and true, the same arguments
                    // ProcessingProfileRequest uses for attaching.
                    profileSlot.Profiles[0] = Profile.addProfiles(profileSlot.Profiles[0], profile, 1, true);
                }
                else
                {
                    profileName = "MUC" + ", " +
                        MucUtilities.getMediumFromObis(mucValues.getMedium(profileIndex).ToString())
                        + " (" + profileIndex + ")";
                    profileSlot = new ProfileSlot("MUC", profileName);
                    profileSlot.addProfile(profile);
                }

                // profileData was fetched from the model before the readout. The updated slot
                // replaces entry profileToUpdate, the model is notified, and then the slot is
                // saved under its name.
                profileData.ProfileSlots[profileToUpdate] = profileSlot;
                callbackModel.profileFinished(profileData);

                callbackModel.saveProfileSlot(profileToUpdate, profileData.ProfileSlots[profileToUpdate].Name);
                
            }
        }
    }
}
