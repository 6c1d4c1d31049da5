// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableMemberSelectionFactory (product library): the IVariableMemberSelectionFactory service that ObjectHelper registers.
namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableMemberSelectionFactory : IVariableMemberSelectionFactory
    {
        // The OLAP engine that parses a member selection is not part of the stand-ins: no selection is built.
        public IVariableMemberSelection CreateMemberSelection(string text) => null;
    }
}
