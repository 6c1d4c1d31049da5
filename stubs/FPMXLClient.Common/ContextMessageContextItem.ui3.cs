// Stand-in for FPMXLClient.Common.ContextMessageContextItem, part of a library of the product that the repository does not hold.
// This part gives the type the interface that src/ adds it to lists of.
namespace FPMXLClient.Common
{
    public partial class ContextMessageContextItem : global::FPMXLClient.Context.Model.IContextItem
    {
    }
}
