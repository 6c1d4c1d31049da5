// Stand-in for FPMXLClient.UILayer.ErrorMessageHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer
{
    public partial class ErrorMessageHelper
    {
        public static event EventHandler SessionTimeout;
        public static dynamic ShowErrorDialog(object error, object error2, object ex) => default;
        public static dynamic ShowErrorDialog(object iDS_ERROR_CANT_WRITE_REPORT_OVERWRITING, object ex) => default;
        public static dynamic ShowErrorDialog(System.Exception e) => default;
        public static dynamic ShowErrorDialog(object error, object specialPaste_ConnectionExceptionTitle, object specialPaste_ConnectionException, object message) => default;
        public static void ShowWebBrowserErrorDialog(global::FPMXLClient.Connection.InternalServerErrorException ex) { }
    }
}
