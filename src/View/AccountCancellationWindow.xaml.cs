/*
 * Lets the signed-in user delete their account in two steps. A click shows a confirmation panel,
 * and typing the exact localized phrase enables the action button. That button posts a JSON
 * cancellation request through the main window's HTTP helper. The caller gets false through
 * DialogResult on close, or true after the request returns.
 */
using EasyPay.JsonModel;
using EasyPay.Model;
using EasyPay.Tool;

using Newtonsoft.Json;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EasyPay.View
{
    /// <summary>
    /// AccountCancellationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AccountCancellationWindow : Window
    {
        public AccountCancellationWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Setting DialogResult to false before closing tells the code that showed this dialog that
        /// nothing was cancelled.
        /// </summary>
        private void Close(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void AccountCancellation(object sender, MouseButtonEventArgs e)
        {
            this.gdConfirm.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The phrase is checked here as well as in tbConfirm_TextChanged. If the request throws,
        /// the exception is caught, DialogResult stays unset and the window stays open.
        /// </summary>
        private void DoCancellation(object sender, RoutedEventArgs e)
        {
            if(this.tbConfirm.Text.Equals(LanguageHelper.GetValue("AccountCancellationContent14")))
            {
                try
                {
                    DoCancellation();
                    this.DialogResult = true;
                    this.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The default account's access token and the configured package name and version are sent,
        /// with the package name repeated inside head.
        /// </summary>
        private void DoCancellation()
        {
            NationUserAccount account = UserAccountHelper.DefaultAccount as NationUserAccount;
            AccountCancellationParameters obj = new AccountCancellationParameters();
            obj.accessToken = account.accessToken;
            obj.packageName= AccountConfig.Lantanex_AUTH_PackageName;
            obj.head = new LantanexJsonModel.Head();
            obj.head.flavorName = "windows";
            obj.head.packagename = obj.packageName;
            obj.head.versioncode = AccountConfig.Lantanex_Version;

            var json = JsonConvert.SerializeObject(obj);
            MainWindowSingletonProvider.GetInstance.SendHttpRequest("https://pay.camoryapps.com/appPay/api/user/info/theCancellation", json, "application/json");
        }
        /// <summary>
        /// Equals is ordinal and case-sensitive, so any case difference or extra space keeps the
        /// button disabled.
        /// </summary>
        private void tbConfirm_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(this.tbConfirm.Text.Equals(LanguageHelper.GetValue("AccountCancellationContent14")))
            {
                this.btnDoCancellation.IsEnabled = true;
            }
            else
            {
                this.btnDoCancellation.IsEnabled = false;
            }
        }

        /// <summary>
        /// Hides the panel but keeps the typed text.
        /// </summary>
        private void CloseConfirm(object sender, MouseButtonEventArgs e)
        {
            this.gdConfirm.Visibility = Visibility.Collapsed;
        }
    }
}
