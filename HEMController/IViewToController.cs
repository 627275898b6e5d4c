/*
 * Entry points the view calls to start device detection, device readouts, database loads and
 * profile processing; Controller implements them. Readout, load and processing calls take a view
 * callback for progress and errors, a model callback for the resulting data, and profileToUpdate,
 * the index in the model's ProfileSlots list that receives the result.
 */
using System;

using HEMModel;

namespace HEMController
{
    public interface IViewToController
    {
        void semDetect(IControllerToView callback);
        void semReadout(String serialNumber, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate);

        void mucDetect(String ipAddress, String password, IControllerToView callback);
        void mucReadout(String ipAddress, String password, int profileIndex, DateTime startTime, DateTime endTime, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate);

        void databaseLoad(String name, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate);

        void profileProcess(int operation, int profileIndex1, int profileIndex2, int selectedIndex1, int selectedIndex2, 
            DateTime startTime, DateTime endTime, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate);
    }
}
