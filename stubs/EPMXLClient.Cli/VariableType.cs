// Stand-in for EPMXLClient.Cli.VariableType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace EPMXLClient.Cli
{
    public partial class VariableType
    {
        public static dynamic Undefined { get; set; }
    }
}
