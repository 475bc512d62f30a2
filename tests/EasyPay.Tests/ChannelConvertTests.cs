/*
 * Checks that channel ids map to fixed channel names, and that an id with no name, such as 5,
 * gives the empty string.
 */
using EasyPay.Tool;
using Xunit;

namespace EasyPay.Tests
{
    public class ChannelConvertTests
    {
        [Theory]
        [InlineData(1, "华军")]
        [InlineData(2, "360")]
        [InlineData(3, "腾讯")]
        [InlineData(4, "联想")]
        [InlineData(7, "金山")]
        [InlineData(5, "")]
        public void ChannelIdsGiveTheirNames(int channelId, string name)
        {
            Assert.Equal(name, ChannelConvert.ChangedChannelName(channelId));
        }
    }
}
