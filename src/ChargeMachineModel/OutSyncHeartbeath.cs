/*
 * Encodes NowDateTime as the heartbeat reply. The value is captured at construction unless
 * reassigned; FromBytes reads nothing.
 */
using System;
using UtilsLib;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 同步心跳
    /// </summary>
    public class OutSyncHeartbeath : IChangeDataType
    {
        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime NowDateTime { get; set; }

        public OutSyncHeartbeath()
        {
            NowDateTime = DateTime.Now;
        }

        public byte[] ToBytes()
        {
            byte[] buffer = new byte[7];
            // Fourteen digits in yyyyMMddHHmmss order go to strToToHexByte, and the seven-byte
            // array allocated above is replaced by its result.
            buffer = StringToByte.strToToHexByte(NowDateTime.ToString("yyyyMMddHHmmss"));
            return buffer;
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
