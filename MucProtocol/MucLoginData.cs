/*
 * Bundles the arguments a MucThread worker needs, passed as the single object of Thread.Start.
 */
using System;

namespace MucProtocol
{
    public class MucLoginData
    {
        public string ipAdressString;
        public string password;
        public DateTime startTime;
        public DateTime endTime;
        public int profileIndex;

        /// <summary>
        /// This form leaves profileIndex at 0 and both times at DateTime.MinValue; detectMuc uses
        /// only address and password.
        /// </summary>
        public MucLoginData( string ipAdressString, string password )
        {
            this.ipAdressString = ipAdressString;
            this.password = password;
        }

        public MucLoginData( string ipAdressString, string password, int profileIndex, DateTime startTime, DateTime endTime )
        {
            this.ipAdressString = ipAdressString;
            this.password = password;
            this.profileIndex = profileIndex;
            this.startTime = startTime;
            this.endTime = endTime;
        }
    }
}
