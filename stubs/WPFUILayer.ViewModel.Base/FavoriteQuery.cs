// Stand-in for WPFUILayer.ViewModel.Base.FavoriteQuery, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.Base
{
    public partial class FavoriteQuery
    {
        public FavoriteQuery(string queryName, string description, object arg2, System.DateTime now, object querySelector) {  }
        public bool AddFavorite(global::FPMXLClient.Connection.ICatalogConnection connection) => default;
        public bool RemoveFavorite(global::FPMXLClient.Connection.ICatalogConnection connection) => default;
        public void UpdateLatestExecution(global::FPMXLClient.Connection.ICatalogConnection connection) { }
    }
}
