/*
 * Holds the signed-in user's name and VIP data. ToString and ToUserInfo round-trip it through one
 * string, with fields joined by "-+-" and UpdateDate stored as ticks.
 */
using System;
using System.Text.RegularExpressions;

namespace EasyPay
{
    public class UserInfo
    {
        public string UserName { get; internal set; }
        /// <summary>
        /// 是否是会员
        /// </summary>
        public bool IsVIP { get; internal set; }
        /// <summary>
        /// 会员到期时间，yyyy-MM-dd
        /// </summary>
        public string ExpiredDate { get; internal set; }
        /// <summary>
        /// 更新日期
        /// </summary>
        public DateTime UpdateDate { get; internal set; } = DateTime.Now;

        /// <summary>
        /// 显示名字(手机号脱敏)
        /// </summary>
        public string ShowName { get; set; }
        public override string ToString()
        {
            // A null ExpiredDate or name is written as an empty segment. Bool values appear as
            // "True" or "False".
            return $"{UserName}-+-{ShowName}-+-{IsVIP}-+-{ExpiredDate}-+-{UpdateDate.Ticks}";
        }

        public static UserInfo ToUserInfo(string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                // IgnoreCase lets "True" and "False" match the lower-case alternatives.
                // ExpiredDate must start with yyyy-MM-dd or be at most one character long. Ticks
                // need 18 or more digits, which current DateTime values have. Any mismatch returns
                // null.
                Regex regExp = new Regex(@"(.*)\-\+\-(.*)\-\+\-(false|true)\-\+\-(\d{4}-\d{2}-\d{2}.*|.?)\-\+\-(\d{18,})", RegexOptions.IgnoreCase);
                Match m = regExp.Match(s);
                if (m.Success)
                {
                    return new UserInfo()
                    {
                        UserName = m.Groups[1].Value,
                        ShowName = m.Groups[2].Value,
                        ExpiredDate = m.Groups[4].Value,
                        UpdateDate = new DateTime(long.Parse(m.Groups[5].Value)),
                        IsVIP = !string.IsNullOrWhiteSpace(m.Groups[3].Value) && bool.Parse(m.Groups[3].Value)
                    };
                }
            }

            return null;
        }
    }
}
