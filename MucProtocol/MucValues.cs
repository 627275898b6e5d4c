/*
 * Base for a parsed values reply, holding the meter readings and the interval in minutes of each
 * profile slot; the firmware-specific subclasses fill both and override the profile methods.
 */
using System.IO;

namespace MucProtocol
{
    /// <summary>
    /// Base class for the FW1 and FW2 values
    /// </summary>
    public class MucValues
    {
        #region VARIABLES, PROPERTIES

        protected int[] profileInterval;

        protected MucMeterValue[] mucMeterValues;

        public MucMeterValue[] MucMeterValues
        {
            get { return mucMeterValues; }
        }

        public int[] ProfileInterval
        {
            get { return profileInterval; }
        }

        #endregion
        virtual public string getMediumString( int profileIndex )
        {
            return "";
        }

        /// <summary>
        /// requestProfile writes this selector after a length that getProfileRequestLength must
        /// match byte for byte, so overrides change both together.
        /// </summary>
        virtual public void generateProfileRequest( int profileIndex, ref MemoryStream memoryStream )
        {
            return;
        }

        virtual public int getProfileRequestLength( int profileIndex )
        {
            return 0;
        }

        virtual public byte getMedium( int profileIndex )
        {
            return 0x00;
        }

    }
}
