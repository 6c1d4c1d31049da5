/*
 * Gathers the details shown for one connection: key/value properties and, for Firefly
 * applications, each filter-axis dimension with its selection strings. Every Initialize call first
 * empties both collections and then refills them from the connection and application, so nothing
 * from a previous connection remains.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Interfaces.TaskPane.Connections;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Firefly;
using WPFUILayer.ViewModel;

namespace FPMXLClient.ViewModel.TaskPane.Connections
{
    public class ConnectionItemDetailsViewModel : EPMViewModelBase, IConnectionItemDetailsViewModel
    {
        /// <summary>
        /// Both collections are created only here and are afterwards cleared and refilled, never
        /// replaced, so anything bound to them keeps the same instances.
        /// </summary>
        public ConnectionItemDetailsViewModel()
        {
            Properties = new ObservableCollection<KeyValuePair<string, string>>();
            FireflyFilters = new ObservableCollection<KeyValuePair<string, List<string>>>();
        }

        public ObservableCollection<KeyValuePair<string, List<string>>> FireflyFilters { get; private set; }

        public ObservableCollection<KeyValuePair<string, string>> Properties { get; private set; }
        
        public void Initialize(IConnection connection, IOlapApplication application)
        {
            // Passes false for isConnection, which only reaches GetInformations when the
            // descriptor is Firefly.
            Initialize(connection, application, false);
        }

        public void Initialize(IConnection connection, IOlapApplication application, bool isConnection)
        {
            Clean();
            // A null connection leaves both lists empty rather than failing.
            if (connection == null)
                return;

            InitializeProperties(connection, application, isConnection);

            // Filters are filled only when the application is a FireflyOlapApplication; other
            // applications get properties alone.
            var fireflyApplication = application as FireflyOlapApplication;
            if (fireflyApplication != null)
                InitializeFireflyFilters(fireflyApplication);
        }

        public void Clean()
        {
            Properties.Clear();
            FireflyFilters.Clear();
        }

        private void InitializeProperties(IConnection connection, IOlapApplication application, bool isConnection)
        {
            var informations = connection.ConnectionDescriptor.IsFireFly() ? connection.GetInformations(application, isConnection) : connection.GetInformations(application);
            // Null or empty informations add nothing.
            if (informations.IsNullOrEmpty())
                return;

            Properties.AddRange(informations);
        }

        private void InitializeFireflyFilters(FireflyOlapApplication application)
        {
            // Builds one entry per filter-axis dimension, in the order DimensionsInFilterAxis
            // yields them, pairing the name with its selection strings.
            var fireflyFilters =
                application.DimensionsInFilterAxis.Select(
                    dimensionName =>
                    new KeyValuePair<string, List<string>>(dimensionName,
                                                           application.GetFilterAxisSelectionString(dimensionName)));
            FireflyFilters.AddRange(fireflyFilters);
        }
    }
}
