// Stand-in for FPMXLClient.Common.EPMExcelReportManager, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMExcelReportManager : global::FPMXLClient.Office.EPMReportManager
    {
    }
}
