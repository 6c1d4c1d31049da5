// Stand-in for FPMXLClient.Common.BPC10Module, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public enum BPC10Module
    {
        AnalyzerOne,
        ApplicationAdministration,
        DataManagement,
        DataManager,
        Files,
        MGMT,
        Other,
        Outlook,
        Reporting,
        UrbanCenter,
    }
}
