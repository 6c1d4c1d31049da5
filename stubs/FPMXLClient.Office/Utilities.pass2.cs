// Stand-in for FPMXLClient.Office.Utilities, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class Utilities
    {
        public class FilteringRule : global::FPMXLClient.OlapUtilities.Utilities.FilteringRule { }
    }
}
