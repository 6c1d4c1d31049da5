// Stand-in for FPMXLClient.Office.IOfficePlanningSequence, part of a library of the product that the repository does not hold.
// A planning sequence of an Office document is a planning object (the pane keeps both kinds in one list).
namespace FPMXLClient.Office
{
    public partial interface IOfficePlanningSequence : global::FPMXLClient.Common.IPlanningObject
    {
    }
}
