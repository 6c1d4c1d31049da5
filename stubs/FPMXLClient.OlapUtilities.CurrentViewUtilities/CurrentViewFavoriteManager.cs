// Stand-in for the current-view favorite manager of an OLAP application, part of a library of the product that the
// repository does not hold (src/ reaches it as OlapApplication.CurrentViewFavoriteManager): the named favorites of
// current-view members, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class CurrentViewFavoriteManager
    {
        private readonly Dictionary<string, EpmCurrentViewFavorite> _favorites = new Dictionary<string, EpmCurrentViewFavorite>(StringComparer.OrdinalIgnoreCase);

        public List<string> FavoriteNames => _favorites.Keys.ToList();

        public void Add(string favoriteName, global::FPMXLClient.OlapUtilities.Member[] members)
        {
            _favorites[favoriteName] = new EpmCurrentViewFavorite { Members = new List<global::FPMXLClient.OlapUtilities.Member>(members ?? new global::FPMXLClient.OlapUtilities.Member[0]) };
        }

        public bool Delete(string favoriteName) => favoriteName != null && _favorites.Remove(favoriteName);

        public bool TryGetCurrentViewFavorite(string favoriteName, out EpmCurrentViewFavorite favorite)
        {
            favorite = null;
            return favoriteName != null && _favorites.TryGetValue(favoriteName, out favorite);
        }
    }
}
