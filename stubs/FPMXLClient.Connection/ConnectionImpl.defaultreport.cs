// Stand-in for FPMXLClient.Connection.ConnectionImpl (the product's connection library, not in the repository): the
// default report of a model, from the given cell: the default member of its account dimension (else its first
// dimension) in the rows, that of its time dimension (else another dimension) in the columns; none for a model
// with fewer than two dimensions.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Connection
{
    public partial class ConnectionImpl
    {
        public virtual DynamicReport CreateDefaulReport(object arg0, global::FPMXLClient.Common.IPersistHelper persistHelper, string reportId, Cell cellRef)
        {
            var application = arg0 as OlapApplication;
            var dimensions = application?.GetDimensionList() ?? new List<Dimension>();
            var rows = application?.GetAccountDimension() ?? dimensions.FirstOrDefault();
            var columns = application?.GetDimensionFromType("T", false) ?? dimensions.FirstOrDefault(d => d != rows);
            if (rows == null || columns == null || rows == columns)
                return null;
            var report = new DynamicReport(persistHelper, _connectionDescriptor, reportId, application) { OffsetRow = 1, OffsetColumn = 1 };
            report.DownAxis.InitFromDimSelection(Selection(application, rows));
            report.DownAxis.TopLeft = new Cell(cellRef.GetRow() + 1, cellRef.GetCol());
            report.AcrossAxis.InitFromDimSelection(Selection(application, columns));
            report.AcrossAxis.TopLeft = new Cell(cellRef.GetRow(), cellRef.GetCol() + 1);
            return report;
        }

        private List<List<CellInfo>> Selection(OlapApplication application, Dimension dimension) =>
            new List<List<CellInfo>> { new List<CellInfo> { new CellInfo(application.GetDefaultMember(dimension), GetDefaultExpansion()) } };
    }
}
