// Stand-in for FPMXLClient.DataManager.UI.Classes.UIScheduleManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.UI.Classes
{
    public partial class UIScheduleManager
    {
        public static dynamic GetScheduleDetail(object arg0) => default;
    }
}
