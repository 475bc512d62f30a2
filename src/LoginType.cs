/*
 * Choice between WeChat and ALI, used both for logging in and for paying.
 */
namespace EasyPay
{
    public enum LoginType
    {
        Wechat,
        ALI
    }
}
