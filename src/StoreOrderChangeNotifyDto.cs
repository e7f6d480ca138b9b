/*
 * Carries a good name, a user name, desk and order identifiers, and an IsAdd flag.
 */
namespace Altetro.TagPrint
{
    using System;

    public class StoreOrderChangeNotifyDto
    {

        public bool IsAdd { get; set; }

        public string UserName { get; set; }
        public string GoodName { get; set; }

        public Guid DeskId { get; set; }
        public Guid OrderId { get; set; }
    }
}
