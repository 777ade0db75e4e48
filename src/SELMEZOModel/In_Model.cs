/*
 * Holds inbound message models that each pass a mid and a fixed message name to InBaseModel. The
 * subclasses add the data fields of a heartbeat, a plate entry or a check-in, named in snake_case.
 */
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 车场心跳
    /// </summary>
    public class In_equipment_heartbeat : InBaseModel
    {
        /// <summary>
        /// A heartbeat adds no fields beyond what InBaseModel receives.
        /// </summary>
        public In_equipment_heartbeat(string mid)
            : base(mid, "equipment_heartbeat")
        {

        }
    }

    /// <summary>
    /// 车辆入场
    /// </summary>
    public class In_car_park_plate_in : InBaseModel
    {
        public string plate_no { get; set; }
        public string lane_name { get; set; }
        public string entering_datetime { get; set; }

        /// <summary>
        /// The message name is fixed by the class, so callers supply only the mid and then set the
        /// properties.
        /// </summary>
        public In_car_park_plate_in(string mid)
            : base(mid, "car_park_plate_in")
        {

        }
    }

    /// <summary>
    /// 设备签到
    /// </summary>
    public class In_equipment_check_in : InBaseModel
    {
        public string uuid { get; set; }
        public string serial { get; set; }
        public string entering_datetime { get; set; }

        public In_equipment_check_in(string mid)
            : base(mid, "equipment_check_in")
        {

        }
    }
}
