/*
 * Gathers the data for confirming a charge: plate, payment details, the bill being settled, cash
 * and coupon parts, and a ground status. The constructor fixes the command to
 * equipment_confirm_charge through InBaseModel. invoice_trade_no and extend_info start as empty
 * strings, while every property starts null, so code reading the nested objects must allow for
 * unset values.
 */
namespace MachineLib.SELMEZOModel
{
    public class In_equipment_confirm_charge : InBaseModel
    {
        private string _plate_no;
        private PayClass _pay;
        private In_car_park_out_bill _biz_data;
        private CashClass _cash;
        private CouponClass _coupon;
        private string _ground_status;
        //发票交易流水号
        public string invoice_trade_no = "";
        //扩展字段
        public string extend_info = "";

        public string plate_no
        {
            get { return _plate_no; }
            set { _plate_no = value; }
        }

        public PayClass pay
        {
            get { return _pay; }
            set { _pay = value; }
        }

        public In_car_park_out_bill biz_data
        {
            get { return _biz_data; }
            set { _biz_data = value; }
        }

        public CashClass cash
        {
            get { return _cash; }
            set { _cash = value; }
        }

        public CouponClass coupon
        {
            get { return _coupon; }
            set { _coupon = value; }
        }

        public string ground_status
        {
            get { return _ground_status; }
            set { _ground_status = value; }
        }
        
        public In_equipment_confirm_charge(string mid)
            : base(mid, SELMEZOCommand.command_equipment_confirm_charge)
        {
        }
    }
}
