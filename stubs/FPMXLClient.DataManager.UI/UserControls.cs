// Stand-in for FPMXLClient.DataManager.UI.UserControls, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.UI
{
    public partial class UserControls
    {
        public enum WizzardQuestionChoice { Both, Immediately, Scheduled }
    }
}
