// Stand-in for FPMXLClient.UILayer.Forms.CurrentViewPreferencesDialog, part of a library of the product that the repository
// does not hold: the context options of an application, in plain WinForms. It shows a copy of the application's
// context preferences in a property grid and the application's context favourites (the one asked for chosen); OK hands
// back the edited preferences, the favourites and the favourite chosen. No dimension's visibility or lock is changed here,
// so their lists of changes stay empty.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;

namespace FPMXLClient.UILayer.Forms
{
    public partial class CurrentViewPreferencesDialog : System.Windows.Forms.Form
    {
        public enum ContextOptionsAction { Exit, None, OpenFavoriteView, ShowContextFavorites }

        private readonly PropertyGrid _preferences = new PropertyGrid { Name = "Preferences", Dock = DockStyle.Fill, ToolbarVisible = false };
        private readonly ListBox _favorites = PlainDialog.List("Favorites", DockStyle.Right);

        public CurrentViewPreferencesDialog()
        {
            PlainDialog.Build(this, "Context Options", new Control[] { _preferences, _favorites },
                PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            _favorites.SelectedIndexChanged += (sender, e) => SelectedFavoriteName = _favorites.SelectedItem as string;
        }

        public CurrentViewFavoriteManager CurrentViewFavoriteManager { get; set; }
        public CurrentViewPreferences CurrentViewPreferences { get; set; }
        public object DialogAction { get; set; }
        public List<dynamic> DimensionLocks { get; set; } = new List<dynamic>();
        public List<dynamic> DimensionVisibilities { get; set; } = new List<dynamic>();
        public string SelectedFavoriteName { get; set; }

        public void Initialize(object app)
        {
            var application = app as global::FPMXLClient.OlapUtilities.OlapApplication;
            var kept = application?.CurrentViewPreferences ?? new CurrentViewPreferences();
            CurrentViewPreferences = new CurrentViewPreferences
            {
                DimensionPreferences = kept.DimensionPreferences.ToList(),
                ShowDimensionColor = kept.ShowDimensionColor,
                ShowDimensionName = kept.ShowDimensionName,
                ShowContextFavorites = kept.ShowContextFavorites,
                ShowContextFavoritesFirst = kept.ShowContextFavoritesFirst,
            };
            CurrentViewFavoriteManager = application?.CurrentViewFavoriteManager;
            _preferences.SelectedObject = CurrentViewPreferences;
            string asked = SelectedFavoriteName;
            PlainDialog.Fill(_favorites, CurrentViewFavoriteManager?.FavoriteNames ?? new List<string>());
            _favorites.SelectedItem = asked != null && _favorites.Items.Contains(asked) ? asked : null;
            SelectedFavoriteName = asked;
        }
    }
}
