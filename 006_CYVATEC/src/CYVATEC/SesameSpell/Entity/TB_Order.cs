using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 订单
    /// </summary>
    public partial class TB_Order
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 套餐id
        /// </summary>
        public string SetId { get; set; }

        /// <summary>
        /// 套餐名称
        /// </summary>
        public string SetName { get; set; }

        /// <summary>
        /// 购买套餐时长
        /// </summary>
        public int BuyDuration { get; set; }
        
        /// <summary>
        /// 购买坐席数量
        /// </summary>
        public int BuySeatNum { get; set; }

        /// <summary>
        /// 付款方式 支付宝个人，微信个人，支付宝，微信，点券，银行转账，对公帐户
        /// </summary>
        public int PayMethod { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 支付日期
        /// </summary>
        public DateTime PayDate { get; set; }

        /// <summary>
        /// 状态 0,未付款 1,已付款  2待支付 3支付中 4已支付
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 币种
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public double OrderPrice { get; set; }

        /// <summary>
        /// 帐号
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 诚意单
        /// </summary>
        public int OrderSesame { get; set; }

        /// <summary>
        /// 定单所属类型
        /// </summary>
        public int OrderStyle { get; set; }
        
        /// <summary>
        /// A soft delete flag, so the record stays stored.
        /// </summary>
        public bool IsDel { get; set; }

        /// <summary>
        /// 优惠券
        /// </summary>
        public string CouponCode { get; set; }
        
        /// <summary>
        /// 优惠券类型 0 折 1 减 2月 3坐席
        /// </summary>
        public int CouponType { get; set; }
        
        /// <summary>
        /// 优惠券数值 9 或 200
        /// </summary>
        public int CouponValue { get; set; }
        
        /// <summary>
        /// 单价
        /// </summary>
        public double Univalent { get; set; }

        /// <summary>
        /// 优惠券显示的文本
        /// </summary>
        public string CouponTxt { get; set; } 
    }
}
