/*
 * Opens a TCP link to a MUC device and exchanges framed binary requests and replies with it. Each
 * request frame is start byte 2, a two-byte command, a two-byte big-endian length counting
 * everything between the start and end bytes, the payload, and end byte 3. readResponse expects
 * the same shape back, and login, requestValues and requestProfile each expect their own command
 * with 0x80 in the high byte, e.g. 0x8010 for 0x10. connect must succeed first, since every
 * request uses the TcpClient it creates, and requestValues picks its parser from the firmware
 * version that login reports. The IMucCallback given to the constructor is used only by
 * requestProfile, for progress and cancellation.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Threading;

namespace MucProtocol
{

    /// <summary>
    /// This class provides the connection to a MUC 
    /// and implements all service calls.
    /// </summary>
    public class MucConnection : IMucAction
    {
        #region CONSTANTS, MEMBER, PROPERTIES

        /// <summary>
        /// Created anew by each connect call and shared by every write and read; it stays null
        /// until connect runs.
        /// </summary>
        private TcpClient tcpClient;

        /// <summary>
        /// Only requestProfile reads this, so it may be null when that method is never called.
        /// </summary>
        private IMucCallback callback;

        public MucConnection( IMucCallback callback )
        {
            this.callback = callback;
        }

        #endregion

        /// <summary>
        /// Runs on a worker thread so connect can bound the wait; any connection error is swallowed
        /// here and shows up only as tcpClient.Connected being false.
        /// </summary>
        private void connectThread( Object o )
        {
            ConnectionParameters param = ( ConnectionParameters )o;
            try {
                param.tcpClient.Connect( param.ipAddress, param.portNumber );
            }
            catch ( Exception ) {
            }
        }

        public bool connect( string ipAdressString, int portNumber, int receiveTimeout )
        {
            // IPAddress.Parse throws on a malformed string before any client exists.
            IPAddress ipAddress = IPAddress.Parse( ipAdressString );
            tcpClient = new TcpClient();

            ConnectionParameters param = new ConnectionParameters( ipAddress, portNumber, tcpClient );
            Thread thread = new Thread( connectThread );

            thread.Start( param );

            //wait for connection
            int i = 0;
            // Polls every 10 ms for at most 100 rounds, so the wait is about one second whatever
            // receiveTimeout is.
            while ( thread.IsAlive && i < 100 ) {
                Thread.Sleep( 10 );
                i++;
            }
            thread.Abort();

            // Either the wait ran out or the attempt failed; the client is closed before throwing,
            // so callers need not disconnect on this path.
            if ( i == 100 || !tcpClient.Connected ) {
                tcpClient.Close();
                throw ( new Exception() );
            }

            // Applies to every later read; a read that waits longer throws, which callers see as a
            // failed request.
            tcpClient.ReceiveTimeout = receiveTimeout;

            return true;
        }

        /// <summary>
        /// Returns false instead of throwing when closing fails, for example before any connect
        /// call has created a client.
        /// </summary>
        public bool disconnect()
        {
            try {
                tcpClient.GetStream().Close();
                tcpClient.Close();
                return true;

            }
            catch ( Exception ) { ;}

            return false;

        }

        /// <summary>
        /// login: LOGIN_REQUEST      
        /// </summary>        
        public MucLoginResponse login( string password )
        {

            MemoryStream memoryStream = new MemoryStream();

            memoryStream.WriteByte( 2 );
            memoryStream.WriteByte( 0 ); //networkBlock
            memoryStream.WriteByte( 0x10 ); //command                                          
            // Counts the two command bytes, these two length bytes, the two password-length bytes
            // and the password: an 8-character password gives 14 (0x000E) inside a 16-byte frame.
            memoryStream.WriteByte( ( byte )( ( ( password.Length + 6 ) & 0xff00 ) >> 8 ) );
            memoryStream.WriteByte( ( byte )( ( password.Length + 6 ) & 0xff ) );
            memoryStream.WriteByte( ( byte )( ( ( password.Length ) & 0xff00 ) >> 8 ) );
            memoryStream.WriteByte( ( byte )( ( password.Length ) & 0xff ) );

            // ASCII encoding gives one byte per character, matching the lengths written above.
            byte[] bytePassword = Encoding.ASCII.GetBytes( password );
            memoryStream.Write( bytePassword, 0, bytePassword.Length );
            memoryStream.WriteByte( 3 );

            writeRequest( memoryStream );
            // A null payload (wrong command, bad framing or an empty frame) makes the
            // MucLoginResponse constructor throw.
            return new MucLoginResponse( readResponse( 0x8010 ) );

        }

        public MucValues requestValues( Version firmwareVersion )
        {
            MemoryStream memoryStream = new MemoryStream();

            memoryStream.WriteByte( 2 );
            memoryStream.WriteByte( 0 );
            memoryStream.WriteByte( 0x20 );

            // Length 4 covers only the command and length bytes: this request has no payload.
            memoryStream.WriteByte( 0 );
            memoryStream.WriteByte( 4 );

            memoryStream.WriteByte( 3 );

            writeRequest( memoryStream );
            byte[] responseData = readResponse( 0x8020 );

            // Firmware below 2.0 is parsed with the FW1 layout; 2.0 and later with FW2.
            if ( firmwareVersion < new Version( "2.0" ) ) {
                return new MucValuesFW1( responseData );
            }

            return new MucValuesFW2( responseData );

        }

        public MucProfile requestProfile( MucValues mucValues, int profileIndex, DateTime startTime, DateTime endTime )
        {
            // The callback is used at once, so requestProfile needs a non-null IMucCallback.
            callback.progressChanged( 0 );
            MemoryStream memoryStream = new MemoryStream();

            memoryStream.WriteByte( 2 );
            memoryStream.WriteByte( 0 );
            memoryStream.WriteByte( 0x30 );

            // 12 is the two command bytes, two length bytes and two 4-byte times; the
            // firmware-specific selector length must equal what generateProfileRequest writes
            // next.
            int messageLength = mucValues.getProfileRequestLength( profileIndex ) + 12;

            memoryStream.WriteByte( ( byte )( ( messageLength & 0xff00 ) >> 8 ) );
            memoryStream.WriteByte( ( byte )( messageLength & 0xff ) );

            mucValues.generateProfileRequest( profileIndex, ref memoryStream );

            // Seconds since 1970-01-01 of the values as given, with no time zone conversion; only
            // the low 32 bits are sent below.
            long startTimeSeconds = ( long )( startTime - new DateTime( 1970, 1, 1, 0, 0, 0 ) ).TotalSeconds;
            long endTimeSeconds = ( long )( endTime - new DateTime( 1970, 1, 1, 0, 0, 0 ) ).TotalSeconds;

            memoryStream.WriteByte( ( byte )( ( startTimeSeconds & 0xff000000 ) >> 24 ) );
            memoryStream.WriteByte( ( byte )( ( startTimeSeconds & 0xff0000 ) >> 16 ) );
            memoryStream.WriteByte( ( byte )( ( startTimeSeconds & 0xff00 ) >> 8 ) );
            memoryStream.WriteByte( ( byte )( startTimeSeconds & 0xff ) );

            memoryStream.WriteByte( ( byte )( ( endTimeSeconds & 0xff000000 ) >> 24 ) );
            memoryStream.WriteByte( ( byte )( ( endTimeSeconds & 0xff0000 ) >> 16 ) );
            memoryStream.WriteByte( ( byte )( ( endTimeSeconds & 0xff00 ) >> 8 ) );
            memoryStream.WriteByte( ( byte )( endTimeSeconds & 0xff ) );

            memoryStream.WriteByte( 3 );

            writeRequest( memoryStream );

            long diffTime = endTimeSeconds - startTimeSeconds;
            int intervalInSeconds = mucValues.ProfileInterval[profileIndex] * 60;
            // Progress is received bytes × 100 × interval seconds / (13 × span seconds): a
            // 15-minute interval over one day gives 90000 / 1123200 ≈ 0.08 per byte, reaching 100
            // at 1248 bytes; the value is not capped.
            double progressFactor = 100.0 * intervalInSeconds / ( 13.0 * diffTime );

            byte[] responseData;
            byte[] fullresponseData = new byte[0];
            // Payloads are appended until readResponse returns null, which an empty frame (length
            // field 4) causes; readResponse runs before isCanceled is checked, so one more frame
            // is read after a cancel.
            while ( ( responseData = readResponse( 0x8030 ) ) != null && !callback.isCanceled() ) {
                fullresponseData = MucUtilities.concatenateByteArrays( fullresponseData, responseData );
                callback.progressChanged( ( int )( progressFactor * fullresponseData.Length ) );
            }

            // A cancelled readout returns null and skips the final 100 progress report.
            if ( !callback.isCanceled() ) {
                callback.progressChanged( 100 );
                return new MucProfile( fullresponseData, mucValues.ProfileInterval[profileIndex] );
            }

            return null;

        }

        #region PRIVATE FUNCTIONS

        private void writeRequest( MemoryStream memoryStream )
        {
            // ToArray copies the whole buffer regardless of the stream position, so the frame is
            // sent in one write.
            byte[] msg = memoryStream.ToArray();
            tcpClient.GetStream().Write( msg, 0, msg.Length );
        }

        private byte[] readResponse( ushort commandExpected )
        {
            // A new reader wraps the shared network stream on each call and is not disposed, so
            // the stream stays open.
            BinaryReader binaryReader = new BinaryReader( tcpClient.GetStream() );

            byte startByte = binaryReader.ReadByte();
            // Combines the network-block byte (high) and command byte (low): 0x80 then 0x10 gives
            // 0x8010 for a login reply.
            ushort command = ( ushort )( binaryReader.ReadByte() << 8 & 0xff00 | binaryReader.ReadByte() & 0xff );            
             
            if ( startByte == 0x02 && commandExpected == command ) {
                byte lengthHigh = binaryReader.ReadByte();
                byte lengthLow = binaryReader.ReadByte();
                // Subtracts the four command and length bytes, leaving the payload size; a reply
                // without payload gives 0 and is reported as null.
                int length = ( ( lengthHigh << 8 ) | lengthLow ) - 4;

                if ( length == 0 ) {
                    return null;
                }

                // ReadBytes returns fewer bytes only when the stream ends; a receive timeout
                // throws instead.
                byte[] response = binaryReader.ReadBytes( length );

                if ( response.Length == length ) {
                    byte endByte = binaryReader.ReadByte();
                    if ( endByte == 0x03 ) {
                        return response;
                    }
                }
            }

            // Null covers every mismatch: wrong start byte or command, short payload or an end
            // byte other than 3.
            return null;
        }

        #endregion PRIVATE FUNCTIONS

        #region SUBCLASSES

        /// <summary>
        /// Carries the connect arguments to connectThread, which receives a single object from
        /// Thread.Start.
        /// </summary>
        private class ConnectionParameters
        {
            public IPAddress ipAddress;
            public int portNumber;
            public TcpClient tcpClient;

            public ConnectionParameters( IPAddress ipAddress, int portNumber, TcpClient tcpClient )
            {
                this.ipAddress = ipAddress;
                this.portNumber = portNumber;
                this.tcpClient = tcpClient;
            }
        }
        #endregion

    }
}
