/*
 * Parses an incoming car-lookup request. Byte 0 becomes SearchType. The next 8 bytes become Series
 * and the following 16 bytes become MemburCode, both converted through StringToByte.byteToHexStr.
 * Only FromBytes carries data; ToBytes returns null.
 */
using System;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InGetCarInfoBySerial : IChangeDataType
    {
        /// <summary>
        /// 查询类型： 0代表用对应序列号与读球机接触查询，1代表按车牌号查询
        /// </summary>
        public int SearchType { get; set; }

        /// <summary>
        /// 条件值:SearchType=0时，填卡ID计数序列号；SearchType = 1时，从左依次编码牌照字符集
        /// </summary>
        public string Series { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string MemburCode { get; set; }

        public InGetCarInfoBySerial()
        {
            // -1 lies outside the 0–255 range that FromBytes can store from one byte, so it marks
            // an instance that was never filled from bytes.
            this.SearchType = -1;
            this.Series = string.Empty;
            this.MemburCode = string.Empty;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            // data must hold at least 25 bytes (1 + 8 + 16), otherwise Array.Copy throws.
            this.SearchType = data[0];
            int index = 1;
            Byte[] parkValueBytes = new Byte[8];
            Array.Copy(data, index, parkValueBytes, 0, parkValueBytes.Length);
            this.Series = StringToByte.byteToHexStr(parkValueBytes, parkValueBytes.Length);
            index += parkValueBytes.Length;

            Byte[] memberValueByte = new Byte[16];
            Array.Copy(data, index, memberValueByte, 0, memberValueByte.Length);
            this.MemburCode = StringToByte.byteToHexStr(memberValueByte, memberValueByte.Length);
            return this;
        }
    }
}
