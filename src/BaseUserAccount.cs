/*
 * Holds the state and notifications shared by every user account: login and privilege status, the
 * current user, the purchase source and the platform. Concrete accounts implement login, logout,
 * privilege loading and purchase, and report progress through the protected status setters, which
 * raise the change events. The Notify methods only forward their arguments to the matching events.
 * The user is cached as a string in local data under the "UserInfo" key. The dialog methods record
 * the purchase source before opening views on the "Main" dialog host, so a later NotifyLogin can
 * report which entry started the flow.
 */
using System;
using System.Threading.Tasks;
using EasyPay.Tool;
using EasyPay.View;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using NetPowAnalysisUnite;

namespace EasyPay
{
    public abstract class BaseUserAccount:IUserAccount
    {
        /// <summary>
        /// Stored by SetWin32LoginType and SetWin32PayType; this class never calls them, and they
        /// stay null until set.
        /// </summary>
        protected Func<LoginType> GetLoginType { get; set; }
        protected Func<LoginType> GetPayType { get; set; }

        /// <summary>
        /// Written by ShowLoginView and ShowPurchaseView; NotifyLogin passes it as the fourth
        /// LoginTrackChange argument.
        /// </summary>
        public string PurchaseSource { get; set; }
        /// <summary>
        /// Once true, ShowPurchaseView only brings the main window forward; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool IsHasShowVip { get; set; }
        public event Action<LoginStatus> CurrentLoginStatusChanged;
        public event Action<PrivilegeStatus> CurrentPrivilegeStatusChanged;
        public event Action<int, string, int, string, string, bool> VipPurchased;
        public event Action<string, bool> enterVipPurchased;
        public event Action<string, string, string, string> LoginTrackChange;
        /// <summary>
        /// 触发会员按钮的事件
        /// </summary>
        public event Action<string> ClickVipBuyButtonAction;

        public abstract UserAccountType AccountType { get; }
        public PrivilegeItem[] Privileges { get;protected set; }


        public UserInfo User { get; protected set; }


        private LoginStatus currentLoginStatus = LoginStatus.Fail;
        public LoginStatus CurrentLoginStatus
        {
            get => currentLoginStatus;
            // Raises CurrentLoginStatusChanged on every assignment, even when the value is
            // unchanged.
            protected set
            {
                currentLoginStatus = value;
                CurrentLoginStatusChanged?.Invoke(value);
            }
        }

        private PrivilegeStatus currentLPrivilegeStatus = PrivilegeStatus.Fail;
        public PrivilegeStatus CurrentLPrivilegeStatus
        {
            get => currentLPrivilegeStatus;
            protected set
            {
                // Unlike login status, this notifies only on a real change, so assigning Success
                // twice raises one event.
                if (currentLPrivilegeStatus != value)
                {
                    currentLPrivilegeStatus = value;
                    CurrentPrivilegeStatusChanged?.Invoke(value);
                }
            }
        }

        public Platform CurrentPlatform { get; protected set; }


        public BaseUserAccount()
        {
            // Fixed at construction from the environment check; subclasses may overwrite it
            // through the protected setter.
            CurrentPlatform = EnvironmentHelper.IsUWPEnvironment ? Platform.UWP : Platform.Win;
        }

        public void NotifyPurchased(int amount, string unit, int kind, string channel, string orderNo, bool suc)
        {
            VipPurchased?.Invoke(amount, unit, kind, channel, orderNo, suc);
        }

        /// <summary>
        /// 获取微软登录类型
        /// </summary>
        /// <param name="func"></param>
        public void SetWin32LoginType(Func<LoginType> func)
        {
            GetLoginType = func;
        }

        /// <summary>
        /// 获取微软支付类型
        /// </summary>
        /// <param name="func"></param>
        public void SetWin32PayType(Func<LoginType> func)
        {
            GetPayType = func;
        }

        /// <summary>
        /// 获取入口和价格的关系
        /// </summary>
        /// <param name="purchaseSource"></param>
        /// <param name="succ"></param>
        public void NotifyEnterPurchased(string purchaseSource, bool succ)
        {
            enterVipPurchased?.Invoke(purchaseSource, succ);
        }

        /// <summary>
        /// 带入口支付
        /// </summary>
        /// <param name="purchaseSource"></param>
        public void NotifyEnterVipBuyAction(string purchaseSource)
        {
            ClickVipBuyButtonAction?.Invoke(purchaseSource);
        }


        /// <summary>
        /// 触发登录事件
        /// ActionType登录类型，Status状态，FailReason失败原因
        /// </summary>
        public void NotifyLogin(string ActionType, string Status, string FailReason)
        {
            // After ShowLoginView("Home"), NotifyLogin("a", "b", "c") raises LoginTrackChange("a",
            // "b", "c", "Home").
            LoginTrackChange?.Invoke(ActionType, Status, FailReason, PurchaseSource);
        }

        /// <summary>
        /// 保存用户登陆信息
        /// </summary>
        protected void SetUserCache()
        {
            // User must be set first; its ToString() form is what GetUserCache parses back with
            // UserInfo.ToUserInfo.
            LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("UserInfo", User.ToString());
        }

        /// <summary>
        /// 获取用户登录信息
        /// </summary>
        protected UserInfo GetUserCache()
        {
            return UserInfo.ToUserInfo(LocalDataFactory.GetLocalDataByCurrentEnv().GetValue("UserInfo"));
        }

        public void ShowLoginView(string purchaseSource)
        {
            PurchaseSource = purchaseSource;
            Dialog.Show<View.UserInfo>("Main");//打开账户详细界面
        }

        public void ShowPurchaseView(string purchaseSource)
        {
            // A second call skips the dialog and the new purchaseSource, restoring and activating
            // the main window instead.
            if (IsHasShowVip)
            {
                //二次点击取消会员按钮不显示主界面
                System.Windows.Application.Current.MainWindow.Show();
                System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
                System.Windows.Application.Current.MainWindow.Activate();
                return;
            }

            PurchaseSource = purchaseSource;  //获取是被哪个按钮触发
            var buyVipDialog = Dialog.Show<BuyVIP>("Main");

            // The result task is discarded, so this method returns without waiting for the dialog
            // to close.
            _ = buyVipDialog.GetResultAsync<object>();

            // Set after the dialog opens, so only the first call in the account's lifetime shows
            // BuyVIP.
            IsHasShowVip = true;
        }


        public abstract Task<PayResult> Purchase(PrivilegeItem privilegeItem);

        public abstract Task<bool> UserLoginAsync();

        public abstract bool UserLogoutAsync();

        public abstract Task<bool> GetAllPrivilegeItem();

        public abstract Task<bool> DefaultUserLoginAsync(bool useCache);
    }
}
