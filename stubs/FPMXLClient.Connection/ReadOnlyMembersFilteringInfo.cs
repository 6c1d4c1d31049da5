// Stand-in for FPMXLClient.Connection.ReadOnlyMembersFilteringInfo, part of a library of the product that the repository does not hold.
// A report's read-only members (none for a new report, made from its application; else those of a GetOnlyMembers): a submit
// sends no data cell that stands on them (with AnyOrAll "Any" on one of them, with "All" on one of each listed dimension).
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Connection
{
    public partial class ReadOnlyMembersFilteringInfo
    {
        public ReadOnlyMembersFilteringInfo(object applicationOrGetOnlyMembers)
        {
            var members = applicationOrGetOnlyMembers as global::FPMXLClient.Common.GetOnlyMembers;
            OlapApplication = members != null ? members.OlapApplication : applicationOrGetOnlyMembers;
            AnyOrAll = (string)members?.AnyOrAll ?? "Any";
            MembersByDimension = ((Dictionary<string, List<string>>)members?.MembersByDimension ?? new Dictionary<string, List<string>>())
                .ToDictionary(d => d.Key, d => new List<string>(d.Value));
        }

        public object OlapApplication { get; }
        public string AnyOrAll { get; set; }
        public Dictionary<string, List<string>> MembersByDimension { get; }

        public object Clone() => new ReadOnlyMembersFilteringInfo(new global::FPMXLClient.Common.GetOnlyMembers(OlapApplication) { AnyOrAll = AnyOrAll, MembersByDimension = MembersByDimension });

        // Whether a data cell of that tuple is read-only.
        public bool IsReadOnly(global::FPMXLClient.Common.EpmTuple tuple)
        {
            var listed = MembersByDimension.Where(d => d.Value.Count > 0).Select(d => d.Value.Contains((string)tuple[d.Key]?.Code)).ToList();
            return listed.Count > 0 && (AnyOrAll == "All" ? listed.All(x => x) : listed.Any(x => x));
        }
    }
}
