// Stand-in for FPMXLClient.OlapUtilities.Firefly.FireflyOlapApplication, part of a library of the product that the repository does not hold.
// The filter axis of a query: the dimensions that its variables set (a variable names its dimension), and for each the
// members its variables are set to (a value may list several, joined by ';').
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.OlapUtilities.Firefly
{
    public partial class FireflyOlapApplication
    {
        private IEnumerable<global::FPMXLClient.Connection.Firefly.Variables.Variable> SetVariables =>
            (VariableContainer?.Variables ?? new List<global::FPMXLClient.OlapUtilities.Variables.IVariable>())
                .OfType<global::FPMXLClient.Connection.Firefly.Variables.Variable>().Where(v => !string.IsNullOrEmpty(v.Dimension) && !string.IsNullOrEmpty(v.Value));

        public List<dynamic> DimensionsInFilterAxis => SetVariables.Select(v => v.Dimension).Distinct(StringComparer.OrdinalIgnoreCase).Cast<dynamic>().ToList();

        // The members the query's variables on that dimension are set to; none for a dimension not on the filter axis.
        public List<string> GetFilterAxisSelectionString(object dimension)
        {
            var name = (dimension as Dimension)?.ID as string ?? Convert.ToString(dimension);
            return SetVariables.Where(v => string.Equals(v.Dimension, name, StringComparison.OrdinalIgnoreCase))
                .SelectMany(v => v.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)).Select(m => m.Trim()).ToList();
        }

        public bool IsDataEntryEnabled { get; set; }
        public bool SupportsDataEntryReadOnly { get; set; }
    }
}
