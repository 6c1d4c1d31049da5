// Stand-in for FPMXLClient.WPFUILayer.UILogic.Forms.ScheduleStatusDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.UILogic.Forms
{
    public partial class ScheduleStatusDialog : System.Windows.Forms.Form
    {
        public ScheduleStatusDialog() {  }
    }
}
