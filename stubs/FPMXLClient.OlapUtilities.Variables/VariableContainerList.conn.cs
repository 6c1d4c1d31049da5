// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableContainerList (product library): the IVariableContainerList service that ObjectHelper registers.
namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableContainerList : IVariableContainerList
    {
    }
}
