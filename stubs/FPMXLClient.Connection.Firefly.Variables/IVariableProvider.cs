// Stand-in for FPMXLClient.Connection.Firefly.Variables.IVariableProvider, part of a library of the product that the repository does not hold.
// A provider of the variables of a query that a connection opens (src's FireflyLogonVariableProvider and
// AutomationVariableProvider): the connection tells it the query, it answers the query's variable container.
using System;

namespace FPMXLClient.Connection.Firefly.Variables
{
    public partial interface IVariableProvider
    {
        global::FPMXLClient.Connection.IFireFlyConnection FireflyConnection { get; set; }
        string QueryName { get; set; }
        string QueryDisplayName { get; set; }
        global::FPMXLClient.OlapUtilities.Interface.IVariableContainer GetVariables(bool isFromCatalog);
    }
}
