namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 自助充值缴费机使用2013-6-24 21:44:24 新增加收费员登录用户类
    /// </summary>
    public class OutOperatorLogin : IChangeDataType
    {
        /// <summary>
        /// 用户登录验证结果
        /// </summary>
        private int _resCode;

        /// <summary>
        /// 用户登录验证结果
        /// </summary>
        public int resCode
        {

            get { return _resCode; }
            set { _resCode = value; }
        }

        /// <summary>
        /// 构造函数，生成对象
        /// </summary>
        public OutOperatorLogin()
        {
            // -1 is the default, so a reply that never sets resCode encodes as failure.
            resCode = -1;
        }

        /// <summary>
        /// 编码成bytes数组，先处理包头，将处理好包头的bytes数组返回
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] results = new byte[1];            
            // The wire value is the reverse of resCode: resCode 0 sends 0x01, and any other value
            // sends 0x00.
            results[0] = (byte)((resCode == 0) ? 0x01 : 0x00);
            return results;
        }

        /// <summary>
        /// 解码bytes数组，并进行必要数据检验，不检验，包头，包尾
        /// </summary>
        /// <param name="bytes">去掉包头和包尾的数据</param>
        public object FromBytes(byte[] data)
        {
            return this;
        }
    }
}
