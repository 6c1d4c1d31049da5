// Stand-in for the element type of the filter list of a planning function (IOfficePlanningFunction.Filters), part of a
// library of the product that the repository does not hold: the dimension filtered and the variable holding its
// selection. The type's own name is not in src/; this one names what it holds.
namespace FPMXLClient.Office
{
    public class PlanningFunctionFilter
    {
        public global::FPMXLClient.OlapUtilities.Dimension Dimension { get; set; }
        public global::FPMXLClient.OlapUtilities.Variables.IVariable Variable { get; set; }
    }
}
