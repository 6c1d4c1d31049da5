// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableMemberSelectionFactory (product library): the selection of several values.
using System.Collections.Generic;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableMemberSelectionFactory
    {
        // As for one value: the OLAP engine that parses a member selection is not part of the stand-ins, no selection is built.
        public IVariableMemberSelection CreateMemberSelection(List<string> texts) => null;
    }
}
