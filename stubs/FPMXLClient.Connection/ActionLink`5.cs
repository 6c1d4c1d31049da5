// Stand-in for FPMXLClient.Connection.ActionLink, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ActionLink<T1, T2, T3, T4, T5> : global::FPMXLClient.Connection.ActionLink
    {
    }
}
