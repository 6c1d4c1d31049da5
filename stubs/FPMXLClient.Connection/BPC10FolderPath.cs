// Stand-in for FPMXLClient.Connection.BPC10FolderPath, part of a library of the product that the repository does not hold:
// a folder of the server's file store (team, module, sub-module, sub-folder), as the files management calls name it.
using System;

namespace FPMXLClient.Connection
{
    public partial class BPC10FolderPath
    {
        public BPC10FolderPath(string teamId, object module, object subModule, string subFolder)
        {
            TeamId = teamId;
            if (module is global::FPMXLClient.Common.BPC10Module m) Module = m;
            if (subModule is global::FPMXLClient.Common.BPC10SubModule s) SubModule = s;
            SubFolder = subFolder;
        }
        public BPC10FolderPath() {  }
        public BPC10FolderPath Clone() => (BPC10FolderPath)MemberwiseClone();
        public global::FPMXLClient.Common.BPC10Module Module { get; set; }
        public string SubFolder { get; set; }
        public global::FPMXLClient.Common.BPC10SubModule SubModule { get; set; }
        public string TeamId { get; set; }
        public virtual string UIPath
        {
            get { return string.Join("/", new[] { TeamId, SubModule.ToString(), SubFolder }); }
            set { }
        }
    }
}
