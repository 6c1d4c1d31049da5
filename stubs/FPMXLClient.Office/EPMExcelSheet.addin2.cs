// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold.
// This part gives the sheet the connection-container base that src/ converts it to.
namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet : global::FPMXLClient.Connection.OfficeConnectionContainer
    {
    }
}
