/*
 * Holds an order number, order amount, discount code and discount value, all as strings, so no
 * numeric format or range is checked here; every property starts null until it is set.
 */
namespace MachineLib.SELMEZOModel
{
    public class DiscountWriteOffClass
    {
        private string _order_no;
        private string _order_amount;
        private string _discount_code;
        private string _discount_value;
        public string order_no
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string order_amount
        {
            get { return _order_amount; }
            set { _order_amount = value; }
        }

        public string discount_code
        {
            get { return _discount_code; }
            set { _discount_code = value; }
        }

        public string discount_value
        {
            get { return _discount_value; }
            set { _discount_value = value; }
        }
    }
}
