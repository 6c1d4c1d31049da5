// Stand-in for the work status dimensions provider of a planning server's model, part of a library of the product that the
// repository does not hold: the model's work status dimensions and the state kept for a context (LocalServer.Workstatus.cs).
// A work status tuple takes, for each work status dimension, the member given for it, else the context member.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.Connection
{
    public class BPC10WorkstatusDimensionsProvider : IWorkstatusDimensionsProvider
    {
        private readonly ConnectionImpl _connection;
        private readonly string _environment;
        private readonly string _model;

        public BPC10WorkstatusDimensionsProvider(ConnectionImpl connection, string applicationName)
        {
            _connection = connection;
            _environment = connection.LiveAppSetName;
            _model = _environment == null ? null : LocalServer.Instance.GetModelOf(_environment, applicationName);
            DefaultOlapApplication = connection.GetApplication((object)applicationName);
            WorkstatusCache = new States(this);
        }

        public object DefaultOlapApplication { get; }

        public IList<string> Dimensions => _model == null ? new List<string>() : LocalServer.Instance.GetWorkstatusDimensions(_environment, _model);

        public bool HasWorkstatus => Dimensions.Count > 0;

        public dynamic WorkstatusCache { get; }

        public EpmTuple BuildWorkstatusTuple(OlapApplication olapApp, List<Member> lstMembers)
        {
            var tuple = new EpmTuple();
            foreach (var name in Dimensions)
            {
                var dimension = olapApp.GetDimensionList().FirstOrDefault(d => string.Equals(d.ID, name, StringComparison.OrdinalIgnoreCase));
                var member = lstMembers?.FirstOrDefault(m => m != null && m.Dimension == dimension)
                    ?? (dimension == null ? null : dimension.GetCurrentViewMember(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Complete, olapApp) as Member);
                if (member != null)
                    tuple.Add(member);
            }
            return tuple;
        }

        // The state kept for a work status tuple; a context given no state has a state with no name.
        public sealed class States
        {
            private readonly BPC10WorkstatusDimensionsProvider _provider;

            internal States(BPC10WorkstatusDimensionsProvider provider) { _provider = provider; }

            public WorkstatusInfo this[WorkstatusTuple tuple]
            {
                get
                {
                    var given = LocalServer.Instance.GetWorkstatus(_provider._environment, _provider._model, tuple.Members);
                    return new WorkstatusInfo { CurrentState = new WorkstatusState { Name = given?.Item1, LastModifiedBy = given?.Item2, LastModifiedTime = given?.Item3 } };
                }
            }
        }
    }
}
