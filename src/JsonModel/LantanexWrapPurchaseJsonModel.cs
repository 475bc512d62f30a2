namespace EasyPay.JsonModel
{
    /// <summary>
    /// Response wrapper for a payment order; data holds the order and the text of its QR code.
    /// </summary>
    public class LantanexWrapPurchaseJsonModel
    {
        public bool succ { get; set; }
        public LantanexPurchaseJsonModel data { get; set; }
    }
}
