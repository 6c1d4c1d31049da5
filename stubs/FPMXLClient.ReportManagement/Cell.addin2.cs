// Stand-in for FPMXLClient.ReportManagement.Cell, part of a library of the product that the repository does not hold.
// The neighbour cells: a new cell one column or row away (1-based, never before the first row or column).
namespace FPMXLClient.ReportManagement
{
    public partial class Cell
    {
        public Cell Right() => new Cell { m_row = m_row, m_column = m_column + 1 };
        public Cell Left() => new Cell { m_row = m_row, m_column = System.Math.Max(1, m_column - 1) };
        public Cell Down() => new Cell { m_row = m_row + 1, m_column = m_column };
        public Cell Up() => new Cell { m_row = System.Math.Max(1, m_row - 1), m_column = m_column };
    }
}
