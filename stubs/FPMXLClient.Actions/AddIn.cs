// Stand-in for FPMXLClient.Actions.AddIn, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses. The access mode of an opened query is changed on the planning connection it is opened
// on (FireflyConnection.bw.cs); the connections' listeners are told.
using System;

namespace FPMXLClient.Actions
{
    public partial class AddIn
    {
        public static bool ChangeAccessModeForQuery(string queryAlias, bool isReadOnly)
        {
            var container = global::FPMXLClient.Office.FunctionUtils.GetVariableContainer(queryAlias)
                ?? throw new ArgumentException(string.Format("The Query Alias '{0}' is invalid.", queryAlias));
            global::FPMXLClient.Connection.IConnection connection = global::FPMXLClient.Office.FunctionUtils.GetQueryConnectionFromVariableContainer(container);
            var planning = connection as global::FPMXLClient.Connection.Interface.IPlanningFunctionConnection
                ?? throw new ArgumentException("A Planning-Enabled connection is expected.");
            bool changed = planning.ChangeQueryAccessMode(connection.GetApplication((object)container.ApplicationName), isReadOnly, new System.Collections.Generic.List<string>());
            if (changed)
                global::FPMXLClient.Connection.ConnectionManager.OnConnectedConnectionsChanged();
            return changed;
        }
    }
}
