// Stand-in for FPMXLClient.DataManager.Core.CustomExpandPreferences, part of a library of the product that the repository does not hold.
// The user's choice for the "member and descendants (levels)" expansion: how many levels below the expanded member it
// shows, kept with the user's preferences (UserPreferenceStore).
using System;
using FPMXLClient.Persistence;

namespace FPMXLClient.DataManager.Core
{
    public partial class CustomExpandPreferences
    {
        public int Levels { get => Math.Max(1, UserPreferenceStore.Get("ExpandLevels", 1)); set => UserPreferenceStore.Set("ExpandLevels", value); }
    }
}
