// Replacement of the maker's UtilsLib (not served by any registry): only the members MachineLib calls.
using System;
using System.Text;

namespace UtilsLib
{
    /// <summary>
    /// Hex text and CRC helpers for the device frames.
    /// </summary>
    public static class StringToByte
    {
        /// <summary>
        /// Two upper-case hex digits per byte for the first length bytes, no separators.
        /// </summary>
        public static string byteToHexStr(byte[] data, int length)
        {
            StringBuilder sb = new StringBuilder(length * 2);
            for (int i = 0; i < length; i++)
            {
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Pairs of hex digits, either case, high first. An odd-length string is read with a
        /// leading zero, so it gives one byte more than its even part.
        /// </summary>
        public static byte[] strToToHexByte(string hex)
        {
            if (hex.Length % 2 != 0)
            {
                hex = "0" + hex;
            }
            byte[] result = new byte[hex.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return result;
        }

        /// <summary>
        /// CRC-16/MODBUS (polynomial 0xA001 reflected, initial value 0xFFFF) of the first length bytes.
        /// </summary>
        public static int GetCRC16(byte[] data, int length)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            return crc;
        }
    }
}
