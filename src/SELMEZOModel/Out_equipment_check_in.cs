/*
 * Outbound check-in message marked by ModelType as point-to-point on the Android topic type. It
 * adds the terminal uuid and passes mid plus the literal "equipment_check_in" to OutBaseModel.
 */
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 设备签到
    /// </summary>
    [ModelType(dataTransType = DataTransType.PointToPoint, topicType = TopicType.Android)]
    public class Out_equipment_check_in : OutBaseModel
    {
        /// <summary>
        /// 终端UUID
        /// </summary>
        public string uuid { get; set; }

        public Out_equipment_check_in(string mid, string uuid):base(mid,"equipment_check_in")
        {
            this.uuid = uuid;
        }
    }
}
