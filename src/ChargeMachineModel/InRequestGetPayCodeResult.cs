/*
 * Builds the request that reports a pay-code payment outcome as a fixed 78-byte record: pay type
 * (1), serial (8), trade number (64), amount (4) and result (1). The constructor passes the
 * command number as text to InRequestBase.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InRequestGetPayCodeResult : InRequestBase
    {
        private int _PayType;
        private string _SerialNumber;
        private string _TradeNo;
        private int _Money;
        private int _PayResult;

        public int PayType
        {
            get { return _PayType; }
            set { _PayType = value; }
        }
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set { _SerialNumber = value; }
        }
        public string TradeNo
        {
            get { return _TradeNo; }
            set { _TradeNo = value; }
        }
        public int Money
        {
            get { return _Money; }
            set { _Money = value; }
        }
        /// <summary>
        /// 0：支付成功，1：支付失败
        /// </summary>
        public int PayResult
        {
            get { return _PayResult; }
            set { _PayResult = value; }
        }

        public InRequestGetPayCodeResult(int PayType, string SerialNumber, string TradeNo, int Money, int PayResult)
            :base(((int)CmdDefine.ENMCOMMANDID.COMMAND_GETPAYCODERESULT).ToString())
        {
            this.PayType = PayType;
            this.SerialNumber = SerialNumber;
            this.TradeNo = TradeNo;
            this.Money = Money;
            this.PayResult = PayResult;
        }
        /// <summary>
        /// 转换为字节数组
        /// </summary>
        /// <returns></returns>
        public override byte[] ToBytes()
        {
            // 78 is the sum of the five field widths, so changing any width means changing this
            // total too.
            byte[] arrData = new byte[78];
            int nIndex = 0;

            byte[] arrResult;
            byte[] arrOrderNumber;
            byte[] arrTradeNo;
            byte[] arrMoney; 
             
            //支付方式
            arrResult = new byte[] { (byte)PayType };
            // Casting to byte keeps only the low 8 bits, so a PayType of 256 is sent as 0.
            arrResult.CopyTo(arrData, nIndex);
            nIndex += arrResult.Length;
            //流水号
            arrOrderNumber = new byte[8];
            // Left-padding to 16 hex digits yields 8 bytes, so a serial like "1234" becomes 00 00
            // 00 00 00 00 12 34; a longer serial is cut to its first 16 digits.
            arrOrderNumber = StringToByte.strToToHexByte(SerialNumber.PadLeft(16, '0').Substring(0, 16));
            arrOrderNumber.CopyTo(arrData, nIndex);
            nIndex += arrOrderNumber.Length;
            //支付交易订单号
            arrTradeNo = new byte[64];
            // A null or empty trade number leaves the field as 64 zero bytes.
            if (!string.IsNullOrEmpty(TradeNo))
            {
                byte[] arrTmp = Encoding.Default.GetBytes(TradeNo);
                // Text longer than 64 bytes in the default encoding makes CopyTo throw
                // ArgumentException; shorter text is NUL-padded on the right.
                arrTmp.CopyTo(arrTradeNo, 0);
            }
            arrTradeNo.CopyTo(arrData, nIndex);
            nIndex += arrTradeNo.Length;
            //支付金额
            arrMoney = new byte[4];
            // The amount goes out as 4 big-endian bytes built from padded hex text, e.g. 1500
            // gives 000005dc, then 00 00 05 DC.
            arrMoney = StringToByte.strToToHexByte(Money.ToString("x2").PadLeft(8, '0'));
            arrMoney.CopyTo(arrData, nIndex);
            nIndex += arrMoney.Length;
            //支付状态
            arrResult = new byte[] { (byte)(PayResult == 0 ? 0 : 1) };
            // Any PayResult other than 0 is sent as 1, so every failure code collapses to a single
            // value.
            arrResult.CopyTo(arrData, nIndex);
            nIndex += arrResult.Length;

            return arrData;
        }
    }
}
