/*
 * Plain holder for the displayed user's name, VIP flag and expiry text.
 */
namespace EasyPay.Model
{
    // 重要
    // 请使用UserAccountHelper.DefaultAccount.User.XXX
    public class UserInfo
    {
        public string Name { get; set; }
        public bool IsVIP { get; set; }
        public string ExpireDate { get; set; }
    }
}
