// Stand-in for FPMXLClient.OlapUtilities.Element, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class Element
    {
        public dynamic Caption { get; set; }
        public dynamic Code { get; set; }
        public static TItem FindParent<TItem>(object dimension) => default;
        public string ID { get; set; }
    }
}
