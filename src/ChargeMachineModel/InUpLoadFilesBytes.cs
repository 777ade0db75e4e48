/*
 * Parses an incoming file chunk made of a 4-byte offset, a 2-byte length, a 1-byte last-chunk flag
 * and then that many payload bytes. FromBytes reads the fields in that order, moving pos forward
 * after each one. OutGetFilesBytes.ToBytes writes the same seven-byte header, so the two classes
 * mirror each other.
 */
using System;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InUpLoadFilesBytes : IChangeDataType
    {
        int offSet;

        public int OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }

        int fileLength;

        public int FileLength
        {
            get { return fileLength; }
            set { fileLength = value; }
        }

        int isLast;

        public int IsLast
        {
            get { return isLast; }
            set { isLast = value; }
        }

        byte[] btdata;

        public byte[] btData
        {
            get { return btdata; }
            set { btdata = value; }
        }

        public InUpLoadFilesBytes()
        {
            OffSet = 0;
            FileLength = 0;
            IsLast = 0;
            btData = null;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            // pos tracks the read position, so the payload starts at index 7.
            int pos = 0;
            var offset = new byte[4];
            System.Array.Copy(data, pos, offset, 0, offset.Length);
            OffSet = Convert.ToInt32(StringToByte.byteToHexStr(offset, offset.Length), 16);
            pos += offset.Length;

            var filelength = new byte[2];
            System.Array.Copy(data, pos, filelength, 0, filelength.Length);
            FileLength = Convert.ToInt32(StringToByte.byteToHexStr(filelength, filelength.Length), 16);
            pos += filelength.Length;

            var islast = new byte[1];
            System.Array.Copy(data, pos, islast, 0, islast.Length);
            IsLast = Convert.ToInt32(StringToByte.byteToHexStr(islast, islast.Length), 16);
            pos += islast.Length;

            // The payload size comes from the parsed length, not from data.Length. Input shorter
            // than 7 + FileLength bytes makes Array.Copy throw, and any extra trailing bytes are
            // ignored.
            btData = new byte[FileLength];
            System.Array.Copy(data, pos, btData, 0, btData.Length);
            return this;
        }

    }
}
