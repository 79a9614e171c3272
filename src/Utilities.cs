/*
 * Converts numbers to uppercase hex without a prefix, and parses such text back.
 */
using System;
using System.Windows.Forms;

namespace Tekken_7_trainer
{
    public static class Utilities
    {
        public static string IntToHex(int dec)
        {
            // 255 gives "FF"; -1 gives "FFFFFFFF" in two's complement.
            return dec.ToString("X");
        }

        public static string LongToHex(long dec)
        {
            return dec.ToString("X");
        }

        public static int HexToDec(string hex)
        {
            // HexNumber does not accept a "0x" prefix, so only unprefixed text like "FF" parses.
            return Int32.Parse(hex, System.Globalization.NumberStyles.HexNumber);
        }
    }
}
