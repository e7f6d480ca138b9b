namespace Altetro.TagPrint
{
    using System;

    /// <summary>
    /// Delivery order; its stickers are headed by DayNo and use each item's Info for the options
    /// and unit.
    /// </summary>
    public class OutOrderDto : BaseOrderDto<OutOrderGoodDto>
    {
        /// <summary>
        /// 包装费
        /// </summary>
        public double PackagePrice { get; set; }
        /// <summary>
        /// 运费
        /// </summary>
        public double Freight { get; set; }

        /// <summary>
        /// 顾客标识
        /// </summary>
        public Guid UserId { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public Gender Gender { get; set; }
        /// <summary>
        /// 位置纬度
        /// </summary>
        public double Lat { get; set; }
        /// <summary>
        /// 位置经度
        /// </summary>
        public double Lng { get; set; }

        /// <summary>
        /// 配送方式
        ///a)	送货上门
        ///b)	到店自取
        ///c)	其他
        /// </summary>
        public string DeliveryMode { get; set; }

        /// <summary>
        /// a)	立即送出
        ///b)	今天12:00前
        ///c)	自定义：20190709 09:00
        /// </summary>
        public string DeliveryTime { get; set; }

        /// <summary>
        /// 退款状态
        ///a)	待退款
        ///b)	审核中
        ///c)	退款通过
        ///d)	退款失败
        /// </summary>
        public string RefundStatus { get; set; }

        /// <summary>
        /// a)	无需物流
        ///b)	第三方物流
        ///c)	自由物流
        /// </summary>
        public string LogisticsType { get; set; }

        /// <summary>
        /// 发票信息
        /// </summary>
        public string InvoiceName { get; set; }
        /// <summary>
        /// Invoice tax field, paired with InvoiceName.
        /// </summary>
        public string InvoiceTax { get; set; }
        /// <summary>
        /// 下单次数
        /// </summary>
        public int Times { get; set; }
        /// <summary>
        /// 订单是否已评论
        /// </summary>
        public bool IsCommented { get; set; }
    }

    /// <summary>
    /// Delivery order item; Info is required for printing, since the format, attribute and unit are
    /// read from it without null checks.
    /// </summary>
    public class OutOrderGoodDto : BaseOrderGoodDto
    {
        /// <summary>
        /// 实付金额
        /// </summary>
        public double FinalyCost { get; set; }
        /// <summary>
        /// 退款状态
        ///a)	待退款
        ///b)	审核中
        ///c)	退款通过
        ///d)	退款失败
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Must not be null when the item is printed.
        /// </summary>
        public OutOrderGoodInfo Info { get; set; }
    }

    public class OutOrderGoodInfo
    {
        /// <summary>
        /// 商品预览图
        /// </summary>
        public string Src { get; set; }
        /// <summary>
        /// 商品缩略图
        /// </summary>
        public string Mini { get; set; }
        /// <summary>
        /// 折扣比例
        /// </summary>
        public double Discount { get; set; }
        /// <summary>
        /// 折扣商品数量
        /// </summary>
        public double DiscountQuantity { get; set; }
        /// <summary>
        /// 商品规格
        /// </summary>
        public string Format { get; set; }
        public double PackagePrice { get; set; }
        /// <summary>
        /// Joined after Format with a comma on the options line.
        /// </summary>
        public string Attribute { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// Shown in brackets after the item name.
        /// </summary>
        public string Unit { get; set; }
        public bool IsDiscount { get; set; }
        /// <summary>
        /// 是否已评论
        /// </summary>
        public bool IsCommented { get; set; }
    }
}
