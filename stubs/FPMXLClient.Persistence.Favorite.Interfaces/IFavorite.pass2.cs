// Stand-in for FPMXLClient.Persistence.Favorite.Interfaces.IFavorite, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence.Favorite.Interfaces
{
    public partial interface IFavorite
    {
        dynamic LatestExecution { get; }
    }
}
