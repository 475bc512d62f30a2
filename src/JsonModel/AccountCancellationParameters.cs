/*
 * Builds a request object whose constructor stamps it with a random 32-character nonce and the
 * current time in whole seconds since 1970-01-01, then signs those two values with a salted MD5
 * hash. packageName, accessToken and head stay null until the caller sets them.
 */
using System;
using System.Text;
using System.Security.Cryptography;
namespace EasyPay.JsonModel
{
    public class AccountCancellationParameters
    {
        public string sign { get; set; }

        public string GetSign()
        {
            // Joins nonce, timestamp and the AccountConfig salt in this fixed order; any change to
            // the order or separators changes the hash.
            string sign = "noncestr="+noncestr+"&timestamp="+timestamp+"&key="+AccountConfig.Lantanex_AUTH_Salt;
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
                // Each byte becomes two lowercase hex digits, e.g. 0x0A gives "a", padded to "0a",
                // so the 16 MD5 bytes make 32 characters.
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
            string Nonce_str = System.Guid.NewGuid().ToString().Replace("-", "").Substring(0, 32);
            return Nonce_str;
        }

        public AccountCancellationParameters()
        {
            noncestr = GetNoncestr();
            timestamp = GetTimeStamp();
            // sign is computed once here, after noncestr and timestamp are set; changing them
            // later does not update it.
            sign = GetSign();
           
        }

        public string packageName { get; set; }
        

        public string accessToken { get; set; }
        public string noncestr { get; set; }
        public string timestamp { get; set; }

        public LantanexJsonModel.Head head { get; set; }
    }
}
