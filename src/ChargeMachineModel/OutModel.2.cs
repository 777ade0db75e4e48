namespace MachineLib.ChargeMachineModel
{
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
            // A single byte: 1 means success, 0 means failure.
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
            // It starts at -1, which is not 0, so it encodes as failure until set to 0.
            this.resCode = -1;
        }

        public byte[] ToBytes()
        {
            byte[] bodyData = new byte[1];
            // A resCode of 0 is sent as 1 (success); any other value is sent as 0.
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
