/*
 * Response for the car payment print command. It fixes the command name to "car_park_print" and
 * adds a transaction serial uuid.
 */
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 车辆缴费打印菜单
    /// </summary>
    public class Out_car_park_print : OutBaseModel
    {
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string uuid { get; set; }

        public Out_car_park_print(string mid)
            : base(mid, "car_park_print")
        { 
        
        }
    }
}
