using EasyPay.Control;
using HandyControl.Themes;
using System.Windows;
using System.Windows.Controls;
using Button = HandyControl.Controls.Button;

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
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            UserAccountHelper.IsDisplayAdvertisement = chkNeverDisplay.IsChecked.Value;
        }
    }
}
