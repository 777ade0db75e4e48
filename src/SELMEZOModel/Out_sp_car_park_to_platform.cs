/*
 * Sends a numbered payload to the platform under sp_car_park_to_platform; data is typed object, so
 * any value can be attached and readers must check its type.
 */
namespace MachineLib.SELMEZOModel
{
    public class Out_sp_car_park_to_platform : OutBaseModel
    {
        private string _data_no;
        private object _data;

        public string data_no
        {
            get { return _data_no; }
            set { _data_no = value; }
        }

        public object data
        {
            get { return _data; }
            set { _data = value; }
        }

        public Out_sp_car_park_to_platform(string mid)
            : base(mid, SELMEZOCommand.command_sp_car_park_to_platform)
        {
        }
    }
}
