/*
 * Lists the command names that the model constructors pass to their base types. Each value is its
 * constant's name without the command_ prefix.
 */
namespace MachineLib.SELMEZOModel
{
    public class SELMEZOCommand
    {
        /// <summary>
        /// These sixteen values are const, so callers compile the literal in, and changing a value
        /// takes effect only after every assembly that uses it is rebuilt.
        /// </summary>
        public const string command_equipment_heartbeat = "equipment_heartbeat";
        public const string command_car_park_plate_in = "car_park_plate_in";
        public const string command_car_park_out_bill = "car_park_out_bill";
        public const string command_equipment_confirm_charge = "equipment_confirm_charge";
        public const string command_equipment_operate_gate = "equipment_operate_gate";
        public const string command_equipment_correct_plate_no = "equipment_correct_plate_no";
        public const string command_sp_car_park_to_platform = "sp_car_park_to_platform";
        public const string command_equipment_currentlane_image = "equipment_currentlane_image";
        public const string command_equipment_query_discount_info = "equipment_query_discount_info";
        public const string command_car_park_write_off_discount = "car_park_write_off_discount";
        public const string command_car_park_show_message = "car_park_show_message";
        public const string command_equipment_receive_cash = "equipment_receive_cash";
        public const string command_sp_point_to_point = "sp_point_to_point";
        public const string command_car_park_print = "car_park_print";
        public const string command_equipment_check_in = "equipment_check_in";
        public const string command_equipment_alarm = "equipment_alarm";
    }
}
