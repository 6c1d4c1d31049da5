// Stand-in for FPMXLClient.EvdreManagement.Data.TupleDataValueCache, part of a library of the product that the repository does
// not hold. This part is the data cache or the comment cache of a model (OlapApplication.DataCache, CommentCache): a tuple's
// value, or the last comment kept on members that include the tuple's, is read from the local server
// (FPMXLClient.Connection.LocalServer) for the model's environment, through the open connection that loaded the model
// (ConnectionImpl.ForData); empty when the server keeps none.
using System.Linq;

namespace FPMXLClient.EvdreManagement.Data
{
    public partial class TupleDataValueCache
    {
        private readonly global::FPMXLClient.OlapUtilities.OlapApplication _application;
        private readonly bool _comments;

        public TupleDataValueCache() { }

        public TupleDataValueCache(global::FPMXLClient.OlapUtilities.OlapApplication application, bool comments = false)
        {
            _application = application;
            _comments = comments;
        }

        // The stores of the model's environment, for the connected user.
        internal global::FPMXLClient.Connection.LocalServer.Store Store =>
            new global::FPMXLClient.Connection.LocalServer.Store(global::FPMXLClient.Connection.LocalServer.Instance.GetEnvironment(Environment), (_application.Parent as global::FPMXLClient.Connection.BPC10Appset)?.User?.Name, _application.ApplicationName);

        private string Environment => (_application?.Parent as global::FPMXLClient.Connection.BPC10Appset)?.Name;

        // Empty when nothing is set and the server keeps no value for the model.
        public bool IsEmpty() => _values.Count == 0 && (_application == null || global::FPMXLClient.Connection.LocalServer.Instance.GetModel(Environment, _application.ApplicationName)?.Element("Data")?.Elements("Value").Any() != true);

        private global::FPMXLClient.Common.DataValue Read(global::FPMXLClient.Common.EpmTuple tuple)
        {
            if (_application == null || tuple == null)
                return null;
            global::FPMXLClient.Connection.ConnectionImpl.ForData(_application);
            var members = tuple.Where(m => m?.Dimension != null).ToDictionary(m => (string)m.Dimension.ID, m => m.Code, System.StringComparer.OrdinalIgnoreCase);
            if (_comments)
                return new global::FPMXLClient.Common.DataValue((string)Store.FindComments(_application.ApplicationName, members, null).LastOrDefault()?.Element("Text"));
            var value = global::FPMXLClient.Connection.LocalServer.Instance.GetValue(Environment, _application.ApplicationName, members);
            return value.HasValue
                ? new global::FPMXLClient.Common.DataValue(value.Value)
                : new global::FPMXLClient.Common.DataValue(null) { Type = global::FPMXLClient.Common.DataValueType.Empty };
        }
    }
}
