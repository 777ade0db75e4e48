namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 开闸请求
    /// </summary>
    public class In_equipment_operate_gate : InBaseModel
    {
        /// <summary>
        /// Sends under the fixed message name equipment_operate_gate. type, operate_type and
        /// ground_status carry the literal strings listed in their comments, e.g. manual_leave with
        /// pay_cash.
        /// </summary>
        public In_equipment_operate_gate(string mid) : base(mid, "equipment_operate_gate")
        {

        }

        /// <summary>
        /// 时间戳
        /// </summary>
        public string timestamp { get; set; }

        /// <summary>
        /// 操作车牌
        /// </summary>
        public string plate_no { get; set; }

        /// <summary>
        /// 操作类型: manual_leave 手动离场  manual_enter手动入场
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 操作方式: pay_cash 现金缴费 pass 直接放行  off 关闸 pass_clear 无车牌直接放行
        /// </summary>
        public string operate_type { get; set; }

        /// <summary>
        /// 操作时地感状态:  in有车、busy繁忙、empty无车
        /// </summary>
        public string ground_status { get; set; }
    }
}
