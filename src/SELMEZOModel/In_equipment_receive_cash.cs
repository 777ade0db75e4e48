/*
 * Request model that DataFilter deserializes from an incoming equipment_receive_cash message and
 * passes to Process_equipment_receive_cash. Every field, including the dates and the cash amount,
 * is kept as a string, and the constructor fixes the command.
 */
namespace MachineLib.SELMEZOModel
{
    public class In_equipment_receive_cash : InBaseModel
    {
        public string uuid { get; set; }

        public string plate_no { get; set; }

        public string corrected_plate { get; set; }

        public string entering_datetime { get; set; }

        public string leaving_datetime { get; set; }

        public string receive_datetime { get; set; }

        public string receive_cash { get; set; }

        public string charge_type { get; set; }

        public string charge_source { get; set; }

        public In_equipment_receive_cash(string mid)
            : base(mid, "equipment_receive_cash")
        {
        }
    }
}
