/*
 * Hosts a QR code view that creates its own QRCodeViewModel as data context and runs that model's
 * LoadedCommand whenever the control raises Loaded.
 */
using EasyPay.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace EasyPay.View
{
    /// <summary>
    /// QRCode.xaml 的交互逻辑
    /// </summary>
    public partial class QRCode : UserControl
    {
        public QRCode()
        {
            InitializeComponent();
            DataContext = new QRCodeViewModel();
            Loaded += (sender, e) => ((QRCodeViewModel)DataContext).LoadedCommand.Execute(null);
        }
    }
}
