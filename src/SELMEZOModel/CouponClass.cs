/*
 * Declares no members; it serves as the type of In_equipment_confirm_charge's coupon property.
 */
namespace MachineLib.SELMEZOModel
{
    public class CouponClass
    {
    }
}
