// Stand-in for FPMXLClient.Common.ExceptionHelper, part of a library of the product that the repository does not hold:
// it turns an exception into the details text that the add-in's exceptions carry for the error dialog.
using System;
using System.Text;

namespace FPMXLClient.Common
{
    public static class ExceptionHelper
    {
        public static string FormatAsDetails(global::System.Exception exception, string details)
        {
            StringBuilder text = new StringBuilder();
            if (!string.IsNullOrEmpty(details))
            {
                text.AppendLine(details);
            }
            for (global::System.Exception current = exception; current != null; current = current.InnerException)
            {
                text.AppendLine(current.GetType().FullName + ": " + current.Message);
            }
            return text.ToString();
        }

        public static string FormatFrameworkExceptionAsDetails(global::System.Exception exception) => FormatAsDetails(exception, null);
    }
}
