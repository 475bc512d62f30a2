/*
 * JSON shape of an order: trade id, code URL and QR code text.
 */
namespace EasyPay.JsonModel
{
    public class LantanexPurchaseJsonModel
    {
        public string outTradeId { get; set; }
        public string code_url { get; set; }
        public string qr_code { get; set; }
    }
}
