// Stand-in for FPMXLClient.Office.IOfficePlanningFunction, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial interface IOfficePlanningFunction
    {
        dynamic Applications { get; }
        System.Collections.Generic.List<PlanningFunctionFilter> Filters { get; }
        bool IsInitialized { get; }
        System.Collections.Generic.List<PlanningObjectVariable> Variables { get; }
    }
}
