// Stand-in for FPMXLClient.Actions.AddIn, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Actions
{
    public partial class AddIn
    {
        public static bool ChangeAccessModeForQuery(string queryAlias, bool isReadOnly) => default;
    }
}
