// Stand-in for FPMXLClient.Office.EPMExcelSheet (the product's Office library, not in the repository): the trend and
// weight planning functions over the input-ready, unlocked data cells of the destination. A trend writes the start value
// into the first cell and increases it from cell to cell, by a percentage or by a value; a weight shares the total
// (increased by a value or a percentage) among the cells in proportion to their values over the sum of the weights.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        internal List<global::Microsoft.Office.Interop.Excel.Range> InputCells(object destination) =>
            ((global::Microsoft.Office.Interop.Excel.Range)destination).Cells.Cast<global::Microsoft.Office.Interop.Excel.Range>().Where(IsInputCell).ToList();

        public void PlanningFunctionTrend(object trendIncreaseByPercentage, object sourceValue, object destination, object increaseValue, object addToExistingValues)
        {
            double value = Convert.ToDouble(sourceValue, CultureInfo.InvariantCulture);
            double increase = Convert.ToDouble(increaseValue, CultureInfo.InvariantCulture);
            bool add = Convert.ToBoolean(addToExistingValues);
            foreach (var cell in InputCells(destination))
            {
                cell.Value2 = (add ? ReadNumber(cell.Value2) : 0d) + value;
                value = Convert.ToBoolean(trendIncreaseByPercentage) ? value * (1d + increase / 100d) : value + increase;
            }
        }

        public void PlanningFunctionWeight(object increaseType, object startValue, object sumOfWeighs, object destination, object increaseValue)
        {
            double sum = Convert.ToDouble(sumOfWeighs, CultureInfo.InvariantCulture);
            if (sum == 0d)
                return;
            double start = Convert.ToDouble(startValue, CultureInfo.InvariantCulture);
            double increase = Convert.ToDouble(increaseValue, CultureInfo.InvariantCulture);
            double total = string.Equals(Convert.ToString(increaseType), "Percentage", StringComparison.OrdinalIgnoreCase) ? start * (1d + increase / 100d) : start + increase;
            foreach (var cell in InputCells(destination))
                cell.Value2 = total * ReadNumber(cell.Value2) / sum;
        }
    }
}
