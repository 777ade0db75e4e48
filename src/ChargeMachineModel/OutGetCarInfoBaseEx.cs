/*
 * Widens the 86-byte exit-info body to 150 bytes. The two area names move out of their 4-byte
 * slots into 32-byte fields appended at the end: the base encoding runs first, and its output is
 * then patched by absolute offset. MoneyDetail, also here, records one denomination, how many of
 * it there are and whether it is a note or a coin, and works out the total on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 查询车辆出场信息
    /// </summary>
    public class OutGetCarInfoBaseEx : OutGetCarInfoBase
    {
        /// <summary>
        /// 构造函数，生成对象
        /// </summary>
        public OutGetCarInfoBaseEx()
            : base()
        {

        }


        /// <summary>
        /// 编码成bytes数组，先处理包头，将处理好包头的bytes数组返回
        /// </summary>
        public override byte[] ToBytes()
        {
            // The 150 bytes are the 86-byte base body, then the area name at 86-117 and the exit
            // area name at 118-149.
            byte[] results = new byte[86 + 32 * 2];
            byte[] baseResults = base.ToBytes();
            baseResults.CopyTo(results, 0);

            byte[] AreaNameByte = new byte[4];
            // Offsets 16 and 29 are where the base writes AreaName and Terminal_AreaName.
            // Overwriting them with zeros blanks those short copies, so the names appear only in
            // the 32-byte fields.
            AreaNameByte.CopyTo(results, 16);

            byte[] Terminal_AreaNameByte = new byte[4];
            Terminal_AreaNameByte.CopyTo(results, 29);

            int index = 86;
            byte[] AreaName = new byte[32];
            byte[] btTemp;
            // Each name is zero-padded to 32 bytes, and any encoding longer than that is cut at
            // 32.
            if (!string.IsNullOrEmpty(this.AreaName))
            {
                btTemp = Encoding.Default.GetBytes(this.AreaName);
                Array.Copy(btTemp, 0, AreaName, 0, Math.Min(btTemp.Length, AreaName.Length));
            }

            AreaName.CopyTo(results, index);
            index += AreaName.Length;

            byte[] Terminal_AreaName = new byte[32];
            if (!string.IsNullOrEmpty(this.Terminal_AreaName))
            {
                btTemp = Encoding.Default.GetBytes(this.Terminal_AreaName);
                Array.Copy(btTemp, 0, Terminal_AreaName, 0, Math.Min(btTemp.Length, Terminal_AreaName.Length));
            }

            Terminal_AreaName.CopyTo(results, index);
            index += Terminal_AreaName.Length;
            return results;
        }
    }

    /// <summary>
    /// 收费金额明细类
    /// </summary>
    public class MoneyDetail
    {
        /// <summary>
        /// 收费类型
        /// </summary>
        public enum MoneyType
        {
            /// <summary>
            /// 收费类型是钞票
            /// </summary>
            Note = 1,
            /// <summary>
            /// 收费类型是硬币
            /// </summary>
            Coin = 2
        }

        /// <summary>
        /// 收费类型
        /// </summary>
        private MoneyType type;

        /// <summary>
        /// 收费类型
        /// </summary>
        public MoneyType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// 面额
        /// </summary>
        private int currency;

        /// <summary>
        /// 面额
        /// </summary>
        public int Currency
        {
            get
            {
                return currency;
            }
            set
            {
                currency = value;
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        private int counts;

        /// <summary>
        /// 数量
        /// </summary>
        public int Counts
        {
            get
            {
                return counts;
            }
            set
            {
                counts = value;
            }
        }

        /// <summary>
        /// 自动获取金额
        /// </summary>
        public int Amount
        {
            get
            {
                // The total is computed on every read and never stored: 5 notes of 20 give 100.
                return this.Currency * this.Counts;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MoneyDetail(int Currency, int Counts, MoneyType Type)
        {
            this.Type = Type;
            this.Currency = Currency;
            this.Counts = Counts;
        }
    }
}
