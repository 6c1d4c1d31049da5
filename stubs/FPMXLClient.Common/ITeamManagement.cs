// Stand-in for FPMXLClient.Common.ITeamManagement, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial interface ITeamManagement
    {
        System.Collections.Generic.List<BPC10Team> GetCurrentTeams(bool arg0, bool arg1, bool arg2, bool arg3);
    }
}
