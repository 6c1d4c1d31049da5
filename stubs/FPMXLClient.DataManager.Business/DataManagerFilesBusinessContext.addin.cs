// Stand-in for FPMXLClient.DataManager.Business.DataManagerFilesBusinessContext, part of a library of the product that the repository does not hold:
// src/ uses it as a FilesBusinessContext (the files of the Data Manager).
using System;

namespace FPMXLClient.DataManager.Business
{
    public partial class DataManagerFilesBusinessContext : global::FPMXLClient.XLServices.Files.FilesBusinessContext
    {
    }
}
