// Stand-in for FPMXLClient.UILayer.DataManagerUI.Controls.Browser.FileBrowserUserControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.DataManagerUI.Controls.Browser
{
    public partial class FileBrowserUserControl
    {
        public void AddFilters(object arg0) { }
        public dynamic DialogType { get; set; }
        public dynamic FolderPath { get; set; }
        public void Initialize(global::FPMXLClient.Connection.ICatalogConnection connection, System.Collections.Generic.List<global::FPMXLClient.Common.BPC10Team> allTeams, object reporting, object reportingAdministration, object arg4) { }
        public global::FPMXLClient.XLServices.Data.Files.Model.FileInfo[] SelectedFiles { get; set; }
        public event EventHandler SelectionCommited;
        public event EventHandler SelectionIsNotValid;
        public event EventHandler SelectionIsValid;
    }
}
