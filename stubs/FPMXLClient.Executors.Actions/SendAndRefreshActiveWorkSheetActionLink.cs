// Stand-in for FPMXLClient.Executors.Actions.SendAndRefreshActiveWorkSheetActionLink, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Executors.Actions
{
    public partial class SendAndRefreshActiveWorkSheetActionLink : global::FPMXLClient.Connection.ActionLink
    {
    }
}
