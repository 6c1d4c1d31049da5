// Stand-in for FPMXLClient.DataManager.UI.Classes.UIScheduleManager, part of a library of the product that the repository does not hold:
// the schedule the wizard's scheduler gives, as the server keeps it (its text).
using System;

namespace FPMXLClient.DataManager.UI.Classes
{
    public partial class UIScheduleManager
    {
        public static string GetScheduleDetail(object schedulerResult) => schedulerResult as string ?? string.Empty;
    }
}
