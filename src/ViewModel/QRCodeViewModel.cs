/*
 * Drives the payment QR dialog. When it loads it starts a WeChat order, and the two channel
 * commands start an order for the chosen channel through the default account. Each order call
 * records PayChannel, shows the progress bar and awaits Purchase. It then either renders the
 * returned text as a QR code or shows the disconnect state, and stores the order id. Closing
 * refreshes the login, checks the VIP flag and reports the purchase outcome with the stored
 * channel and order before invoking CloseAction.
 */
using EasyPay.JsonModel;
using EasyPay.Model;
using EasyPay.Properties;
using EasyPay.Tool;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NetPowAnalysisUnite;
using Newtonsoft.Json;
using System;
using System.Windows.Media.Imaging;
using QRCoder;
using HandyControl.Tools.Extension;
using System.Drawing;

namespace EasyPay.ViewModel
{
    public class QRCodeViewModel : ViewModelBase, IDialogResultable<object>
    {
        public PrivilegeItem Privilege { get; set; } // 重要，购买支付成功后的回调依赖payChannel字段
        public string PayChannel { get; set; } // alipay 或 wechat
        private bool isShowDisconnect = false;
        public bool IsShowDisconnect
        {
            get => isShowDisconnect;
            // The third argument also broadcasts the change through the MvvmLight messenger.
            set => Set(ref isShowDisconnect, value, true);
        }

        private bool isShowProgressBar = false;
        public bool IsShowProgressBar
        {
            get => isShowProgressBar;
            set => Set(ref isShowProgressBar, value, true);
        }

        private BitmapImage qr;
        public BitmapImage QR
        {
            get => qr;
            set => Set(ref qr, value, true);
        }
        public string PurchaseOrder { get; set; } // 重要。购买支付成功后的回调依赖purchaseOrder字段

        public object Result { get; set; }

        public Action CloseAction { get; set; }

        public RelayCommand LoadedCommand { get; set; }
        public RelayCommand CloseCommand { get; set; }
        public RelayCommand AliPayCommand { get; set; }
        public RelayCommand WechatCommand { get; set; }
        public void Loaded()
        {
            // The dialog opens on the WeChat channel by default.
            OnWechat();
        }

        public QRCodeViewModel()
        {
            CloseCommand = new RelayCommand(OnClose);
            AliPayCommand = new RelayCommand(OnAliPay);
            WechatCommand = new RelayCommand(OnWechat);
            LoadedCommand = new RelayCommand(Loaded);
        }

        public async void OnClose()
        {
            bool succ = false;
            this.Result = null;
            // The login is refreshed first so that IsVIP below reflects any payment just made.
            await UserAccountHelper.DefaultAccount.DefaultUserLoginAsync(false);

            BaseUserAccount bua = (BaseUserAccount)UserAccountHelper.DefaultAccount;
            if (UserAccountHelper.DefaultAccount.User.IsVIP)
            {
                succ = true;
                // The amount is sent in cents, e.g. a DigitalPrice of 30 becomes 3000, and a null
                // VIPType is sent as 0; Privilege must be set before closing.
                bua.NotifyPurchased((int)(Privilege.DigitalPrice * 100), "CNY", Privilege.VIPType.GetValueOrDefault(), PayChannel, PurchaseOrder, true);
                NetPowAnalysisManager.NotifyVipChanged(true);
            }
            else
            {
                bua.NotifyPurchased((int)(Privilege.DigitalPrice * 100), "CNY", Privilege.VIPType.GetValueOrDefault(), PayChannel, PurchaseOrder, false);
                NetPowAnalysisManager.NotifyVipChanged(false);
            }
            bua.NotifyEnterPurchased(bua.PurchaseSource, succ);
            CloseAction?.Invoke();
        }

        public async void OnAliPay()
        {
            this.PayChannel = "alipay";
            this.IsShowProgressBar = true;
            // The pay type is set before Purchase so the order goes to the chosen channel.
            UserAccountHelper.DefaultAccount.SetWin32PayType(() => { return LoginType.ALI; });
            PayResult payResult = await UserAccountHelper.DefaultAccount.Purchase(this.Privilege);
            ProcessResult(payResult);
            this.PurchaseOrder = payResult.PurchaseOrder;
            this.IsShowProgressBar = false;
        }

        public async void OnWechat()
        {
            this.PayChannel = "wechat";
            this.IsShowProgressBar = true;
            UserAccountHelper.DefaultAccount.SetWin32PayType(() => { return LoginType.Wechat; });
            PayResult payResult = await UserAccountHelper.DefaultAccount.Purchase(this.Privilege);
            ProcessResult(payResult);
            this.PurchaseOrder = payResult.PurchaseOrder;
            this.IsShowProgressBar = false;
        }

        public void ProcessResult(PayResult payResult)
        {
            // On success SuccessMessage is the text encoded in the QR image; on failure the image
            // is cleared.
            if (payResult.IsSuccess)
            {
                IsShowDisconnect = false;
                QR = Code(payResult.SuccessMessage, 5, 4);
            }
            else
            {
                IsShowDisconnect = true;
                QR = null;
            }
        }

        /// <summary>
        /// Builds the QR at a fixed version with low error correction and forced UTF-8. Version 5
        /// is 37 modules wide, plus a 4-module quiet zone on each side, so pixel 4 gives a
        /// 180-pixel square.
        /// </summary>
        public static BitmapImage Code(string msg, int version, int pixel)
        {
            using QRCodeGenerator codeGenerator = new QRCodeGenerator();
            using var data = codeGenerator.CreateQrCode(msg, QRCodeGenerator.ECCLevel.L, true, true, QRCodeGenerator.EciMode.Utf8, version);
            using QRCode qrcode = new QRCode(data);
            using Bitmap bitmap = qrcode.GetGraphic(pixel, Color.Black, Color.White, null, 32, 2, true);
            // The using declarations dispose the bitmap only after this returns, and ToBitmapImage
            // has already copied it into its own stream.
            return bitmap.ToBitmapImage();
        }
    }
}
