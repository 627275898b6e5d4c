/*
 * Asks a SemConnection for its list of serial numbers and passes them to the view through
 * semDetected. Its ISemCallback members ignore errors and progress and never report cancellation.
 */
using System;

using SemProtocol;

namespace HEMController
{
    public class SemDetectRequest : Request, ISemCallback
    {
        private IControllerToView callback;

        public SemDetectRequest(IControllerToView callback)
        {
            this.callback = callback;
        }


        #region ---------------------- ISemCallback ----------------------
        public void errorOccurred(int errorCode)
        {
        }

        public void progressChanged(int progress)
        {
        }

        public bool isCanceled()
        {
            return false;
        }

        #endregion

        public override void run()
        {
            
            ISemAction semConnection = new SemConnection(this);
            string[] serialNumbers = null;

            try
            {
                serialNumbers = semConnection.getSerialNumbers();
            }
            catch (Exception e)
            {
            }

            // A failed or empty lookup still reaches the view, as a one-element array holding an
            // empty string, so the view always receives at least one entry.
            if (serialNumbers == null || serialNumbers.Length == 0)
            {
                serialNumbers = new string[1];
                serialNumbers[0] = "";
            }

            callback.semDetected(serialNumbers);
        }
    }
}
