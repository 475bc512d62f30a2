/*
 * Backs the login dialog with one command per login channel. Each command sets the win32 login
 * type, awaits UserLoginAsync, and on success sets Result true and closes the dialog; a failed
 * login leaves the dialog open. Each attempt is reported to NotifyLogin with a start label, and
 * then with a label chosen by Result.
 */
using EasyPay.JsonModel;
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using System;


namespace EasyPay.ViewModel
{
    public class UserLoginViewModel : IDialogResultable<bool>
    {
        public RelayCommand CloseCommand { get; set; }
        public RelayCommand AliPayCommand { get; set; }
        public RelayCommand WechatCommand { get; set; }

        public bool Result { get; set; }

        public Action CloseAction { get; set; }

        public UserLoginViewModel()
        {
            CloseCommand = new RelayCommand(OnClose);
            AliPayCommand = new RelayCommand(OnAliPay);
            WechatCommand = new RelayCommand(OnWechat);
        }

        public void OnClose()
        {
            // Closing this way leaves Result false.
            CloseAction?.Invoke();
        }

        public async void OnAliPay()
        {
            BaseUserAccount bua = (BaseUserAccount)UserAccountHelper.DefaultAccount;
            bua.NotifyLogin("登录-支付宝", "开始", "");
            UserAccountHelper.DefaultAccount.SetWin32LoginType(() => { return LoginType.ALI; });

            if (await UserAccountHelper.DefaultAccount.UserLoginAsync())
            {
                // Result is set before CloseAction so the dialog host reads true when the dialog
                // closes.
                this.Result = true;
                CloseAction?.Invoke();
            }
            bua.NotifyLogin("登录-支付宝", this.Result ? "成功" : "失败", "");
        }

        public async void OnWechat()
        {
            BaseUserAccount bua = (BaseUserAccount)UserAccountHelper.DefaultAccount;
            bua.NotifyLogin("登录-微信", "开始", "");
            UserAccountHelper.DefaultAccount.SetWin32LoginType(() => { return LoginType.Wechat; });

            if (await UserAccountHelper.DefaultAccount.UserLoginAsync())
            {
                this.Result = true;
                CloseAction?.Invoke();
            }
            bua.NotifyLogin("登录-微信", this.Result ? "成功" : "失败", "");
        }
    }
}
