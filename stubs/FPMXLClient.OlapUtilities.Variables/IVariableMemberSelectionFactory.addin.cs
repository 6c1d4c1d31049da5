// Stand-in for FPMXLClient.OlapUtilities.Variables.IVariableMemberSelectionFactory, part of a library of the product that the repository does not hold:
// the selection of several values (EPMFireFlyAutomationManager passes the values of a multiple selection as a list).
using System.Collections.Generic;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial interface IVariableMemberSelectionFactory
    {
        IVariableMemberSelection CreateMemberSelection(List<string> texts);
    }
}
