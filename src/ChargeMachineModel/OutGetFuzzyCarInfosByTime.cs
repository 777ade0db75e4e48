/*
 * Encodes only RecordCount as the reply payload through StringToByte.strToToHexByte; FromBytes
 * reads nothing.
 */
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 按时间模糊获取车辆信息列表
    /// </summary>
    public class OutGetFuzzyCarInfosByTime : IChangeDataType
    {
        /// <summary>
        /// 记录数(2个字节) 
        /// </summary>
        public int RecordCount { get; set; }


        public OutGetFuzzyCarInfosByTime()
        {
            RecordCount = 0;
        }

        public byte[] ToBytes()
        {
            byte[] buffer = new byte[2];
            // "X2" then PadLeft(4) gives at least four hex digits, for example 300 → "12C" →
            // "012C". The array allocated above is replaced by the result.
            buffer = StringToByte.strToToHexByte(RecordCount.ToString("X2").PadLeft(4, '0'));
            return buffer;
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
