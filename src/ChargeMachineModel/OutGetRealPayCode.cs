/*
 * Encodes SendPayCode as one length byte followed by its default-encoding bytes, the same layout
 * InGetRealPayCode reads. FromBytes reads nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 获取真实支付码
    /// </summary>
    public class OutGetRealPayCode : IChangeDataType
    {
        /// <summary>
        /// 历史支付码
        /// </summary>
        public string SendPayCode { get; set; }

        public OutGetRealPayCode()
        {
            SendPayCode = string.Empty;
        }

        public byte[] ToBytes()
        {
            // The buffer is sized from the character count, so every character must encode to one
            // byte. The count is also cast to a byte, so lengths above 255 wrap.
            int topDataLen = SendPayCode.Length;
            int topIndex = 0;
            byte[] buffer = new byte[topDataLen + 1]; //数据总长度

            byte[] DataLen = new byte[] { (byte)topDataLen };
            DataLen.CopyTo(buffer, topIndex);
            topIndex += DataLen.Length;

            byte[] payCode = System.Text.Encoding.Default.GetBytes(SendPayCode);
            // Starts at offset 1, right after the length byte.
            payCode.CopyTo(buffer, topIndex);
            topIndex += payCode.Length;

            return buffer;
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }

    }
}
