// Stand-in for FPMXLClient.Common.ExcelLimitException, part of a library of the product that the repository does not hold:
// thrown when a report would go beyond the limits of a worksheet.
using System;

namespace FPMXLClient.Common
{
    public partial class ExcelLimitException : System.Exception
    {
    }
}
