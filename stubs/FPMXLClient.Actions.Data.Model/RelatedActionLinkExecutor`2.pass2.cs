// Stand-in for FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Actions.Data.Model
{
    public partial class RelatedActionLinkExecutor<T1, T2>
    {
    }
}
