/*
 * Parses the older values reply, where each of four profile slots is described by a type byte and
 * an interval code, and builds profile requests that select a slot by number.
 */
using System.IO;

namespace MucProtocol
{
    public class MucValuesFW1 : MucValues
    {
        byte[] profileType; //fw2 undefined

        /// <summary>
        /// Layout: meter count, four type bytes, four interval codes, then that many meter records
        /// read by MucMeterValue.
        /// </summary>
        public MucValuesFW1( byte[] responseData )
        {
            byte meterValuesQuantity = responseData[0];
            int zeiger = 1;

            profileType = new byte[4];
            for ( int i = 0; i < profileType.Length; i++ ) {
                profileType[i] = responseData[zeiger++];
            }

            profileInterval = new int[4];
            for ( int i = 0; i < profileInterval.Length; i++ ) {
                profileInterval[i] = MucUtilities.decodeProfileInterval( responseData[zeiger++] );
            }

            mucMeterValues = new MucMeterValue[meterValuesQuantity];
            for ( int i = 0; i < meterValuesQuantity; i++ ) {
                mucMeterValues[i] = new MucMeterValue( responseData, ref zeiger );
            }

        }

        override public string getMediumString( int profileIndex )
        {
            return MucUtilities.getProfileTypeString( profileType[profileIndex] );
        }

        override public void generateProfileRequest( int profileIndex, ref MemoryStream memoryStream )
        {
            // Slots are sent 1-based, so index 0 goes out as 1; this single byte is the length
            // getProfileRequestLength reports.
            memoryStream.WriteByte( ( byte )( profileIndex + 1 ) );
        }

        override public int getProfileRequestLength( int profileIndex )
        {
            return 1;
        }

        override public byte getMedium( int profileIndex )
        {
            return MucUtilities.getMediumFromProfileType( profileType[profileIndex] );
        }
    }
}
