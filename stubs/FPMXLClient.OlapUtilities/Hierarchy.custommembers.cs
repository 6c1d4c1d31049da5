// Stand-in for FPMXLClient.OlapUtilities.Hierarchy (the product's OLAP library, not in the repository): the custom members
// that a document (a sheet, whichever wrapper names it) defines on the hierarchy, in the order they were added.
using System.Collections.Generic;

namespace FPMXLClient.OlapUtilities
{
    public partial class Hierarchy
    {
        private readonly Dictionary<object, List<CustomMember>> _documentCustomMembers = new Dictionary<object, List<CustomMember>>();

        // The document itself (the worksheet) stands for the wrappers made of it.
        private static object DocumentKey(object document) =>
            (document as global::FPMXLClient.Common.IOfficeDocument)?.GetOfficeDocument()
            ?? (document as global::FPMXLClient.Office.IOfficeConnectionContainer)?.GetOfficeDocument() ?? document;

        // The documents that have defined custom members on the hierarchy (those since removed too).
        internal IEnumerable<object> Documents => _documentCustomMembers.Keys;

        public List<CustomMember> GetCustomMembers(object document) =>
            _documentCustomMembers.TryGetValue(DocumentKey(document), out var members) ? new List<CustomMember>(members) : new List<CustomMember>();

        public void AddCustomMember(object document, CustomMember member)
        {
            var key = DocumentKey(document);
            if (!_documentCustomMembers.ContainsKey(key))
                _documentCustomMembers[key] = new List<CustomMember>();
            member.Hierarchy = this;
            member.Dimension = Parent;
            _documentCustomMembers[key].Add(member);
        }

        public void RemoveCustomMember(object document, CustomMember member)
        {
            if (_documentCustomMembers.TryGetValue(DocumentKey(document), out var members))
                members.Remove(member);
        }
    }
}
