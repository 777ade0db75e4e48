/*
 * Keeps a total amount plus per-denomination counts keyed by money type and face value.
 * AddMoneyDetail builds the key through GetDicMoneyDetailKey and replaces any entry already there,
 * so repeated calls overwrite counts rather than add them; it never changes Amount.
 */
using System;
using System.Collections.Generic;

namespace MachineLib.ChargeMachineModel
{
    public class MoneyBox
    {
        private int _Amount;
        private Dictionary<string, MoneyDetail> _dicMoneyDetail;

        public int Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }
        public Dictionary<string, MoneyDetail> dicMoneyDetail
        {
            get { return _dicMoneyDetail; }
            set { _dicMoneyDetail = value; }
        }

        public MoneyBox()
            :this(0, new Dictionary<string,MoneyDetail>())
        {
        }

        public MoneyBox(int Amount, Dictionary<string, MoneyDetail> dicMoneyDetail)
        {
            this.Amount = Amount;
            // The dictionary is stored by reference, so the caller's dictionary sees later
            // additions; a null one makes AddMoneyDetail throw.
            this.dicMoneyDetail = dicMoneyDetail;
        }
        /// <summary>
        /// 添加各个币种零钱情况
        /// </summary>
        /// <param name="Currency">币种，100、500、1000等</param>
        /// <param name="Counts">数量</param>
        public void AddMoneyDetail(int Currency, int Counts, MoneyDetail.MoneyType Type)
        {
            dicMoneyDetail[GetDicMoneyDetailKey(Currency, Type)] = new MoneyDetail(Currency, Counts, Type);
        }
        /// <summary>
        /// 获取键值
        /// </summary>
        /// <param name="Currency"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public string GetDicMoneyDetailKey(int Currency, MoneyDetail.MoneyType Type)
        {
            // The key is the enum member name, an underscore and the face value, so currency 500
            // gives a key ending in _500.
            return Type.ToString() + "_" + Currency;
        }
    }
}
