// Stand-in for HandyControl's dialog extensions (the HandyControl package is not served).
using System;
using System.Threading.Tasks;
using HandyControl.Controls;

namespace HandyControl.Tools.Extension
{
    public static class DialogExtension
    {
        /// <summary>
        /// Hands the content's DataContext to the action when it is a TContext.
        /// </summary>
        public static Dialog Initialize<TContext>(this Dialog dialog, Action<TContext> configure)
        {
            if (dialog.DataContext is TContext context)
            {
                configure(context);
            }
            return dialog;
        }

        /// <summary>
        /// Lets the content's DataContext close the dialog through CloseAction, without a close box,
        /// and completes with its Result when the dialog closes.
        /// </summary>
        public static Task<TResult> GetResultAsync<TResult>(this Dialog dialog)
        {
            var completion = new TaskCompletionSource<TResult>();
            var resultable = dialog.DataContext as IDialogResultable<TResult>;
            if (resultable != null)
            {
                resultable.CloseAction = dialog.Close;
                dialog.WindowStyle = System.Windows.WindowStyle.None;
            }
            dialog.Closed += (sender, e) => completion.TrySetResult(resultable != null ? resultable.Result : default);
            return completion.Task;
        }
    }
}
