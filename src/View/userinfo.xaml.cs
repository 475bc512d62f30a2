/*
 * Shows user account details bound to a new UserInfoViewModel. On a mouse click it opens a modal
 * account cancellation window centered on the main window, and only a true dialog result logs the
 * user out through the view model.
 */
using EasyPay.Model;
using EasyPay.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EasyPay.View
{
    /// <summary>
    /// UserInfo.xaml 的交互逻辑
    /// </summary>
    public partial class UserInfo : UserControl
    {
        public UserInfo()
        {
            InitializeComponent();
            DataContext = new UserInfoViewModel();
        }

        private void AccountCancellation(object sender, MouseButtonEventArgs e)
        {
            AccountCancellationWindow accountCancellationWindow = new AccountCancellationWindow();
            accountCancellationWindow.Owner = MainWindowSingletonProvider.GetInstance.MainWindow;
            accountCancellationWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            accountCancellationWindow.ShowDialog();
            // DialogResult is nullable; a window closed without setting it leaves null, which
            // counts as not cancelling.
            if (accountCancellationWindow.DialogResult == true)
            {
                (this.DataContext as UserInfoViewModel).Logout();
            }
            else 
            { 
                ///不注销
            }
        }
    }
}
