/*
 * Print message; each non-null order among the three is printed.
 */
namespace Altetro.TagPrint
{
    public class TagPrintNotifyDto
    {
        public StoreOrderDto Order { get; set; }
        public OutOrderDto OutOrder { get; set; }
        public PlatformOrderDto PlatformOrder { get; set; }
    }
}
