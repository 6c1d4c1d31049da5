// Stand-in for FPMXLClient.Messaging.PlanningObjectBase, part of a library of the product that the repository does not hold.
// This part gives the type the planning-object interface that src/ converts it to; the values keep what is set.
namespace FPMXLClient.Messaging
{
    public partial class PlanningObjectBase : global::FPMXLClient.Common.IPlanningObject
    {
        public dynamic Alias { get; set; }
        public bool IsInitialized { get; set; }
        public dynamic Name { get; set; }
    }
}
