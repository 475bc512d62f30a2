/*
 * Describes one purchasable item for display, with formatted price text alongside the numeric
 * Price.
 */
namespace EasyPay.Model
{
    public class PurchaseItem
    {
        public string DisplayPrice { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
        public string StoreID { get; set; }
        public bool IsRecommend { get; set; }
        public int? VIPType { get; set; }
    }
}
