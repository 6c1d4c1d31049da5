// Stand-in for FPMXLClient.DataManager.Business.DataManagerFilesBusinessContext, part of a library of the product that the repository does not hold:
// the Data Manager's files, reached through the Data Manager connection of the moment.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.DataManager.Business
{
    public partial class DataManagerFilesBusinessContext
    {
        protected override global::FPMXLClient.Connection.LocalServer.Store Server => global::FPMXLClient.Connection.LocalServer.Through(global::FPMXLClient.Connection.ConnectionManager.DataManagerConnection);
        public global::FPMXLClient.Common.BPC10Team GetCompanyTeam() => GetCurrentTeams(true, false, false, false).Skip(1).FirstOrDefault() ?? GetLocalTeam();
        public List<global::FPMXLClient.Common.BPC10Team> GetCurrentTeams(bool arg0, bool arg1, bool arg2) => GetCurrentTeams(arg0, arg1, arg2, false);
    }
}
