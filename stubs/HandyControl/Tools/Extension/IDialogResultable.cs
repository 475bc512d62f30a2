// Stand-in for HandyControl's IDialogResultable (the HandyControl package is not served).
using System;

namespace HandyControl.Tools.Extension
{
    public interface IDialogResultable<T>
    {
        T Result { get; set; }

        Action CloseAction { get; set; }
    }
}
