// Stand-in for FPMXLClient.Connection.Firefly.Variables.IVariableProviderFactory, part of a library of the product that the repository does not hold.
// The factory that src registers (VariableProviderFactory): a connection asks it for the provider of a kind.
using System;

namespace FPMXLClient.Connection.Firefly.Variables
{
    public partial interface IVariableProviderFactory
    {
        IVariableProvider CreateVariableProvider(VariableProviderType type);
    }
}
