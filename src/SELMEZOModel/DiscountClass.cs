namespace MachineLib.SELMEZOModel
{
    /// <summary>
    /// Platform discount entry; the constructor sets every field to an empty string so none is null
    /// when the object is serialized.
    /// </summary>
    public class DiscountClass
    {          
        /// <summary>
        /// 折扣代码
        /// </summary>
        public string discount_code { get; set; }

        /// <summary>
        /// 折扣名称
        /// </summary>
        public string discount_name { get; set; }

        /// <summary>
        /// 折扣规则ID
        /// </summary>
        public string discount_rule_id { get; set; }

        /// <summary>
        ///折扣类型
        /// </summary>
        public string discount_type { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public string discount_amount { get; set; }

        /// <summary>
        /// 理论折扣金额
        /// </summary>
        public string discount_amount_theory { get; set; }
         
        /// <summary>
        /// 折扣时间
        /// </summary>
        public string discount_time { get; set; }

        /// <summary>
        /// 折扣操作员ID
        /// </summary>
        public string discount_operator_id { get; set; }
        
        /// <summary>
        /// 折扣标识
        /// </summary>
        public string discount_key { get; set; }

        /// <summary>
        /// 折扣参数
        /// </summary>
        public string discount_value { get; set; }

        /// <summary>
        /// 商户ID
        /// </summary>
        public string mch_id { get; set; }

        /// <summary>
        /// 商户名称
        /// </summary>
        public string mch_name { get; set; }

        /// <summary>
        /// 会员卡卡号
        /// </summary>
        public string card_id { get; set; }

        /// <summary>
        /// 会员卡卡名
        /// </summary>
        public string card_name { get; set; }

        /// <summary>
        /// 折扣记录在开票车辆信息中的序号
        /// </summary>
        public string index { get; set; }

        /// <summary>
        /// 折扣规则源ID
        /// </summary>
        public string discount_rule_source_id { get; set; }

        /// <summary>
        /// 折扣操作员源ID
        /// </summary>
        public string discount_operator_source_id { get; set; }

        /// <summary>
        /// 折扣数据源
        /// </summary>
        public string discount_data_source { get; set; }

        public DiscountClass()
        {
            // Every field starts as an empty string rather than null, including numeric-looking
            // ones such as amounts and the index.
            this.discount_code ="";
            this.discount_name ="";
            this.discount_rule_id ="" ;
            this.discount_type ="";
            this.discount_amount ="";
            this.discount_amount_theory  = "";
            this.discount_time = "";
            this.discount_operator_id = "";
            this.discount_key ="";
            this.discount_value = "";
            this.mch_id = "";
            this.mch_name="";
            this.card_id="";
            this.card_name="";
            this.index = "";
            this.discount_rule_source_id = "";
            this.discount_operator_source_id = "";
            this.discount_data_source = "";

        }
    }
}
