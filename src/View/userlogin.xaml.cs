/*
 * Login view that creates its own UserLoginViewModel as data context right after its XAML
 * components load.
 */
using EasyPay.ViewModel;
using System.Windows.Controls;

namespace EasyPay.View
{
    public partial class UserLogin : UserControl
    {
        public UserLogin()
        {
            InitializeComponent();
            DataContext = new UserLoginViewModel();

        }
    }
}
