// Stand-in for FPMXLClient.OlapUtilities.OlapApplication (the product's OLAP library, not in the repository): what the
// worksheet functions read of a model: its data cache (values read from the server), the dimension of a type and the
// unique caption of a member.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication
    {
        private dynamic _dataCache;

        // The model's dimension of that type (A, E, T, C, ...); null when it has none.
        public Dimension GetDimensionFromType(string strDimType, bool arg1) =>
            string.IsNullOrEmpty(strDimType) ? null : _dimensions.Find(d => string.Equals(d.DimensionType, strDimType, StringComparison.OrdinalIgnoreCase));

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
    }
}
