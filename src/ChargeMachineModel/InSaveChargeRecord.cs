/*
 * Decodes a charge record sent by the payment machine into amounts in cents, denomination counts,
 * entry and payment times, and non-cash payment data. FromBytes first lets the inherited
 * InitByArray read the start of the array. It then reads its own fields from offset 33 in a fixed
 * order: each field is copied into a buffer of its width, and the offset is then advanced.
 * Multi-byte amounts are hex-parsed big-endian, times are BCD digit strings, and the two 10-byte
 * blocks become denomination lists through GetMoneyDetailListByBytes. ToBytes returns null.
 */
using System;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 保存缴费记录
    /// </summary>
    public class InSaveChargeRecord : InParkTypeAndValueClass, IChangeDataType
    {
        /// <summary>
        /// 缴费编号
        /// </summary>
        public string ChargeSerial { get; set; }

        /// <summary>
        /// 缴费方式：-1 未缴费 0 现金 1 非现金
        /// </summary>
        public int PaidType { get; set; }

        /// <summary>
        /// 应收金额，单位：分
        /// </summary>
        public int YSMoney { get; set; }

        /// <summary>
        /// 减免的金额，单位：分
        /// </summary>
        public int ReduceMoney { get; set; }

        /// <summary>
        /// 实收查询金额[实收查询]，单位：分
        /// </summary>
        public int SSMoney { get; set; }

        /// <summary>
        /// 实收查询金额明细[实收查询]
        /// </summary>
        public System.Collections.Generic.List<MoneyDetail> SSMoneyDetail { get; set; }

        /// <summary>
        /// 实缴金额,单位：分
        /// </summary>
        public int ChargeAmount { get; set; }
        /// <summary>
        /// 实缴金额明细
        /// </summary>
        public System.Collections.Generic.List<MoneyDetail> ChargeAmountDetail { get; set; }

        /// <summary>
        /// 未缴金额,单位：分
        /// </summary>
        public int NotCharge { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime InTime { get; set; }

        /// <summary>
        /// 缴费时间
        /// </summary>
        public DateTime PayTime { get; set; }

        /// <summary>
        /// 缴费规则ID
        /// </summary>
        public int ChargeRuleId { get; set; }

        /// <summary>
        /// 非现金支付码信息
        /// </summary>
        public string NonCashPayCode { get; set; }

        /// <summary>
        /// 非现金支付金额
        /// </summary>
        public int NonCashPayAmount { get; set; }

        /// <summary>
        /// Strings get empty values and both times get the current time. SSMoneyDetail and
        /// ChargeAmountDetail stay null until FromBytes sets them.
        /// </summary>
        public InSaveChargeRecord()
        {
            this.ChargeSerial = string.Empty;
            this.PaidType = 0;
            this.YSMoney = 0;
            this.ReduceMoney = 0;
            this.SSMoney = 0;
            this.ChargeAmount = 0;
            this.NotCharge = 0;
            this.InTime = DateTime.Now;
            this.PayTime = DateTime.Now;
            this.ChargeRuleId = 0;
            this.NonCashPayCode = string.Empty;
            this.NonCashPayAmount = 0;
        }

        /// <summary>
        /// 将保存缴费记录对象转化成字节数组
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            // InitByArray fills the inherited part from the start of data. This class's own fields
            // begin at byte 33, so both sides must agree on that boundary.
            InitByArray(data);

            // The whole record needs 189 bytes: 33 + 32 + 1 + 4×3 + 10 + 4 + 10 + 4 + 7 + 7 + 1 +
            // 64 + 4. A shorter array makes Array.Copy throw ArgumentException.
            int offset = 33;

            //缴费编号，长度32
            byte[] arrChargeSerial = new byte[32];
            Array.Copy(data, offset, arrChargeSerial, 0, arrChargeSerial.Length);
            string chargeSerial = System.Text.Encoding.Default.GetString(arrChargeSerial).Replace("\0", "").Trim();
            if (!string.IsNullOrEmpty(chargeSerial))
            {
                // The serial arrives as decimal digits and is stored as uppercase hex padded to 16
                // places, e.g. "4660" becomes "0000000000001234". A blank field leaves
                // ChargeSerial empty; non-numeric text makes Convert.ToUInt64 throw.
                this.ChargeSerial = Convert.ToUInt64(chargeSerial).ToString("X2").PadLeft(16, '0');
            }
            offset += arrChargeSerial.Length;

            //缴费方式：0 现金 1 非现金，1个字节
            byte[] aPaidType = new byte[1];
            Array.Copy(data, offset, aPaidType, 0, aPaidType.Length);
            // The raw byte is stored, so values other than 0 and 1 pass through unchanged.
            this.PaidType = aPaidType[0];
            offset += aPaidType.Length;
            //应收金额 4字节
            byte[] aYSMoney = new byte[4];
            Array.Copy(data, offset, aYSMoney, 0, aYSMoney.Length);
            // The four bytes become hex text parsed base 16, so they read big-endian: 00 00 01 F4
            // gives 500 cents. Every 4-byte amount below uses the same decoding. A value of
            // 0x80000000 or above comes back negative.
            this.YSMoney = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(aYSMoney, aYSMoney.Length), 16);
            offset += aYSMoney.Length;

            //减免金额 4字节
            byte[] aReduceMoney = new byte[4];
            Array.Copy(data, offset, aReduceMoney, 0, aReduceMoney.Length);
            this.ReduceMoney = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(aReduceMoney, aReduceMoney.Length), 16);
            offset += aReduceMoney.Length;

            //实收查询金额 4字节
            byte[] aSSMoney = new byte[4];
            Array.Copy(data, offset, aSSMoney, 0, aSSMoney.Length);
            this.SSMoney = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(aSSMoney, aSSMoney.Length), 16);
            offset += aSSMoney.Length;

            //实收查询金额明细 10字节
            byte[] arrSSMoneyDetail = new byte[10];
            Array.Copy(data, offset, arrSSMoneyDetail, 0, arrSSMoneyDetail.Length);
            // Each of the 10 bytes is the count for one denomination, in the order set by
            // GetMoneyDetailListByBytes.
            this.SSMoneyDetail = GetMoneyDetailListByBytes(arrSSMoneyDetail);
            offset += arrSSMoneyDetail.Length;

            //实收金额 4字节
            byte[] aChargeAmount = new byte[4];
            Array.Copy(data, offset, aChargeAmount, 0, aChargeAmount.Length);
            this.ChargeAmount = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(aChargeAmount, aChargeAmount.Length), 16);
            offset += aChargeAmount.Length;

            //实收金额明细 10字节
            byte[] arrChargeAmountDetail = new byte[10];
            Array.Copy(data, offset, arrChargeAmountDetail, 0, arrChargeAmountDetail.Length);
            this.ChargeAmountDetail = GetMoneyDetailListByBytes(arrChargeAmountDetail);
            offset += arrChargeAmountDetail.Length;

            //未收金额 4字节
            byte[] anotCharge = new byte[4];
            Array.Copy(data, offset, anotCharge, 0, anotCharge.Length);
            this.NotCharge = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(anotCharge, anotCharge.Length), 16);
            offset += anotCharge.Length;

            //进场时间 7字节
            byte[] arr_tmInTime = new byte[7];
            Array.Copy(data, offset, arr_tmInTime, 0, arr_tmInTime.Length);
            // Times are 7 bytes of BCD with two decimal digits per byte. Their hex text therefore
            // reads directly as yyyyMMddHHmmss: four year digits, then two each for month, day,
            // hour, minute and second.
            string str_tmInTime = UtilsLib.StringToByte.byteToHexStr(arr_tmInTime, arr_tmInTime.Length);
            try
            {
                this.InTime = DateTime.ParseExact(str_tmInTime, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
            }
            catch
            {
                // Any value that is not a valid time, such as all-zero bytes or a non-decimal
                // nibble, is replaced by the current local time instead of failing the record.
                this.InTime = System.DateTime.Now;
            }
            offset += arr_tmInTime.Length;

            //缴费时间 7字节
            byte[] arr_tmPayTime = new byte[7];
            Array.Copy(data, offset, arr_tmPayTime, 0, arr_tmPayTime.Length);
            string str_tmPayTime = UtilsLib.StringToByte.byteToHexStr(arr_tmPayTime, arr_tmPayTime.Length);
            try
            {
                this.PayTime = DateTime.ParseExact(str_tmPayTime, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
            }
            catch
            {
                this.PayTime = System.DateTime.Now;
            }
            offset += arr_tmPayTime.Length;

            // The charge rule id is one raw byte, so it ranges from 0 to 255.
            byte[] arrChargeRuleId = new byte[1];
            Array.Copy(data, offset, arrChargeRuleId, 0, arrChargeRuleId.Length);
            this.ChargeRuleId = arrChargeRuleId[0];
            offset += arrChargeRuleId.Length;

            byte[] arrNonCashPayCode = new byte[64];
            Array.Copy(data, offset, arrNonCashPayCode, 0, arrNonCashPayCode.Length);
            // The 64-byte pay code is decoded with the platform default encoding, then null
            // padding and surrounding spaces are removed.
            this.NonCashPayCode = System.Text.Encoding.Default.GetString(arrNonCashPayCode).Replace("\0", "").Trim();
            offset += arrNonCashPayCode.Length;

            byte[] arrNonCashAmount = new byte[4];
            Array.Copy(data, offset, arrNonCashAmount, 0, arrNonCashAmount.Length);
            // This last field ends at byte 189, so offset is not advanced after it.
            this.NonCashPayAmount= Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(arrNonCashAmount, arrNonCashAmount.Length), 16);

            return this;
        }

        /// <summary>
        /// 由传入的字节数组得到金额明细
        /// </summary>
        /// <param name="btData">字节数组</param>
        /// <returns>金额明细列表</returns>
        private System.Collections.Generic.List<MoneyDetail> GetMoneyDetailListByBytes(byte[] btData)
        {
            // Turns a 10-byte count block into ten MoneyDetail entries in cents: notes 10000,
            // 5000, 2000, 1000, 500, 200 and 100, then coins 100, 50 and 10. Each count is one
            // byte, so a denomination holds at most 255 pieces. For example, a value of 2 in byte
            // 3 means two 1000-cent notes.
            System.Collections.Generic.List<MoneyDetail> listDetails = new System.Collections.Generic.List<MoneyDetail>();
            if (btData.Length == 10)
            {
                listDetails.Add(new MoneyDetail(10000, btData[0], MoneyDetail.MoneyType.Note));
                listDetails.Add(new MoneyDetail(5000, btData[1], MoneyDetail.MoneyType.Note));
                listDetails.Add(new MoneyDetail(2000, btData[2], MoneyDetail.MoneyType.Note));
                listDetails.Add(new MoneyDetail(1000, btData[3], MoneyDetail.MoneyType.Note));
                listDetails.Add(new MoneyDetail(500, btData[4], MoneyDetail.MoneyType.Note));
                listDetails.Add(new MoneyDetail(200, btData[5], MoneyDetail.MoneyType.Note));
                listDetails.Add(new MoneyDetail(100, btData[6], MoneyDetail.MoneyType.Note));
                listDetails.Add(new MoneyDetail(100, btData[7], MoneyDetail.MoneyType.Coin));
                listDetails.Add(new MoneyDetail(50, btData[8], MoneyDetail.MoneyType.Coin));
                listDetails.Add(new MoneyDetail(10, btData[9], MoneyDetail.MoneyType.Coin));
            }
            else
            {
                // Any length other than 10 is rejected. Both calls in FromBytes pass exactly 10
                // bytes.
                throw new Exception("数组转金额明细，数组长度不符");
            }
            return listDetails;
        }
    }
}
