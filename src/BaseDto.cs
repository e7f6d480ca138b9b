/*
 * Shared shapes for order payloads: every DTO carries an optional Guid Id, and each order type's
 * generic argument ties it to its own line-item type, so Goods holds that type.
 */
namespace Altetro.TagPrint
{
    using System;
    using System.Collections.Generic;

    public abstract class BaseDto
    {
        /// <summary>
        /// 标识
        /// </summary>
        public Guid? Id { get; set; }
    }

    public abstract class BaseOrderDto<T> : BaseDto where T : BaseOrderGoodDto
    {
        /// <summary>
        /// 流水号
        /// </summary>
        public string Code { get; set; }
        /// <summary>
		/// 下单时间
		/// </summary>
		public DateTimeOffset? CreatedTime { get; set; }
        /// <summary>
        /// 提交时间
        /// </summary>
        public DateTimeOffset? SubmitTime { get; set; }
        /// <summary>
        /// Printed after the order label in take-out and platform sticker headers; a null value
        /// prints nothing there.
        /// </summary>
        public int? DayNo { get; set; }
        public DateTimeOffset? PayTime { get; set; }
        /// <summary>
        /// 订单原价,不含包装费
        /// </summary>
        public double OriginalCost { get; set; }
        public double ReceiveCost { get; set; }
        public Guid StoreId { get; set; }
        public string StoreName { get; set; }

        /// <summary>
        /// Each element becomes Quantity stickers; a null list throws while an order is printed,
        /// and the caller logs the error.
        /// </summary>
        public virtual List<T> Goods { get; set; }
    }

    public abstract class BaseOrderGoodDto : BaseDto
    {
        /// <summary>
        /// 订单标识
        /// </summary>
        public Guid OrderId { get; set; }
        /// <summary>
        /// 商品标识
        /// </summary>
        public Guid GoodId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 下单时间
        /// </summary>
        public DateTimeOffset CreatedTime { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity { get; set; }
        public double Price { get; set; }
        public double OriginalCost { get; set; }
        /// <summary>
        /// This, not Price, is the amount printed on each sticker, formatted with the current
        /// culture.
        /// </summary>
        public double ActualCost { get; set; }
        public double Discount { get; set; }
        public string Remark { get; set; }
        public DateTimeOffset? UpdatedTime { get; set; }
        public string Description { get; set; }
    }
}
