/*
 * Records one discount applied to a store order: its amount, kind and source activity.
 */
using System;

namespace Altetro.TagPrint
{
    public class StoreOrderActivityDto
    {
        public Guid Id { get; set; }
        public Guid OrderId { get; set; }
        public double Amount { get; set; }
        public OrderActivityType Type { get; set; }
        public Guid ActivityId { get; set; }
    }
}
