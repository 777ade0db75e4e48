/*
 * Parses a request of one search-type byte followed by a five-byte plate field into SearchType and
 * CarCode. ToBytes returns null, so the type is only decoded, never encoded.
 */
using System;
using System.Text;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 按车牌模糊获取车辆信息列表
    /// </summary>
    public class InGetFuzzyCarInfosByCarCode : IChangeDataType
    {
        /// <summary>
        /// 搜索类型(1个字节) 1:精确搜索 2:模糊搜索(只根据车牌号) 3:模糊搜索(只根据收费员ID) 4:模糊搜索(根据车牌号和收费员ID)
        /// </summary>
        public int SearchType { get; set; }
        /// <summary>
        /// 车牌号(5字节)
        /// </summary>
        public string CarCode { get; set; }

        public InGetFuzzyCarInfosByCarCode()
        {
            // A byte can never yield -1, so -1 shows that FromBytes has not run.
            SearchType = -1;
            CarCode = string.Empty;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            // data must hold at least six bytes. Byte 0 is taken as is, so 0x02 gives 2.
            SearchType = data[0];
            byte[] plateCodeData = new byte[5];
            Array.Copy(data, 1, plateCodeData, 0, plateCodeData.Length);
            // Decoded with the system default encoding, then NUL padding is removed and whitespace
            // trimmed, so a shorter plate comes out without filler.
            CarCode = System.Text.Encoding.Default.GetString(plateCodeData).Replace("\0", "").Trim();
            return this;
        }
    }
}
