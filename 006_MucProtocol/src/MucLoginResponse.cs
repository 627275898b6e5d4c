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

        public MucLoginResponse( byte[] loginResponseData )
        {
            int startIndex = 0;

            access = loginResponseData[startIndex++];
            string info = MucUtilities.getString( loginResponseData, ref startIndex );

            int searchStartIndex = 0;
            int nextIndex = info.IndexOf( " Typ:" );

            deviceID = info.Substring( searchStartIndex, nextIndex );

            searchStartIndex = nextIndex + 6;
            nextIndex = info.IndexOf( " HW:" ) - searchStartIndex;

            deviceOrderNo = Int64.Parse( info.Substring( searchStartIndex, nextIndex ) );

            searchStartIndex = searchStartIndex + nextIndex + 5;
            nextIndex = info.IndexOf( " FW:" ) - searchStartIndex;

            hardwareVersion = new Version( info.Substring( searchStartIndex, nextIndex ) );

            searchStartIndex = searchStartIndex + nextIndex + 5;
            nextIndex = info.Length - searchStartIndex;

            firmwareVersion = new Version( info.Substring( searchStartIndex, nextIndex ) );
        }
    }
}
