/*
 * Decodes a 36-byte operator login body into a device number, a login name and a password, read in
 * that order at offsets 0, 4 and 20. FromBytes sets the properties on this instance and returns
 * it. The constructor sets all three to empty strings, so they keep that value until FromBytes
 * runs. A body shorter than 36 bytes makes Array.Copy throw partway through, after the earlier
 * fields are already set.
 */
using System;
using System.Text;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 自助充值缴费机使用2013-6-24 18:48:56 新增加收费员登录用户类
    /// </summary>
    public class InOperatorLogin : IChangeDataType
    {
        /// <summary>
        /// 设备编号
        /// </summary>
        private string _CheckstationNo;

        /// <summary>
        /// 设备编号
        /// </summary>
        public string CheckstationNo
        {

            get { return _CheckstationNo; }
            set { _CheckstationNo = value; }
        }

        /// <summary>
        /// 收费员登录姓名
        /// </summary>
        private string _Name;

        /// <summary>
        /// 收费员登录姓名
        /// </summary>
        public string Name
        {

            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 研收费员登录密码
        /// </summary>
        private string _Pwd;

        /// <summary>
        /// 研收费员登录密码
        /// </summary>
        public string Pwd
        {

            get { return _Pwd; }
            set { _Pwd = value; }
        }

        /// <summary>
        /// 构造函数，生成对象
        /// </summary>
        public InOperatorLogin()
        {
            CheckstationNo=string.Empty;
            Name=string.Empty;
            Pwd=string.Empty;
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
            int index = 0;
            
            Byte[] CheckstationNoByte = new Byte[4];
            Array.Copy(data, index, CheckstationNoByte, 0, CheckstationNoByte.Length);
            // The four bytes are read as hex text, parsed in base 16 and turned back into decimal
            // text, so "000003E8" gives CheckstationNo "1000". Convert.ToInt32 reads eight hex
            // digits as two's complement, so "FFFFFFFF" gives "-1".
            CheckstationNo = System.Convert.ToInt32(UtilsLib.StringToByte.byteToHexStr(CheckstationNoByte, CheckstationNoByte.Length), 16).ToString();            
            index += CheckstationNoByte.Length;

            Byte[] NameByte = new Byte[16];
            Array.Copy(data, index, NameByte, 0, NameByte.Length);
            // Name and password each fill a fixed 16-byte slot in Encoding.Default. Every zero
            // byte is removed wherever it appears and the surrounding whitespace is then trimmed,
            // so an all-zero slot gives an empty string.
            Name = System.Text.Encoding.Default.GetString(NameByte).Replace("\0", "").Trim();
            index += NameByte.Length;

            Byte[] PwdByte = new Byte[16];
            Array.Copy(data, index, PwdByte, 0, PwdByte.Length);
            Pwd = System.Text.Encoding.Default.GetString(PwdByte).Replace("\0", "").Trim();
            index += PwdByte.Length;

            return this;
        }
    }
}
