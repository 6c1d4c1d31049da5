// Stand-in for FPMXLClient.Common.FavoriteComboBox, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FavoriteComboBox
    {
        public FavoriteComboBox() {  }
        public event System.EventHandler AutoResizeCompleted;
        public void ChangeFavorite(string favoriteName) { }
        public void Init() { }
        public dynamic Items { get; set; }
        public event System.EventHandler SaveFavoriteSelected;
        public event System.EventHandler SelectedFavoriteChanged;
        public int SelectedIndex { get; set; }
        public dynamic SelectedItem { get; set; }
        public dynamic Visible { get; set; }
    }
}
