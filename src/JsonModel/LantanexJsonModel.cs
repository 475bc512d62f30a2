/*
 * Defines the request body models for the Lantanex service plus two response shapes for privilege
 * lists. Each LantanexJsonModel built by a factory first runs the constructor, which fills
 * noncestr and timestamp and then derives sign from them, so every request carries a fresh
 * signature. The factories then set only the fields their call needs. platformType, packageName
 * and head are computed on read from constants and AccountConfig. LantanexWrapPrivilegeJsonModel
 * wraps a list of LantanexPrivilegeJsonModel items together with status fields.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace EasyPay.JsonModel
{
    using System;
    using System.Security.Cryptography;
    using Windows.Data.Json;

    public class LantanexJsonModel
    {
        /// <summary>
        /// The same Price fills both total_fee and total_amount, and Subject fills both subject and
        /// body, so one model carries the fields for either payment channel; appid comes from a
        /// literal and app_id from AccountConfig.
        /// </summary>
        public static LantanexJsonModel GetPayQRCodeModel(string LantanexUserID, string Price, string Subject, int vipType)
        {
            return new LantanexJsonModel()
            {
                appid = "YOUR_WECHAT_APP_ID",
                app_id = AccountConfig.ALILogin_WebURL_Arg_APPID,
                vipType = vipType,
                userId = LantanexUserID,
                total_fee = Price,
                subject = Subject,
                body = Subject,
                total_amount = Price,
                spbill_create_ip = "192.168.11.84"
            };
        }

        /// <summary>
        /// Carries only the constructor's nonce, timestamp and sign plus the computed properties.
        /// </summary>
        public static LantanexJsonModel GetPriceItemModel()
        {
            return new LantanexJsonModel();
        }

        //登录或token登录，获取用户权限列表
        public static LantanexJsonModel GetUserTokenLoginModel(string token)
        {
            return new LantanexJsonModel() { accessToken = token };
        }
        public static LantanexJsonModel GetALIUserInfoModel(string aliUserID)
        {//ALI,WX
            // loginPlatform is "ALI" here and "WX" in the next factory, matching which id field is
            // set.
            return new LantanexJsonModel() { aliUserId = aliUserID, loginPlatform = "ALI" };
        }
        public static LantanexJsonModel GetWechatUserInfoModel(string weChatUserID)
        {
            return new LantanexJsonModel() { openId = weChatUserID,loginPlatform = "WX" };
        }
        public string userId { get; set; }

        public string app_id { get; set; }
        public string appid { get; set; }
        public string total_fee { get; set; }
        public string total_amount { get; set; }
        public string body { get; set; }
        public string spbill_create_ip { get; set; }
        public string subject { get; set; }
        public string attach { get; set; }
        public int vipType { get; set; }
        public string platformType { get { return "windows"; } }

        //登录相关
        public string aliUserId { get; set; }
        public string loginPlatform { get; set; }
        public string sign { get; set; }
        public string accessToken { get; set; }
        public string packageName { get { return AccountConfig.Lantanex_AUTH_PackageName; } }
        public string timestamp { get; set; }
        public string noncestr { get; set; }
        public string openId { get; set; }
        /// <summary>
        /// A new Head is built on every read, so it reflects the current AccountConfig values.
        /// </summary>
        public Head head { get { return new Head() { versioncode = AccountConfig.Lantanex_Version, packagename = AccountConfig.Lantanex_AUTH_PackageName, flavorName = "windows" }; } }

        public string GetSign()
        {
            // Same signing rule as AccountCancellationParameters: nonce, timestamp and salt joined
            // in order, MD5 hex-encoded, then upper-cased.
            string sign = "noncestr=" + noncestr + "&timestamp=" + timestamp + "&key=" + AccountConfig.Lantanex_AUTH_Salt;
            sign = GetMD5WithString(sign).ToUpper();
            return sign;

        }
        public string GetMD5WithString(string source)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] bytValue, bytHash;

            bytValue = System.Text.Encoding.UTF8.GetBytes(source);
            bytHash = md5.ComputeHash(bytValue, 0, bytValue.Length);

            md5.Clear();

            string strHashData = string.Empty;

            for (int i = 0; i < bytHash.Length; i++)
            {
                strHashData += Convert.ToString(bytHash[i], 16).PadLeft(2, '0');
            }

            strHashData = strHashData.PadLeft(32, '0');
            return strHashData;
        }

        public string GetTimeStamp()
        {
            string ts = Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
            return ts;
        }

        public string GetNoncestr()
        {
            // A GUID without dashes is exactly 32 hex characters, so Substring keeps all of it.
            string Nonce_str = System.Guid.NewGuid().ToString().Replace("-", "").Substring(0, 32);
            return Nonce_str;
        }

        public LantanexJsonModel()
        {
            noncestr = GetNoncestr();
            timestamp = GetTimeStamp();
            // sign must come last because GetSign reads the two fields set just above.
            sign = GetSign();
        }

        public class Head
        {
            public string versioncode { get; set; }
            public string packagename { get; set; }
            public string flavorName { get; set; }
        }
    }

    public class LantanexWrapPrivilegeJsonModel
    {
        /// <summary>
        /// Envelope for a privilege list reply; data holds the items.
        /// </summary>
        public bool succ { get; set; }
        public int statusCode { get; set; }
        public List<LantanexPrivilegeJsonModel> data { get; set; }
        public long time { get; set; }
    }

    public class LantanexPrivilegeJsonModel
    {
        public string purchasingType { get; set; }
        public string functionId { get; set; }
        public int buyCount { get; set; }
        public double price { get; set; }
        public string subject { get; set; }
        public double discount { get; set; }
        public string recommended { get; set; }
    }
}
