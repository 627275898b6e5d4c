/*
 * Loads a stored profile slot by name from Database on a worker thread, places it into the model's
 * slot list at profileToUpdate, and then notifies the model.
 */
using System;

using HEMModel;

namespace HEMController
{
    public class DatabaseProfileRequest : ProfileRequest
    {
        private String name;

        private IControllerToView callbackView;

        private IControllerToModel callbackModel;

        private int profileToUpdate;

        public DatabaseProfileRequest(String name, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate)
        {
            this.name = name;

            this.callbackView = callbackView;
            this.callbackModel = callbackModel;

            this.profileToUpdate = profileToUpdate;
        }

        public override void run()
        {
            Database database = new Database();
            ProfileSlot profileSlot = database.load(name);
            profileSlot.Saved = true;

            // Reads the model's current ProfileData, replaces only the slot at profileToUpdate and
            // hands the same object back through profileFinished; the other slots stay as they
            // were.
            ProfileData profileData = callbackModel.getProfileData();
            profileData.ProfileSlots[profileToUpdate] = profileSlot;
            callbackModel.profileFinished(profileData);
        }
    }
}
