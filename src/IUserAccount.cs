/*
 * Contract for an account service: login and privilege state with change events, the user and the
 * privilege items on offer, calls to log in, log out, load items and buy one, and functions that
 * supply the login or pay type for win32.
 */
using System;
using System.Threading.Tasks;

namespace EasyPay
{
    public interface IUserAccount
    {
        event Action<LoginStatus> CurrentLoginStatusChanged;
        event Action<PrivilegeStatus> CurrentPrivilegeStatusChanged;

        Platform CurrentPlatform { get; }
        LoginStatus CurrentLoginStatus { get; }
        PrivilegeStatus CurrentLPrivilegeStatus { get; }
        UserInfo User { get; }
        PrivilegeItem[] Privileges { get; }

        Task<PayResult> Purchase(PrivilegeItem privilegeItem);
        Task<bool> UserLoginAsync();
        bool UserLogoutAsync();
        Task<bool> GetAllPrivilegeItem();
        Task<bool> DefaultUserLoginAsync(bool useCache);
        void SetWin32LoginType(Func<LoginType> func);
        void SetWin32PayType(Func<LoginType> func);
    }
}
