// Stand-in for HandyControl's Dialog (the HandyControl package is not served): shows the content
// in a window owned by the application's main window, not modal; the token is not needed. The
// window is shown on a later dispatcher pass, after the caller has configured the dialog, and
// content that closes itself has no close box.
using System;
using System.Windows;

namespace HandyControl.Controls
{
    public class Dialog
    {
        private readonly Window window;

        private Dialog(object content)
        {
            window = new Window
            {
                Content = content,
                Owner = Application.Current.MainWindow,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }

        internal object DataContext => (window.Content as FrameworkElement)?.DataContext;

        internal WindowStyle WindowStyle
        {
            set => window.WindowStyle = value;
        }

        internal event EventHandler Closed
        {
            add => window.Closed += value;
            remove => window.Closed -= value;
        }

        public static Dialog Show<T>(string token = "") where T : new()
        {
            return Show(new T(), token);
        }

        public static Dialog Show(object content, string token = "")
        {
            var dialog = new Dialog(content);
            dialog.window.Dispatcher.BeginInvoke(new Action(dialog.window.Show));
            return dialog;
        }

        public void Close()
        {
            window.Close();
        }
    }
}
