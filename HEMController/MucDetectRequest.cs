/*
 * Connects to a MUC at a given address, logs in with the password and, if access is granted, reads
 * its values and passes them to the view through mucDetected. Connection failures and canceled
 * operations are reported through errorOccurred or readoutCanceled. Cancellation is checked after
 * a connection attempt and again when login is refused. The request also acts as the
 * MucConnection's callback and forwards progress and cancel queries to the view.
 */
using System;

using MucProtocol;

namespace HEMController
{
    public class MucDetectRequest : Request, IMucCallback
    {
        private String ipAddress;
        private String password;

        private IControllerToView callback;

        public MucDetectRequest(String ipAddress, String password, IControllerToView callback)
        {
            this.ipAddress = ipAddress;
            this.password = password;

            this.callback = callback;
        }

        #region ---------------------- IMucCallback ----------------------

        public void errorOccurred(int errorCode)
        {

        }

        public void progressChanged(int progress)
        {
            callback.progressChanged(progress);
        }

        public bool isCanceled()
        {
            return callback.isCanceled();
        }

        #endregion

        public override void run()
        {
            // Passing this makes the request the connection's IMucCallback, so progressChanged and
            // isCanceled calls from the connection reach the view.
            IMucAction mucConnection = new MucConnection(this);

            try
            {
                mucConnection.connect(ipAddress, 49196, 500);
            }
            catch (Exception e)
            {
                if (callback.isCanceled())
                {
                    callback.readoutCanceled(true);
                    return;
                }
                else
                {
                    callback.errorOccurred(1);
                    return;
                }
            }

            if (callback.isCanceled())
            {
                mucConnection.disconnect();
                callback.readoutCanceled(true);
                return;
            }

            try
            {
                MucLoginResponse loginResponse = mucConnection.login(password);
                // Access 1 is the only value that continues; any other value disconnects and
                // reports error 2 unless the user canceled.
                if (loginResponse.Access == 1)
                {
                    MucValues mucValues = mucConnection.requestValues(loginResponse.FirmwareVersion);

                    callback.mucDetected(mucValues);
                }
                else
                {           
                    mucConnection.disconnect();
                    if (callback.isCanceled())
                    {
                        callback.readoutCanceled(true);
                        return;
                    }
                    else
                    {
                        callback.errorOccurred(2);
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                callback.errorOccurred(1);
            }
            
            // Reached after a successful detection or after an exception in login or value
            // reading; the refused-login path has already disconnected and returned.
            mucConnection.disconnect();
            
        }
    }
}
