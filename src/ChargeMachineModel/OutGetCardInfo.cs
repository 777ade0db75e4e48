/*
 * Builds the 17-byte request for reading card data: one byte for the sector number followed by a
 * 16-byte key field. Only ToBytes does any work. OutGetCardInfo.FromBytes returns the object
 * unchanged, and InGetCardInfo.FromBytes ignores its input and returns a new empty instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 获取IC信息的内容
    /// </summary>
    public class OutGetCardInfo : IChangeDataType
    {
        /// <summary>
        /// 扇区编号
        /// </summary>
        int sector;

        public int sectorNumber
        {
            get
            {
                return sector;
            }

            set
            {
                sector = value;
            }
        }

        string secretkey;

        public string secretKey
        {
            get
            {
                return secretkey;
            }

            set
            {
                secretkey = value;
            }
        }

        public OutGetCardInfo()
        {
            sectorNumber = 6;
            secretKey = "0000000000000000";
        }

        public byte[] ToBytes()
        {
            byte[] b = new byte[17];

            int pos = 0;
            var sectorArray = new byte[1];
            // The sector is formatted as at least two hex digits before conversion, so the default
            // 6 gives "06", and values above 255 give longer text.
            sectorArray = StringToByte.strToToHexByte(sectorNumber.ToString("X2").PadLeft(2, '0'));
            sectorArray.CopyTo(b, pos);
            pos += sectorArray.Length;


            // The key's Encoding.Default bytes fill the field from the start and the remaining
            // bytes stay zero. A key longer than 16 bytes makes CopyTo throw.
            byte[] secretkey = new byte[16];
            if (!string.IsNullOrEmpty(this.secretKey))
            {
                var keyBytes = System.Text.Encoding.Default.GetBytes(this.secretKey);
                keyBytes.CopyTo(secretkey, 0);
            }


            secretkey.CopyTo(b, pos);
            pos += secretkey.Length;

            return b;
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }

    public class InGetCardInfo : IChangeDataType
    {

        public InGetCardInfo()
        {

        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            return new InGetCardInfo();
        }
    }
}
