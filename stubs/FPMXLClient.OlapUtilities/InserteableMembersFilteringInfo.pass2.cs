// Stand-in for FPMXLClient.OlapUtilities.InserteableMembersFilteringInfo, part of a library of the product that the repository does not hold.
// A copy of the filter, and its serialization (InserteableMembersFilteringInfo.cs).
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class InserteableMembersFilteringInfo
    {
        public object Clone() => new InserteableMembersFilteringInfo { HierarchyToCellInfos = HierarchyToCellInfos.ToList() };
        public string GetSerializationString() =>
            new XElement("Filter", HierarchyToCellInfos.Select(p => new XElement("Hierarchy", new XAttribute("Id", (string)p.Key.ID),
                ((System.Collections.Generic.IEnumerable<global::FPMXLClient.ReportManagement.CellInfo>)p.Value).Select(c => new XElement("Member", new XAttribute("Id", c.GetMemberInfo().ID)))))).ToString(SaveOptions.DisableFormatting);
    }
}
