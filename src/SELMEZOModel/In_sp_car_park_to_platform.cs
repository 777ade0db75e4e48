using System;

namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 平台与缴费机双方点对点交互模型
    /// Topic为sp_car_park_to_platform
    /// </summary>
    public class In_sp_car_park_to_platform : InBaseModel
    {
        private string _data_no;
        private System.Object _data;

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
        public System.Object data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// The topic is fixed as "sp_car_park_to_platform".
        /// data_no and data are defined by the business carried in the exchange.
        /// </summary>
        public In_sp_car_park_to_platform(string mid) : base(mid, "sp_car_park_to_platform")
        { }
    }
}
