/*
 * Parses a discount request. InitByArray fills the shared id fields from the first 33 bytes. After
 * that, one byte gives YFType, one byte gives the discount code length, and that many bytes give
 * the code itself, which is stored in CodeConet. ToBytes returns null.
 */
using System;
using System.Text;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    public class InGetReduceMoney : InParkTypeAndValueClass,IChangeDataType
    {
        public string YFType { get; set; }

        public int YHLength { get; set; }

        public string CodeConet { get; set; }

        public InGetReduceMoney()
        {
            this.YFType = string.Empty;
            this.YHLength = 0;
            this.CodeConet = string.Empty;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            //解析公共id
            this.InitByArray(data);

            // 33 is the 1-byte id type plus the 32-byte id content that InitByArray consumes.
            int index = 33;
            Byte[] czTypeBytes = new Byte[1];
            Array.Copy(data, index, czTypeBytes, 0, czTypeBytes.Length);
            string temp = System.Text.Encoding.Default.GetString(czTypeBytes);
            this.YFType = temp.TrimEnd(new char[] { '\0' });
            index += czTypeBytes.Length;

            //优惠码长度
            byte[] yhLengthBytes = new Byte[1];
            Array.Copy(data, index, yhLengthBytes, 0, yhLengthBytes.Length);
            this.YHLength = Convert.ToInt32(StringToByte.byteToHexStr(yhLengthBytes, yhLengthBytes.Length), 16);
            index += yhLengthBytes.Length;            

            //优惠码
            Byte[] conBytes = new Byte[this.YHLength];
            Array.Copy(data, index, conBytes, 0, conBytes.Length);
            string strCon = System.Text.Encoding.Default.GetString(conBytes);
            this.CodeConet = strCon.TrimEnd(new char[] { '\0' });

            return this;
        }
    }
}
