// Stand-in for FPMXLClient.UILayer.Classes.UIHelper, part of a library of the product that the repository does not hold.
// WinForms helpers: ShowDialog shows a dialog modally (a Form, a common dialog such as a file or folder dialog, or a
// WPF window) and answers its DialogResult; dialogs are top-most when TopMostDialog (the user's preference) or the
// call asks for it. Where no window can be shown (no display, not interactive) ShowDialog answers DialogResult.None.
// StopLayout/ResumeLayout suspend and resume a control's layout; ZeroDelayOperation runs an action once the current
// UI message is handled (at once when there is no UI synchronization context); DoOperation runs an action under the
// wait cursor.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace FPMXLClient.UILayer.Classes
{
    public partial class UIHelper
    {
        /// <summary>Whether dialogs are shown top-most (set from the user's preference at start-up).</summary>
        public static bool TopMostDialog { get; set; }

        /// <summary>Whether the code runs inside a forms designer.</summary>
        public static bool IsInDesignMode => LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        public static DialogResult ShowDialog(object dialog) => ShowDialog(dialog, null, false);

        public static DialogResult ShowDialog(object dialog, object owner) => ShowDialog(dialog, owner, false);

        public static DialogResult ShowDialog(object dialog, object owner, bool topMost)
        {
            if (dialog == null || !global::FPMXLClient.Common.MessageBoxControler.CanShowWindows())
            {
                return DialogResult.None;
            }

            var ownerWindow = owner as IWin32Window;
            switch (dialog)
            {
                case Form form:
                    if (topMost || TopMostDialog)
                    {
                        form.TopMost = true;
                    }

                    return ownerWindow != null && !ReferenceEquals(ownerWindow, form) ? form.ShowDialog(ownerWindow) : form.ShowDialog();
                case CommonDialog commonDialog:
                    return ownerWindow != null ? commonDialog.ShowDialog(ownerWindow) : commonDialog.ShowDialog();
                default:
                    // A WPF window is shown by a method of its own, so that the WinForms paths need no WPF assembly (Mono has none).
                    for (var type = dialog.GetType(); type != null; type = type.BaseType)
                    {
                        if (type.FullName == "System.Windows.Window")
                        {
                            return ShowWindow(dialog, ownerWindow, topMost);
                        }
                    }

                    throw new ArgumentException("Not a dialog: " + dialog.GetType().FullName, nameof(dialog));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DialogResult ShowWindow(object dialog, IWin32Window ownerWindow, bool topMost)
        {
            var window = (System.Windows.Window)dialog;
            if (topMost || TopMostDialog)
            {
                window.Topmost = true;
            }

            if (ownerWindow != null)
            {
                new System.Windows.Interop.WindowInteropHelper(window).Owner = ownerWindow.Handle;
            }

            bool? answer = window.ShowDialog();
            return answer == true ? DialogResult.OK : DialogResult.Cancel;
        }

        public static void StopLayout(object control)
        {
            (control as Control)?.SuspendLayout();
        }

        public static void ResumeLayout(object control)
        {
            var target = control as Control;
            if (target != null)
            {
                target.ResumeLayout(true);
                target.Invalidate(true);
            }
        }

        /// <summary>Puts an image resource on a button.</summary>
        public static void SetButtonImage(Button button, object image)
        {
            if (button == null)
            {
                return;
            }

            switch (image)
            {
                case Image picture:
                    button.Image = picture;
                    break;
                case Icon icon:
                    button.Image = icon.ToBitmap();
                    break;
                default:
                    button.Image = null;
                    break;
            }
        }

        public static void DoOperation(Action operation)
        {
            if (operation == null)
            {
                return;
            }

            Cursor previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                operation();
            }
            finally
            {
                Cursor.Current = previous;
            }
        }

        public static void ZeroDelayOperation(Action operation)
        {
            if (operation == null)
            {
                return;
            }

            SynchronizationContext context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(_ => operation(), null);
            }
            else
            {
                operation();
            }
        }
    }
}
