// Stand-in for FPMXLClient.Common.VariablePersistHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class VariablePersistHelper
    {
        public static void LoadAllOfficeVariableContainers() { }
        public static void LoadOfficeVariableContainers(object arg0) { }
        public static void PersistContainers(object arg0) { }
    }
}
