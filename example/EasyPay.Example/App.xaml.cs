using System.Windows;

namespace EasyPay.Example
{
    public partial class App : Application
    {
    }
}
