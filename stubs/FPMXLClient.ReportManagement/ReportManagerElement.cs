// Stand-in for FPMXLClient.ReportManagement.ReportManagerElement, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportManagerElement
    {
        // An element of a dimension or of one of its hierarchies, with its usage and application.
        public ReportManagerElement(object hierarchy, object none, object olapApplication)
        {
            Hierarchy = hierarchy as global::FPMXLClient.OlapUtilities.Hierarchy;
            RpDimension = hierarchy as global::FPMXLClient.OlapUtilities.Dimension ?? Hierarchy?.Parent;
            Usage = none;
            Application = olapApplication;
        }
        public dynamic Application { get; set; }
        public Cell Cell { get; set; }
        public object Clone() => default;
        public dynamic DisplayProperty { get; set; }
        public global::FPMXLClient.OlapUtilities.Hierarchy Hierarchy { get; set; }
        public dynamic MetaDataSortingInfo { get; set; }
        public dynamic NamedSet { get; set; }
        public ReportOptions ReportOptions { get; set; }
        public global::FPMXLClient.OlapUtilities.Dimension RpDimension { get; set; }
        public void SelectDefaultMember(object self) { }
        public System.Collections.Generic.List<CellInfo> SelectedMembers { get; set; } = new System.Collections.Generic.List<CellInfo>();
        public dynamic Type { get; set; }
        public dynamic Usage { get; set; }
    }
}
