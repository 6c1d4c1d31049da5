// Stand-in for FPMXLClient.UILayer.ErrorMessageHelper, part of a library of the product that the repository does not hold.
// Shows an error, warning or information as a WinForms message box (through MessageBoxControler) and answers the
// user's DialogResult; an exception is written to the log and shown by its message. The caption is the title when
// one is given, otherwise the severity. An error that is a server's session time-out (SessionTimeoutException) then raises
// SessionTimeout with the descriptor of the connection whose session ended.
using System;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Logging;

namespace FPMXLClient.UILayer
{
    public partial class ErrorMessageHelper
    {
        public static event EventHandler SessionTimeout;

        public static DialogResult ShowErrorDialog(object error) => Show(null, SeverityIcon.Error, null, null, error);

        public static DialogResult ShowErrorDialog(SeverityIcon icon, object error) => Show(null, icon, null, null, error);

        public static DialogResult ShowErrorDialog(string title, object error) => Show(null, SeverityIcon.Error, title, null, error);

        public static DialogResult ShowErrorDialog(SeverityIcon icon, string title, object error) => Show(null, icon, title, null, error);

        public static DialogResult ShowErrorDialog(IWin32Window owner, SeverityIcon icon, object error) => Show(owner, icon, null, null, error);

        /// <summary>A message followed by its details.</summary>
        public static DialogResult ShowErrorDialog(string title, string message, object details) => Show(null, SeverityIcon.Error, title, message, details);

        /// <summary>A message followed by its details.</summary>
        public static DialogResult ShowErrorDialog(SeverityIcon icon, string title, string message, object details) => Show(null, icon, title, message, details);

        /// <summary>The error that a server page answered.</summary>
        public static void ShowWebBrowserErrorDialog(global::FPMXLClient.Connection.InternalServerErrorException ex)
        {
            Show(null, SeverityIcon.Error, null, null, ex);
        }

        private static DialogResult Show(IWin32Window owner, SeverityIcon icon, string title, string message, object error)
        {
            var exception = error as Exception;
            if (exception != null)
            {
                LogTraceHelper.Error(LoggingCategory.UILayer, exception, message ?? title);
            }

            string detail = exception != null ? exception.Message : Convert.ToString(error);
            string text = string.IsNullOrEmpty(message) ? detail : string.IsNullOrEmpty(detail) ? message : message + Environment.NewLine + Environment.NewLine + detail;
            MessageBoxIcon boxIcon = ToMessageBoxIcon(icon);
            var result = MessageBoxControler.Display(owner, text, string.IsNullOrEmpty(title) ? Caption(boxIcon) : title, MessageBoxButtons.OK, boxIcon);
            for (var inner = exception; inner != null; inner = inner.InnerException)
            {
                var timeout = inner as global::FPMXLClient.Connection.SessionTimeoutException;
                if (timeout != null)
                {
                    SessionTimeout?.Invoke(timeout.ConnectionDescriptor, EventArgs.Empty);
                    break;
                }
            }
            return result;
        }

        private static MessageBoxIcon ToMessageBoxIcon(SeverityIcon icon)
        {
            switch (icon)
            {
                case SeverityIcon.NONE:
                    return MessageBoxIcon.None;
                case SeverityIcon.Warning:
                case SeverityIcon.USER_WARNING:
                case SeverityIcon.SYSTEM_WARNING:
                    return MessageBoxIcon.Warning;
                case SeverityIcon.Info:
                case SeverityIcon.Information:
                case SeverityIcon.Asterisk:
                case SeverityIcon.USER_INFO:
                    return MessageBoxIcon.Information;
                case SeverityIcon.USER_QUESTION:
                    return MessageBoxIcon.Question;
                default:
                    return MessageBoxIcon.Error;
            }
        }

        private static string Caption(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Warning:
                    return "Warning";
                case MessageBoxIcon.Information:
                    return "Information";
                case MessageBoxIcon.Question:
                    return "Question";
                case MessageBoxIcon.None:
                    return string.Empty;
                default:
                    return "Error";
            }
        }
    }
}
