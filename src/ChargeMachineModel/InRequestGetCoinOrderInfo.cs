/*
 * Builds the request for coin order records within a time window and up to a price ceiling. The
 * constructor passes the command number as text to InRequestBase, and ToBytes packs the three
 * fields into an 18-byte payload.
 */
using System;
using System.Collections.Generic;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InRequestGetCoinOrderInfo : InRequestBase
    {
        private DateTime _StartTime;
        private DateTime _EndTime;
        private int _MaxPrice;

        public DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        public DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        public int MaxPrice
        {
            get { return _MaxPrice; }
            set { _MaxPrice = value; }
        }

        public InRequestGetCoinOrderInfo(DateTime StartTime, DateTime EndTime, int MaxPrice)
            : base(((int)CmdDefine.ENMCOMMANDID.COMMAND_GETCOINORDERINFO).ToString())
        {
            this.StartTime = StartTime;
            this.EndTime = EndTime;
            this.MaxPrice = MaxPrice;
        }
        public override byte[] ToBytes()
        {
            byte[] arrTmp = new byte[18];
            int nIndex = 0;

            byte[] arrResult = new byte[7];
            // Each time prints as 14 digits packed two per byte, giving 7 bytes; the start time
            // fills bytes 0 to 6 and the end time bytes 7 to 13.
            arrResult = StringToByte.strToToHexByte(StartTime.ToString("yyyyMMddHHmmss"));
            arrResult.CopyTo(arrTmp, nIndex);
            nIndex += arrResult.Length;
            byte[] arrState = new byte[7];
            arrState = StringToByte.strToToHexByte(EndTime.ToString("yyyyMMddHHmmss"));
            arrState.CopyTo(arrTmp, nIndex);
            nIndex += arrState.Length;
            byte[] arrOrderNumber = new byte[4];
            // Lower-case hex padded to 8 digits yields 4 big-endian bytes, e.g. 500 becomes
            // 000001f4, then 00 00 01 F4.
            arrOrderNumber = StringToByte.strToToHexByte(MaxPrice.ToString("x2").PadLeft(8, '0'));
            arrOrderNumber.CopyTo(arrTmp, nIndex);
            nIndex += arrOrderNumber.Length;
            return arrTmp;
        }
    }
}
