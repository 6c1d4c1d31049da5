// Stand-in for FPMXLClient.Common.Header, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class Header
    {
        // A page-axis header: the cell it lies on and the member(s) of its cell info.
        public Header(object cellInfo, object arg1, object activeReport)
        {
            CellInfo = cellInfo as global::FPMXLClient.ReportManagement.CellInfo;
            Cell = arg1 as global::FPMXLClient.ReportManagement.Cell;
        }
        public global::FPMXLClient.ReportManagement.Cell Cell { get; set; }
        // The members, dimension and hierarchy of the header are those of its cell info (set anew when another member is put on the page axis).
        private global::FPMXLClient.ReportManagement.CellInfo _cellInfo;
        public global::FPMXLClient.ReportManagement.CellInfo CellInfo
        {
            get => _cellInfo;
            set
            {
                _cellInfo = value;
                if (value != null)
                {
                    Members = value.GetMembers(null);
                    Member = value.GetMemberInfo();
                    Dimension = value.Dimension;
                    Hierarchy = value.GetHierarchy(null);
                }
            }
        }
        public dynamic CellInfos { get; set; }
        public string CellReference { get; set; }
        public global::FPMXLClient.OlapUtilities.Dimension Dimension { get; set; }
        public global::FPMXLClient.OlapUtilities.Hierarchy Hierarchy { get; set; }
        public bool IsDynamicMembers { get; set; }
        public static bool IsDynamicSelection(object result) => default;
        public bool IsMultiMember { get; set; }
        public dynamic Member { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> Members { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>();
    }
}
