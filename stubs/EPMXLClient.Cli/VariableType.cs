// Stand-in for EPMXLClient.Cli.VariableType, part of a library of the product that the repository does not hold.
// The kind of a query variable; src/ compares kinds and names only the undefined one, so that is the one value here.
using System;

namespace EPMXLClient.Cli
{
    public enum VariableType
    {
        Undefined,
    }
}
