/*
 * Decodes a vehicle lookup request: the first byte picks the search type and the next 32 bytes
 * hold the code, which is stored as a 16-digit uppercase hex string. ToBytes returns null.
 */
using System;
using System.Text;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 根据二维码编号，车牌号码，车辆IC卡号获取车辆信息
    /// </summary>
    public class InGetCarInfoByQRCode : IChangeDataType
    {
        /// <summary>
        /// -1：未知 0：通过二维码获取停车信息 1：通过车牌号码获取停车信息 2：通过IC卡号获取停车信息
        /// </summary>
        public int SearchType { get; set; }

        /// <summary>
        /// 二维码编号，车牌号码，IC卡号 长度为32的字符串
        /// </summary>
        public string Code { get; set; }

        public InGetCarInfoByQRCode()
        {
            this.SearchType=-1;
            Code = string.Empty;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            // data must hold at least 33 bytes. The byte is stored as is, so SearchType is -1 only
            // if FromBytes is never called.
            this.SearchType = data[0];

            int offset = 1;
            byte[] arrCode = new byte[32];
            Array.Copy(data, offset, arrCode, 0, arrCode.Length);
            string  strCode= System.Text.Encoding.Default.GetString(arrCode);
            
            // The null-padded text is parsed as a decimal number and rewritten in hex, e.g. "255"
            // becomes "ff", then "00000000000000FF". Non-digit text makes Convert.ToUInt64 throw.
            this.Code = Convert.ToUInt64(strCode.TrimEnd(new char[] { '\0' })).ToString("x2").PadLeft(16, '0').ToUpper();
    
            return this;
        }
    }
}
