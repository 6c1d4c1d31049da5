// Stand-in for FPMXLClient.DataManager.Business.DataManagerFilesBusinessContext, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Business
{
    public partial class DataManagerFilesBusinessContext
    {
        public object GetCompanyTeam() => default;
        public System.Collections.Generic.List<global::FPMXLClient.Common.BPC10Team> GetCurrentTeams(bool arg0, bool arg1, bool arg2, bool arg3) => default;
        public System.Collections.Generic.List<global::FPMXLClient.Common.BPC10Team> GetCurrentTeams(bool arg0, bool arg1, bool arg2) => default;
        public global::FPMXLClient.Common.FileInfoContent GetFile(global::FPMXLClient.Common.BPC10FilePath bpc10FilePath, object dataManagerApplication) => default;
    }
}
