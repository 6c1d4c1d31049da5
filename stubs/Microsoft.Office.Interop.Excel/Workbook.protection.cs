// Stand-in for the workbook protection of _Workbook in the Excel type library (Microsoft.Office.Interop.Excel):
// Protect keeps the structure protection with its password; Unprotect refuses a wrong password, as Excel does.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public partial class _Workbook
    {
        private string _protectionPassword;

        public bool ProtectStructure { get; private set; }

        public void Protect(object Password = null, object Structure = null, object Windows = null)
        {
            _protectionPassword = A1.IsMissing(Password) ? null : Convert.ToString(Password);
            ProtectStructure = A1.IsMissing(Structure) || Convert.ToBoolean(Structure);
        }

        public void Unprotect(object Password = null)
        {
            if (!string.IsNullOrEmpty(_protectionPassword) && (A1.IsMissing(Password) || Convert.ToString(Password) != _protectionPassword))
                throw new System.Runtime.InteropServices.COMException("The password you supplied is not correct.", unchecked((int)0x800A03EC));
            ProtectStructure = false;
            _protectionPassword = null;
        }
    }
}
