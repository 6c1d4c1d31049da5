// Stand-in for FPMXLClient.Connection.UserPreferenceHelper, part of a library of the product that the repository does not hold.
// The connection-side user preferences, kept with the others by UserPreferenceHelperBase (an XML file of name/value
// pairs in the user's application-data folder): the last connection and application used, the context favourites of
// a model (for its environment and connected user; loaded again when a connection builds that model), the data source
// folders, the sizes of dialogs and panes, and the one instance of the expand preferences and of the default sheet options.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FPMXLClient.Persistence;

namespace FPMXLClient.Connection
{
    public partial class UserPreferenceHelper
    {
        private const string LastConnectionName = "LastConnectionName";
        private const string LastApplicationPrefix = "LastApplicationName.";
        private const string DialogSizePrefix = "DialogSize.";
        private const string ContextFavoritesPrefix = "ContextFavorites.";

        private static global::FPMXLClient.DataManager.Core.CustomExpandPreferences _customExpandPreferences;
        private static global::FPMXLClient.ReportManagement.SheetOptions _defaultSheetOptions;

        /// <summary>The name under which a connection is kept: its persisted name, else its display name.</summary>
        public static string GetConnectionName(object connectionDescriptor)
        {
            var descriptor = connectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor;
            if (descriptor == null)
            {
                return null;
            }

            string name = descriptor.GetPersistName();
            return string.IsNullOrEmpty(name) ? descriptor.GetDisplayName() : name;
        }

        public static global::FPMXLClient.DataManager.Core.CustomExpandPreferences GetCustomExpandPreferences()
        {
            return _customExpandPreferences ?? (_customExpandPreferences = new global::FPMXLClient.DataManager.Core.CustomExpandPreferences());
        }

        public static global::FPMXLClient.ReportManagement.SheetOptions GetDefaultSheetOptions()
        {
            return _defaultSheetOptions ?? (_defaultSheetOptions = new global::FPMXLClient.ReportManagement.SheetOptions());
        }

        // The name under which a model's favourites are kept: its environment, the connected user and the model.
        private static string ContextFavoritesName(global::FPMXLClient.OlapUtilities.OlapApplication application) =>
            ContextFavoritesPrefix + (application.Parent as BPC10Appset)?.Name + "|" + ((application.Parent as BPC10Appset)?.User as BPC10User)?.Name + "|" + application.ApplicationName;

        /// <summary>Gives a model the favourites kept for it: each one its name, then its members' unique names.</summary>
        public static void LoadContextFavorites(global::FPMXLClient.OlapUtilities.OlapApplication application)
        {
            foreach (var favorite in UserPreferenceStore.Get(ContextFavoritesName(application), new List<string>()).Select(f => f.Split('\t')))
                application.CurrentViewFavoriteManager.Add(favorite[0], favorite.Skip(1).Select(application.GetMemberFromUniqueName).Where(m => m != null).ToArray());
        }

        /// <summary>Keeps the connection and the application last used with it, and the application's favourites, and saves the preferences.</summary>
        public static void Save(string connectionName, object application)
        {
            if (string.IsNullOrEmpty(connectionName))
            {
                return;
            }

            var olapApplication = application as global::FPMXLClient.OlapUtilities.OlapApplication;
            string applicationName = olapApplication != null ? olapApplication.ApplicationName : application as string;
            UserPreferenceStore.Set(LastConnectionName, connectionName);
            UserPreferenceStore.Set(LastApplicationPrefix + connectionName, applicationName);
            var favorites = olapApplication?.CurrentViewFavoriteManager;
            if (favorites != null)
                UserPreferenceStore.Set(ContextFavoritesName(olapApplication), favorites.FavoriteNames.Select(name =>
                    string.Join("\t", new[] { name }.Concat(favorites.TryGetCurrentViewFavorite(name, out var favorite) ? favorite.Members.Select(m => m.ID) : Enumerable.Empty<string>()))).ToList());
            UserPreferenceHelperBase.Save();
        }

        public static void SetDataSourceFolders(List<string> dataSourceFolders)
        {
            UserPreferenceHelperBase.DataSourceFolders = dataSourceFolders;
            UserPreferenceHelperBase.Save();
        }

        /// <summary>Keeps the size of a dialog or pane (a zero height keeps the height saved before).</summary>
        public static void SetDialogSize(string name, int width, int height)
        {
            if (height == 0 && TryGetDialogSize(name, out int _, out int savedHeight))
            {
                height = savedHeight;
            }

            UserPreferenceStore.Set(DialogSizePrefix + name, string.Format(CultureInfo.InvariantCulture, "{0},{1}", width, height));
            UserPreferenceHelperBase.Save(false);
        }

        public static bool TryGetDialogSize(string name, out int xSize, out int ySize)
        {
            xSize = 0;
            ySize = 0;
            string[] parts = (UserPreferenceStore.Get<string>(DialogSizePrefix + name, null) ?? string.Empty).Split(',');
            return parts.Length == 2
                && int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out xSize)
                && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out ySize);
        }
    }
}
