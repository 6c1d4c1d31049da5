// Stand-in for FPMXLClient.Common.EPMSuppressParams, part of a library of the product that the repository does not hold.
// What an =EPMSuppress(reports, isRow, definition, suppressZero) formula asks: the empty tuples of the reports' axis (rows
// when IsDownAxis) are left out at a layout when the definition takes that axis in (Both; Down the rows, Up the columns;
// None neither); with suppressZero a zero counts as empty. A formula for the same reports and axis replaces the one before.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Common
{
    public partial class EPMSuppressParams
    {
        private static readonly string[] Definitions = { "Both", "Down", "Up", "None" };

        public EPMSuppressParams(List<string> requestedReports, bool isDownAxis, string suppressDefinition, bool suppressZero)
        {
            Reports = requestedReports ?? new List<string>();
            IsDownAxis = isDownAxis;
            Definition = suppressDefinition ?? string.Empty;
            SuppressZero = suppressZero;
        }
        public List<string> Reports { get; }
        public bool IsDownAxis { get; }
        public string Definition { get; }
        public bool SuppressZero { get; }
        // Whether the request leaves the empty tuples of its axis out.
        public bool Suppresses => string.Equals(Definition, "Both", StringComparison.OrdinalIgnoreCase)
            || string.Equals(Definition, IsDownAxis ? "Down" : "Up", StringComparison.OrdinalIgnoreCase);
        public bool Equals(EPMSuppressParams item) => item != null && item.IsDownAxis == IsDownAxis && item.Reports.OrderBy(r => r).SequenceEqual(Reports.OrderBy(r => r));
        public static bool IsValidForReport(global::FPMXLClient.ReportManagement.IDynamicReport rep, EPMSuppressParams requestedInfoParams, out string errorMessge)
        {
            bool valid = Definitions.Contains(requestedInfoParams.Definition, StringComparer.OrdinalIgnoreCase);
            errorMessge = valid ? null : "The suppression must be one of " + string.Join(", ", Definitions) + ".";
            return valid;
        }
    }
}
