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
        public global::FPMXLClient.OlapUtilities.Dimension Dimension { get; set; }
        public dynamic DynamicExpansionType { get; set; }
        public dynamic DynamicProperty { get; set; }
        public bool Equals(CellInfo arg0) => default;
        public global::FPMXLClient.Common.MemberExpandParameters ExpandParameters { get; set; }
        public global::FPMXLClient.OlapUtilities.Hierarchy GetHierarchy(object olapApplication) => default;
        public global::FPMXLClient.OlapUtilities.Member GetMember(object olapApplication) => _member;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> GetMembers(object application) => _member == null ? new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>() : new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> { _member };
        public dynamic IsCurrentView { get; set; }
        public global::FPMXLClient.Common.MemberOffsetParameters OffsetParameters { get; set; }
        public object Operator { get; set; }
        public global::FPMXLClient.Tasks.MemberPropertyParameters PropertyParameters { get; set; }
        public enum LogicalOperator { NONE, AND, OR }
    }
}
