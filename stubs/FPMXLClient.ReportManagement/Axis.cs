// Stand-in for FPMXLClient.ReportManagement.Axis, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class Axis
    {
        public dynamic AddedMembersDefinition { get; set; }
        public void Clear() { }
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> GetDimensionsUsed(bool arg0) => default;
        public int GetDimensionsUsedCount(bool arg0) => default;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Hierarchy> GetHierarchiesUsed(bool arg0) => default;
        public System.Collections.Generic.List<System.Collections.Generic.List<CellInfo>> GetMembersByHierarchy() => default;
        public void InitFromDimSelection(object axisDef) { }
        public void InitFromTupleList(System.Collections.Generic.List<System.Collections.Generic.List<CellInfo>> axisDef) { }
        public bool IsDownAxis { get; set; }
        public dynamic MembersDefinition { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.Office.MetaDataSortingInfo> MetaDataSortingInfos { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Office.MetaDataSortingInfo>();
        public dynamic Report { get; set; }
        public dynamic ResultMembers { get; set; }
    }
}
