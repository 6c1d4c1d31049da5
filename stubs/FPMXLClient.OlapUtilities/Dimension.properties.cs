// Stand-in for FPMXLClient.OlapUtilities.Dimension and Member (the product's OLAP library, not in the repository): the
// properties a dimension of the server's model has, and a member's value of each: ID (its id), DESCRIPTION (its
// description) and one per hierarchy, named as the hierarchy, whose value is the member's parent in it; and a member's
// neighbours on a level (EVTIM).
using System;
using System.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class Dimension
    {
        // The dimension's properties: ID, DESCRIPTION, then one per hierarchy.
        internal System.Collections.Generic.List<Property> ModelProperties() =>
            new[] { "ID", "DESCRIPTION" }.Concat(Hierarchies.Select(h => h.Code as string))
                .Select(n => new Property { Name = n, Caption = n, NameWithoutBrackets = n }).ToList();

        // The property shown for the dimension's members: the one of that name, the ID when none is named.
        public dynamic FindDisplayProperty(string name) => FindProperty(name ?? "ID");

        // The dimension's property of that name (case-insensitive); null when it has none.
        public dynamic FindProperty(string arg0) =>
            string.IsNullOrEmpty(arg0) ? null : ModelProperties().FirstOrDefault(p => string.Equals(p.Name, arg0, StringComparison.OrdinalIgnoreCase));
    }

    public partial class Member
    {
        // The member offsetValue places after (before, when negative) this one among the members of its hierarchy on the
        // level given (this member's own when none), counted from this member or its ancestor on that level; null past the ends.
        public dynamic GetMemberOffSet(int offsetValue, System.Nullable<ushort> levelFormula)
        {
            int level = levelFormula ?? LevelNum;
            var start = this;
            while (start != null && start.LevelNum > level)
                start = start.Parent as Member;
            var members = Hierarchy?.Members.Where(m => m.LevelNum == level).ToList();
            int index = start == null || members == null ? -1 : members.FindIndex(m => string.Equals(m.ID, start.ID, StringComparison.OrdinalIgnoreCase));
            return index < 0 || index + offsetValue < 0 || index + offsetValue >= members.Count ? null : members[index + offsetValue];
        }

        public object GetDisplayPropertyValue(object displayProperty, object activeApplication) => GetPropertyValue(displayProperty, activeApplication);

        public object GetPropertyValue(object sourceKeyProperty, object sourceApplication)
        {
            var name = (sourceKeyProperty as Property)?.Name;
            if (string.Equals(name, "ID", StringComparison.OrdinalIgnoreCase))
                return Code;
            if (string.Equals(name, "DESCRIPTION", StringComparison.OrdinalIgnoreCase))
                return Description ?? string.Empty;
            var hierarchy = ((Dimension)Dimension)?.Hierarchies.FirstOrDefault(h => string.Equals(h.Code as string, name, StringComparison.OrdinalIgnoreCase));
            var inHierarchy = hierarchy?.Members.FirstOrDefault(m => string.Equals(m.Code, Code, StringComparison.OrdinalIgnoreCase));
            return inHierarchy == null ? null : (object)((inHierarchy.Parent as Member)?.Code ?? string.Empty);
        }
    }
}
