// Stand-in for FPMXLClient.Migration.Report_Migration.FormattingMigrationManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Migration.Report_Migration
{
    public partial class FormattingMigrationManager
    {
        public FormattingMigrationManager(global::Microsoft.Office.Interop.Excel._Workbook workbook) {  }
        public void ProcessFormattingMigration() { }
    }
}
