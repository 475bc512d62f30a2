/*
 * Carries the outcome of one purchase. The setters are internal, so only this assembly fills in
 * the fields.
 */
namespace EasyPay
{
    public class PayResult
    {
        public UserAccountType UserAccountType { get; internal set; }

        public bool IsSuccess { get; internal set; }

        public string SuccessMessage { get; internal set; }
        /// <summary>
        /// 充值订单号，第三方上报必填
        /// </summary>
        public string PurchaseOrder { get; internal set; }
    }
}
