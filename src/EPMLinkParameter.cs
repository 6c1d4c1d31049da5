/*
 * Holds the parts of a link to a report and its connection. GetFileName splits the report path,
 * and Clone makes a shallow copy.
 */
using System;

namespace FPMXLClient
{
    public class EPMLinkParameter : ICloneable
    {
        private const char _pd = '\\';
        private const char _wd = '/';

        public string ConnectionName
        {
            get;
            set;
        }

        public string ReportName
        {
            get;
            set;
        }

        public string DisplayName
        {
            get;
            set;
        }

        public string MemberNames
        {
            get;
            set;
        }

        public bool IsEPMPathLink
        {
            get;
            set;
        }

        /// <summary>
        /// Normalizes '/' to '\' and splits at the last separator. For example,
        /// "Reports/Sales/Q1.xlsx" gives subfolder "Reports\Sales" and file "Q1.xlsx"; without a
        /// separator the subfolder is empty. ReportName must be non-null.
        /// </summary>
        public void GetFileName(out string subFolderName, out string fileName)
        {
            string path = this.ReportName.Replace('/', '\\');
            int separatorIndex = path.LastIndexOf('\\');
            if (separatorIndex != -1)
            {
                subFolderName = path.Substring(0, separatorIndex);
                fileName = path.Substring(separatorIndex + 1);
                return;
            }
            subFolderName = string.Empty;
            fileName = path;
        }

        public object Clone()
        {
            return base.MemberwiseClone();
        }
    }
}
