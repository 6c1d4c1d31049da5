// Stand-in for the element type of the variable list of a planning function or sequence (IOfficePlanningFunction /
// IOfficePlanningSequence.Variables), part of a library of the product that the repository does not hold: a variable
// with the application it belongs to. The type's own name is not in src/; this one names what it holds.
namespace FPMXLClient.Office
{
    public class PlanningObjectVariable
    {
        public global::FPMXLClient.OlapUtilities.Variables.IVariable Variable { get; set; }
        public global::FPMXLClient.OlapUtilities.IOlapApplication Application { get; set; }
    }
}
