/*
 * Holds an equipment alarm message with a uuid, an alarm code and a note. The constructor passes
 * mid and the fixed name "equipment_alarm" to InBaseModel, and all three strings start as null.
 */
namespace MachineLib.SELMEZOModel
{
    public class In_equipment_alarm : InBaseModel
    {
        public In_equipment_alarm(string mid)
            : base(mid, "equipment_alarm")
        {

        }

        string _uuid;

        public string uuid
        {
            get { return _uuid; }
            set { _uuid = value; }
        }

        string _alarm_code;

        public string alarm_code
        {
            get { return _alarm_code; }
            set { _alarm_code = value; }
        }

        string _note;

        public string note
        {
            get { return _note; }
            set { _note = value; }
        }
    }
}
