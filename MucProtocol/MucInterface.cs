/*
 * Declares the contracts between the connection, its progress callback and the threaded front end:
 * IMucAction is what MucConnection implements, IMucCallback lets a long readout report progress
 * and be cancelled, and IMucOptionsToMucThread is what MucThread offers a caller that gets results
 * back through MucThread.IMucThreadToMucOptions.
 */
using System;

namespace MucProtocol
{
    /// <summary>
    /// This interface provides functions, which are declared in the protocol specification with 2.2
    /// </summary>
    public interface IMucAction
    {
        bool connect( string ipAdressString, int portNumber, int receiveTimeout );

        bool disconnect();
        
        MucLoginResponse login( string password );
        
        MucValues requestValues( Version firmwareVersion );
                
        MucProfile requestProfile( MucValues mucValues, int profileIndex, DateTime startTime, DateTime endTime );

    }
    public interface IMucCallback
    {
        void errorOccurred( int errorCode );
        void progressChanged( int progress );
        /// <summary>
        /// Polled by requestProfile after each received frame; returning true stops the readout and
        /// makes it return null.
        /// </summary>
        bool isCanceled();
    }

    public interface IMucOptionsToMucThread
    {
        void detectMuc( string ipAddress, string password, MucProtocol.MucThread.IMucThreadToMucOptions callback );
        void readoutMuc( string ipAddress, string password, DateTime startTime, DateTime endTime, MucProtocol.MucThread.IMucThreadToMucOptions callback );
        void cancelReadout( MucProtocol.MucThread.IMucThreadToMucOptions callback );

    }

}
