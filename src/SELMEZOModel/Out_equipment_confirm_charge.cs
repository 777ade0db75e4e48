namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 动作确认
    /// </summary>
    public class Out_equipment_confirm_charge : OutBaseModel
    {
        /// <summary>
        /// 0:非零元车出场 1：零元车出场
        /// </summary>
        public string zero_pay_type = "";

        /// <summary>
        /// zero_pay_type starts as an empty string until set to "0" or "1", and gate_status starts
        /// null.
        /// </summary>
        public Out_equipment_confirm_charge(string mid) : base(mid, "equipment_confirm_charge")
        {

        }

        /// <summary>
        /// 02:入口开闸结果,04:出口开闸结果
        /// </summary>
        public string gate_status { get; set; }
    }
}
