/*
 * Callbacks that requests running on worker threads use to report errors, progress, cancellation
 * and results back to the view.
 */
using System;

using MucProtocol;

namespace HEMController
{
    public interface IControllerToView
    {
        void errorOccurred(int errorCode);
        void progressChanged(int progress);

        Object readoutFinished(Object data);

        void readoutCanceled(bool canceled);

        void mucDetected(MucValues mucValues);

        bool isCanceled();

        void semDetected(string[] serialNumbers);
    }
}
