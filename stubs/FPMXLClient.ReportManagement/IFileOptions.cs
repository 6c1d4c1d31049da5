// Stand-in for FPMXLClient.ReportManagement.IFileOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial interface IFileOptions
    {
        bool ClearDataOnSave { get; }
        bool RefreshOnOpen { get; }
        void Save();
        bool WorkbookProtected { get; set; }
        string WorkbookPwd { get; set; }
    }
}
