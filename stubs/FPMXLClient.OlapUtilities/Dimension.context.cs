// Stand-in for FPMXLClient.OlapUtilities.Dimension (the product's OLAP library, not in the repository): the dimension's
// member in the current view (the context), kept for each level it is set on. The sheet's levels (Sheet, Worksheet) and the
// workbook's (File, Book) hold the member locked on the active sheet and on its workbook (CurrentViewConteners loads them
// when a sheet or workbook is activated); the other levels are the user's selection. A lock level answers its lock; the
// Selected level answers the user's selection (set on it, else selected last on any level), never a lock; the Complete
// level (the context that the reports read) answers the sheet's lock, else the workbook's, else that selection; any other
// level answers the sheet's lock, else the workbook's, else the member selected on that level, else the member selected
// last on any level, and before any, the default member of the dimension's default hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class Dimension
    {
        private readonly Dictionary<string, string> _currentViewMemberIds = new Dictionary<string, string>();
        private string _lastCurrentViewMemberId;

        private static readonly string[] SheetLockLevels = { nameof(CurrentViewUtilities.CurrentViewLevel.Sheet), nameof(CurrentViewUtilities.CurrentViewLevel.Worksheet) };
        private static readonly string[] BookLockLevels = { nameof(CurrentViewUtilities.CurrentViewLevel.File), nameof(CurrentViewUtilities.CurrentViewLevel.Book) };
        private static bool IsLockLevel(string level) => SheetLockLevels.Contains(level) || BookLockLevels.Contains(level);
        private const string SelectedLevel = nameof(CurrentViewUtilities.CurrentViewLevel.Selected);

        // The member locked on the first of those levels that locks one (an unlocked level holds none or an empty id).
        private string LockedMemberId(IEnumerable<string> levels) => levels.Select(l => _currentViewMemberIds.TryGetValue(l, out string id) ? id : null).FirstOrDefault(id => !string.IsNullOrEmpty(id));

        public dynamic GetCurrentViewMember(object display, object application)
        {
            string level = Convert.ToString(display), id;
            if (IsLockLevel(level))
                id = LockedMemberId(new[] { level });
            else if ((id = level == SelectedLevel ? null : LockedMemberId(SheetLockLevels) ?? LockedMemberId(BookLockLevels)) == null
                && !_currentViewMemberIds.TryGetValue(level == nameof(CurrentViewUtilities.CurrentViewLevel.Complete) ? SelectedLevel : level, out id))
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
            string level = Convert.ToString(selected);
            OnBeforeSetCurrentViewId?.Invoke(this, EventArgs.Empty);
            _currentViewMemberIds[level] = id;
            if (!IsLockLevel(level))
                _lastCurrentViewMemberId = id;
            OnAfterSetCurrentViewId?.Invoke(this, EventArgs.Empty);
        }
    }
}
