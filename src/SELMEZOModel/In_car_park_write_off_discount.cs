/*
 * Request model for writing off discount codes, built under the name "car_park_write_off_discount"
 * with the given mid; it carries plate, leaving time, operation type and code list.
 */
using System.Collections.Generic;

namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 优惠券核销
    /// </summary>
    public class In_car_park_write_off_discount : InBaseModel
    {
        public In_car_park_write_off_discount(string mid) : base(mid, "car_park_write_off_discount")
        {

        }

        /// <summary>
        /// 车牌
        /// </summary> 
        public string plate_no { get; set; }
        public string leaving_datetime { get; set; }
        public string operation_type { get; set; }
        public List<DiscountWriteOffClass> discount_code_list { get; set; }
    }
}
