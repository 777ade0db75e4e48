/*
 * Outbound cash-collection message marked by ModelType as point-to-point on the Android topic
 * type. It adds the terminal uuid and passes mid plus the literal "equipment_receive_cash" to
 * OutBaseModel.
 */
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 代收现金
    /// </summary>
    [ModelType(dataTransType = DataTransType.PointToPoint, topicType = TopicType.Android)]
    public class Out_equipment_receive_cash : OutBaseModel
    {
        /// <summary>
        /// 终端UUID
        /// </summary>
        public string uuid { get; set; }

        public Out_equipment_receive_cash(string mid, string uuid)
            : base(mid, "equipment_receive_cash")
        {
            this.uuid = uuid;
        }
    }
}
