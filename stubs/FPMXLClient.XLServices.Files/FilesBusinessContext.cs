// Stand-in for FPMXLClient.XLServices.Files.FilesBusinessContext, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.XLServices.Files
{
    public partial class FilesBusinessContext
    {
        public FilesBusinessContext(object dataManagerConnection) { Connection = dataManagerConnection; }
        public FilesBusinessContext() { }
        public virtual void CreateFile(global::FPMXLClient.Common.BPC10FilePath excelFile, ref byte[] file, object dataManagerApplication) { _files[FileKey(excelFile)] = file; }
        public virtual dynamic GetCurrentTeams(bool arg0, bool arg1, bool arg2, bool arg3) => default;
        public virtual dynamic GetFile(object excelFile, object dataManagerApplication) => default;
    }
}
