/*
 * Reply model carrying only the base fields, with the command fixed by the constructor.
 */
namespace MachineLib.SELMEZOModel
{
    public class Out_car_park_show_message : OutBaseModel
    {
        public Out_car_park_show_message(string mid)
            : base(mid, "car_park_show_message")
        {
        }
    }
}
