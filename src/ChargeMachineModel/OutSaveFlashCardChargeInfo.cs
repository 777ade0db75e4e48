using System;

namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 保存测试卡收费信息
    /// </summary>
    public class OutSaveFlashCardChargeInfo : IChangeDataType
    {
        /// <summary>
        /// 响应值，1、成功；-1、非测试卡；-2、状态非充值中
        /// </summary>
        public int resCode { get; set; }


        public OutSaveFlashCardChargeInfo()
        {
            // Starts at -1, so ToBytes writes 0 unless resCode is set to 1.
            resCode = -1;
        }

        /// <summary>
        /// Only a resCode of 1 is sent as byte 1; any other value is sent as 0.
        /// </summary>
        public byte[] ToBytes()
        {
            return new byte[1] { Convert.ToByte(resCode == 1 ? 1 : 0) };
        }

        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
