// Stand-in for FPMXlClientCli.IManagedFacade, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXlClientCli
{
    public partial interface IManagedFacade
    {
        void ClearCache();
        void ClearEVPROCache();
        void ClearEVPROCacheForSpecificConnection(object connectionName);
    }
}
