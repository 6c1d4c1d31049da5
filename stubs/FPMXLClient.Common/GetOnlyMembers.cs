// Stand-in for FPMXLClient.Common.GetOnlyMembers, part of a library of the product that the repository does not hold.
// The read-only ("get only") members of a report in XML, as SetGetOnlyMembers takes them and GetGetOnlyMembers gives them:
// <GetOnlyMembers AnyOrAll="Any"><Dimension Name="Account"><Member>REVENUE</Member></Dimension></GetOnlyMembers>.
// With "Any" a data cell is read-only when one of its members is listed, with "All" when its member of each listed
// dimension is. FromXml refuses a dimension or a member that the report's model does not have.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.Common
{
    public partial class GetOnlyMembers
    {
        public GetOnlyMembers(object olapApplication) { OlapApplication = olapApplication; }
        public object OlapApplication { get; }
        public dynamic AnyOrAll { get; set; } = "Any";
        // The codes of the read-only members by the id of their dimension.
        public dynamic MembersByDimension { get; set; } = new Dictionary<string, List<string>>();

        public static GetOnlyMembers FromXml(global::FPMXLClient.ReportManagement.IDynamicReport report, string getOnlyMembersXML)
        {
            var application = report.OlapApplication as global::FPMXLClient.OlapUtilities.OlapApplication;
            var root = XElement.Parse(getOnlyMembersXML ?? string.Empty);
            string anyOrAll = (string)root.Attribute("AnyOrAll") ?? "Any";
            if (!new[] { "Any", "All" }.Contains(anyOrAll, StringComparer.OrdinalIgnoreCase))
                throw new ArgumentException("AnyOrAll is Any or All, not " + anyOrAll + ".");
            var members = new Dictionary<string, List<string>>();
            foreach (var element in root.Elements("Dimension"))
            {
                var dimension = application?.GetDimensionInfo((object)(string)element.Attribute("Name")) as global::FPMXLClient.OlapUtilities.Dimension
                    ?? throw new ArgumentException("The model has no dimension " + (string)element.Attribute("Name") + ".");
                if (!members.TryGetValue(dimension.ID, out var ids))
                    members[dimension.ID] = ids = new List<string>();
                foreach (var name in element.Elements("Member").Select(m => m.Value.Trim()))
                    ids.Add((string)application.TryGetMemberInfo(name, dimension)?.Code ?? throw new ArgumentException("The dimension " + dimension.ID + " has no member " + name + "."));
            }
            return new GetOnlyMembers(application) { AnyOrAll = anyOrAll.Equals("All", StringComparison.OrdinalIgnoreCase) ? "All" : "Any", MembersByDimension = members };
        }

        public string ToXml() => new XElement("GetOnlyMembers", new XAttribute("AnyOrAll", (string)AnyOrAll ?? "Any"),
            ((Dictionary<string, List<string>>)MembersByDimension ?? new Dictionary<string, List<string>>())
                .Select(d => new XElement("Dimension", new XAttribute("Name", d.Key), d.Value.Select(m => new XElement("Member", m))))).ToString(SaveOptions.DisableFormatting);
    }
}
