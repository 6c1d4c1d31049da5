// Stand-in for FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class CurrentViewManager
    {
        public static event EventHandler<CurrentViewMemberInfoChangedEventArgs> CurrentViewMemberInfoChanged;
        public static bool PauseCVEvents { get; set; }
        public static event System.EventHandler<CurrentViewMemberInfoChangedEventArgs> UpdateCurrentViewDisplayInfo;
    }
}
