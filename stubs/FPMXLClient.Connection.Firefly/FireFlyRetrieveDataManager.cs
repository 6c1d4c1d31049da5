// Stand-in for FPMXLClient.Connection.Firefly.FireFlyRetrieveDataManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection.Firefly
{
    public partial class FireFlyRetrieveDataManager
    {
        public FireFlyRetrieveDataManager() {  }
    }
}
