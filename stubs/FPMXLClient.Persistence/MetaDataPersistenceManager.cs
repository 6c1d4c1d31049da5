// Stand-in for FPMXLClient.Persistence.MetaDataPersistenceManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public partial class MetaDataPersistenceManager
    {
        public static void Clean(string s) { }
        public static void CleanAll() { }
        public static void ResetMetadataFolderPath() { }
        public static void SetMetadataFolderPath(string sRecordingPackagePath) { }
        public static void Write(global::FPMXLClient.OlapUtilities.OlapApplication activeApplication, object arg1, string activeUserName, object arg3, global::FPMXLClient.OlapUtilities.MetaDataCacheInfo connectionProperties) { }
    }
}
