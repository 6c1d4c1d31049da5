// Stand-in for FPMXLClient.OlapUtilities.Element, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class Element
    {
        public dynamic Code { get; set; }
        // The element itself, else its nearest parent of that type (a hierarchy's dimension, a member's hierarchy or dimension).
        public static TItem FindParent<TItem>(object dimension) =>
            dimension is TItem item ? item : dimension is Hierarchy hierarchy ? FindParent<TItem>(hierarchy.Parent) : dimension is Member member ? FindParent<TItem>((object)member.Hierarchy ?? member.Dimension) : default;
        public string ID { get => base.ID; set => base.ID = value; }
    }
}
