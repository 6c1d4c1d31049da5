// Stand-in for FPMXLClient.WPFUILayer.UILogic.Forms.ScheduleStatusDialog, part of a library of the product that the repository does not hold:
// the schedules of packages and package links that the server keeps, in plain WinForms.
using System;
using System.Windows.Forms;
using FPMXLClient.DataManager.Business;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.WPFUILayer.UILogic.Forms
{
    public partial class ScheduleStatusDialog : Form
    {
        public ScheduleStatusDialog()
        {
            var schedules = PlainDialog.List("Schedules", DockStyle.Fill);
            PlainDialog.Build(this, "Schedule status", new Control[] { schedules }, PlainDialog.Button("Close", DialogResult.Cancel));
            PlainDialog.Fill(schedules, V10_BusinessContext.Instance.V10_GetScheduleList());
        }
    }
}
