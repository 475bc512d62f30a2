/*
 * Login states reported by the account service: Fail, Loading and Suc.
 */
namespace EasyPay
{
    public enum LoginStatus
    {
        Fail,
        Loading,
        Suc
    }
}
