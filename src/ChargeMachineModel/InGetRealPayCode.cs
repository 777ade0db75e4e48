/*
 * Decodes a length-prefixed pay code: one length byte, then that many bytes decoded with the
 * default encoding and trimmed into ReceivedPayCode. ToBytes returns null.
 */
using System;
using System.Text;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 获取真实支付码
    /// </summary>
    public class InGetRealPayCode : IChangeDataType
    {
        /// <summary>
        /// 真实的支付码
        /// </summary>
        public string ReceivedPayCode { get; set; }

        public InGetRealPayCode()
        {
            ReceivedPayCode = string.Empty;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public object FromBytes(byte[] data)
        {
            int topIndex = 0;
           //计算支付码总长度
            byte[] pCodeDataLen = new byte[1];
            Array.Copy(data, topIndex, pCodeDataLen, 0, pCodeDataLen.Length);
            // The byte round-trips through text to an Int32 in 0–255; for example 0x12 gives 18,
            // and 0 gives an empty code.
            string pCodeLen = pCodeDataLen[0].ToString();
            topIndex += pCodeDataLen.Length;

            //支付码
            byte[] pCodeData = new byte[Convert.ToInt32(pCodeLen)];
            // Throws if data holds fewer than 1 + length bytes.
            Array.Copy(data, topIndex, pCodeData, 0, pCodeData.Length);
            string rPayCode = System.Text.Encoding.Default.GetString(pCodeData);
            ReceivedPayCode = rPayCode.Trim();
            topIndex += pCodeData.Length;

            return this;
        }
    }
}
