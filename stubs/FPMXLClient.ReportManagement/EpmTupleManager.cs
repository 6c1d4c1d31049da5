// Stand-in for FPMXLClient.ReportManagement.EpmTupleManager, part of a library of the product that the repository does not hold.
// Builds the tuple of the members a worksheet function names: those members, and for a full tuple the context member of
// each other dimension of the model.
using System;
using System.Linq;

namespace FPMXLClient.ReportManagement
{
    public partial class EpmTupleManager
    {
        public static global::FPMXLClient.Common.EpmTuple BuildPartialTuple(global::FPMXLClient.OlapUtilities.OlapApplication olapApp, System.Collections.ObjectModel.ReadOnlyCollection<global::FPMXLClient.OlapUtilities.Member> arg1)
        {
            var tuple = new global::FPMXLClient.Common.EpmTuple();
            tuple.AddRange(arg1.Where(m => m != null));
            return tuple;
        }

        public static dynamic BuildTuple(object olapApp, object arg1)
        {
            var application = (global::FPMXLClient.OlapUtilities.OlapApplication)olapApp;
            var tuple = BuildPartialTuple(application, (System.Collections.ObjectModel.ReadOnlyCollection<global::FPMXLClient.OlapUtilities.Member>)arg1);
            foreach (var dimension in application.GetDimensionList())
                if (tuple[dimension] == null && dimension.GetCurrentViewMember(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Complete, application) is global::FPMXLClient.OlapUtilities.Member member)
                    tuple.Add(member);
            return tuple;
        }
    }
}
