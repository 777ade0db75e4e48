namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// Equipment alarm message from the platform under the topic "equipment_alarm".
    /// </summary>
    public class In_equipment_alarm : InBaseModel
    {
        public In_equipment_alarm(string mid)
            : base(mid, "equipment_alarm")
        {

        }

        /// <summary>
        /// Values are kept as strings exactly as they arrive, with no checks.
        /// </summary>
        string uuid1;

        public string uuid
        {
            get { return uuid1; }
            set { uuid1 = value; }
        }

        string alarm_code1;

        public string alarm_code
        {
            get { return alarm_code1; }
            set { alarm_code1 = value; }
        }

        string note1;

        public string note
        {
            get { return note1; }
            set { note1 = value; }
        }
    }
}
