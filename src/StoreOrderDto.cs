/*
 * Dine-in order payload; the sticker code reads only DeskName, StoreName and the goods list, and
 * the rest carries payments, activities, staff and costs.
 */
using System;
using System.Collections.Generic;

namespace Altetro.TagPrint
{
    public class StoreOrderDto : BaseOrderDto<StoreOrderGoodDto>
    {
        /// <summary>
        /// 已收金额
        /// </summary>
        public double ActualCost { get; set; }
        /// <summary>
		/// 截止时间
		/// </summary>
		public DateTimeOffset? DueTime { get; set; }

        public DateTimeOffset? UpdatedTime { get; set; }

        public double Discount { get; set; }
        public double PreferentialCost { get; set; }

        public int PeopleNumber { get; set; }
        public double MealCost { get; set; }
        public double Tips { get; set; }

        public Guid? UserId { get; set; }
        public string UserName { get; set; }

        public Guid? StaffId { get; set; }
        public string StaffName { get; set; }

        public Guid? AccountStaffId { get; set; }
        public string AccountStaffName { get; set; }

        public Guid DeskId { get; set; }
        /// <summary>
        /// Appears in the sticker header, and its width sets how far the unit count is padded.
        /// </summary>
        public string DeskName { get; set; }

        public OrderSource OrderSource { get; set; }
        /// <summary>
        /// A flags value, so it may hold masks such as Valid; see StoreOrderStatus.
        /// </summary>
        public StoreOrderStatus OrderStatus { get; set; }

        public List<StoreOrderPaymentDto> Payments { get; set; }
        public List<StoreOrderActivityDto> Activities { get; set; }

        public Guid PublishId { get; set; }
    }
}
