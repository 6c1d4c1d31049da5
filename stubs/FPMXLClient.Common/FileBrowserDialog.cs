// Stand-in for FPMXLClient.Common.FileBrowserDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FileBrowserDialog : System.Windows.Forms.Form
    {
        public FileBrowserDialog(object connection, object arg1, object files, object browserFilters, object olapApplication) {  }
        public FileBrowserDialog(object arg0, object applicationAdministration, object conversion, object dataManagerApplication) {  }
        public void AddFilter(global::FPMXLClient.UILayer.Classes.BrowserFilter arg0) { }
        public void AddFilters(object conversionFilesBrowserFilters) { }
        public dynamic DialogType { get; set; }
        public string FileName { get; set; }
        public BPC10FilePath FilePath { get; set; }
        public dynamic FileToUpdate { get; set; }
        public dynamic FolderPath { get; set; }
        public dynamic SelectedFiles { get; set; }
        public BPC10Team SelectedTeam { get; set; }
    }
}
