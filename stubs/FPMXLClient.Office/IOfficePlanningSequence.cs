// Stand-in for FPMXLClient.Office.IOfficePlanningSequence, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial interface IOfficePlanningSequence
    {
        bool IsInitialized { get; }
        System.Collections.Generic.List<PlanningObjectVariable> Variables { get; }
    }
}
