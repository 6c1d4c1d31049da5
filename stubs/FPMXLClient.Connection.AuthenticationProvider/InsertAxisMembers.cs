// Stand-in for FPMXLClient.Connection.AuthenticationProvider.InsertAxisMembers, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection.AuthenticationProvider
{
    public partial class InsertAxisMembers
    {
        public InsertAxisMembers() {  }
        public void Init(global::FPMXLClient.Office.IOfficeConnectionContainer officeConnectionContainer, global::FPMXLClient.Office.EPMReportManager activeEpmReportManager, global::Microsoft.Office.Interop.Excel.Range activeRange, ref bool noForceBasicWrite) { }
        public dynamic InsertInPlace { get; set; }
        public dynamic Replace { get; set; }
        public dynamic SelectionResult { get; set; }
    }
}
