/*
 * Message model for point-to-point exchanges between the platform and a gate, carrying a topic, a
 * serial number and a free-form data payload.
 */
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 平台与闸机双方点对点交互模型 TOPIC：sp_point_to_point
    /// </summary>
    public class InOut_sp_point_to_point : BaseModel
    {
        private string _topic;
        private string _data_no;
        private object _data;

        /// <summary>
        /// 业务主题
        /// </summary>
        public string topic
        {
            get { return _topic; }
            set { _topic = value; }
        }

        /// <summary>
        /// 业务流水号,该流水号需要在本条topic的具体业务定义中做定义
        /// </summary>
        public string data_no
        {
            get { return _data_no; }
            set { _data_no = value; }
        }
        /// <summary>
        /// 点对点业务的具体key定义，JSON格式
        /// </summary>
        public object data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Passes mid and the fixed name "sp_point_to_point" to BaseModel. The topic, data_no and
        /// data properties use their own fields and stay null until set.
        /// </summary>
        public InOut_sp_point_to_point(string mid) : base(mid, "sp_point_to_point")
        { }
    }
}
