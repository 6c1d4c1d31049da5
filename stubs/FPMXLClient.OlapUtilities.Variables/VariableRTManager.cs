// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableRTManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableRTManager
    {
        public VariableRTManager(IVariableCaptionProvider variableCaptionProvider) {  }
        public void AddConnectionUserVaribles(global::FPMXLClient.Connection.IConnection additionalFilesConnection) { }
        public void AddExistingVariableContainers(global::FPMXLClient.OlapUtilities.Interface.IVariableContainer existingContainer) { }
        public dynamic GetVariaboleContainers() => default;
    }
}
