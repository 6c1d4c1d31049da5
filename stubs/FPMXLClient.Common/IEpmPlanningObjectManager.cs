// Stand-in for FPMXLClient.Common.IEpmPlanningObjectManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial interface IEpmPlanningObjectManager
    {
        void AddPlanningObject(object connectionDescriptorToMoveTo, object planningObject);
        void EnsurePlanningFunctionIsReady(global::FPMXLClient.Office.IOfficePlanningFunction arg0);
        void EnsurePlanningSequenceIsReady(global::FPMXLClient.Office.IOfficePlanningSequence arg0);
        System.Collections.Generic.IDictionary<ConnectionDescriptor, System.Collections.Generic.IList<IPlanningObject>> GetPlanningObjectByConnectionsCopy();
        void RemovePlanningObject(object connectionDescriptorToRemoveFrom, object planningObject);
        event System.EventHandler Unloaded;
    }
}
