/*
 * Static helpers shared by the protocol classes: reading and writing the length-prefixed ASCII
 * strings used in frames, joining received payloads, and mapping interval codes, OBIS codes and
 * profile types to minutes, medium codes and localized names. getMediumFromProfileType returns the
 * same medium digits (1 electricity, 6 heat, 7 gas, 8 water) that getMediumFromObis keys on, so
 * both firmware layouts report media alike.
 */
using System;
using System.Text;
using System.IO;

using CommonClasses;

namespace MucProtocol
{
    public class MucUtilities
    {
        /// <summary>
        /// Reads a 2-byte big-endian length, then that many ASCII bytes, and moves startIndex past
        /// both: bytes 00 03 41 42 43 give "ABC" and advance the index by 5.
        /// </summary>
        public static string getString( byte[] binaryData, ref int startIndex )
        {

            int valueLength = ( binaryData[startIndex] << 8 ) | binaryData[startIndex + 1];
            string returnValue = ( new ASCIIEncoding() ).GetString( binaryData, startIndex + 2, valueLength );
            startIndex += valueLength + 2;

            return returnValue;
            
        }

        /// <summary>
        /// Mirror of getString: the length is the character count and each character is written as
        /// its low byte, so only ASCII text reads back unchanged.
        /// </summary>
        public static void writeString( string stringToWrite, ref MemoryStream memoryStream )
        {
            int byteCount = stringToWrite.Length;

            memoryStream.WriteByte( ( byte )( ( byteCount & 0xff00 ) >> 8 ) );
            memoryStream.WriteByte( ( byte )( byteCount & 0xff ) );

            for ( int i = 0; i < byteCount; i++ ) {
                memoryStream.WriteByte( ( byte )stringToWrite[i] );
            }
        }

        /// <summary>
        /// A null first array returns the second array itself rather than a copy; the second array
        /// must not be null.
        /// </summary>
        public static byte[] concatenateByteArrays( byte[] arrayA, byte[] arrayB )
        {
            if ( arrayA != null ) {
                byte[] returnValue = new byte[arrayA.Length + arrayB.Length];

                Buffer.BlockCopy( arrayA, 0, returnValue, 0, arrayA.Length );
                Buffer.BlockCopy( arrayB, 0, returnValue, arrayA.Length, arrayB.Length );

                return returnValue;
            }
            else {
                return arrayB;
            }
        }

        /// <summary>
        /// The result is in minutes; requestProfile multiplies it by 60, and unknown codes come
        /// back as -1.
        /// </summary>
        public static int decodeProfileInterval( byte code )
        {
            switch ( code ) {
                case 0:
                    return 5;
                case 1:
                    return 15;
                case 2:
                    return 30;
                case 3:
                    return 60;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Looks only at the first character of the OBIS code, so the string must not be empty;
        /// unknown media fall back to the OBIS code itself.
        /// </summary>
        public static string getMediumFromObis( string obis )
        {
            if ( obis[0] == '1' ) {
                //Electricity
                return Language.getString("mucMediumElectricity");
            }
            else if ( obis[0] == '6' ) {
                //Heat
                return Language.getString("mucMediumHeat");
            }
            else if ( obis[0] == '7' ) {
                //Gas
                return Language.getString("mucMediumGas");
            }
            else if ( obis[0] == '8' ) {
                //Water
                return Language.getString("mucMediumWater");
            }
            else {
                return obis;
            }
        }

        /// <summary>
        /// Types 1, 2, 3, 7 and 11 map to 1, types 4 and 8 to 7, types 5 and 9 to 6, types 6 and 10
        /// to 8, and any other type to 0.
        /// </summary>
        public static byte getMediumFromProfileType( int profileType )
        {
            switch ( profileType ) {
                case 1:
                    return 0x01;
                case 2:
                    return 0x01;
                case 3:
                    return 0x01;
                case 4:
                    return 0x07;
                case 5:
                    return 0x06;
                case 6:
                    return 0x08;
                case 7:
                    return 0x01;
                case 8:
                    return 0x07;
                case 9:
                    return 0x06;
                case 10:
                    return 0x08;
                case 11:
                    return 0x01;
                default:
                    return 0x00;
            }
        }

        /// <summary>
        /// Getting the localized name of the given device profile type.
        /// @see p. 13 of MUC API Reference Guide 2.4.2-en
        /// </summary>
        /// <param name="profileType"> profile type </param>
        /// <returns> the name of the profile type or an empty string if the 
        /// profile type is invalid. </returns>
        public static string getProfileTypeString( int profileType )
        {

            // Resource keys are the type number padded to two digits, e.g. type 4 reads
            // mucProfileType04.
            switch ( profileType ) {
                case 1:
                    return Language.getString( "mucProfileType01" );
                case 2:
                    return Language.getString( "mucProfileType02" );
                case 3:
                    return Language.getString( "mucProfileType03" );
                case 4:
                    return Language.getString( "mucProfileType04" );
                case 5:
                    return Language.getString( "mucProfileType05" );
                case 6:
                    return Language.getString( "mucProfileType06" );
                case 7:
                    return Language.getString( "mucProfileType07" );
                case 8:
                    return Language.getString( "mucProfileType08" );
                case 9:
                    return Language.getString( "mucProfileType09" );
                case 10:
                    return Language.getString( "mucProfileType10" );
                case 11:
                    return Language.getString( "mucProfileType11" );
                default:
                    return "";
            }

        }
    }
}
