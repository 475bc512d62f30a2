/*
 * Backs the leave-confirmation dialog. Stay sets Result false and Leave sets it true, and each
 * then invokes CloseAction so the dialog host can read Result.
 */
using GalaSoft.MvvmLight.Command;
using System;
using HandyControl.Tools.Extension;

namespace EasyPay.ViewModel
{
    public class SureLeaveViewModel:IDialogResultable<bool>
    {
        public RelayCommand StayCommand { get; set; }
        public RelayCommand LeaveCommand { get; set; }
        /// <summary>
        /// Stays false until a command runs.
        /// </summary>
        public bool Result { get; set; }

        public Action CloseAction { get; set; }

        public SureLeaveViewModel()
        {
            StayCommand = new RelayCommand(Stay);
            LeaveCommand = new RelayCommand(Leave);
        }

        private void Stay()
        {
            Result = false;
            CloseAction?.Invoke();
        }

        private void Leave()
        {
            Result = true;
            CloseAction?.Invoke();
        }
    }
}
