/*
 * InResponseBase maps a response status byte onto Result. InResponseGetCashboxInfo overrides
 * FromBytes to read a fixed-size MoneyBoxs block instead and reads no status byte. ToBytes returns
 * null in both.
 */
using System;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 响应报文父体
    /// </summary>
    public class InResponseBase : IChangeDataType
    {
        /// <summary>
        /// 0:成功　1：失败
        /// </summary>
        public int Result { get; set; }

        public InResponseBase()
        {
            // -1 shows no response has been parsed yet.
            Result = -1;
        }

        public virtual byte[] ToBytes()
        {
            return null;
        }

        public virtual object FromBytes(byte[] data)
        {
            // The wire value is inverted: byte 1 becomes Result 0 (success), and any other byte,
            // including 0, becomes 1 (failure).
            if (data[0] == 1)
            {
                Result = 0;
            }
            else
            {
                Result = 1;
            }

            return this;
        }
    }

    /// <summary>
    /// 响应获取钱箱信息
    /// </summary>
    public class InResponseGetCashboxInfo : InResponseBase
    {
        /// <summary>
        /// 钱箱
        /// </summary>
        public MoneyBoxs MachineMoneyBox { get; set; }

        public InResponseGetCashboxInfo()
        {
            MachineMoneyBox = new MoneyBoxs();
        }

        public override object FromBytes(byte[] data)
        {
            int topIndex = 0;
            // Copies exactly MoneyBoxs.MoneyBoxsBytesLength bytes from offset 0, so data must be
            // at least that long.
            byte[] moneyBoxsData1 = new byte[MoneyBoxs.MoneyBoxsBytesLength];
            Array.Copy(data, topIndex, moneyBoxsData1, 0, moneyBoxsData1.Length);
            MachineMoneyBox = new MoneyBoxs(moneyBoxsData1);
            topIndex += moneyBoxsData1.Length;

            // Success is set unconditionally once the block has been copied and parsed.
            Result = 0;
            return this;
        }
    }
}
