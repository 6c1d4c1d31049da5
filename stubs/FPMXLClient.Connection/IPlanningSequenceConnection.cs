// Stand-in for FPMXLClient.Connection.IPlanningSequenceConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IPlanningSequenceConnection
    {
        dynamic ExecutePlanningSequence(object planningSequence, bool arg1, bool arg2);
        bool ExistsPlanningSequence(object name);
        object GetPlanningSequence(object arg0, global::WPFUILayer.ViewModel.PlanningFunction.PlanningObjectsFactory factory);
        bool IsForHana { get; }
    }
}
