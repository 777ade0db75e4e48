/*
 * Outbound message with no fields of its own; it passes mid and the literal "car_park_plate_in" to
 * OutBaseModel.
 */
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 停车场操作
    /// </summary>
    public class Out_car_park_plate_in : OutBaseModel
    {
        public Out_car_park_plate_in(string mid)
            : base(mid, "car_park_plate_in")
        {
        }
    }
}
