// Stand-in for FPMXLClient.OlapUtilities.OlapApplication (the product's OLAP library, not in the repository): what the
// worksheet functions read of a model: its data cache (values read from the server), the dimension of a type, the
// properties and the current-view preferences of a dimension and the
// unique caption of a member; the value a send function (EVSND) sends to the server, the comment EVCOM sends.
using System;
using System.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication
    {
        private dynamic _dataCache;
        private dynamic _commentCache;
        private readonly System.Collections.Generic.Dictionary<Dimension, global::FPMXLClient.Office.CurrentViewDimensionPreferences> _dimensionPreferences = new System.Collections.Generic.Dictionary<Dimension, global::FPMXLClient.Office.CurrentViewDimensionPreferences>();

        // The model's dimension of that type (A, E, T, C, ...); null when it has none.
        public Dimension GetDimensionFromType(string strDimType, bool arg1) =>
            string.IsNullOrEmpty(strDimType) ? null : _dimensions.Find(d => string.Equals(d.DimensionType, strDimType, StringComparison.OrdinalIgnoreCase));

        // The properties of a dimension of the model (EVPRP); an unknown dimension is the function's error.
        public System.Collections.Generic.List<Property> GetPropertyList(object dimension)
        {
            var found = dimension as Dimension ?? FindDimension(dimension as string);
            if (found == null)
                throw new global::FPMXLClient.Connection.InvalidDimensionException(Convert.ToString(dimension)) { DimensionName = Convert.ToString(dimension) };
            return found.ModelProperties();
        }

        // The current-view preferences of a dimension of the model (its display property, none until set), kept per dimension.
        public dynamic GetDimensionPreferences(object takedDimension)
        {
            var dimension = takedDimension as Dimension;
            if (dimension == null)
                return null;
            global::FPMXLClient.Office.CurrentViewDimensionPreferences preferences;
            if (!_dimensionPreferences.TryGetValue(dimension, out preferences))
                _dimensionPreferences[dimension] = preferences = new global::FPMXLClient.Office.CurrentViewDimensionPreferences { Dimension = dimension };
            return preferences;
        }

        // The caption that names a member alone: its id on a planning model (isBpc) or when hierarchies are hidden, else its
        // unique name.
        public object GetUniqueCaption(object member, object arg1, object arg2, bool arg3)
        {
            var found = member as Member;
            if (found == null)
                return null;
            return arg3 || Convert.ToBoolean(arg2) ? found.Code : found.ID;
        }

        public object GetUniqueCaption(object member, object arg1, object arg2) => GetUniqueCaption(member, arg1, arg2, false);
    
        // Sends a value for the members given and the context member of each other dimension: the server keeps it for that
        // tuple (its model's data), in place of the value it kept, or refuses it (LocalServer.Values.cs).
        public void SetValue(System.Collections.Generic.List<Member> memberSet, decimal cellReferenceValueDecimal, decimal previousSendedValue, object arg3)
        {
            global::FPMXLClient.Common.EpmTuple tuple = global::FPMXLClient.ReportManagement.EpmTupleManager.BuildTuple(this, memberSet.AsReadOnly());
            global::FPMXLClient.Connection.LocalServer.Instance.SetValue((Parent as global::FPMXLClient.Connection.BPC10Appset)?.Name, ApplicationName,
                global::FPMXLClient.Connection.LocalServer.MembersOf(tuple), cellReferenceValueDecimal);
        }
    
        // Sends a comment on the members given and the context member of each other dimension: the server keeps it.
        public void SetComment(System.Collections.Generic.List<Member> listMembers, string commentTextWithLimitation)
        {
            global::FPMXLClient.Common.EpmTuple tuple = global::FPMXLClient.ReportManagement.EpmTupleManager.BuildTuple(this, listMembers.AsReadOnly());
            var members = tuple.Where(m => m?.Dimension != null).ToDictionary(m => (string)m.Dimension.ID, m => m.Code, StringComparer.OrdinalIgnoreCase);
            ((global::FPMXLClient.EvdreManagement.Data.TupleDataValueCache)CommentCache).Store.AddComment(ApplicationName, members, commentTextWithLimitation, 0, string.Empty);
        }
    }
}
