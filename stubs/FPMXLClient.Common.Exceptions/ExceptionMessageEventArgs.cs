// Stand-in for FPMXLClient.Common.Exceptions.ExceptionMessageEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Exceptions
{
    public partial class ExceptionMessageEventArgs
    {
        public System.Exception Exception { get; set; }
        public global::FPMXLClient.Common.SeverityIcon MessageBoxIcon { get; set; }
        public dynamic Result { get; set; }
        public string Title { get; set; }
    }
}
