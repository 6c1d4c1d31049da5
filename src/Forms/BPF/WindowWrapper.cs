/*
 * Wraps a raw window handle as an IWin32Window, so it can serve as a WinForms dialog owner. Get
 * takes the current process's main window handle, which is zero when the process has none.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace FPMXLClient.Forms.BPF
{
    public class WindowWrapper : IWin32Window
    {
        private IntPtr _hwnd;

        public IntPtr Handle
        {
            get
            {
                return this._hwnd;
            }
        }

        public WindowWrapper(IntPtr handle)
        {
            this._hwnd = handle;
        }

        public static WindowWrapper Get()
        {
            return new WindowWrapper(Process.GetCurrentProcess().MainWindowHandle);
        }
    }
}
