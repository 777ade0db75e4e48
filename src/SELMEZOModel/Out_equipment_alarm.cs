/*
 * Outbound alarm message marked by ModelType as point-to-point on the Android topic type. It adds
 * the terminal uuid and passes mid plus the literal "equipment_alarm" to OutBaseModel.
 */
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 设备告警
    /// </summary>
    [ModelType(dataTransType = DataTransType.PointToPoint, topicType = TopicType.Android)]
    public class Out_equipment_alarm : OutBaseModel
    {
        /// <summary>
        /// 终端UUID
        /// </summary>
        public string uuid { get; set; }

        public Out_equipment_alarm(string mid, string uuid)
            : base(mid, "equipment_alarm")
        {
            this.uuid = uuid;
        }
    }
}
