// Stand-in for FPMXLClient.ElementContainerViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public partial class ElementContainerViewModel
    {
        public bool AllowOpening { get; set; }
        public static dynamic BuildElementContainers(OlapUtilities.IOlapApplication application, System.Collections.Generic.List<OlapUtilities.Dimension> dimensionsToExclude, object arg2, object targetConnection, bool arg4, bool expandAll, string empty) => default;
        public dynamic Childrens { get; set; }
        public System.Collections.Generic.IEnumerable<ReportManagement.ReportManagerElement> GetReportManagerElements() => default;
        public bool HideHierarchies { get; set; }
        public bool IsLocked { get; set; }
        public int Order { get; set; }
        public dynamic ReportManagerElement { get; set; }
        public object Text { get; set; }
        public static System.Collections.Generic.List<dynamic> TraverseRecursively(System.Linq.IOrderedEnumerable<ElementContainerViewModel> arg0) => default;
        public void Update() { }
        public void UpdatesOnSelectedElementsChanged(object connection) { }
    }
}
