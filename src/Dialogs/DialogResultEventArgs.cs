/*
 * Event arguments carrying a nullable dialog result in a public field, set through the
 * constructor.
 */
using System;

namespace caltevia.Common.WPF.MVVM.Dialogs
{
    public class DialogResultEventArgs : EventArgs
    {
        public bool? Result;

        public DialogResultEventArgs(bool? result)
        {
            Result = result;
        }
    }
}
