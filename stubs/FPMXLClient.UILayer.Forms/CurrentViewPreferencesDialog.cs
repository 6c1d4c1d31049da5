// Stand-in for FPMXLClient.UILayer.Forms.CurrentViewPreferencesDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class CurrentViewPreferencesDialog
    {
        public global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewFavoriteManager CurrentViewFavoriteManager { get; set; }
        public dynamic CurrentViewPreferences { get; set; }
        public object DialogAction { get; set; }
        public System.Collections.Generic.List<dynamic> DimensionLocks { get; set; } = new System.Collections.Generic.List<dynamic>();
        public System.Collections.Generic.List<dynamic> DimensionVisibilities { get; set; } = new System.Collections.Generic.List<dynamic>();
        public void Initialize(object app) { }
        public string SelectedFavoriteName { get; set; }
        public enum ContextOptionsAction { Exit, None, OpenFavoriteView, ShowContextFavorites }
    }
}
