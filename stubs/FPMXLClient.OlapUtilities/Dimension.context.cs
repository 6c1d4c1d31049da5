// Stand-in for FPMXLClient.OlapUtilities.Dimension (the product's OLAP library, not in the repository): the dimension's
// member in the current view (the context), kept for each level it is set on. A level that was not set answers the
// member set last on any level, and before any, the default member of the dimension's default hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class Dimension
    {
        private readonly Dictionary<string, string> _currentViewMemberIds = new Dictionary<string, string>();
        private string _lastCurrentViewMemberId;

        public dynamic GetCurrentViewMember(object display, object application)
        {
            string id;
            if (!_currentViewMemberIds.TryGetValue(Convert.ToString(display), out id))
                id = _lastCurrentViewMemberId;
            var members = Hierarchies.SelectMany(h => h.Members);
            return (id == null ? null : members.FirstOrDefault(m => string.Equals(m.ID, id, StringComparison.OrdinalIgnoreCase)))
                ?? (DefaultHierarchy as Hierarchy)?.DefaultMember as Member ?? members.FirstOrDefault();
        }

        public void SetCurrentViewMemberId(CurrentViewUtilities.CurrentViewLevel arg0, string idMember, OlapApplication application, bool arg3) => SetCurrentViewMemberId(arg0, idMember, application);

        // The member set on the level itself (null when none), and the level cleared: the context kept with a document.
        internal string GetCurrentViewMemberIdOfLevel(object level) => _currentViewMemberIds.TryGetValue(Convert.ToString(level), out string id) ? id : null;
        internal void ClearCurrentViewMemberIdOfLevel(object level) => _currentViewMemberIds.Remove(Convert.ToString(level));

        public void SetCurrentViewMemberId(object selected, object iD, object application)
        {
            var id = iD as string ?? (iD as Member)?.ID;
            OnBeforeSetCurrentViewId?.Invoke(this, EventArgs.Empty);
            _currentViewMemberIds[Convert.ToString(selected)] = id;
            _lastCurrentViewMemberId = id;
            OnAfterSetCurrentViewId?.Invoke(this, EventArgs.Empty);
        }
    }
}
