/*
 * Runs device detection on a worker thread: detectMuc starts detectMucThread, which connects, logs
 * in, reads the values and reports each stage and the result through the stored
 * IMucThreadToMucOptions. All those callback methods therefore run on the worker thread, not on
 * the caller's.
 */
using System;
using System.Threading;

namespace MucProtocol
{
    /// <summary>
    /// This class provides a thread, so that the mucOptions user interface can stay responseable.
    /// </summary>
    public class MucThread : IMucOptionsToMucThread
    {
        public interface IMucThreadToMucOptions
        {
            void progressProfileChanged( int progress );
            void progressValuesChanged( int progress );
            void errorOccurred( int errorCode, string errorMessage );
            void cancelReadoutCallback( bool cancelFinished );
            void detectMucCallback( bool mucDetected );
            void valuesReadoutFinished( MucValues mucValues );
            void profileReadoutFinished( MucProfile mucProfile );

        }

        /// <summary>
        /// Shared by detectMuc, the Callback setter and the worker; a later detectMuc call replaces
        /// it for any worker still running.
        /// </summary>
        private IMucThreadToMucOptions callback;

        public void detectMuc( string ipAddress, string password, IMucThreadToMucOptions callback )
        {
            this.callback = callback;
            Thread thread = new Thread( detectMucThread );
            MucLoginData data = new MucLoginData( ipAddress, password );            
            thread.Start( data );
        }

        public void readoutMuc( string ipAddress, string password, DateTime startTime, DateTime endTime, IMucThreadToMucOptions callback )
        {
 
        }

        public void cancelReadout( IMucThreadToMucOptions callback )
        {

        }

        public IMucThreadToMucOptions Callback
        {
            set { this.callback = value; }
        }

        public void getValues( string ipAdressString, string password )
        {

        }

        public void detectMucThread( object data )
        {
            MucLoginData mucLoginData = ( MucLoginData )data;

            callback.progressValuesChanged( 0 );
            // No IMucCallback is given, which is enough because only connect, login and
            // requestValues run here and none of them use it.
            MucConnection mucConnection = new MucConnection( null );

            try {
                // Fixed port and a 500 ms receive timeout; connect closes its own client before
                // throwing, so this path skips disconnect.
                mucConnection.connect( mucLoginData.ipAdressString, 49196, 500 );
                callback.progressValuesChanged( 25 );
            }
            catch ( Exception ) {
                callback.errorOccurred( 1, "Kein MUC!" );
                return;
            }

            try {
                MucLoginResponse loginResponse = mucConnection.login( mucLoginData.password );
                callback.progressValuesChanged( 50 );

                // Access byte 0x01 is the only value treated as a successful login.
                if ( loginResponse.Access == 0x01 ) {
                    callback.detectMucCallback( true );
                    MucValues mucValues = mucConnection.requestValues( loginResponse.FirmwareVersion );
                    callback.progressValuesChanged( 100 );

                    callback.valuesReadoutFinished( mucValues );
                }
                else {
                    callback.errorOccurred( 2, "Falsches Passwort!" );
                }

            }
            catch ( Exception ) {
                callback.errorOccurred( 3, "Kommunikationsfehler!" );
            }

            // Reached after success, a wrong password or a communication error, but not after a
            // failed connect.
            mucConnection.disconnect();

        }

    }
}
