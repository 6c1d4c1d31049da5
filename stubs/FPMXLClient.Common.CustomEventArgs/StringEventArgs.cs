// Stand-in for FPMXLClient.Common.CustomEventArgs.StringEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.CustomEventArgs
{
    public partial class StringEventArgs : EventArgs
    {
        public string Param { get; set; }
    }
}
