/*
 * Encodes the number of matching parking records as a 2-byte reply. FromBytes reads nothing and
 * returns the object unchanged.
 */
namespace MachineLib.ChargeMachineModel
{
    public class OutGetFuzzyCarInfosByCarCode : IChangeDataType
    {
        /// <summary>
        /// 有符合条件的停车记录数量（只有等于1的时候才返回停车信息）
        /// </summary>
        public int RecordCount { get; set; }

        public OutGetFuzzyCarInfosByCarCode()
        {
            this.RecordCount = 0;
        }

        public byte[] ToBytes()
        {
            byte[] arrData = new byte[2];

            // RecordCount becomes four hex digits, e.g. 3 gives "0003" and the bytes 00 03. Counts
            // above 0xFFFF produce more digits and a longer array.
            arrData = UtilsLib.StringToByte.strToToHexByte(this.RecordCount.ToString("X2").PadLeft(4, '0'));

            return arrData;
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
