/*
 * Holds load-profile results as three settable lists: timestamps, normalized load values and
 * intervals. AuslesenMuc derives from it and, when reading a load profile, adds one timestamp for
 * each normalized value, so those two lists stay index-aligned.
 */
using System.Collections.Generic;

namespace EMCore
{
    public class Auslesen
    {

        List<long> timestamp = new List<long>();//Alle Zeitstempel
        /// <summary>
        /// Entries of -1 come from load-profile records whose state byte is 2.
        /// </summary>
        List<double> lastgangNormiert = new List<double>();//Normierter Lastgang
        List<int> intervalle = new List<int>();//Alle Intervalle



        public List<double> LastgangNormiert
        {
            get { return lastgangNormiert; }
            set { lastgangNormiert = value; }
        }
        //getter setter für timestamp
        public List<long> Timestamp
        {
            set
            {
                timestamp = value;
            }
            get
            {
                return timestamp;
            }
        }
        //getter setter für intervalle
        public List<int> Intervalle
        {
            set
            {
                intervalle = value;
            }
            get
            {
                return intervalle;
            }
        }
    }
}
