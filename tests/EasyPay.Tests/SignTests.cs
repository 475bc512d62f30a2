/*
 * Checks the request signature shared by the token-login model and the cancellation parameters.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using EasyPay.JsonModel;
using Xunit;

namespace EasyPay.Tests
{
    public class SignTests
    {
        private static string ExpectedSign(string noncestr, string timestamp, string key)
        {
            // Convert.ToHexString gives upper-case hex, so this is the upper-case MD5 of noncestr,
            // timestamp and key joined as a query string.
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes($"noncestr={noncestr}&timestamp={timestamp}&key={key}")));
        }

        [Fact]
        public void RequestsAreSignedWithUpperCaseMD5OfNonceTimestampAndKey()
        {
            // Sets the static salt field through reflection so that the key inside the signature
            // is known.
            typeof(LantanexJsonModel).Assembly.GetType("EasyPay.AccountConfig").GetField("Lantanex_AUTH_Salt").SetValue(null, "test-salt");

            var payment = LantanexJsonModel.GetUserTokenLoginModel("token");
            var cancellation = new AccountCancellationParameters();

            Assert.Equal(32, payment.noncestr.Length);
            Assert.True(long.TryParse(payment.timestamp, out _));
            Assert.Equal(ExpectedSign(payment.noncestr, payment.timestamp, "test-salt"), payment.sign);
            Assert.Equal(ExpectedSign(cancellation.noncestr, cancellation.timestamp, "test-salt"), cancellation.sign);
            // Models built one after another must not share a nonce.
            Assert.NotEqual(payment.noncestr, LantanexJsonModel.GetPriceItemModel().noncestr);
        }
    }
}
