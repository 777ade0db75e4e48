/*
 * Outgoing exit-fee request that carries only mid and the fixed name "car_park_out_bill".
 */
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 车辆出场请求费用
    /// </summary>
    public class Out_car_park_out_bill : OutBaseModel
    {
        public Out_car_park_out_bill(string mid) : base(mid, "car_park_out_bill")
        { 

        }

    }
}
