/*
 * Defines the byte bodies for several charge-machine protocol messages and a receive box built on
 * MoneyBox that starts empty. The Out classes build their outgoing bytes in ToBytes, and their
 * FromBytes returns the instance unchanged. InWxALiPay works the other way round: FromBytes fills
 * its properties from a received packet and ToBytes returns null. Each class encodes fields in a
 * fixed order, and any change to that order changes the wire format.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MachineLib.ChargeMachineModel
{
    #region 纸币找零
    /// <summary>
    /// 收方
    /// </summary>
    public class MoneyReceiveBox : MoneyBox
    {
        /// <summary>
        /// Chains to the full constructor with a zero amount and a new empty detail dictionary, so
        /// each instance gets its own map.
        /// </summary>
        public MoneyReceiveBox() : this(0, new Dictionary<string, MoneyDetail>()) { }
        public MoneyReceiveBox(int Amount, Dictionary<string, MoneyDetail> dicMoneyDetail) : base(Amount, dicMoneyDetail) { }

    }
    #endregion

    #region 获取微信/ALi支付编码
    /// <summary>
    /// 获取微信/ALi支付编码 
    /// 操作命令码0C
    /// Out数据包：
    /// （1 字节）：支付方式 	0：缴费码 1：缴纳罚金码
    /// （8 字节）：流水号（BCD编码，不足左补零）
    /// （1 字节）：支付编码信息的字节数（N） 
    /// （N 个字节）：支付编码内容（缴纳罚金码截取后4位数字）
    ///</summary> 
    public class OutGetPayCode : IChangeDataType
    {

        //支付方式 	0：缴费码 1：缴纳罚金码
        public int PayType { get; set; }

        //流水号（默认16位左补0） 
        public string SerialNumber { get; set; }
        //支付内容
        public string PayCodeContent { get; set; }

        public OutGetPayCode()
        {
            this.PayType = 0x00;
            this.SerialNumber = string.Empty;
            this.PayCodeContent = string.Empty;
        }

        /// <summary>
        /// Layout is pay type (1 byte), serial (8 bytes), content length (1 byte), then the
        /// content. The buffer is sized as 10 plus the character count, so pay type 1 with content
        /// "1234" gives 1 + 8 + 1 + 4 = 14 bytes.
        /// </summary>
        public byte[] ToBytes()
        {
            int len = PayCodeContent.Length;
            byte[] bodyData = new byte[10 + len];
            int pos = 0;
            // Only the low 8 bits of PayType are kept by the cast.
            byte[] paytype = new byte[1] { (byte)this.PayType };
            paytype.CopyTo(bodyData, pos); pos += paytype.Length;
            // The serial is padded or cut to 16 hex digits, which gives 8 bytes. "123" becomes
            // "0000000000000123".
            byte[] serialNumber = UtilsLib.StringToByte.strToToHexByte(this.SerialNumber.PadLeft(16, '0').Substring(0, 16));
            serialNumber.CopyTo(bodyData, pos); pos += serialNumber.Length;
            // The length byte holds the character count of PayCodeContent, cast to one byte.
            byte[] strLen = new byte[1] { (byte)len };
            strLen.CopyTo(bodyData, pos); pos += strLen.Length;
            // Content is encoded with Encoding.Default, so the bytes depend on the platform's
            // default encoding.
            byte[] paycodeContent = Encoding.Default.GetBytes(PayCodeContent);
            paycodeContent.CopyTo(bodyData, pos); pos += paycodeContent.Length;
            return bodyData;
        }
        /// <summary>
        /// Nothing is parsed; the same object comes back.
        /// </summary>
        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
    #endregion

    #region 上传微信/ALi支付信息
    /// <summary>
    /// 上传微信/ALi支付信息-返回OutOperateCode
    /// 操作命令码0C
    /// Out数据包：
    /// （1 字节）：支付方式 	0：缴费码 1：缴纳罚金码
    /// （8 字节）：流水号（BCD编码，不足左补零）
    /// （4 字节）：金额(分为单位)
    /// （1 字节）：支付编码信息的字节数（N）
    /// （N 个字节）：支付编码内容
    ///</summary> 
    public class InWxALiPay : InParkTypeAndValueClass, IChangeDataType
    {
        //支付方式 	0：缴费码 1：缴纳罚金码
        public int PayType { get; set; }

        //流水号（默认16位左补0） 
        public string SerialNo { get; set; }

        //金额(分)
        public int Money { get; set; }

        //支付内容
        public string PayCode { get; set; }

        public InWxALiPay()
        {
            this.PayType = 0x00;
            this.SerialNo = string.Empty;
            this.Money = 0x00;
            this.PayCode = "";
        }

        /// <summary>
        /// This message is only received, so there is no outgoing body.
        /// </summary>
        public byte[] ToBytes()
        {
            return null;
        }
        /// <summary>
        /// The whole packet first goes to InitByArray from the base class; the fields of this class
        /// are then read in order, from a fixed offset.
        /// </summary>
        public object FromBytes(byte[] data)
        {
            this.InitByArray(data);
            // Fields of this message start at byte 33; the bytes before that are not read here.
            int pos = 33;
            byte[] paytype = new byte[1]; Array.Copy(data, pos, paytype, 0, paytype.Length);
            this.PayType = paytype[0];
            pos += paytype.Length;
            byte[] serialNumber = new byte[8]; Array.Copy(data, pos, serialNumber, 0, serialNumber.Length);
            // The 8 serial bytes become a hex string padded to 16 characters.
            this.SerialNo = UtilsLib.StringToByte.byteToHexStr(serialNumber, serialNumber.Length).PadLeft(16, '0');
            pos += serialNumber.Length;
            byte[] money = new byte[4]; Array.Copy(data, pos, money, 0, money.Length);
            // The 4 amount bytes are turned into hex and parsed base 16, so the first byte is the
            // most significant: 00 00 01 F4 gives "000001F4", which is 500 cents.
            this.Money = Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(money, money.Length),16);
            pos += money.Length;
            byte[] len = new byte[1]; Array.Copy(data, pos, len, 0, len.Length);
            // A single byte gives the content length, from 0 to 255.
            int strLen = len[0];
            pos += len.Length;
            byte[] paycodeCont = new byte[strLen]; Array.Copy(data, pos, paycodeCont, 0, paycodeCont.Length);
            string paycode = Encoding.Default.GetString(paycodeCont);
            // Trailing NUL characters are removed from the decoded pay code.
            this.PayCode = paycode.TrimEnd('\0');
            return this;
        }
    }
    #endregion

    #region 上传图片数据
    /// <summary>
    /// 上传图片数据-返回OutUpLoadFilesBytes
    /// 操作命令码01
    /// Out数据包：
    /// （1 字节）：成功标志 	 1成功 0失败
    ///</summary> 
    public class OutUpLoadFilesBytes : IChangeDataType
    {
        //成功标识
        public int IsSuccess { get; set; }

        public OutUpLoadFilesBytes()
        {
            this.IsSuccess = 0x00;
        }

        public byte[] ToBytes()
        {
            // The reply is one byte, the low 8 bits of IsSuccess.
            return new byte[1] { (byte)this.IsSuccess };
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
    #endregion

    #region 获取收费操作记录信息
    /// <summary>
    /// 获取收费操作记录信息-返回OutUpLoadFilesBytes
    /// 操作命令码0B
    /// Out数据包：
    /// （1 字节）：成功标识  1成功 0失败
    ///</summary> 
    public class OutGetOperateInfo : IChangeDataType
    {
        //成功标识 
        public int resCode { get; set; }
        public OutGetOperateInfo()
        {
            // The default -1 counts as failure, so ToBytes sends 0x00 unless resCode is set to 0.
            this.resCode = -1;
        }

        public byte[] ToBytes()
        {
            byte[] bodyData = new byte[1];
            // The meaning is inverted on the wire: resCode 0 sends 0x01 (success), and any other
            // value, including -1, sends 0x00.
            bodyData[0] = (byte)(this.resCode == 0 ? 0x01 : 0x00);
            return bodyData;
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
    #endregion
}
