// Stand-in for FPMXLClient.OlapUtilities.OlapApplication, part of a library of the product that the repository does not hold.
// This part asks for the names of the model's documents folders (the reports and input forms libraries): it raises
// ReportsFolderNameRequested / InputFolderNameRequested, whose handlers set the name on the application.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication
    {
        protected void RequestReportsFolderName() => ReportsFolderNameRequested?.Invoke(this, EventArgs.Empty);

        protected void RequestInputFolderName() => InputFolderNameRequested?.Invoke(this, EventArgs.Empty);
    }
}
