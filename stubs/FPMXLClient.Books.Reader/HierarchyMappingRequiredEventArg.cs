// Stand-in for FPMXLClient.Books.Reader.HierarchyMappingRequiredEventArg, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Books.Reader
{
    public partial class HierarchyMappingRequiredEventArg
    {
        public dynamic HierarchiesToMap { get; set; }
    }
}
