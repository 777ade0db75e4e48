namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 收费机主动下发的命令
    /// </summary>
    public enum CmdOrder
    {
        /// <summary>
        /// 请求获取钱箱信息[131]，应答0x83
        /// </summary>
        ReadyToGetCashBoxInfo = 131
    }
}
