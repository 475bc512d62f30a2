/*
 * Checks that Win32LocalData stores, reads and removes values.
 */
using EasyPay.Tool;
using Xunit;

namespace EasyPay.Tests
{
    public class Win32LocalDataTests
    {
        [Fact]
        public void SetGetAndRemoveKeepTheSettings()
        {
            LocalData data = new Win32LocalData();

            data.SetValue("token", "abc123");
            data.SetValue("UserInfo", "cached user");

            Assert.Equal("abc123", data.GetValue("token"));
            Assert.Equal("cached user", data.GetValue("UserInfo"));
            // Keys are matched without regard to case: userInfo finds UserInfo.
            Assert.Equal("cached user", data.GetValue("userInfo"));

            data.RemoveValue("token");
            data.RemoveValue("UserInfo");

            // A removed key reads as the empty string rather than null.
            Assert.Equal("", data.GetValue("token"));
            Assert.Equal("", data.GetValue("userInfo"));
        }
    }
}
