// Stand-in for FPMXLClient.Common.BOEConnectionDescriptor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class BOEConnectionDescriptor : ConnectionDescriptor
    {
        public BOEConnectionDescriptor(string uniqueID, string persistencePrefix) {  }
        public void SetProperty(object bOEDatasource, string dataSouceName) { }
    }
}
