/*
 * Backs the VIP purchase view. It binds a new BuyVIPViewModel and runs its LoadCommand once the
 * control is loaded. The button opens a SubscribeControl in a HandyControl dialog.
 */
using EasyPay.Control;
using EasyPay.ViewModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace EasyPay.View
{
    /// <summary>
    /// BuyVIP.xaml 的交互逻辑
    /// </summary>
    public partial class BuyVIP : System.Windows.Controls.UserControl
    {
        public BuyVIP()
        {
            InitializeComponent();
            this.DataContext = new EasyPay.ViewModel.BuyVIPViewModel();
            // Loaded fires after the control joins the visual tree. The cast assumes DataContext
            // is still the view model assigned above.
            this.Loaded += (sender, e) => ((BuyVIPViewModel)this.DataContext).LoadCommand.Execute(null);
        }

        private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // "BuyVIP" is passed as the dialog's second argument alongside the new subscription
            // control.
            HandyControl.Controls.Dialog.Show(new SubscribeControl(), "BuyVIP");
        }

        private void ClickLeftBy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Console.WriteLine("");
        }
    }
}
