// Stand-in for FPMXLClient.Common.AxisTuple, part of a library of the product that the repository does not hold.
// A tuple laid out on an axis by a refresh: one member for each hierarchy of the axis.
namespace FPMXLClient.Common
{
    public partial class AxisTuple
    {
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> AxisTupleMembers { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>();
        public bool HasLocalMember() => AxisTupleMembers.Exists(m => m is LocalMember);
        public int NbDims => AxisTupleMembers.Count;
    }
}
