/*
 * Serialises an outgoing file chunk as a 4-byte offset, a 2-byte length and a 1-byte last flag,
 * followed by the payload. InUpLoadFilesBytes.FromBytes reads this same layout. The buffer size
 * comes from FileLength, so FileLength must be set to the payload length before ToBytes is called.
 * FromBytes returns the object unchanged.
 */
using System;
using System.Collections.Generic;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class OutGetFilesBytes : IChangeDataType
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

        public OutGetFilesBytes()
        {
            OffSet = 0;
            FileLength = 0;
            IsLast = 0;
            btData = null;
        }

        public byte[] ToBytes()
        {
            byte[] b = new byte[FileLength + 7];

            int pos = 0;
            var offset = new byte[4];
            // Offset and length are padded to 8 and 4 hex digits, so OffSet 1024 gives "00000400"
            // and FileLength 128 gives "0080".
            offset = StringToByte.strToToHexByte(OffSet.ToString("X2").PadLeft(8, '0'));

            offset.CopyTo(b, pos);
            pos += offset.Length;

            var fileLengthByte = new byte[2];
            fileLengthByte = StringToByte.strToToHexByte(FileLength.ToString("X2").PadLeft(4, '0'));

            fileLengthByte.CopyTo(b, pos);
            pos += fileLengthByte.Length;


            var islastByte = new byte[]
            {
                  (byte)IsLast  
            };
            islastByte.CopyTo(b, pos);
            pos += islastByte.Length;

            // A null payload leaves the trailing FileLength bytes zero. A payload longer than
            // FileLength makes CopyTo throw.
            if (btData != null)
            {
                btData.CopyTo(b, pos);
            }
          
            return b;
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
