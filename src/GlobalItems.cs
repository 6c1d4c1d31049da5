using System;
using System.IO;

using FPMXLClient.Context;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.Logging;

namespace FPMXLClient
{
    class GlobalItems
    {
        #region Global Office Application creation

        private static int _wordVersion = 12;
        private static int _pptVersion = 12;

        /// <summary>
        /// Sets the office application.
        /// </summary>
        /// <param name="appObject">The app object.</param>
        public static void SetOfficeApplication(Object appObject)
        {
            IOfficeApplication appOfficeApplication = OfficeApplicationManager.CreateOfficeApplication(appObject);
            var appExcel = appOfficeApplication as ExcelApplication;
            if (appExcel != null)
            {
                ReportManagementContext.ExcelApplication = appExcel.GetApplication() as Microsoft.Office.Interop.Excel._Application;
            }

            var appWord = appOfficeApplication as WordApplication;
            if (appWord != null)
            {
                WordEvents.RegisterWordEvents(appWord);
            }

            var appPowerPoint = appOfficeApplication as PowerPointApplication;
            if (appPowerPoint != null)
            {
                PowerPointEvents.RegisterPowerPointEvents(appPowerPoint);
            }
        }

        #endregion

        #region Office Version and folder path

        public static int GetWordVersion()
        {
            return _wordVersion;
        }

        public static int GetPowerPointVersion()
        {
            return _pptVersion;
        }

        public static string GetAddInPath()
        {
            return Path.GetDirectoryName(new Uri(typeof(GlobalItems).Assembly.CodeBase).LocalPath);
        }
        #endregion

        #region Excel Compatibility check APIs

        /// <summary>
        /// Checked if the compatibility is true in the axcel options.
        /// </summary>
        /// <returns>Boolean</returns>
        public static bool CheckCompatibility()
        {
            bool result = true;
            if (ReportManagementContext.ExcelVersion > 11)
            {
                // Not supported by earlier version of Excel. No need to check as well.
                var app = OfficeApplicationManager.GetExcelApplication();
                if (app == null)
                {
                    return result;
                }
                try
                {
                    var activeWorkbook = OfficeApplicationManager.GetExcelActiveWorkbook();
                    return activeWorkbook.CheckCompatibility;
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                    // Just return the default result
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the excel used range.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <returns>Microsoft.Office.Interop.Excel.Range</returns>
        public static Microsoft.Office.Interop.Excel.Range GetExcelUsedRange(Microsoft.Office.Interop.Excel._Worksheet sheet)
        {
            if (null == sheet)
            {
                return null;
            }
            return sheet.UsedRange;
        }

        /// <summary>
        /// Gets the version of the excel
        /// to be used by the functions where
        /// we need to make a decission depending
        /// on the version of the excel
        /// </summary>
        /// <returns>Integer</returns>
        public static int GetExcelVersion()
        {
            return ReportManagementContext.ExcelVersion;
        }

        #endregion

    }
}
