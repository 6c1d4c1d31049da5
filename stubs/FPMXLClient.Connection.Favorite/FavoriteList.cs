// Stand-in for FPMXLClient.Connection.Favorite.FavoriteList, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection.Favorite
{
    public partial class FavoriteList
    {
        public static dynamic GetInstance(object connectionDescriptor) => default;
    }
}
