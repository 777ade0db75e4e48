/*
 * Reads an operator report laid out as 16 bytes of name, 58 bytes of cash box data, then one byte
 * each for the restart and zeroing flags, 76 bytes in all. The cash box block is passed to the
 * MoneyBoxs byte constructor, which checks its length and splits it further. The constructor sets
 * empty defaults, so Name and MachineMoneyBox are not null before FromBytes runs. ToBytes returns
 * null.
 */
using System;
using System.Text;

namespace MachineLib.ChargeMachineModel
{
    public class InGetOperateInfo : IChangeDataType
    {
        /// <summary>
        /// 操作员名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 钱箱各部分信息
        /// </summary>
        public MoneyBoxs MachineMoneyBox { get; set; }

        /// <summary>
        /// 是否闸机重启[0：否 1：是]
        /// </summary>
        public int IsReStart { get; set; }

        /// <summary>
        /// 是否调零[0：否 1：是]
        /// </summary>
        public int IsChange { get; set; }

        public InGetOperateInfo()
        {
            this.Name = string.Empty;
            this.MachineMoneyBox = new MoneyBoxs();
            this.IsReStart = 0;
            this.IsChange = 0;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            int offset = 0;

            //操作员名字，长度16
            byte[] arrName = new byte[16];
            Array.Copy(data, offset, arrName, 0, arrName.Length);
            // Null padding is removed and spaces are trimmed. The text is decoded with the
            // platform default encoding, so non-ASCII names depend on the machine's code page.
            this.Name = System.Text.Encoding.Default.GetString(arrName).Replace("\0", "").Trim();
            offset += arrName.Length;

            //钱箱集合信息
            byte[] arrMachineMoneyBox = new byte[MoneyBoxs.MoneyBoxsBytesLength];
            Array.Copy(data, offset, arrMachineMoneyBox, 0, arrMachineMoneyBox.Length);
            this.MachineMoneyBox = new MoneyBoxs(arrMachineMoneyBox);
            offset += arrMachineMoneyBox.Length;

            //是否闸机重启
            byte[] arrIsReStart = new byte[1];
            Array.Copy(data, offset, arrIsReStart, 0, arrIsReStart.Length);
            // The raw byte is stored, so a value such as 2 passes through unchanged rather than
            // being forced to 0 or 1.
            this.IsReStart = arrIsReStart[0];
            offset += arrIsReStart.Length;

            //是否调零
            byte[] arrIsChange = new byte[1];
            Array.Copy(data, offset, arrIsChange, 0, arrIsChange.Length);
            this.IsChange = arrIsChange[0];
            offset += arrIsChange.Length;

            return this;
        }
    }
}
