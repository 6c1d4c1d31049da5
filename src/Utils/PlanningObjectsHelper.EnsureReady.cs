using FPMXLClient.Common;
using FPMXLClient.Office;

namespace FPMXLClient.Utils
{
    public static partial class PlanningObjectsHelper
    {
        /// <summary>
        /// Has the planning object manager of the active office file initialize a planning function or sequence that is not yet initialized.
        /// </summary>
        private static void EnsurePlanningObjectReady(IPlanningObject planningObject)
        {
            if (planningObject == null || planningObject.IsInitialized)
            {
                return;
            }
            if (planningObject is IOfficePlanningFunction)
            {
                Manager.EnsurePlanningFunctionIsReady((IOfficePlanningFunction)planningObject);
            }
            else if (planningObject is IOfficePlanningSequence)
            {
                Manager.EnsurePlanningSequenceIsReady((IOfficePlanningSequence)planningObject);
            }
        }
    }
}
