/*
 * Maps a channel id to a fixed Chinese display name; ids 1, 2, 3, 4 and 7 are known, and any other
 * id gives an empty string.
 */
namespace EasyPay.Tool
{
    public class ChannelConvert
    {
        public static string ChangedChannelName(int channelId)
        {
            switch (channelId)
            {
                case 3:
                    return "腾讯";
                case 4:
                    return "联想";
                case 2:
                    return "360";
                case 1:
                    return "华军";
                case 7:
                    return "金山";
                default:
                    return "";
            }
        }
    }
}
