// Stand-in for FPMXLClient.Common.VariableViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class VariableViewModel
    {
        public string DisplayedValue { get; set; }
        public bool IsVariableMerged { get; set; }
        public dynamic Name { get; set; }
    }
}
