// Stand-in for FPMXLClient.Connection.IBPCConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IBPCConnection
    {
        global::FPMXLClient.Common.BPC10CommentConfig CommentConfigOnApplication(object applicationName);
        void Disagreggate(object activeApplication, global::FPMXLClient.UILayer.Observers.BPC10Disaggregation disaggregation);
    }
}
