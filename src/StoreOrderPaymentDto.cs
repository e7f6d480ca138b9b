namespace Altetro.TagPrint
{
    using System;
    
    /// <summary>
    /// One payment line on a dine-in order; a split payment gives several lines.
    /// </summary>
    public class StoreOrderPaymentDto
    {
        public Guid Id { get; set; }
        /// <summary>
        /// 所属订单标识
        /// </summary>
        public Guid OrderId { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public double Cost { get; set; }
        /// <summary>
        /// 支付类型
        /// </summary>
        public string PaymentName { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int Index { get; set; }
    }
}
