// Stand-in for FPMXLClient.ReportManagement.CellInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class CellInfo
    {
        public CellInfo(object currMember, object relationship) { _member = currMember as global::FPMXLClient.OlapUtilities.Member; DynamicExpansionType = relationship; }
        public CellInfo(global::FPMXLClient.OlapUtilities.Member arg0) { _member = arg0; }
        private global::FPMXLClient.OlapUtilities.Member _member;
        public global::FPMXLClient.OlapUtilities.Member GetMemberInfo() => _member;
        public string cellReference { get; set; }
        public void ClearDynamicity(bool arg0) { }
        // The dimension and hierarchy of the cell are those of its member unless set.
        private global::FPMXLClient.OlapUtilities.Dimension _dimension;
        public global::FPMXLClient.OlapUtilities.Dimension Dimension { get => _dimension ?? _member?.Dimension as global::FPMXLClient.OlapUtilities.Dimension; set => _dimension = value; }
        public dynamic DynamicExpansionType { get; set; }
        // The expansion the cell is compared on: its expansion type unless set.
        private object _dynamicProperty;
        public dynamic DynamicProperty { get => _dynamicProperty ?? DynamicExpansionType; set => _dynamicProperty = value; }
        public bool Equals(CellInfo arg0) => default;
        public global::FPMXLClient.Common.MemberExpandParameters ExpandParameters { get; set; }
        public global::FPMXLClient.OlapUtilities.Hierarchy GetHierarchy(object olapApplication) => _member?.Hierarchy;
        public global::FPMXLClient.OlapUtilities.Member GetMember(object olapApplication) => _member;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> GetMembers(object application) => _member == null ? new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>() : new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> { _member };
        public dynamic IsCurrentView { get; set; }
        public global::FPMXLClient.Common.MemberOffsetParameters OffsetParameters { get; set; }
        public object Operator { get; set; }
        public global::FPMXLClient.Tasks.MemberPropertyParameters PropertyParameters { get; set; }
        public enum LogicalOperator { NONE, AND, OR }
    }
}
