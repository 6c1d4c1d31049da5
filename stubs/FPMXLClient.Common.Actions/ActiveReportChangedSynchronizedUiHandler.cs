// Stand-in for FPMXLClient.Common.Actions.ActiveReportChangedSynchronizedUiHandler, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Actions
{
    public partial class ActiveReportChangedSynchronizedUiHandler
    {
        public ActiveReportChangedSynchronizedUiHandler(object arg0, System.Delegate ePMExcelReportManagerRepository_ActiveReportChangedEvent) {  }
        public global::FPMXLClient.ReportManagement.ActiveReportChangedDelegate Handler { get; set; }
    }
}
