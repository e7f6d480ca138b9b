using System;
using System.Collections.Generic;

namespace Altetro.TagPrint
{
    /// <summary>
    /// Order from an external platform; OrderSource picks the header prefix on the sticker.
    /// </summary>
    public class PlatformOrderDto : BaseOrderDto<PlatformOrderGood>
    {
        /// <summary>
        /// 配送流水号
        /// </summary>
        public long OrderIdView { get; set; }
        public double Freight { get; set; }
        public double PackagePrice { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Status text kept as received from the platform.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 订单来源
        /// Jingdong, Meituan, Eleme
        /// </summary>
        public string OrderSource { get; set; }
        /// <summary>
        /// Carrier name as sent by the platform.
        /// </summary>
        public string DeliveryCarrierName { get; set; }
        /// <summary>
        /// Extra platform details; printing does not read them.
        /// </summary>
        public PlatformOrderInfo Info { get; set; }
    }

    public class PlatformOrderInfo
    {
        /// <summary>
        /// 配送取货重量
        /// </summary>
        public double DeliveryPackageWeight { get; set; }
        /// <summary>
        /// 期望送达时间
        /// </summary>
        public DateTimeOffset? DeliveryTime { get; set; }
        /// <summary>
        /// 外卖平台订单的门店ID
        /// </summary>
        public string PoiCode { get; set; }
        public string PoiName { get; set; }
        public string PoiAddress { get; set; }
        public string PoiPhone { get; set; }
        /// <summary>
        /// 收货人姓名
        /// </summary>
        public string RecipientName { get; set; }
        public string RecipientAddress { get; set; }
        public string RecipientPhone { get; set; }
        /// <summary>
        /// 订单备注
        /// </summary>
        public string Caution { get; set; }
        /// <summary>
        /// 发票抬头
        /// </summary>
        public string InvoiceTitle { get; set; }
        /// <summary>
        /// 发票识别号
        /// </summary>
        public string TaxpayerId { get; set; }
        /// <summary>
        /// 如果订单发生退单, 取消, 配送异常, 接收平台会推送此字段 
        /// </summary>
        public string Reason { get; set; }
        /// <summary>
		/// 用户昵称
		/// </summary>
		public string BuyerNickName { get; set; }
        /// <summary>
        /// 打印次数
        /// 订购单：每位用户每12小时
        /// 骑手取货单：每位骑手每2分钟升1次，升满1次后可手动重置，升满3次后不可手动重置（打印的订单不会累计）
        /// 商户小票：每小时重置。若升满10次，待不操作2分钟之后，可手动重置， （打印的订单不会累计）
        /// </summary>
        public int PrintTimes { get; set; }
        /// <summary>
        /// 订单是否已备餐
        /// </summary>
        public bool IsOrderReady { get; set; }
        public string OrderReadyTime { get; set; }
        /// <summary>
        /// Platform items held in Info; stickers are printed from the order's own Goods, not from
        /// this list.
        /// </summary>
        public List<PlatformOrderGood> Goods { get; set; }
        public List<PlatformOrderActivity> Activities { get; set; }
    }

    /// <summary>
    /// Platform item; unlike the other item types, its Unit and Spec sit directly on the item, with
    /// no Info object.
    /// </summary>
    public class PlatformOrderGood : BaseOrderGoodDto
    {
        /// <summary>
        /// sku custom_sku_id
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// skuId
        /// </summary>
        public string SkuId { get; set; }
        /// <summary>
        /// 箱数量 京东多订单类型适用
        /// </summary>
        public double BoxNum { get; set; }
        /// <summary>
        /// 盒子价格 京东多订单类型适用
        /// </summary>
        public double BoxPrice { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 附加属性
        /// </summary>
        public string Spec { get; set; }
        /// <summary>
        /// 推送平台的cartId 标记
        /// 现在使用pharmacyId
        /// </summary>
        public int CartId { get; set; }
    }
    /// <summary>
    /// Discount activity on a platform order, with cost shares per party; Type uses the numbered
    /// list below.
    /// </summary>
    public class PlatformOrderActivity
    {
        /// <summary>
        /// 推送平台商家活动ID
        /// </summary>
        public long ActiveId { get; set; }
        /// <summary>
		/// 商家承担金额
		/// </summary>
		public double ReduceFee { get; set; }
        /// <summary>
        /// 三方平台承担金额
        /// </summary>
        public double ThirdCharge { get; set; }
        /// <summary>
        /// 美团承担金额
        /// </summary>
        public double PoiCharge { get; set; }
        /// <summary>
        /// 活动备注信息
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 1: 商家配送费减免
        /// 2: 粉单立减
        /// 3: 商品优惠
        /// 4: 商家代金券
        /// 5: 新用户立减
        /// 6: 满赠
        /// 7: 满减
        /// 8: 超时赔付
        /// 9: 配送补偿
        /// 10: 退温补偿
        /// </summary>
        public int Type { get; set; }
    }
}
