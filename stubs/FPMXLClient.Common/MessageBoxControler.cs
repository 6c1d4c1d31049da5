// Stand-in for FPMXLClient.Common.MessageBoxControler, part of a library of the product that the repository does not hold.
// Shows a WinForms message box and answers the user's DialogResult. Each message shown is also written to the log.
// Where no window can be shown (no display, not interactive) the message is logged only and DialogResult.None
// answered. SessionTimeout is there for the add-in to subscribe; nothing here raises it.
using System;
using System.Windows.Forms;
using FPMXLClient.Logging;

namespace FPMXLClient.Common
{
    public partial class MessageBoxControler
    {
        public static event EventHandler SessionTimeout;

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Display(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Display(owner, text, caption, buttons, icon);
        }

        /// <summary>Shows an error: the text (or the exception's message when there is no text) and logs the exception.</summary>
        public static DialogResult Show(System.Exception exception, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            LogTraceHelper.Error(LoggingCategory.Common, exception, text);
            return Display(null, string.IsNullOrEmpty(text) ? exception?.Message : text, caption, buttons, icon);
        }

        public static DialogResult Show(System.Exception exception)
        {
            return Show(exception, null, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Whether a window can be shown: an interactive session and, off Windows, an X display.</summary>
        internal static bool CanShowWindows()
        {
            // Mono answers UserInteractive false everywhere: off Windows, a display is what tells.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return Environment.UserInteractive;
            }

            return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"));
        }

        internal static DialogResult Display(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            text = text ?? string.Empty;
            caption = caption ?? string.Empty;
            LogTraceHelper.Info(LoggingCategory.Common, "Message box ({0}): {1} {2}", icon, caption, text);
            if (!CanShowWindows())
            {
                return DialogResult.None;
            }

            return owner != null
                ? MessageBox.Show(owner, text, caption, buttons, icon)
                : MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
