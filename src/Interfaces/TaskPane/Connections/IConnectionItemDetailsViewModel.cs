/*
 * Declares a view model that shows a connection's details as observable name/value properties and
 * as filters mapping a name to a list of values. It is filled by Initialize from a connection and
 * OLAP application; one overload adds an isConnection flag.
 */
namespace FPMXLClient.Interfaces.TaskPane.Connections
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using global::FPMXLClient.Connection;
    using global::FPMXLClient.OlapUtilities;

    public interface IConnectionItemDetailsViewModel
    {
        ObservableCollection<KeyValuePair<string, string>> Properties { get; }
        ObservableCollection<KeyValuePair<string, List<string>>> FireflyFilters { get; }
        void Initialize(IConnection connection, IOlapApplication application);
        void Initialize(IConnection connection, IOlapApplication application, bool isConnection);
    }
}
