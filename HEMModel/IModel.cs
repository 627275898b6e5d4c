/*
 * Declares the contracts between the model and its views and controller: views register for
 * modelUpdated callbacks and request slot and database operations, the controller hands in
 * finished profile data, and database problems reach views through DatabaseErrorOccurred with an
 * error code string.
 */
using System.Collections.Generic;
using System.IO;
using CommonClasses;

namespace HEMModel
{
    /// <summary>
    /// Receives the non-empty error codes produced by Database, such as "DatabaseWriteError".
    /// </summary>
    public delegate void DatabaseErrorOccurredDelegate(string error);

    public interface IModelToView
    {
        void modelUpdated(ProfileData profileData);
    }

    public interface IViewToModel : IToModel
    {
        void registerProfileView(IModelToView callbackView);
        void unregisterProfileView(IModelToView callbackView);
        void emptyProfileSlot(int profileSlotIndex);
        void saveProfileSlot(int profileSlotIndex, string profileName);
        void exportProfileSlot(int profileSlotIndex, string profileName, FileStream fileStream);
        bool profileSlotSaved(int profileSlotIndex);
        string databaseProfileList(out List<string> profileList);
        void databaseDeleteProfile(string profileName);
        void changeSelectedProfile(int profileSlotIndex, int profileIndex);
        void changeProfileSlotName(int profileSlotIndex, string profileSlotName);
        void setDatabasePath(string databasePath);
        event DatabaseErrorOccurredDelegate DatabaseErrorOccurred;
    }

    public interface IControllerToModel : IToModel
    {

        void profileFinished(ProfileData profileData);
        ProfileData getProfileData();
        void saveProfileSlot(int profileSlotIndex, string profileName);
    }

}
