/*
 * Parses the concatenated profile readout into power values with their timestamps and records
 * where the series breaks. The data is a run of records, each starting with a command byte; only
 * kind 2 records produce values, by differencing consecutive counter totals over the time between
 * them. Bad quality codes and falling totals end a run: the index of the last value before the gap
 * goes into PartIndices, and the next good record only starts a new baseline.
 */
using System;
using System.Collections.Generic;
using CommonClasses;

namespace MucProtocol
{
    public class MucProfile
    {
        /// <summary>
        /// Each value is paired with the entry at the same index in timestamps.
        /// </summary>
        private List<double> profileValues;
        private List<long> timestamps;
        private List<uint> partIndices;
        /// <summary>
        /// Set by every good record whose total did not fall; stays null when there is none.
        /// </summary>
        private UnitDlms unit;

        public List<double> ProfileValues
        {
            get { return profileValues; }
        }

        public List<long> Timestamps
        {
            get { return timestamps; }
        }

        public List<uint> PartIndices
        {
            get { return partIndices; }
        }

        public UnitDlms Unit
        {
            get { return unit; }
        }

        public MucProfile( byte[] responseData, int intervalMinutes )
        {
            int zeiger = 0;

            timestamps = new List<long>();
            profileValues = new List<double>();
            partIndices = new List<uint>();

            //Wird verwendet um alle Stellen herauszufinden, die nicht auswertbar sind
            double lastTotalValue = 0;
            long lastTimestamp = 0;

            // Stops when fewer than two bytes remain, so a single trailing byte is ignored.
            while ( zeiger + 1 < responseData.Length ) {
                byte commandByte = responseData[zeiger++];

                // Kinds 1 and 3 and unknown kinds consume only the command byte, so the next byte
                // is read as a new command.
                switch ( commandByte ) {
                    case 0:
                        // Kind 0 spans seven bytes (time, status, scale) that are read but not
                        // stored.
                        long timeStamp = ( ( responseData[zeiger++] << 24 ) +
                                          ( responseData[zeiger++] << 16 ) +
                                          ( responseData[zeiger++] << 8 ) +
                                          ( responseData[zeiger++] ) );

                        int statusWord = responseData[zeiger++] << 8;
                        statusWord = responseData[zeiger++];
                        byte scaleFactor = responseData[zeiger++];
                        break;
                    case 1:
                        Console.WriteLine( "ProfileValue" );
                        break;
                    case 2: //zu jedem Timestamp gibt es hier einen Wert

                        // A kind 2 record spans 11 bytes after the command: time, scale, unit,
                        // total and quality.
                        long time = ( ( responseData[zeiger++] << 24 ) +
                                          ( responseData[zeiger++] << 16 ) +
                                          ( responseData[zeiger++] << 8 ) +
                                          ( responseData[zeiger++] ) );

                        short scaleFactorByte = responseData[zeiger++];
                        if ( scaleFactorByte > 127 ) { scaleFactorByte -= 256; }
                        UnitDlms unitDlms = new UnitDlms( responseData[zeiger++] );

                        double totalValue = ( uint )( responseData[zeiger++] << 24 |
                                                    responseData[zeiger++] << 16 |
                                                    responseData[zeiger++] << 8 |
                                                    responseData[zeiger++] );

                        totalValue *= Math.Pow( 10, scaleFactorByte );

                        byte quality = responseData[zeiger++];

                        // Quality codes other than 0 and 1 mark a gap and clear the baseline, so
                        // the next good record only restarts the differencing.
                        if ( quality != 00 && quality != 0x01 ) {
                            if ( profileValues.Count > 0 ) {
                                // Comparing with the last entry keeps one gap from being recorded
                                // twice when several bad records follow each other.
                                if ( partIndices.Count == 0 || partIndices[partIndices.Count - 1] != ( profileValues.Count - 1 ) ) {
                                    partIndices.Add( ( uint )( profileValues.Count - 1 ) );
                                }
                            }
                            lastTimestamp = 0;
                            lastTotalValue = 0;
                        }
                        else {
                            // A falling total is treated like a gap, but its own total and time
                            // become the new baseline.
                            if ( lastTotalValue > totalValue ) {
                                if ( profileValues.Count > 0 ) {
                                    if ( partIndices.Count == 0 || partIndices[partIndices.Count - 1] != ( profileValues.Count - 1 ) ) {
                                        partIndices.Add( ( uint )( profileValues.Count - 1 ) );
                                    }
                                }
                                lastTimestamp = time;
                                lastTotalValue = totalValue;
                            }
                            else {

                                unitDlms.transformWorkToPower();
                                unit = unitDlms;

                                // A zero lastTimestamp means no baseline, so the first good record
                                // after the start or a gap yields no value.
                                if (lastTimestamp != 0) {
                                    double diffTimestamp = time - lastTimestamp;

                                    // Gives the increase per hour: a total going from 12.5 to
                                    // 12.75 over 900 seconds yields 0.25 × 3600 / 900 = 1.0.
                                    double profileValue = ( totalValue - lastTotalValue ) * 3600 / diffTimestamp;                                    

                                    profileValues.Add(profileValue);
                                    timestamps.Add(time);
                                }
                                lastTotalValue = totalValue;
                                lastTimestamp = time;
                            }
                        }
                        break;
                    case 3:
                        Console.WriteLine( "IntervalValue" );
                        break;
                    default:
                        break;
                }
            }

            // A gap recorded after the last value separates no two values, so it is dropped.
            if ( partIndices.Count > 0 && partIndices[partIndices.Count - 1] == ( profileValues.Count - 1 ) ) {
                partIndices.RemoveAt( partIndices.Count - 1 );
            }

        }
    }

}
