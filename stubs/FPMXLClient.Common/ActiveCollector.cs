// Stand-in for FPMXLClient.Common.ActiveCollector, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ActiveCollector
    {
        public ActiveCollector() {  }
        public void MigrateActiveWorkbook(object migrationConnection) { }
        public void MigrateActiveWorksheet(object migrationConnection) { }
    }
}
