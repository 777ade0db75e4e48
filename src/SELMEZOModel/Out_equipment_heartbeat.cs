/*
 * Heartbeat reply carrying the system date and time as plain text; no format is parsed or checked
 * here, and the value starts null.
 */
namespace MachineLib.SELMEZOModel
{
    //心跳
    public class Out_equipment_heartbeat : OutBaseModel
    {
        private string _system_datetime;

        public string system_datetime
        {
            get { return _system_datetime; }
            set { _system_datetime = value; }
        }
        public Out_equipment_heartbeat(string mid)
            : base(mid, SELMEZOCommand.command_equipment_heartbeat)
        {
        }
    }
}
