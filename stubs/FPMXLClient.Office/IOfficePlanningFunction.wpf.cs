// Stand-in for FPMXLClient.Office.IOfficePlanningFunction, part of a library of the product that the repository does not hold.
// A planning function of an Office document is a planning object (the pane keeps both kinds in one list).
namespace FPMXLClient.Office
{
    public partial interface IOfficePlanningFunction : global::FPMXLClient.Common.IPlanningObject
    {
    }
}
