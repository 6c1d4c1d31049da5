// Stand-in for FPMXLClient.Migration.Interfaces.WarningMessageEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Migration.Interfaces
{
    public partial class WarningMessageEventArgs
    {
        public global::FPMXLClient.UILayer.UI.Forms.ReportManagment.UnrecognizedMembers.MessageButtons Buttons { get; set; }
        public string Message { get; set; }
        public global::FPMXLClient.Common.SeverityIcon MessageBoxIcon { get; set; }
        public global::FPMXLClient.Persistence.Entities.MessageResult Result { get; set; }
        public string Title { get; set; }
    }
}
