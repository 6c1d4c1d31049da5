// Stand-in for FPMXLClient.XLServices.Files.FilePreview, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.XLServices.Files
{
    public partial class FilePreview
    {
        public FilePreview(global::FPMXLClient.Common.BPC10FilePath selectedPath, object dataManagerApplication) {  }
    }
}
