/*
 * Incoming discount query message that holds a plate number, the exit time as text, and the
 * discounts computed so far.
 */
using System.Collections.Generic;
namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// 优惠折扣查询
    /// </summary>
    public class In_equipment_query_discount_info : InBaseModel
    {
        /// <summary>
        /// 车牌号码
        /// </summary>
        public string plate_no { get; set; }

        /// <summary>
        /// 出场时间
        /// </summary>
        public string leaving_datetime { get; set; }

        /// <summary>
        /// 本次折扣计算结果，数量不限，只返回当前计算成功的优惠
        /// </summary>
        public List<DiscountClass> discounts { get; set; }

        /// <summary>
        /// Only mid and the fixed name "equipment_query_discount_info" are passed on. The three
        /// properties start null.
        /// </summary>
        public In_equipment_query_discount_info(string mid) : base(mid, "equipment_query_discount_info")
        {
        }
        
        
    }
}
