// Stand-in for FPMXLClient.OlapUtilities.MetaData_Utils, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class MetaData_Utils
    {
        // A rectangle of cells given by its corners (or by a range of the sheet).
        public class RangeSingleDefinition
        {
            public RangeSingleDefinition(global::Microsoft.Office.Interop.Excel.Range range)
            {
                TopLeft = new global::FPMXLClient.ReportManagement.Cell { m_row = range.Row, m_column = range.Column };
                BottomRight = new global::FPMXLClient.ReportManagement.Cell { m_row = range.Row + range.Rows.Count - 1, m_column = range.Column + range.Columns.Count - 1 };
            }
            public RangeSingleDefinition(global::FPMXLClient.ReportManagement.Cell topLeft, global::FPMXLClient.ReportManagement.Cell bottomRight) { TopLeft = topLeft; BottomRight = bottomRight; }
            public global::FPMXLClient.ReportManagement.Cell TopLeft { get; set; }
            public global::FPMXLClient.ReportManagement.Cell BottomRight { get; set; }
            public global::Microsoft.Office.Interop.Excel.Range GetRange(global::Microsoft.Office.Interop.Excel._Worksheet sheet)
                => sheet.get_Range(sheet.Cells[TopLeft.m_row, TopLeft.m_column], sheet.Cells[BottomRight.m_row, BottomRight.m_column]);
        }
    }
}
