/*
 * Holds the payment details attached to a charge confirmation: payer, payee, channel, terminal,
 * trade status and several order numbers. All of them are strings that are neither parsed nor
 * validated, and every field starts null.
 */
namespace MachineLib.SELMEZOModel
{
    public class PayClass
    {
        private string _payer_id;
        private string _trade_no;
        private string _receipt_no;
        private string _payee_account;
        private string _charge_channel;
        /// <summary>
        /// The fee stays text, so the caller has to parse it before doing arithmetic, and any
        /// format the sender uses passes through unchanged.
        /// </summary>
        private string _total_fee;
        private string _payer_account;
        private string _trade_status;
        private string _charge_terminal;
        /// <summary>
        /// charge_channel_new is a field independent of charge_channel; setting one does not set
        /// the other.
        /// </summary>
        private string _charge_channel_new;
        /// <summary>
        /// This is a separate field from trade_no, so code that matches payments must compare the
        /// right one.
        /// </summary>
        private string _out_trade_no;
        public string payer_id
        {
            get { return _payer_id; }
            set { _payer_id = value; }
        }

        public string trade_no
        {
            get { return _trade_no; }
            set { _trade_no = value; }
        }

        public string receipt_no
        {
            get { return _receipt_no; }
            set { _receipt_no = value; }
        }

        public string payee_account
        {
            get { return _payee_account; }
            set { _payee_account = value; }
        }

        public string charge_channel
        {
            get { return _charge_channel; }
            set { _charge_channel = value; }
        }

        public string total_fee
        {
            get { return _total_fee; }
            set { _total_fee = value; }
        }

        public string payer_account
        {
            get { return _payer_account; }
            set { _payer_account = value; }
        }

        public string trade_status
        {
            get { return _trade_status; }
            set { _trade_status = value; }
        }

        public string charge_terminal
        {
            get { return _charge_terminal; }
            set { _charge_terminal = value; }
        }

        public string charge_channel_new
        {
            get { return _charge_channel_new; }
            set { _charge_channel_new = value; }
        }
        //设备终端自己的订单号
        public string out_trade_no
        {
            get { return _out_trade_no; }
            set { _out_trade_no = value; }
        }
    }
}
