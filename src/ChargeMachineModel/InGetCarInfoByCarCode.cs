/*
 * Decodes a vehicle lookup payload of at least 24 bytes into a search type, a plate text and an
 * entry time. ToBytes yields null, so decoding is one-way. Until FromBytes runs, SearchType is -1
 * and CmInTime holds the construction time.
 */
using System;
using System.Text;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InGetCarInfoByCarCode : IChangeDataType 
    {
        //搜索类型
        private int _SearchType;
        //车牌号
        private string _CarCode;
        //进场时间
        private DateTime _CmInTime;

        public int SearchType
        {
            get { return _SearchType; }
            set { _SearchType = value; }
        }

        public string CarCode
        {
            get { return _CarCode; }
            set { _CarCode = value; }
        }

        public DateTime CmInTime
        {
            get { return _CmInTime; }
            set { _CmInTime = value; }
        }

        public InGetCarInfoByCarCode()
        {
            SearchType = -1;
            CarCode = string.Empty;
            CmInTime = DateTime.Now;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            SearchType = data[0];

            int nIndex = 1;
            byte[] arrTmp = new byte[16];
            Array.Copy(data, nIndex, arrTmp, 0, arrTmp.Length);
            // Bytes 1 to 16 hold the plate in the system default encoding; padding NULs are
            // removed and spaces trimmed, so an all-NUL field gives an empty string.
            CarCode = System.Text.Encoding.Default.GetString(arrTmp).Replace("\0", "").Trim();
            nIndex += arrTmp.Length;
            arrTmp = new byte[7];
            Array.Copy(data, nIndex, arrTmp, 0, arrTmp.Length);
            string strTmp = StringToByte.byteToHexStr(arrTmp, arrTmp.Length);
            // Bytes 17 to 23 become 14 hex digits that must read as yyyyMMddHHmmss; a byte such as
            // 0x1A puts a letter among the digits and makes ParseExact throw FormatException.
            CmInTime = DateTime.ParseExact(strTmp, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
            return this;
        }
    }
}
