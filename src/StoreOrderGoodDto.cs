namespace Altetro.TagPrint
{
    using System;

    /// <summary>
    /// Dine-in item; Info is required for printing, and SubmitTime supplies the sticker time.
    /// </summary>
    public class StoreOrderGoodDto : BaseOrderGoodDto
    {
        /// <summary>
        /// 用户标识
        /// </summary>
        public Guid? UserId { get; set; }
        /// <summary>
        /// 员工标识
        /// </summary>
        public Guid? StaffId { get; set; }
        public StoreOrderGoodStatus Status { get; set; }

        /// <summary>
        /// Used instead of the base CreatedTime for the sticker time; a null here prints no time.
        /// </summary>
        public DateTimeOffset? SubmitTime { get; set; }
        public DateTimeOffset? RefundedTime { get; set; }
        public OrderSource DataSource { get; set; }
        public StoreOrderGoodInfo Info { get; set; }
    }

    public class StoreOrderGoodInfo
    {
        public string UserName { get; set; }
        public string StaffName { get; set; }

        /// <summary>
        /// 商品预览图
        /// </summary>
        public string Src { get; set; }
        /// <summary>
        /// 商品缩略图
        /// </summary>
        public string Mini { get; set; }
        public string RefundReason { get; set; }

        public bool IsDiscount { get; set; }

        /// <summary>
        /// Size or format, printed first on the options line.
        /// </summary>
        public string Format { get; set; }
        public string Attribute { get; set; }
        public string CategoryName { get; set; }

        public string Unit { get; set; }

        public DateTimeOffset? DueTime { get; set; }
    }
}
