/*
 * Gate operation reply holding gate status, operate type and ground status as strings, bound to
 * equipment_operate_gate.
 */
namespace MachineLib.SELMEZOModel
{
    //请求开关闸
    public class Out_equipment_operate_gate : OutBaseModel
    {
        private string _gate_status;
        private string _operate_type;
        private string _ground_status;

        public string gate_status
        {
            get { return _gate_status; }
            set { _gate_status = value; }
        }

        public string operate_type
        {
            get { return _operate_type; }
            set { _operate_type = value; }
        }

        public string ground_status
        {
            get { return _ground_status; }
            set { _ground_status = value; }
        }
        public Out_equipment_operate_gate(string mid)
            : base(mid, SELMEZOCommand.command_equipment_operate_gate)
        {
            // gate_status starts as "-1" rather than null, while operate_type and ground_status
            // stay null until they are set.
            gate_status = "-1";
        }
    }
}
