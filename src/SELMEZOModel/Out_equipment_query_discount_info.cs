/*
 * Discount query reply with no fields beyond OutBaseModel, bound to equipment_query_discount_info.
 */
namespace MachineLib.SELMEZOModel
{
    public class Out_equipment_query_discount_info : OutBaseModel
    {
        public Out_equipment_query_discount_info(string mid)
            : base(mid, SELMEZOCommand.command_equipment_query_discount_info)
        {
        }
    }
}
