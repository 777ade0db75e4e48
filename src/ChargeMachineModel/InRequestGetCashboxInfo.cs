/*
 * Builds the cash box information request. The CmdOrder.ReadyToGetCashBoxInfo code is passed to
 * the base as text, and the body is a single zero byte.
 */
namespace MachineLib.ChargeMachineModel
{
    /// <summary>
    /// 请求获取钱箱信息[131]
    /// </summary>
    public class InRequestGetCashboxInfo : InRequestBase
    {
        /// <summary>
        /// 请求获取钱箱信息[131]
        /// </summary>
        public InRequestGetCashboxInfo():base(((int)CmdOrder.ReadyToGetCashBoxInfo).ToString())
        { 
        }
        /// <summary>
        /// 转换为字节数组
        /// </summary>
        /// <returns>返回字节数组</returns>
        public override byte[] ToBytes()
        {
            byte[] arrData = new byte[1];
            return arrData;
        }
    }
}
