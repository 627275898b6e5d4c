/*
 * Parses a six-part code string into six byte fields, A to F, which can afterwards only be read.
 */
using System;

namespace CommonClasses
{
    public class Obis
    {
        private byte _A;
        private byte _B;
        private byte _C;
        private byte _D;
        private byte _E;
        private byte _F;

        public byte A
        {
            get { return _A; }
        }
        public byte B
        {
            get { return _B; }
        }
        public byte C
        {
            get { return _C; }
        }
        public byte D
        {
            get { return _D; }
        }
        public byte E
        {
            get { return _E; }
        }
        public byte F
        {
            get { return _F; }
        }

        public Obis(String obisString)
        {
            // Any of the four separators splits the string, so "1-0:1.8.0*255" gives A=1, B=0,
            // C=1, D=8, E=0 and F=255.
            String[] obisStringArray = obisString.Split(new char[] {'-', ':', '.', '*'});
            // Fewer than six parts throws IndexOutOfRangeException, and parts beyond six are
            // ignored. A part that is not a number, or is above 255, makes Convert.ToByte throw.
            _A = Convert.ToByte(obisStringArray[0]);
            _B = Convert.ToByte(obisStringArray[1]);
            _C = Convert.ToByte(obisStringArray[2]);
            _D = Convert.ToByte(obisStringArray[3]);
            _E = Convert.ToByte(obisStringArray[4]);
            _F = Convert.ToByte(obisStringArray[5]);
        }
    }
}
