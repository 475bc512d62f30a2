/*
 * Presents the current account in the user panel. GetUseAccountMessage copies the login status,
 * VIP flag and user details from UserAccountHelper.DefaultAccount into bindable properties; it
 * runs at construction and whenever the account raises CurrentLoginStatusChanged. The visibility
 * flags are computed from UserLoginStatus and CurrentPlatform: loading shows the progress circle,
 * and a failed login shows the login popup on win32 or the reload button on uwp. A successful
 * login shows the user details. Logout and the VIP-changed notifications keep the analytics
 * manager in step with what is shown.
 */
using System;
using EasyPay.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using EasyPay.View;
using HandyControl.Controls;
using HandyControl.Tools.Extension;

namespace EasyPay.ViewModel
{
    using UserInfo = EasyPay.Model.UserInfo;

    public class UserInfoViewModel : ViewModelBase
    {
        public RelayCommand LogoutCommand { get; set; }
        public RelayCommand BuyVipCommand { get; set; }

        private bool isVIP;
        public bool IsVIP
        {
            get => isVIP;
            set
            {
                // Setting IsVIP also refreshes the button label that depends on it.
                Set(ref isVIP, value, true);
                RaisePropertyChanged(() => BuyVipButtonContent);
            }
        }

        public Platform CurrentPlatform
        {
            get;
            set;
        }


        private LoginStatus loginStatus;
        public LoginStatus UserLoginStatus
        {
            get => loginStatus;
            set 
            { 
                Set(ref loginStatus, value, true);
                // These flags derive from the status and CurrentPlatform. CurrentPlatform raises
                // no change, so they refresh only when the status is set.
                RaisePropertyChanged(() => IsShowCircleProgress);
                RaisePropertyChanged(() => IsShowWeChatAndAliLoginPopup);
                RaisePropertyChanged(() => IsShowReloadButton);
                RaisePropertyChanged(() => IsShowUserInfo);
            }
        }

        public bool IsShowCircleProgress => UserLoginStatus == LoginStatus.Loading;
        public bool IsShowWeChatAndAliLoginPopup => UserLoginStatus == LoginStatus.Fail && CurrentPlatform == Platform.win32;
        public bool IsShowReloadButton => UserLoginStatus == LoginStatus.Fail && CurrentPlatform == Platform.uwp;

        /// <summary>
        /// The exit button and account cancellation are offered only on win32.
        /// </summary>
        public bool IsShowExitButton => CurrentPlatform == Platform.win32;


        public bool AccountCancellation => CurrentPlatform == Platform.win32;

        public bool IsShowUserInfo => UserLoginStatus == LoginStatus.Suc;

        private UserInfo userInfo;
        public UserInfo UserInfo
        {
            get => userInfo;
            set => Set(ref userInfo, value, true);
        }

        /// <summary>
        /// The first label is shown to VIP users, the second to everyone else.
        /// </summary>
        public string BuyVipButtonContent => IsVIP ? "续费" : "升级";

        public UserInfoViewModel()
        {
            GetUseAccountMessage();

            UserAccountHelper.DefaultAccount.CurrentLoginStatusChanged += DefaultAccount_CurrentLoginStatusChanged;
            BuyVipCommand = new RelayCommand(OnBuyVipCommand);
            LogoutCommand = new RelayCommand(Logout);
            // CurrentPlatform is assigned after the first status load and after the event
            // subscription.
            CurrentPlatform = UserAccountHelper.DefaultAccount.CurrentPlatform;
        }

        /// <summary>
        /// Invoke runs synchronously on the UI dispatcher, so the caller waits until the properties
        /// are set. IsVIP keeps its old value when User is null. UserInfo is cleared unless the
        /// login succeeded.
        /// </summary>
        public void GetUseAccountMessage()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                UserLoginStatus = UserAccountHelper.DefaultAccount.CurrentLoginStatus;
                if (UserAccountHelper.DefaultAccount.User != null)
                {
                    // IsVIP is true only when the login succeeded and the user is VIP.
                    IsVIP = UserAccountHelper.DefaultAccount.CurrentLoginStatus == LoginStatus.Suc && UserAccountHelper.DefaultAccount.User.IsVIP;
                }

                if (UserLoginStatus == LoginStatus.Suc)
                {
                    // If the status is success but User is null, the previous UserInfo is kept.
                    if (UserAccountHelper.DefaultAccount.User != null)
                    {
                        UserInfo = new UserInfo
                        {
                            Name = UserAccountHelper.DefaultAccount.User.ShowName,
                            IsVIP = UserAccountHelper.DefaultAccount.User.IsVIP,
                            ExpireDate = UserAccountHelper.DefaultAccount.User.ExpiredDate,
                        };
                    }
                }
                else
                {
                    UserInfo = null;
                }
            })
            );
        }
        private void DefaultAccount_CurrentLoginStatusChanged(LoginStatus loginStatus)
        {
            GetUseAccountMessage();
            // UserInfo is null after any non-success status, so only a successful login reports a
            // VIP change here.
            if (this.UserInfo != null)
            {
                NetPowAnalysisUnite.NetPowAnalysisManager.NotifyVipChanged(this.UserInfo.IsVIP);
            }
        }

        public void Logout()
        {
            this.UserInfo = null;
            // The account logout runs only when logged in and is not awaited; the VIP-off notice
            // is sent in every case.
            if (this.UserLoginStatus == LoginStatus.Suc)
            {
                UserAccountHelper.DefaultAccount.UserLogoutAsync();
            }
            NetPowAnalysisUnite.NetPowAnalysisManager.NotifyVipChanged(false);
        }

        private void OnBuyVipCommand()
        {
            // Opens the BuyVIP dialog without waiting for its result.
            Dialog.Show<BuyVIP>("").GetResultAsync<object>();
        }

    }
}
