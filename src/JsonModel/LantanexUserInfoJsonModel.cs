/*
 * JSON shape of a logged-in user: id, isR flag, expiry time and access token.
 */
namespace EasyPay.JsonModel
{
    public class LantanexUserInfoJsonModel
    {
        public string userId { get; set; }
        public bool isR { get; set; }
        public string timeExpire { get; set; }
        public string accessToken { get; set; }
    }
}
