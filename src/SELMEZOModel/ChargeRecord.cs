/*
 * Holds one charge record as plain string fields: the charge timestamp, amount received, discount
 * amount, terminal name and channel name.
 */
namespace MachineLib.SELMEZOModel
{
    public class ChargeRecord
    {
        /// <summary>
        /// 收费时间戳
        /// </summary>
        public string charge_datetime { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public string amount_received { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public string discount_amount { get; set; }
         
        /// <summary>
        /// 收费终端名称
        /// </summary>
        public string charge_terminal_name { get; set; }

        /// <summary>
        /// 收费渠道名称
        /// </summary>
        public string charge_channel_name { get; set; }

        /// <summary>
        /// Every field starts as an empty string rather than null, so an unfilled record can be
        /// read without null checks.
        /// </summary>
        public ChargeRecord()
        {
            this.charge_datetime = "";
            this.amount_received = "";
            this.discount_amount = "";
            this.charge_terminal_name = "";
            this.charge_channel_name = "";
        }
    }
}
