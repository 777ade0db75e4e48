/*
 * Encodes a payment result as a 14-byte reply: success flag, pay type, an 8-byte serial and a
 * 4-byte amount. FromBytes ignores its input, so this type only travels outward. By default
 * IsSuccess is 1, the serial and trade number are empty and the amount is zero.
 */
using System;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class OutWxALiPay : IChangeDataType
    {
        //支付成功
        private int _IsSuccess;
        //支付类型
        private int _PayType;
        //支付订单号
        private string _SerialNo;
        //支付金额
        private int _Money;
        //合作商户产生的订单号
        private string _TradeNo;

        public int IsSuccess
        {
            get { return _IsSuccess; }
            set { _IsSuccess = value; }
        }

        public int PayType
        {
            get { return _PayType; }
            set { _PayType = value; }
        }

        public string SerialNo
        {
            get { return _SerialNo; }
            set { _SerialNo = value; }
        }

        public int Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        public string TradeNo
        {
            get { return _TradeNo; }
            set { _TradeNo = value; }
        }

        public OutWxALiPay()
        {
            IsSuccess = 1;
            PayType = 0;
            SerialNo = string.Empty;
            Money = 0;
            TradeNo = string.Empty;
        }

        public byte[] ToBytes()
        {
            // The serial is cut to its first 16 hex digits, so it always fills 8 bytes.
            byte[] arrTmp = new byte[14];
            int nIndex = 0;
            byte[] arrResult = new byte[1];
            // The cast keeps only the low 8 bits of IsSuccess, as it does for PayType below.
            arrResult[0] = (byte)IsSuccess;
            Array.Copy(arrResult, 0, arrTmp, nIndex, arrResult.Length);
            nIndex += arrResult.Length;
            arrResult = new byte[]{ (byte)PayType };
            Array.Copy(arrResult, 0, arrTmp, nIndex, arrResult.Length);
            nIndex += arrResult.Length;
            // A short serial is left-padded with zeros, so "1234" fills bytes 2 to 9 as 00 00 00
            // 00 00 00 12 34; a null SerialNo throws NullReferenceException here.
            byte[] arrOrderNumber = StringToByte.strToToHexByte(SerialNo.PadLeft(16, '0').Substring(0, 16));
            Array.Copy(arrOrderNumber, 0, arrTmp, nIndex, arrOrderNumber.Length);
            nIndex += arrOrderNumber.Length;
            // Upper-case hex padded to 8 digits lands big-endian in bytes 10 to 13, e.g. 1500
            // becomes 000005DC, then 00 00 05 DC; a negative amount prints as 8 hex digits of
            // two's complement.
            byte[] arrMoney = StringToByte.strToToHexByte(Money.ToString("X2").PadLeft(8, '0'));
            Array.Copy(arrMoney, 0, arrTmp, nIndex, arrMoney.Length);
            nIndex += arrMoney.Length;
            return arrTmp;
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
