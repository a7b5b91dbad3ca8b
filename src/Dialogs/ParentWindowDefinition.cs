using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace caltevia.Common.WPF.MVVM.Dialogs
{
    /// <summary>
    /// Defines the set of possible relationship setups for a child window concerning its parent window.
    /// </summary>
    public class ParentWindowDefinition
    {
        /// <summary>
        /// Both presets wrap a zero handle; AttachTo tells them apart by reference identity, not by
        /// handle.
        /// </summary>
        public static readonly ParentWindowDefinition ProcessMainWindow = new ParentWindowDefinition(IntPtr.Zero);
        public static readonly ParentWindowDefinition None = new ParentWindowDefinition(IntPtr.Zero);
        
        private readonly IntPtr _parentHandle;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParentWindowDefinition"/> class.
        /// </summary>
        /// <param name="hWnd">The handle of the window to declare the owner/parent for a child window.</param>
        public ParentWindowDefinition(IntPtr hWnd)
        {
            this._parentHandle = hWnd;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParentWindowDefinition"/> class.
        /// </summary>
        /// <param name="window">Specifies the window that will be made the owner/parent for a child window.</param>
        public ParentWindowDefinition(Window window)
        {
            // The handle is read at construction; if the window has no handle yet this is zero.
            this._parentHandle = new WindowInteropHelper(window).Handle;
        }

        /// <summary>
        /// Does the window runtime binding/association.
        /// </summary>
        /// <param name="window">The child window whose owner is to be defined.</param>
        internal void AttachTo(Window window)
        {
            if (this == ParentWindowDefinition.None)
            {
                return;
            }

            if (this == ProcessMainWindow)
            {
                // Resolved when attaching, so it uses whichever main window the process has at
                // that moment.
                new WindowInteropHelper(window).Owner = Process.GetCurrentProcess().MainWindowHandle;
                return;
            }

            new WindowInteropHelper(window).Owner = this._parentHandle;
        }
    }
}
