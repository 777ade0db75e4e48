/*
 * Carries a cash amount as text for In_equipment_confirm_charge.
 */
namespace MachineLib.SELMEZOModel
{
    public class CashClass
    {
        private string _amount;

        public string amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
    }
}
