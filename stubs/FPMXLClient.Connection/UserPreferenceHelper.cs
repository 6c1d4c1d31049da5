// Stand-in for FPMXLClient.Connection.UserPreferenceHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class UserPreferenceHelper
    {
        public static dynamic GetConnectionName(object connectionDescriptor) => default;
        public static dynamic GetCustomExpandPreferences() => default;
        public static dynamic GetDefaultSheetOptions() => default;
        public static void Save(object arg0, object applicationFromEVCVW) { }
        public static void SetDataSourceFolders(object dataSourceFolders) { }
        public static void SetDialogSize(string name, int width, int arg2) { }
        public static bool TryGetDialogSize(string name, out int xSize, out int ySize) { xSize = default; ySize = default; return default; }
    }
}
