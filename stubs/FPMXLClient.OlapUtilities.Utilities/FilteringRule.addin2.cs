// Stand-in for FPMXLClient.OlapUtilities.Utilities.FilteringRule, part of a library of the product that the repository
// does not hold: the dimension a rule filters, and whether a text is a comparison operator (the symbolic ones).
using System.Linq;

namespace FPMXLClient.OlapUtilities.Utilities
{
    public partial class FilteringRule
    {
        private static readonly string[] ComparisonOperators = { "=", "<>", "!=", "<", ">", "<=", ">=" };

        public global::FPMXLClient.OlapUtilities.Dimension Dimension { get; set; }

        public static bool IsAnOperator(string text) => text != null && ComparisonOperators.Contains(text.Trim());
    }
}
