// Stand-in for FPMXLClient.WindowType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public enum WindowType
    {
        ConnectionSelector,
        ParameterWindow,
        Variables,
        Catalog = ConnectionSelector,
        PropertiesCell = ParameterWindow,
        VariablesPromptView = Variables,
    }
}
