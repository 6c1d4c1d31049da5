// Stand-in for the planning server's folder tree (see LocalServer.cs and LocalServer.Stores.cs): where the documents of a
// model are kept, by module and sub-module. The name of a sub-module's folder comes from the data file (<Folders>), else
// it is the sub-module's own name.
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        public sealed partial class Store
        {
            // The full path of a folder on the server: environment\model\module\team\sub-module folder\sub-folder (parts left
            // empty are left out).
            public string GetFolderPath(string model, string module, string subModule, string team, string subFolder)
            {
                var folder = Part("Folders").Elements("Folder").FirstOrDefault(f => Same((string)f.Attribute("SubModule"), subModule));
                var parts = new[] { (string)_environment.Attribute("Name"), model ?? Model, module, team, (string)folder?.Attribute("Name") ?? subModule, subFolder };
                return "\\" + string.Join("\\", parts.Where(p => !string.IsNullOrEmpty(p)));
            }
        }
    }
}
