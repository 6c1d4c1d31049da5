// Stand-in for FPMXLClient.ReportActions.DisplayUCEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportActions
{
    public partial class DisplayUCEventArgs : System.EventArgs
    {
        public object ShowUC { get; set; }
    }
}
