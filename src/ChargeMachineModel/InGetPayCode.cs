/*
 * Parses a payment request in fixed order: 1 byte of PayType, 8 bytes of serial number and 4 bytes
 * of amount, 13 bytes in all. ToBytes returns null.
 */
using System;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InGetPayCode : IChangeDataType
    {
        /// <summary>
        /// 从二进制数据读取购买月票类型，0为按计时重新计费，1为新建月票
        /// </summary>
        public int PayType { get; set; }

        /// <summary>
        /// 从二进制数据读取缴费对应的记录序列号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 从二进制数据读取修改停车费使用的金额，该变量含义在校验模式下和修改模式下不同。
        /// </summary>
        public int Money { get; set; }

        public InGetPayCode()
        {
            this.PayType = 0;
            this.SerialNumber = string.Empty;
            this.Money = 0;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            int index = 0;

            //创建月票类型
            Byte[] payTypeBytes = new Byte[1];
            Array.Copy(data, index, payTypeBytes, 0, payTypeBytes.Length);
            this.PayType = payTypeBytes[0];
            index += payTypeBytes.Length;

            //缴费序列号
            Byte[] serialNumberBytes = new Byte[8];
            Array.Copy(data, index, serialNumberBytes, 0, serialNumberBytes.Length);
            // Padding to 16 characters keeps the serial at full width even if the hex text of the
            // 8 bytes comes back shorter.
            this.SerialNumber = StringToByte.byteToHexStr(serialNumberBytes, serialNumberBytes.Length).PadLeft(16, '0');
            index += serialNumberBytes.Length;

            //金额
            Byte[] moneyBytes = new Byte[4];
            Array.Copy(data, index, moneyBytes, 0, moneyBytes.Length);
            // The amount is read as base-16 text, so the four bytes act as a big-endian number.
            // For example, bytes 00 00 01 2C give 300. A first byte of 0x80 or more yields a
            // negative Money, because Convert.ToInt32 reads base-16 text as two's complement.
            this.Money = Convert.ToInt32(StringToByte.byteToHexStr(moneyBytes, moneyBytes.Length),16);
            index += moneyBytes.Length;
            return this;
        }
    }
}
