/*
 * Builds an 18-byte discount reply for the machine: one type byte, one validity byte, then four
 * 4-byte fields for reduced time, reduced money and the before and after amounts. ToBytes converts
 * units as it writes, while FromBytes reads nothing and returns the same object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 输出,返回优惠券信息
    /// </summary>
    public class OutGetReduceMoney : IChangeDataType
    {
        /// <summary>
        /// Defaults make an untouched instance encode a '\0' type character, validity 1 and every
        /// amount as 0.
        /// </summary>
        public OutGetReduceMoney()
        {
            YFType = "";
            isValid = 1;
            JMTime = 0;
            JMMoney = 0;
            BeforeUse = 0;
            AfterUse = 0;
        }

        /// <summary>
        /// 优惠类型
        /// </summary>
        public string YFType { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public int isValid { get; set; }

        /// <summary>
        /// 减免时长-分钟
        /// </summary>
        public int JMTime { get; set; }

        /// <summary>
        /// 减免金额
        /// </summary>
        public int JMMoney { get; set; }

        /// <summary>
        /// 使用前原有金额
        /// </summary>
        public int BeforeUse { get; set; }

        /// <summary>
        /// 使用后原有金额
        /// </summary>
        public int AfterUse { get; set; }

        public byte[] ToBytes()
        {
            // Layout is 1 + 1 + 4 + 4 + 4 + 4 = 18 bytes. Each field is copied at sendIndex, and
            // sendIndex then moves on by the length actually copied.
            byte[] sendData = new byte[18];
            int sendIndex = 0;
            // Only the first byte of the encoded type is kept. An empty YFType is first padded to
            // a single '\0'.
            byte[] YFTypeData = Encoding.Default.GetBytes(YFType.PadRight(1, '\0')).Take(1).ToArray();
            YFTypeData.CopyTo(sendData, sendIndex);
            sendIndex = sendIndex + YFTypeData.Length;
            byte[] isValidData = new byte[1];
            // Numbers are written as hex text padded to a fixed digit count and turned into bytes
            // by StringToByte.strToToHexByte, so validity 1 becomes "01".
            isValidData = StringToByte.strToToHexByte(Convert.ToString(this.isValid, 16).PadLeft(2, '0'));
            isValidData.CopyTo(sendData, sendIndex);
            sendIndex = sendIndex + isValidData.Length;
            byte[] JMTimeData = new byte[4];
            // Minutes go out as seconds: JMTime 30 gives 1800, which is hex "00000708".
            JMTimeData = StringToByte.strToToHexByte(Convert.ToString(this.JMTime * 60, 16).PadLeft(8, '0'));
            JMTimeData.CopyTo(sendData, sendIndex);
            sendIndex = sendIndex + JMTimeData.Length;
            byte[] JMMoneyData = new byte[4];
            // Money is multiplied by 100, so JMMoney 5 gives 500, which is hex "000001f4".
            JMMoneyData = StringToByte.strToToHexByte(Convert.ToString(this.JMMoney * 100, 16).PadLeft(8, '0'));
            JMMoneyData.CopyTo(sendData, sendIndex);
            sendIndex = sendIndex + JMMoneyData.Length;
            byte[] BeforeUseData = new byte[4];
            // BeforeUse and AfterUse go out unscaled, unlike JMMoney.
            BeforeUseData = StringToByte.strToToHexByte(Convert.ToString(this.BeforeUse, 16).PadLeft(8, '0'));
            BeforeUseData.CopyTo(sendData, sendIndex);
            sendIndex = sendIndex + BeforeUseData.Length;
            byte[] AfterUseData = new byte[4];
            AfterUseData = StringToByte.strToToHexByte(Convert.ToString(this.AfterUse, 16).PadLeft(8, '0'));
            AfterUseData.CopyTo(sendData, sendIndex);
            sendIndex = sendIndex + AfterUseData.Length;
            return sendData;
        }

        /// <summary>
        /// Leaves every property unchanged and returns this instance.
        /// </summary>
        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
