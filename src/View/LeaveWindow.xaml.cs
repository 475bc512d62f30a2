/*
 * A border-based leave view backed by LeaveViewModel. Its checkbox writes into the shared
 * advertisement flag.
 */
using EasyPay.Control;
using EasyPay.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace EasyPay.View
{
    /// <summary>
    /// LeaveWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LeaveWindow : Border
    {
        public LeaveWindow()
        {
            InitializeComponent();
            DataContext = new LeaveViewModel();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Checked fires only when the box becomes checked, so IsChecked has a value here.
            UserAccountHelper.IsDisplayAdvertisement = chkNeverDisplay.IsChecked.Value;
        }
    }
}
