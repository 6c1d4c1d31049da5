// Stand-in for FPMXLClient.OlapUtilities.InserteableMembersFilteringInfo, part of a library of the product that the repository does not hold.
// A filter of members: for each hierarchy (a pair of the hierarchy and its members' cell infos), the members it keeps.
// Its serialization is <Filter><Hierarchy Id="..."><Member Id="unique name"/>...</Hierarchy>...</Filter>; loaded on a
// model, an unknown hierarchy or member is refused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class InserteableMembersFilteringInfo : ICloneable
    {
        public System.Collections.Generic.List<dynamic> HierarchyToCellInfos { get; set; } = new System.Collections.Generic.List<dynamic>();

        // The members kept for a hierarchy, in place of those it kept before.
        public void SetMembers(Hierarchy hierarchy, IEnumerable<Member> members)
        {
            HierarchyToCellInfos.RemoveAll(p => ReferenceEquals(p.Key, hierarchy));
            var cells = members.Select(m => new global::FPMXLClient.ReportManagement.CellInfo(m)).ToList();
            if (cells.Count > 0)
                HierarchyToCellInfos.Add(new KeyValuePair<Hierarchy, List<global::FPMXLClient.ReportManagement.CellInfo>>(hierarchy, cells));
        }

        public static dynamic LoadFromSerialization(object arg0, object app, string filter)
        {
            var application = (OlapApplication)app;
            var info = new InserteableMembersFilteringInfo();
            foreach (var element in XDocument.Parse(filter).Root.Elements("Hierarchy"))
            {
                var id = (string)element.Attribute("Id");
                Hierarchy hierarchy = application.GetHierarchyInfo(id) ?? throw new global::FPMXLClient.Common.InvalidArgException("The model has no hierarchy " + id + ".");
                info.SetMembers(hierarchy, element.Elements("Member").Select(m => application.GetMemberFromUniqueName((string)m.Attribute("Id"))
                    ?? throw new global::FPMXLClient.Common.InvalidArgException("The model has no member " + (string)m.Attribute("Id") + ".")));
            }
            return info;
        }
    }
}
