// Stand-in for FPMXLClient.Common.BPC10FilePath, part of a library of the product that the repository does not hold:
// a file of the server's file store, its folder and its name (or its resource id alone).
using System;

namespace FPMXLClient.Common
{
    public partial class BPC10FilePath : global::FPMXLClient.Connection.BPC10FolderPath
    {
        public BPC10FilePath(object folderPath, object fileName)
        {
            if (folderPath is global::FPMXLClient.Connection.BPC10FolderPath folder)
            {
                TeamId = folder.TeamId;
                Module = folder.Module;
                SubModule = folder.SubModule;
                SubFolder = folder.SubFolder;
            }
            FileName = fileName as string;
        }
        // The team is a BPC10Team, its id, or null for the user's own folder.
        public BPC10FilePath(object team, object module, object subModule, string subFolder, string fileName)
            : base((team as BPC10Team)?.Id ?? team as string, module, subModule, subFolder)
        {
            FileName = fileName;
        }
        public BPC10FilePath() {  }
        public string ExtraInformation { get; set; }
        public string FileName { get; set; }
        public string ResourceID { get; set; }
        public override string UIPath
        {
            get { return base.UIPath + "/" + FileName; }
            set { }
        }
    }
}
