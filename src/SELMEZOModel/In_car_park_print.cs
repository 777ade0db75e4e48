/*
 * Carries a ticket print request addressed to one device. The constructor fixes the message name
 * and the device UUID, and callers set the print text afterward. The ModelType attribute marks the
 * message as point-to-point on the Android topic.
 */
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 手机APP打印小票
    /// </summary>
    [ModelType(dataTransType = DataTransType.PointToPoint, topicType = TopicType.Android)]
    public class In_car_park_print : InBaseModel
    {
        /// <summary>
        /// 设备UUID
        /// </summary>
        private string _uuid;
        /// <summary>
        /// 设备UUID
        /// </summary>
        public string uuid
        {
            get { return _uuid; }
            set { _uuid = value; }
        }

        /// <summary>
        /// 打印内容
        /// </summary>
        private string _content;
        /// <summary>
        /// 打印内容
        /// </summary>
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// 打印类型，0：车辆扫描，1：支付宝出场，2：微信出场
        /// </summary>
        private string _type;
        /// <summary>
        /// 打印类型，0：车辆扫描，1：支付宝出场，2：微信出场
        /// </summary>
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Only uuid and type are set here. type starts as "0" and content stays null until it is
        /// assigned.
        /// </summary>
        public In_car_park_print(string mid, string uuid)
            : base(mid, "car_park_print")
        {
            this.uuid = uuid;
            type = "0";
        }

    }
}
