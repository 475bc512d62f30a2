/*
 * Privilege states reported by the account service: Fail, Loading and Suc.
 */
namespace EasyPay
{
    public enum PrivilegeStatus
    {
        Fail,
        Loading,
        Suc
    }
}
