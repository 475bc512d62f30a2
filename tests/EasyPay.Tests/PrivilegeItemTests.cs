/*
 * Checks that sorting privilege items by themselves uses their own comparison.
 */
using System.Linq;
using EasyPay;
using Xunit;

namespace EasyPay.Tests
{
    public class PrivilegeItemTests
    {
        [Fact]
        public void OrderByPutsTheDearestFirst()
        {
            var items = new[]
            {
                new PrivilegeItem { Key = "month", DigitalPrice = 12 },
                new PrivilegeItem { Key = "forever", DigitalPrice = 98 },
                new PrivilegeItem { Key = "year", DigitalPrice = 30.5 }
            };

            // OrderBy on the item itself puts the highest DigitalPrice first: 98, then 30.5, then
            // 12.
            var ordered = items.OrderBy(v => v).Select(v => v.Key);

            Assert.Equal(new[] { "forever", "year", "month" }, ordered);
        }
    }
}
