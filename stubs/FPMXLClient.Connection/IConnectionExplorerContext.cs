// Stand-in for FPMXLClient.Connection.IConnectionExplorerContext, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IConnectionExplorerContext
    {
        dynamic Connection { get; set; }
        dynamic DimensionMemberSelection { get; set; }
        dynamic Path { get; set; }
        string ResourceId { get; set; }
        void SetDimensionSelectionList(object dimensionName, object memberType, object members);
    }
}
