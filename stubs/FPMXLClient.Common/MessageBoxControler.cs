// Stand-in for FPMXLClient.Common.MessageBoxControler, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class MessageBoxControler
    {
        public static event EventHandler SessionTimeout;
        public static System.Windows.Forms.DialogResult Show(object noActiveWorkbook, object iDSE_ERR_TITLE_WARNING, System.Windows.Forms.MessageBoxButtons oK, System.Windows.Forms.MessageBoxIcon warning) => default;
        public static System.Windows.Forms.DialogResult Show(object e, object arg1, object unrecognizedMembersWindowTitle, System.Windows.Forms.MessageBoxButtons oK, System.Windows.Forms.MessageBoxIcon hand) => default;
        public static System.Windows.Forms.DialogResult Show(System.Exception ex) => default;
    }
}
