// Stand-in for FPMXLClient.Migration.Migrators.ErrorMessageEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Migration.Migrators
{
    public partial class ErrorMessageEventArgs
    {
        public string Details { get; set; }
        public string Message { get; set; }
        public global::FPMXLClient.Common.SeverityIcon MessageBoxIcon { get; set; }
        public dynamic Result { get; set; }
        public string Title { get; set; }
    }
}
