using System.Collections.Generic;

namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// Exit-bill message from the platform; the base is given the topic name "car_park_out_bill".
    /// </summary>
    public class In_car_park_out_bill : InBaseModel
    {
        public In_car_park_out_bill(string mid)
            : base(mid, "car_park_out_bill")
        {

        }

        /// <summary>
        /// Fields are named in snake_case to match the platform's message keys.
        /// </summary>
        string openid1;

        public string openid
        {
            get { return openid1; }
            set { openid1 = value; }
        }
        string plate_no1;

        public string plate_no
        {
            get { return plate_no1; }
            set { plate_no1 = value; }
        }

        string corrected_plate1;

        public string corrected_plate
        {
            get { return corrected_plate1; }
            set { corrected_plate1 = value; }
        }

        /// <summary>
        /// Amounts, times and statuses are kept as text exactly as they arrive, with no parsing or
        /// range checks here.
        /// </summary>
        string check_status1;

        public string check_status
        {
            get { return check_status1; }
            set { check_status1 = value; }
        }

        string entering_datetime1;

        public string entering_datetime
        {
            get { return entering_datetime1; }
            set { entering_datetime1 = value; }
        }

        string leaving_datetime1;

        public string leaving_datetime
        {
            get { return leaving_datetime1; }
            set { leaving_datetime1 = value; }
        }

        string amount_receivable1;

        public string amount_receivable
        {
            get { return amount_receivable1; }
            set { amount_receivable1 = value; }
        }

        string amount_received1;

        public string amount_received
        {
            get { return amount_received1; }
            set { amount_received1 = value; }
        }

        string discount_amount1;

        public string discount_amount
        {
            get { return discount_amount1; }
            set { discount_amount1 = value; }
        }

        string lane_name1;

        public string lane_name
        {
            get { return lane_name1; }
            set { lane_name1 = value; }
        }

        string user_type1;

        public string user_type
        {
            get { return user_type1; }
            set { user_type1 = value; }
        }

        string last_charge_datetime1;

        public string last_charge_datetime
        {
            get { return last_charge_datetime1; }
            set { last_charge_datetime1 = value; }
        }
        string charge_datetime1;

        public string charge_datetime
        {
            get { return charge_datetime1; }
            set { charge_datetime1 = value; }
        }
        string bill_update_status1;

        public string bill_update_status
        {
            get { return bill_update_status1; }
            set { bill_update_status1 = value; }
        }

        /// <summary>
        /// May be null when the message leaves it out, so check before you iterate.
        /// </summary>
        List<DiscountClass> discount_items1;

        public List<DiscountClass> discount_items
        {
            get { return discount_items1; }
            set { discount_items1 = value; }
        }

        string entering_lane_name1;

        public string entering_lane_name
        {
            get { return entering_lane_name1; }
            set { entering_lane_name1 = value; }
        }

        /// <summary>
        /// These two are public fields that default to an empty string, unlike the properties,
        /// which default to null.
        /// </summary>
        public string zero_pay_type = "";

        public string eigenvalue = "";

        /// <summary>
        /// May be null when the message leaves it out, so check before you iterate.
        /// </summary>
        List<ChargeRecord> charge_records1;

        public List<ChargeRecord> charge_records
        {
            get { return charge_records1; }
            set { charge_records1 = value; }
        }

        string allow_discount1;

        public string allow_discount
        {
            get { return allow_discount1; }
            set { allow_discount1 = value; }
        }
    }
}
