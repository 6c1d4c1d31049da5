// Stand-in for FPMXLClient.Connection.Interface.IPlanningFunctionConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection.Interface
{
    public partial interface IPlanningFunctionConnection
    {
        bool ChangeAccessModeForAllQueries(bool readOnly, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.IOlapApplication> applications, System.Collections.Generic.List<string> messages);
        bool ChangeQueryAccessMode(object app, bool readOnly, System.Collections.Generic.List<string> messages);
        dynamic ExecutePlanningFunction(object planningFunction, bool arg1, bool arg2);
        bool ExistsPlanningFunction(object name);
        object GetPlanningFunction(object arg0, global::WPFUILayer.ViewModel.PlanningFunction.PlanningObjectsFactory factory);
        bool HasQueryWithDataEntryReadOnlySupport { get; }
        bool IsForHana { get; }
        void ResetData();
    }
}
