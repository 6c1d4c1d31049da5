// Stand-in for FPMXLClient.BPCProxy.DrillThrough.ToPage.ExcelData, part of a library of the product that the repository does not hold:
// the page that a drill-through to table answers: a title, the column names and the lines (values separated by ';'),
// or the messages of the server when the drill-through failed.
namespace FPMXLClient.BPCProxy.DrillThrough.ToPage
{
    public partial class ExcelData
    {
        public string title { get; set; }
        public string columns { get; set; }
        public string[] datas { get; set; }
        public dynamic CustomApplicationMessages { get; set; }
    }
}
