// Stand-in for FPMXLClient.Common.BPC10FilePath, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class BPC10FilePath : global::FPMXLClient.Connection.BPC10FolderPath
    {
        public BPC10FilePath(object folderPath, object fileName) {  }
        public BPC10FilePath(object arg0, object mGMT, object bpc10SubModule, string subFolder, string fileName) {  }
        public BPC10FilePath() {  }
        public string ExtraInformation { get; set; }
        public string FileName { get; set; }
        public string ResourceID { get; set; }
        public new dynamic SubModule { get; set; }
        public new dynamic TeamId { get; set; }
    }
}
