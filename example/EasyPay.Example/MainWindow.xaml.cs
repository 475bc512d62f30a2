/*
 * Connects a demo WPF window to the EasyPay account helper: the constructor registers the window
 * and initializes the helper, logs purchase and login events to Trace, then starts a login without
 * waiting. The two button handlers open the login and purchase views on that same account.
 */
using System;
using System.Diagnostics;
using System.Windows;
using EasyPay.Model;

namespace EasyPay.Example
{
    public partial class MainWindow : Window
    {
        private readonly BaseUserAccount account;

        public MainWindow()
        {
            InitializeComponent();
            MainWindowSingletonProvider.GetInstance.MainWindow = this;
            // Placeholder values; a real host passes its own Alipay app id, package, key, channel and version.
            UserAccountHelper.Initialize("YOUR_ALIPAY_APPID", "YOUR_PACKAGE_NAME", "YOUR_AUTH_KEY", "YOUR_CHANNEL", "1.0.0", DateTime.Now.ToString());
            // The cast throws InvalidCastException if the default account is not a
            // BaseUserAccount.
            account = (BaseUserAccount)UserAccountHelper.DefaultAccount;
            account.VipPurchased += (amount, unit, kind, channel, orderNo, suc) =>
                Trace.WriteLine($"VipPurchased {amount} {unit} {kind} {channel} {orderNo} {suc}");
            account.LoginTrackChange += (actionType, status, failReason, purchaseSource) =>
                Trace.WriteLine($"LoginTrackChange {actionType} {status} {failReason} {purchaseSource}");
            // The discarded task is not awaited, so the constructor returns at once and any
            // exception from the login is not observed here.
            _ = UserAccountHelper.DefaultAccount.DefaultUserLoginAsync(true);
        }

        private void Account_Click(object sender, RoutedEventArgs e)
        {
            // Both handlers reuse the account cached in the constructor and pass "example" as the
            // argument.
            account.ShowLoginView("example");
        }

        private void Purchase_Click(object sender, RoutedEventArgs e)
        {
            account.ShowPurchaseView("example");
        }
    }
}
