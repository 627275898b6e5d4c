/*
 * Decodes one meter reading from a values reply and advances the shared cursor past it, so
 * MucValuesFW1 and MucValuesFW2 can read several readings back to back.
 */
using System;
using CommonClasses;

namespace MucProtocol
{
    public class MucMeterValue
    {

        #region VARIABLES, PROPRETIES


        private string meterID;
        private string obis;
        private DateTime timeStamp;
        private UnitDlms unit;
        private double meterValue;

        public string MeterID
        {
            get { return meterID; }
        }

        public string Obis
        {
            get { return obis; }
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
        }

        public UnitDlms Unit
        {
            get { return unit; }
        }

        public double MeterValue
        {
            get { return meterValue; }
        }

        #endregion

        /// <summary>
        /// Layout from startIndex: length-prefixed meter ID, length-prefixed OBIS code, 4-byte
        /// big-endian seconds since 1970, unit byte, signed scale byte and 4-byte big-endian raw
        /// value.
        /// </summary>
        public MucMeterValue( byte[] rawData, ref int startIndex )
        {

            meterID = MucUtilities.getString( rawData, ref startIndex );
            obis = MucUtilities.getString( rawData, ref startIndex );

            long time = rawData[startIndex++] << 24 |
                        rawData[startIndex++] << 16 |
                        rawData[startIndex++] << 8 |
                        rawData[startIndex++];

            // ToLocalTime treats this unspecified-kind date as UTC, so device seconds are read as
            // UTC and shown in the local time zone.
            timeStamp = ( new DateTime( 1970, 1, 1, 0, 0, 0 ) ).AddSeconds( time ).ToLocalTime();

            unit = new UnitDlms( rawData[startIndex++] );

            // Bytes above 127 are two's complement negatives, e.g. 0xFE becomes -2.
            short scaleFactorByte = rawData[startIndex++];
            if ( scaleFactorByte > 127 ) {
                scaleFactorByte -= 256;
            }

            // The uint cast keeps raw values with the top bit set positive.
            meterValue = ( uint )( rawData[startIndex++] << 24 |
                                   rawData[startIndex++] << 16 |
                                   rawData[startIndex++] << 8 |
                                   rawData[startIndex++] );

            // A raw 12345 with scale -2 gives 123.45.
            meterValue *= Math.Pow( 10, scaleFactorByte );

        }


    }

}
