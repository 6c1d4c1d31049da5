// Stand-in for Validation of the Excel type library (Microsoft.Office.Interop.Excel): the data validation of a range's
// cells, a list of allowed values (Formula1, comma-separated) kept on each cell.
using System;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlDVType { xlValidateInputOnly = 0, xlValidateWholeNumber = 1, xlValidateDecimal = 2, xlValidateList = 3 }

    public class Validation
    {
        readonly Range _range;
        internal Validation(Range range) { _range = range; }

        // The list of the first cell; null when it has none.
        public string Formula1 => _range.Sheet.Peek(_range.Row, _range.Column)?.Validation;
        public XlDVType Type => Formula1 == null ? XlDVType.xlValidateInputOnly : XlDVType.xlValidateList;

        public void Add(XlDVType Type, object AlertStyle = null, object Operator = null, object Formula1 = null, object Formula2 = null)
        {
            if (Type != XlDVType.xlValidateList)
                throw new NotSupportedException("The in-memory Excel keeps list validations only.");
            foreach (var p in _range.CellPositions()) _range.Sheet.Cell(p.Key, p.Value).Validation = Convert.ToString(Formula1);
        }

        public void Delete()
        {
            foreach (var p in _range.CellPositions().Where(p => _range.Sheet.Peek(p.Key, p.Value) != null)) _range.Sheet.Cell(p.Key, p.Value).Validation = null;
        }
    }
}
