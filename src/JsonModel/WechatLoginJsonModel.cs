/*
 * JSON shape holding only the openid of a WeChat login.
 */
namespace EasyPay.JsonModel
{
    public class WechatLoginJsonModel
    {
        public string openid { get; set; }
    }
}
