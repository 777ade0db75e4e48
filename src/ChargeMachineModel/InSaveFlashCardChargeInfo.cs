/*
 * Decodes a 112-byte charge record read from a card: plate, entry time, shop, station, pay code,
 * bank, deduction mode, batch, charge time and amount. The fields are read strictly in that order
 * at fixed widths. Most are zero-padded text in Encoding.Default. The entry time alone is 7 packed
 * bytes read through their hex text, while the charge time and the amount are plain digit text.
 * FromBytes overwrites this instance field by field and returns it, so a parse failure throws with
 * the earlier fields already replaced.
 */
using System;
using System.Text;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 从IC卡读出未保存的充值记录
    /// </summary>
    public class InSaveFlashCardChargeInfo : IChangeDataType
    {
        /// <summary>
        /// 车辆编码
        /// </summary>
        private string _CarCode;

        /// <summary>
        /// 车辆编码
        /// </summary>
        public string CarCode
        {

            get { return _CarCode; }
            set { _CarCode = value; }
        }

        /// <summary>
        /// 进场时间yyyymmddhhmmss
        /// </summary>
        private DateTime _InTm;

        /// <summary>
        /// 进场时间yyyymmddhhmmss
        /// </summary>
        public DateTime InTm
        {

            get { return _InTm; }
            set { _InTm = value; }
        }

        /// <summary>
        /// 商户编码
        /// </summary>
        private string _ShopCode;

        /// <summary>
        /// 商户编码
        /// </summary>
        public string ShopCode
        {

            get { return _ShopCode; }
            set { _ShopCode = value; }
        }

        /// <summary>
        /// 充值机编码
        /// </summary>
        private string _StationNo;

        /// <summary>
        /// 充值机编码
        /// </summary>
        public string StationNo
        {

            get { return _StationNo; }
            set { _StationNo = value; }
        }

        /// <summary>
        /// 缴费方式编码
        /// </summary>
        private string _PayCode;

        /// <summary>
        /// 缴费方式编码
        /// </summary>
        public string PayCode
        {

            get { return _PayCode; }
            set { _PayCode = value; }
        }

        /// <summary>
        /// 银行代码
        /// </summary>
        private string _BankCode;

        /// <summary>
        /// 银行代码
        /// </summary>
        public string BankCode
        {

            get { return _BankCode; }
            set { _BankCode = value; }
        }

        /// <summary>
        /// 划扣模式：01-金额划扣；02-时间划扣
        /// </summary>
        private string _PayType;

        /// <summary>
        /// 划扣模式：01-金额划扣；02-时间划扣
        /// </summary>
        public string PayType
        {

            get { return _PayType; }
            set { _PayType = value; }
        }

        /// <summary>
        /// 批次号
        /// </summary>
        private string _BatchCode;

        /// <summary>
        /// 批次号
        /// </summary>
        public string BatchCode
        {

            get { return _BatchCode; }
            set { _BatchCode = value; }
        }

        /// <summary>
        /// 充值时间yyyymmddHHmmss
        /// </summary>
        private DateTime _ChargeDate;

        /// <summary>
        /// 充值时间yyyymmddHHmmss
        /// </summary>
        public DateTime ChargeDate
        {

            get { return _ChargeDate; }
            set { _ChargeDate = value; }
        }

        /// <summary>
        /// 充入停车费（快充金额-工本费-折扣费用）
        /// </summary>
        private int _ChargeMount;

        /// <summary>
        /// 充入停车费（快充金额-工本费-折扣费用）
        /// </summary>
        public int ChargeMount
        {

            get { return _ChargeMount; }
            set { _ChargeMount = value; }
        }

        /// <summary>
        /// 构造函数，生成对象
        /// </summary>
        public InSaveFlashCardChargeInfo()
        {
            CarCode = string.Empty;
            // Both timestamps start at the moment of construction, so an object that was never
            // decoded reports that moment.
            InTm = DateTime.Now;
            ShopCode = string.Empty;
            StationNo = string.Empty;
            PayCode = string.Empty;
            BankCode = string.Empty;
            PayType = string.Empty;
            BatchCode = string.Empty;
            ChargeDate = DateTime.Now;
            ChargeMount = 0;
        }

        /// <summary>
        /// 编码成bytes数组，先处理包头，将处理好包头的bytes数组返回
        /// </summary>
        public byte[] ToBytes()
        {
            return null;
        }

        /// <summary>
        /// 解码bytes数组，并进行必要数据检验，不检验，包头，包尾
        /// </summary>
        /// <param name="bytes">去掉包头和包尾的数据</param>
        public object FromBytes(byte[] data)
        {
            // Offsets by field are plate 0, entry time 16, shop 23, station 38, pay code 46, bank
            // 58, mode 78, batch 80, charge time 86 and amount 100, with the record ending at 112.
            int index = 0;
            Byte[] CarCodeByte = new Byte[16];
            Array.Copy(data, index, CarCodeByte, 0, CarCodeByte.Length);
            // Each text field drops every zero byte and then trims whitespace, so an all-zero slot
            // gives an empty string.
            CarCode = System.Text.Encoding.Default.GetString(CarCodeByte).Replace("\0", "").Trim();
            index += CarCodeByte.Length;

            Byte[] InTmByte = new Byte[7];
            Array.Copy(data, index, InTmByte, 0, InTmByte.Length);
            // The hex text must match the fourteen-digit pattern exactly, so a letter A-F or a
            // different length makes ParseExact throw FormatException.
            string str = UtilsLib.StringToByte.byteToHexStr(InTmByte, InTmByte.Length);
            InTm = DateTime.ParseExact(str, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
            index += InTmByte.Length;

            Byte[] ShopCodeByte = new Byte[15];
            Array.Copy(data, index, ShopCodeByte, 0, ShopCodeByte.Length);
            ShopCode = System.Text.Encoding.Default.GetString(ShopCodeByte).Replace("\0", "").Trim();
            index += ShopCodeByte.Length;

            Byte[] StationNoByte = new Byte[8];
            Array.Copy(data, index, StationNoByte, 0, StationNoByte.Length);
            StationNo = System.Text.Encoding.Default.GetString(StationNoByte).Replace("\0", "").Trim();
            index += StationNoByte.Length;

            Byte[] PayCodeByte = new Byte[12];
            Array.Copy(data, index, PayCodeByte, 0, PayCodeByte.Length);
            PayCode = System.Text.Encoding.Default.GetString(PayCodeByte).Replace("\0", "").Trim();
            index += PayCodeByte.Length;
            
            Byte[] BankCodeByte = new Byte[20];
            Array.Copy(data, index, BankCodeByte, 0, BankCodeByte.Length);
            BankCode = System.Text.Encoding.Default.GetString(BankCodeByte).Replace("\0", "").Trim();
            index += BankCodeByte.Length;

            Byte[] PayTypeByte = new Byte[2];
            Array.Copy(data, index, PayTypeByte, 0, PayTypeByte.Length);
            // The mode is two characters, "01" or "02" according to its description. Any other
            // text is kept as read, without a check.
            PayType = System.Text.Encoding.Default.GetString(PayTypeByte).Replace("\0", "").Trim();
            index += PayTypeByte.Length;

            Byte[] BatchCodeByte = new Byte[6];
            Array.Copy(data, index, BatchCodeByte, 0, BatchCodeByte.Length);
            BatchCode = System.Text.Encoding.Default.GetString(BatchCodeByte).Replace("\0", "").Trim();
            index += BatchCodeByte.Length;

            Byte[] ChargeDateByte = new Byte[14];
            Array.Copy(data, index, ChargeDateByte, 0, ChargeDateByte.Length);
            // Unlike the entry time, the charge time arrives as fourteen digit characters. If the
            // slot holds only zeros the text becomes empty and ParseExact throws FormatException.
            string ChargedateStr = System.Text.Encoding.Default.GetString(ChargeDateByte).Replace("\0", "").Trim();
            ChargeDate = DateTime.ParseExact(ChargedateStr, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
            index += ChargeDateByte.Length;

            Byte[] ChargeMountByte = new Byte[12];
            Array.Copy(data, index, ChargeMountByte, 0, ChargeMountByte.Length);
            // The amount is twelve characters of decimal text. Convert.ToInt32 throws
            // FormatException on empty or non-digit text, and OverflowException above 2147483647.
            ChargeMount = Convert.ToInt32(System.Text.Encoding.Default.GetString(ChargeMountByte).Replace("\0", "").Trim());
            index += ChargeMountByte.Length;

            // The same instance is returned, so decoding into a reused object replaces all of its
            // previous values.
            return this;
        }
    }
}
