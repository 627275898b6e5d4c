/*
 * Turns the login reply payload into the access level and the device details packed into one text
 * field.
 */
using System;

namespace MucProtocol
{
    public class MucLoginResponse
    {
        #region variables

        private byte access;
        private string deviceID;
        private long deviceOrderNo;
        private Version hardwareVersion;
        private Version firmwareVersion;

        #endregion

        #region properties

        public byte Access
        {
            get { return access; }
        }

        public string DeviceID
        {
            get { return deviceID; }
        }

        public long DeviceOrderNo
        {
            get { return deviceOrderNo; }
        }

        public Version HardwareVersion
        {
            get { return hardwareVersion; }
        }

        public Version FirmwareVersion
        {
            get { return firmwareVersion; }
        }

        #endregion

        /// <summary>
        /// The payload is an access byte followed by a length-prefixed ASCII string of the form "ID
        /// Typ: ORDER HW: x.y FW: a.b"; each label is followed by one more character that is
        /// skipped, hence the +6 and +5 offsets.
        /// </summary>
        public MucLoginResponse( byte[] loginResponseData )
        {
            int startIndex = 0;

            access = loginResponseData[startIndex++];
            string info = MucUtilities.getString( loginResponseData, ref startIndex );

            int partStartIndex = 0;
            // Trace with "ABC Typ: 123 HW: 1.0 FW: 2.1": the ID ends at 3, the order number runs
            // from 9 to " HW:" at 12, the hardware version starts at 17 and the firmware version
            // at 25.
            int partLength = info.IndexOf( " Typ:" );

            deviceID = info.Substring( partStartIndex, partLength );

            partStartIndex = partLength + 6;
            partLength = info.IndexOf( " HW:" ) - partStartIndex;

            // A missing label makes IndexOf return -1 and Substring or Parse throw, which
            // MucThread reports as a communication error.
            deviceOrderNo = Int64.Parse( info.Substring( partStartIndex, partLength ) );

            partStartIndex = partStartIndex + partLength + 5;
            partLength = info.IndexOf( " FW:" ) - partStartIndex;

            hardwareVersion = new Version( info.Substring( partStartIndex, partLength ) );

            partStartIndex = partStartIndex + partLength + 5;
            partLength = info.Length - partStartIndex;

            firmwareVersion = new Version( info.Substring( partStartIndex, partLength ) );
        }
    }
}
