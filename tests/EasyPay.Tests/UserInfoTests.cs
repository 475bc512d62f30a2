/*
 * Checks the text form in which UserInfo is cached and read back.
 */
using System;
using EasyPay;
using Xunit;

namespace EasyPay.Tests
{
    public class UserInfoTests
    {
        [Fact]
        public void CacheTextOfAMemberReadsBack()
        {
            var ticks = new DateTime(2026, 12, 1, 8, 30, 0).Ticks;
            // Five fields joined by -+-: user name, show name, VIP flag, expiry text and update
            // time in ticks.
            var text = $"o6_openid-+-10086-+-True-+-2027-06-30 23:59:59-+-{ticks}";

            var user = UserInfo.ToUserInfo(text);

            Assert.Equal("o6_openid", user.UserName);
            Assert.Equal("10086", user.ShowName);
            Assert.True(user.IsVIP);
            Assert.Equal("2027-06-30 23:59:59", user.ExpiredDate);
            Assert.Equal(ticks, user.UpdateDate.Ticks);
            // ToString must give back the very text that was parsed.
            Assert.Equal(text, user.ToString());
        }

        [Fact]
        public void CacheTextOfANonMemberWithoutExpiryReadsBack()
        {
            var written = new UserInfo { ShowName = "10086" };

            var user = UserInfo.ToUserInfo(written.ToString());

            Assert.False(user.IsVIP);
            Assert.Equal("10086", user.ShowName);
            // A user written with no expiry reads back with an empty expiry.
            Assert.Equal("", user.ExpiredDate);
            Assert.Equal(written.UpdateDate, user.UpdateDate);
        }

        /// <summary>
        /// Null text, and text with maybe in the VIP field, both give null rather than a user.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("name-+-show-+-maybe-+--+-638000000000000000")]
        public void TextThatIsNoCacheGivesNull(string text)
        {
            Assert.Null(UserInfo.ToUserInfo(text));
        }
    }
}
