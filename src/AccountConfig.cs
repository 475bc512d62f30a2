/*
 * Holds the addresses and account settings used by the login and payment flows. The WeChat and
 * Alipay web-login entries are composite-format templates whose {0} slot takes an app id and {1} a
 * redirect address. The other const entries are fixed endpoints for prices, user info, QR-code
 * payment links, account cancellation and token login. The static fields are separate because
 * other code can assign them at run time.
 */
using System;

namespace EasyPay
{
    /// <summary>
    /// No access modifier is given, so the class is internal and only this assembly can read these
    /// settings.
    /// </summary>
    class AccountConfig
    {
        /// <summary>
        /// 微信登录-Web登录链接
        /// </summary>
        public const string WeChatLogin_WebURL = "https://open.weixin.qq.com/connect/qrconnect?appid={0}&redirect_uri={1}&response_type=code&scope=snsapi_login&state=STATE#wechat_redirect";

        /// <summary>
        /// 微信登录-重定向链接(去掉斜杠)
        /// </summary>
        public const string WeChatLogin_WebURL_Arg_Redirect = "https://www.payvendor.example";
        /// <summary>
        /// 微信登录-获取openid和accessToken链接
        /// </summary>
        public const string WeChatLogin_AUTHURL = "https://api.weixin.qq.com/sns/oauth2/access_token?grant_type=authorization_code";

        /// <summary>
        /// 微信appId-支付、分享等的账号
        /// </summary>
        public const string WeChatPay_APPID_Pay = "YOUR_WECHAT_PAY_APPID";

        /// <summary>
        /// 支付宝-Web登录链接
        /// </summary>
        public const string ALILogin_WebURL = "https://openauth.alipay.com/oauth2/publicAppAuthorize.htm?app_id={0}&scope=auth_user&redirect_uri={1}";

        /// <summary>
        /// 支付宝-重定向链接
        /// </summary>
        public const string ALILogin_WebURL_Arg_Redirect = "https://pay.payvendor.example/appPay/api/authorize/callback/alipay";

        /// <summary>
        /// These are static fields, not const, so their values can be replaced at run time. A const
        /// value would be copied into each caller when it is compiled.
        /// </summary>
        public static string WeChatLogin_WebURL_Arg_APPID = "YOUR_WECHAT_LOGIN_APPID";

        public static string WeChatLogin_AUTHURL_Arg_Secret = "YOUR_WECHAT_LOGIN_SECRET";

        /// <summary>
        /// Starts empty, so formatting ALILogin_WebURL before this is assigned yields an empty
        /// app_id value.
        /// </summary>
        public static string ALILogin_WebURL_Arg_APPID = String.Empty;

        /// <summary>
        /// This field and the three below start empty and stay that way until some other code
        /// assigns them.
        /// </summary>
        public static string Lantanex_AUTH_PackageName = string.Empty;

        public static string Lantanex_AUTH_Salt = string.Empty;

        public static string Lantanex_ChannelName = string.Empty;

        public static string Lantanex_Version = String.Empty;

        /// <summary>
        /// 支付接口-获取所有会员价格链接
        /// </summary>
        public const string Lantanex_GetPrice_URL = "https://pay.payvendor.example/appPay/api/pay/price/getPrice";

        /// <summary>
        /// 支付接口-获取个人信息链接
        /// </summary>
        public const string Lantanex_GetUserInfo_URL = "https://pay.payvendor.example/appPay/api/user/info/threePartiesLogin";
        /// <summary>
        /// 支付接口-获取微信的支付链接
        /// </summary>
        public const string Lantanex_GetWeChatPayLink_URL = "https://pay.payvendor.example/appPay/api/weixin/order/getQrCode";
        /// <summary>
        /// 支付接口-获取支付宝的支付链接
        /// </summary>
        public const string Lantanex_GetALIPayddLink_URL = "https://pay.payvendor.example/appPay/api/alipay/order/getQrCode";

        /// <summary>
        /// 支付接口-账户注销
        /// </summary>
        public const string ACCOUNT_CANCELLATIONURL = "https://pay.payvendor.example/appPay/api/user/info/theCancellation";

        /// <summary>
        /// 支付接口-通过Token获取账户信息
        /// </summary>
        public const string Lantanex_GetUserInfo_By_Token_URL = "https://pay.payvendor.example/appPay/api/user/info/tokenLogin";
    }
}
