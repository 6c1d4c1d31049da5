// Stand-in for FPMXLClient.EvdreManagement.EvdreReader, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreReader
    {
        public EvdreReader(global::Microsoft.Office.Interop.Excel.Range sender, string connectionName, global::Microsoft.Office.Interop.Excel.Range arg2, global::Microsoft.Office.Interop.Excel.Range arg3) {  }
        public void BuildRanges(global::FPMXLClient.OlapUtilities.OlapApplication olapApplication) { }
        public void CheckRangesValidity() { }
        public global::FPMXLClient.ReportManagement.EvdreReport GetEvdreItem() => default;
        public event System.EventHandler<global::FPMXLClient.Common.CustomEventArgs.LoadBoxEventArgs> LoadingUIHide;
        public event System.EventHandler<global::FPMXLClient.Common.CustomEventArgs.LoadBoxEventArgs> LoadingUIShow;
    }
}
