/*
 * Coupon record with code, rebate, validity window, use count, type and qualification threshold.
 * GetCouponValue builds the display text into CouponValue: its argument picks the unit written
 * after the threshold (0 元, 1 月, 2 座席), and Type picks the template. The method does not read
 * QualificationType, so the caller must pass the unit code.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 优惠券
    /// </summary>
    public class TB_Coupon
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        private int _QualificationType;

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 减免
        /// </summary>
        public int Rebate { get; set; }
        
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime Since { get; set; }

        /// <summary>
        /// 失效时间
        /// </summary>
        public DateTime Expiry { get; set; }
        
        /// <summary>
        /// 使用次数  可用次数
        /// </summary>
        public int UseTimes { get; set; }
        
        /// <summary>
        /// 类型   折扣券 现金券
        /// </summary>
        public int Type { get; set; }
        
        /// <summary>
        /// 使用券的资格
        /// </summary>
        public int Qualification { get; set; }

        /// <summary>
        /// 使用券的资格类型
        /// </summary>
        public int QualificationType { get; set; }

        /// <summary>
        /// 类型的值2
        /// </summary>
        public string CouponValue { get; set; }

        /// <summary>
        /// 获取类型的值
        /// </summary>
        /// <param name="v"></param>
        public void GetCouponValue(int v)
        {
            // If v matches no case, unit stays empty and the text has no unit after the threshold.
            string unit = string.Empty;
            switch (v)
            {
                case 0:
                    unit = "元";
                    break;
                case 1:
                    unit = "月";
                    break;
                case 2:
                    unit = "座席";
                    break;
            }

            // With Qualification 100 and v 0, Type 1 with Rebate 20 gives 满100元立减20元, and Type 0
            // with Rebate 85 divides by 10.0 to give 满100元8.5折, formatted with the current
            // culture's decimal mark. Type 2 with v 1, Qualification 6 and Rebate 1 gives 满6月送1月.
            // Any other Type leaves CouponValue unchanged.
            if (Type == 1)
                this.CouponValue = string.Format("满{0}{2}立减{1}元", Qualification, Rebate, unit);
            else if (Type == 0)
                this.CouponValue = string.Format("满{0}{2}{1}折", Qualification, Rebate / 10.0, unit);
            else if (Type == 2)
                this.CouponValue = string.Format("满{0}{2}送{1}月", Qualification, Rebate, unit);
            else if (Type == 3)
                this.CouponValue = string.Format("满{0}{2}送{1}座席", Qualification, Rebate, unit);
        }
    }
}
