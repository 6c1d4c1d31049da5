// Stand-in for FPMXLClient.Office.ExcelOfficeFile, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to.
using System;

namespace FPMXLClient.Office
{
    public partial class ExcelOfficeFile : OfficeFileBase
    {
    }
}
