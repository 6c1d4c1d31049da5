// Stand-in for FPMXLClient.UILayer.CustomMembers.CustomMemberImportExportManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses. Load reads a custom-member file (CustomMemberFile, written by the export wizard): its
// sources and members, numbered in file order; the wizard tags the members to import and picks the destinations (connection,
// sheet); the validity step checks the tagged members (GetSelectedCustomMembersWithHierarchyName) on the destinations and hands
// its result back (CustomMembersWithHierarchyNameByValidity); Import adds each tagged member to the hierarchy of that dimension
// and code on each destination sheet, and skips one that the step marked invalid there, or that the sheet already has (same ID)
// unless AllowUpdates, which then takes the file's definition; it then keeps the custom members of each destination's model in
// their workbooks (documents, presentations) as the manager does (CustomMemberHelper.SaveCustomMembers).
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.UILayer.CustomMembers
{
    public partial class CustomMemberImportExportManager
    {
        private CustomMemberFile _file;
        private readonly HashSet<int> _tagged = new HashSet<int>();
        private readonly Dictionary<int, KeyValuePair<CustomMember, string>> _selected = new Dictionary<int, KeyValuePair<CustomMember, string>>();

        public CustomMemberImportExportManager() {  }
        public bool AllowUpdates { get; set; }
        public Dictionary<string, CustomMemberFileSource> ConnectionInfoDictionary { get; set; } = new Dictionary<string, CustomMemberFileSource>();
        public bool ContainsKey(object key) => key is int index && _tagged.Contains(index);
        public Dictionary<int, CustomMemberFileEntry> CustomMemberList { get; set; } = new Dictionary<int, CustomMemberFileEntry>();
        public Dictionary<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, Dictionary<KeyValuePair<CustomMember, string>, bool>> CustomMembersWithHierarchyNameByValidity { get; set; }

        // The tagged members, each as a custom member with the ID of its hierarchy (dimension.code), in file order.
        public List<KeyValuePair<CustomMember, string>> GetSelectedCustomMembersWithHierarchyName()
        {
            _selected.Clear();
            foreach (var index in _tagged.Where(CustomMemberList.ContainsKey).OrderBy(i => i))
            {
                var entry = CustomMemberList[index];
                _selected.Add(index, new KeyValuePair<CustomMember, string>(new CustomMember(entry.Name, entry.Caption, entry.Expression) { ID = entry.ID, IsEnabled = entry.IsEnabled }, entry.Dimension + "." + entry.Hierarchy));
            }
            return _selected.Values.ToList();
        }
        public int GetNbInvalidCustomMembers() => Checks().Count(c => !c.valid);
        public int GetNbValidCustomMembers() => Checks().Count(c => c.valid);

        public void Import()
        {
            foreach (var (entry, container, hierarchy, existing, valid) in Checks().Where(c => c.valid).ToList())
            {
                if (existing == null)
                {
                    hierarchy.AddCustomMember(container, new CustomMember(entry.Name, entry.Caption, entry.Expression) { ID = entry.ID, IsEnabled = entry.IsEnabled });
                    continue;
                }
                existing.Name = entry.Name;
                existing.Caption = entry.Caption;
                existing.Expression = entry.Expression;
                existing.IsEnabled = entry.IsEnabled;
            }
            foreach (var connection in ImportDestinations.Select(d => global::FPMXLClient.Connection.ConnectionManager.GetConnection(d.Key)).Distinct())
                CustomMemberHelper.SaveCustomMembers(connection, connection?.GetActiveApplication());
        }

        public List<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>> ImportDestinations { get; set; } = new List<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>>();
        public bool IsFileValid() => _file != null;

        public void Load(string text)
        {
            _file = CustomMemberFile.Read(text);
            _tagged.Clear();
            _selected.Clear();
            ConnectionInfoDictionary = new Dictionary<string, CustomMemberFileSource>();
            CustomMemberList = new Dictionary<int, CustomMemberFileEntry>();
            if (_file == null)
                return;
            foreach (var source in _file.Sources.Where(s => s.Key != null && !ConnectionInfoDictionary.ContainsKey(s.Key)))
                ConnectionInfoDictionary.Add(source.Key, source);
            for (int i = 0; i < _file.Members.Count; i++)
                CustomMemberList.Add(i, _file.Members[i]);
        }

        public void TagForImport(int arg0) { _tagged.Add(arg0); }
        public void UntagForImport(int arg0) { _tagged.Remove(arg0); }

        // What the validity step found for the member on the destination; true when it did not check it.
        private bool CheckedValid(KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer> destination, int index) =>
            CustomMembersWithHierarchyNameByValidity == null || !_selected.TryGetValue(index, out var member)
            || !CustomMembersWithHierarchyNameByValidity.TryGetValue(destination, out var byMember) || !byMember.TryGetValue(member, out var valid) || valid;

        // Each tagged member on each destination: the hierarchy it goes to there, the member of the same ID the sheet already
        // has, and whether it can be imported (the hierarchy is found, the sheet has no such member or updates are allowed, and the
        // validity step did not mark it invalid).
        private IEnumerable<(CustomMemberFileEntry entry, IOfficeConnectionContainer container, Hierarchy hierarchy, CustomMember existing, bool valid)> Checks()
        {
            foreach (var destination in ImportDestinations)
            {
                var application = global::FPMXLClient.Connection.ConnectionManager.GetConnection(destination.Key)?.GetActiveApplication() as OlapApplication;
                foreach (var index in _tagged.Where(CustomMemberList.ContainsKey).OrderBy(i => i))
                {
                    var entry = CustomMemberList[index];
                    var hierarchy = application?.GetAllHierarchyInfo().FirstOrDefault(h =>
                        string.Equals(h.Parent?.ID as string, entry.Dimension, StringComparison.OrdinalIgnoreCase) && string.Equals(h.Code as string, entry.Hierarchy, StringComparison.OrdinalIgnoreCase));
                    var existing = hierarchy?.GetCustomMembers(destination.Value).FirstOrDefault(m => string.Equals(m.ID, entry.ID, StringComparison.OrdinalIgnoreCase));
                    yield return (entry, destination.Value, hierarchy, existing, hierarchy != null && (existing == null || AllowUpdates) && CheckedValid(destination, index));
                }
            }
        }
    }
}
