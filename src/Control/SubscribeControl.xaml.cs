/*
 * Code-behind for a user control; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace EasyPay.Control
{
    /// <summary>
    /// SubscribeControl.xaml 的交互逻辑
    /// </summary>
    public partial class SubscribeControl : UserControl
    {
        public SubscribeControl()
        {
            InitializeComponent();
        }
    }
}
