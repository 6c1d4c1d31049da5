// Stand-in for FPMXLClient.Common.HotShape (the product's quick-link library, not in the repository): the kind of
// cell a quick link is for and the cell it was made on (see ExcelReportHotShapesWriter).
namespace FPMXLClient.Common
{
    public partial class HotShape
    {
        public HotShapeType Type { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
    }
}
