// Stand-in for FPMXLClient.Persistence.Controller.VariablesChangedSynchronizedUiHandler, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence.Controller
{
    public partial class VariablesChangedSynchronizedUiHandler
    {
        public VariablesChangedSynchronizedUiHandler(object arg0, System.Delegate ePMExcelReportManagerRepository_VariablesChangedEvent) {  }
        public global::FPMXLClient.EvdreCommon.Entities.VariablesChangedDelegate Handler { get; set; }
    }
}
