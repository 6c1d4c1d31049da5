// Stand-in for FPMXLClient.Common.FavoriteComboBox, part of a library of the product that the repository does not hold:
// the context bar's list of the active connection's context favorites, then a last item that saves one. Picking a
// favorite raises SelectedFavoriteChanged, picking the last item SaveFavoriteSelected.
using System;
using System.Linq;
using FPMXLClient.Connection;

namespace FPMXLClient.Common
{
    public partial class FavoriteComboBox : global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewComboBox
    {
        public FavoriteComboBox() { SelectionChangeCommitted += (sender, e) => (SelectedIndex == Items.Count - 1 ? SaveFavoriteSelected : SelectedFavoriteChanged)?.Invoke(this, EventArgs.Empty); }
        public void ChangeFavorite(string favoriteName) { if (Items.IndexOf(favoriteName) >= 0) SelectedIndex = Items.IndexOf(favoriteName); }
        public void Init()
        {
            Items.Clear();
            global::FPMXLClient.OlapUtilities.OlapApplication application = ConnectionManager.HasActiveConnection() ? ConnectionManager.GetActiveConnection().GetActiveApplication() : null;
            if (application != null)
                Items.AddRange(application.CurrentViewFavoriteManager.FavoriteNames.Cast<object>().ToArray());
            Items.Add("Save context favorite...");
        }
        public event System.EventHandler SaveFavoriteSelected;
        public event System.EventHandler SelectedFavoriteChanged;
    }
}
