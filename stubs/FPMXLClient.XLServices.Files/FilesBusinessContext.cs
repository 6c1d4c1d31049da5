// Stand-in for FPMXLClient.XLServices.Files.FilesBusinessContext, part of a library of the product that the repository does not hold:
// its constructors (the connection to reach the server through); the calls are in FilesBusinessContext.addin.cs.
using System;

namespace FPMXLClient.XLServices.Files
{
    public partial class FilesBusinessContext
    {
        public FilesBusinessContext(object dataManagerConnection) { Connection = dataManagerConnection; }
        public FilesBusinessContext() { }
    }
}
