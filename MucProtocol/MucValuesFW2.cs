/*
 * Parses the newer values reply, where each of four profile slots is named by a meter ID and an
 * OBIS code, and builds profile requests that send both strings.
 */
using System;
using System.IO;

namespace MucProtocol
{
    public class MucValuesFW2 : MucValues
    {
        string[] profileMeterID;
        string[] profileOBIS;

        /// <summary>
        /// Layout: meter count, four length-prefixed meter IDs, four length-prefixed OBIS codes,
        /// four interval codes, then that many meter records.
        /// </summary>
        public MucValuesFW2( byte[] responseData )
        {

            //fill global values
            byte meterValuesQuantity = responseData[0];
            int zeiger = 1;

            profileMeterID = new string[4];
            for ( int i = 0; i < profileMeterID.Length; i++ ) {
                profileMeterID[i] = MucUtilities.getString( responseData, ref zeiger );
            }

            profileOBIS = new string[4];
            for ( int i = 0; i < profileOBIS.Length; i++ ) {
                profileOBIS[i] = MucUtilities.getString( responseData, ref zeiger );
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
            // An empty meter ID marks an unused slot, which gets an empty description.
            if ( profileMeterID[profileIndex].Equals( "" ) ) {
                return "";
            }

            return MucUtilities.getMediumFromObis( profileOBIS[profileIndex] ) + " (" + profileMeterID[profileIndex] + ")";

        }

        override public void generateProfileRequest( int profileIndex, ref MemoryStream memoryStream )
        {
            MucUtilities.writeString( profileMeterID[profileIndex], ref memoryStream );
            MucUtilities.writeString( profileOBIS[profileIndex], ref memoryStream );
        }

        override public int getProfileRequestLength( int profileIndex )
        {
            // Each string adds its characters plus a 2-byte length prefix: ID "12345678" and OBIS
            // "1.8.0" give 5 + 8 + 4 = 17.
            return this.profileOBIS[profileIndex].Length + this.profileMeterID[profileIndex].Length + 4;
        }

        override public byte getMedium( int profileIndex )
        {
            // Parses the first OBIS character as a number, e.g. "1.8.0" gives 1; a non-digit or an
            // empty OBIS throws.
            return byte.Parse( this.profileOBIS[profileIndex].Substring( 0, 1 ) );

        }
    }
}
