namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 修改车牌号
    /// </summary>
    public class In_equipment_correct_plate_no : InBaseModel
    {

        /// <summary>
        /// 计费单ID
        /// </summary>
        public string billingid { get; set; }

        /// <summary>
        /// 修改入场车牌
        /// </summary>
        public string correct_inplate_no { get; set; }

        /// <summary>
        /// 当前出场车牌号
        /// </summary>
        public string plate_no { get; set; }

        /// <summary>
        /// 修改后出场车牌号
        /// </summary>
        public string correct_outplate_no { get; set; }

        /// <summary>
        /// 入场时间
        /// </summary>
        public string entering_datetime { get; set; }

        /// <summary>
        /// 收费终端UUID
        /// </summary>
        public string uuid { get; set; }

        /// <summary>
        /// Inbound plate correction. The properties are filled in only when the message is
        /// deserialized, not by this constructor.
        /// </summary>
        public In_equipment_correct_plate_no(string mid) : base(mid, "equipment_correct_plate_no")
        {
        }
    }
}
