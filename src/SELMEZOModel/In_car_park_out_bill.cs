/*
 * Carries the fields of a car park out bill as plain properties. The constructor hands the
 * caller's mid and the fixed name "car_park_out_bill" to InBaseModel. Each value is stored as
 * given, with no parsing or checking. Amounts and date-times are strings, and the discount and
 * charge details are lists of DiscountClass and ChargeRecord.
 */
using System.Collections.Generic;

namespace MachineLib.SELMEZOModel
{
    public class In_car_park_out_bill : InBaseModel
    {
        /// <summary>
        /// The second base argument is fixed text, so only mid varies between instances at
        /// construction.
        /// </summary>
        public In_car_park_out_bill(string mid)
            : base(mid, "car_park_out_bill")
        {

        }

        string _openid;

        public string openid
        {
            get { return _openid; }
            set { _openid = value; }
        }
        string _plate_no;

        public string plate_no
        {
            get { return _plate_no; }
            set { _plate_no = value; }
        }

        /// <summary>
        /// corrected_plate is kept apart from plate_no, and neither is derived from the other here.
        /// </summary>
        string _corrected_plate;

        public string corrected_plate
        {
            get { return _corrected_plate; }
            set { _corrected_plate = value; }
        }

        string _check_status;

        public string check_status
        {
            get { return _check_status; }
            set { _check_status = value; }
        }

        /// <summary>
        /// Date-time values are held as text, and no format is enforced here.
        /// </summary>
        string _entering_datetime;

        public string entering_datetime
        {
            get { return _entering_datetime; }
            set { _entering_datetime = value; }
        }

        string _leaving_datetime;

        public string leaving_datetime
        {
            get { return _leaving_datetime; }
            set { _leaving_datetime = value; }
        }

        /// <summary>
        /// The three amount strings are independent. Nothing here checks that they are numbers or
        /// that amount_received plus discount_amount matches amount_receivable.
        /// </summary>
        string _amount_receivable;

        public string amount_receivable
        {
            get { return _amount_receivable; }
            set { _amount_receivable = value; }
        }

        string _amount_received;

        public string amount_received
        {
            get { return _amount_received; }
            set { _amount_received = value; }
        }

        string _discount_amount;

        public string discount_amount
        {
            get { return _discount_amount; }
            set { _discount_amount = value; }
        }

        string _lane_name;

        public string lane_name
        {
            get { return _lane_name; }
            set { _lane_name = value; }
        }

        string _user_type;

        public string user_type
        {
            get { return _user_type; }
            set { _user_type = value; }
        }

        string _last_charge_datetime;

        public string last_charge_datetime
        {
            get { return _last_charge_datetime; }
            set { _last_charge_datetime = value; }
        }
        string _charge_datetime;

        public string charge_datetime
        {
            get { return _charge_datetime; }
            set { _charge_datetime = value; }
        }
        string _bill_update_status;

        public string bill_update_status
        {
            get { return _bill_update_status; }
            set { _bill_update_status = value; }
        }

        /// <summary>
        /// Both list properties, this one and charge_records, start as null, so code must assign a
        /// list before adding items.
        /// </summary>
        List<DiscountClass> _discount_items;

        public List<DiscountClass> discount_items
        {
            get { return _discount_items; }
            set { _discount_items = value; }
        }

        string _entering_lane_name;

        public string entering_lane_name
        {
            get { return _entering_lane_name; }
            set { _entering_lane_name = value; }
        }

        /// <summary>
        /// These two public fields start as empty text rather than null, unlike the properties.
        /// </summary>
        public string zero_pay_type = "";

        public string eigenvalue = "";

        List<ChargeRecord> _charge_records;

        public List<ChargeRecord> charge_records
        {
            get { return _charge_records; }
            set { _charge_records = value; }
        }

        string _allow_discount;

        public string allow_discount
        {
            get { return _allow_discount; }
            set { _allow_discount = value; }
        }
    }
}
