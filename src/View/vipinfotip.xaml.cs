/*
 * Tip panel for VIP information with no view model of its own; clicking its close image calls
 * whatever CloseAction the host assigned.
 */
using EasyPay.ViewModel;
using HandyControl.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dialog = HandyControl.Controls.Dialog;

namespace EasyPay.View
{
    public partial class VipInfoTip : UserControl
    {
        public Action CloseAction { get; set; } //窗体关闭

        public VipInfoTip()
        {
            InitializeComponent();
        }


        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no host callback set, the click does nothing.
            CloseAction?.Invoke();
        }

    }
}
