namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 命令定义
    /// </summary>
    public class CmdDefine
    {
        /// <summary>
        /// 下发命令号，收费机以同一命令号应答(0x80-0x82)
        /// </summary>
        public enum ENMCOMMANDID
        {
            /// <summary>
            /// 获取硬币订单信息[128]
            /// </summary>
            COMMAND_GETCOINORDERINFO = 128,

            /// <summary>
            /// 获取支付结果[129]
            /// </summary>
            COMMAND_GETPAYCODERESULT = 129,

            /// <summary>
            /// 使用状态[130]
            /// </summary>
            COMMAND_GETUSINGSTATUS = 130
        }
    }
}
