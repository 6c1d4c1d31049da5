// Stand-in for FPMXLClient.Common.V10_WizzardManager, part of a library of the product that the repository does not hold:
// the run wizard of a package, here one plain form in which its prompts are answered (PromptsForm).
using System;

namespace FPMXLClient.Common
{
    public partial class V10_WizzardManager
    {
        private readonly string _title;

        public V10_WizzardManager(object title, object packageId, global::FPMXLClient.Connection.Configuration config)
        {
            _title = title + " " + packageId;
            Config = config;
        }

        public global::FPMXLClient.Connection.Configuration Config { get; set; }

        // Asks the prompts; false when the user cancels.
        public bool RunWizzard()
        {
            using (var form = new global::FPMXLClient.DataManager.UI.Classes.PromptsForm(_title, Config.Prompts, false))
                return form.Ask();
        }
    }
}
