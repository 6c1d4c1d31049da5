// Stand-in for FPMXLClient.DataManager.Business.DataManagerFilesBusinessContext, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Business
{
    public partial class DataManagerFilesBusinessContext
    {
        public static DataManagerFilesBusinessContext Instance { get; } = new DataManagerFilesBusinessContext();
    }
}
