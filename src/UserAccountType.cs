/*
 * Account kinds, with the two values Nation and Mircosoft.
 */
namespace EasyPay
{
    public enum UserAccountType
    {
        Nation,
        Mircosoft
    }
}
