// Stand-in for FPMXLClient.Common.FavoriteComboBox, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FavoriteComboBox : global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewComboBox
    {
        public FavoriteComboBox() {  }
        public void ChangeFavorite(string favoriteName) { }
        public void Init() { }
        public event System.EventHandler SaveFavoriteSelected;
        public event System.EventHandler SelectedFavoriteChanged;
    }
}
