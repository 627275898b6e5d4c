/*
 * Holds a numeric unit code, turns it into a display symbol, and can switch an energy or volume
 * unit to its rate form.
 */
using System;

namespace CommonClasses
{
    public class UnitDlms
    {
        private byte _unit;

        public byte Number
        {
            get { return _unit; }
        }

        public UnitDlms(byte number)
        {
            _unit = number;
        }

        /// <summary>
        /// Following the symbols in getString, maps 13 (m³) to 15 (m³/h) and 30 (Wh) to 27 (W). Any
        /// other code is left unchanged, so a second call changes nothing more.
        /// </summary>
        public void transformWorkToPower()
        {
            switch (_unit)
            {
                case 13:
                    _unit = 15;
                    break;
                case 30:
                    _unit = 27;
                    break;
            }
        }

        public String getString()
        {
            switch (_unit)
            {
                case 13:
                    return "m³";
                case 30:
                    return "Wh";
                case 27:
                    return "W";
                case 19:
                    return "l";
                case 25:
                    return "J";
                case 15:
                    return "m³/h";
                case 33:
                    return "A";
                case 35:
                    return "V";
                case 29:
                    return "VAR";
                // Code 255 and every unlisted code both yield an empty string.
                case 255:
                    return "";
            }
            return "";
        }
    }
}
