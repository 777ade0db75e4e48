/*
 * Holds the reply to a plate-correction request. correct_status is kept as text, with "1" meaning
 * success.
 */
namespace MachineLib.SELMEZOModel
{
    public class Out_equipment_correct_plate_no : OutBaseModel
    {
        /// <summary>
        /// 更正车牌状态（1：更正成功）
        /// </summary>
        private string _correct_status;

        /// <summary>
        /// 更正车牌状态（1：更正成功）
        /// </summary>
        public string correct_status
        {
            get { return _correct_status; }
            set { _correct_status = value; }
        }

        /// <summary>
        /// Passes mid to the base together with the fixed message name.
        /// </summary>
        public Out_equipment_correct_plate_no(string mid)
            : base(mid, "equipment_correct_plate_no")
        { }
    }
}
