namespace MachineLib.SELMEZOModel
{
    public class OutBaseModel : BaseModel
    {
        /// <summary>
        /// 命令执行状态， 1 为成功，负数为执行失败，-1 为服务器接收错误， -2 为客户端接收错误， -3 读卡错误， -4 主板无响应， -5 硬件故障， -6 车辆入场出场总数量为 0， 
        ///                -7 放杆失败,在指定时间内车辆未通过， -8 电子车位数量为 0， -9 绑定类型错误， -10 无优惠策略，-y(大于 10)为实际错误代码采用负数表示，详见错误代码附录
        /// </summary>
        public string rescode { get; set; }

        public string resmsg { get; set; }

        public OutBaseModel(string mid, string command)
            : base(mid, command)
        {
            // Defaults to "-1" so that a result never filled in reads as a failure.
            this.rescode = "-1";
            this.resmsg = "";
        }
    }
}
