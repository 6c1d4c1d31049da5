// Stand-in for FPMXLClient.OlapUtilities.Variables.BPFVariable, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class BPFVariable
    {
        public BPFVariable() {  }
        public virtual dynamic DisplayedValue { get; set; }
        public virtual dynamic Name { get; set; }
        public virtual dynamic Text { get; set; }
        public virtual dynamic Value { get; set; }
    }
}
