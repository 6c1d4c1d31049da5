/*
 * Provides add-in actions on the active Excel workbook: unhiding selected cells on a formatting
 * sheet, editing data validation, turning a report's local member into a custom member, spotting
 * add-in data persisted in OLE objects, and connecting queries for one kind of connection
 * descriptor. The two cell-level actions catch any exception, log it under the
 * AnalyzerOneEVFunctions category and report success as a bool. The member conversion instead lets
 * an invalid expression surface as an exception. A nested helper exposes AxHost's protected
 * picture conversions so images can pass to and from COM.
 */
#region Namespaces

using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Office.DataSubmission;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;

#endregion

namespace FPMXLClient
{
    internal static partial class AddIn
    {
        internal delegate void ShowLoadBoxDelegate(string message, bool useSharedInstance);
        internal delegate void HideLoadBoxDelegate();
        #region Activation Variables
        private static bool _bActivated = false;
        private static FPMXLClient.Forms.HelpForm _helpForm = null;
        #endregion

        public static bool UnsetSelectedCellsAsHidden()
        {
            try
            {
                // Calls HideUnhideSelectedCells with false on the active sheet. It then rebuilds
                // the formatting sheet's contextual menu from the current selection, so the menu
                // entries match the new state.
                FormattingSheet.HideUnhideSelectedCells(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet, false);
                UpdateFormattingSheetContextualMenu(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet, OfficeApplicationManager.GetExcelApplication().Selection as Range);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and becomes a false result. This includes a missing active
                // workbook, which fails on the ActiveSheet access above.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
            }
            return false;
        }

        public static bool EditDataValidation()
        {

            bool retVal = false;
            try
            {
                _Workbook activeWorkBook = OfficeApplicationManager.GetExcelActiveWorkbook();

                // With no active workbook the method returns false and changes nothing. The direct
                // cast below throws when the active sheet is not a worksheet, and the catch turns
                // that into false.
                if (activeWorkBook != null)
                {
                    _Worksheet activeWorksheet = (_Worksheet)activeWorkBook.ActiveSheet;
                    FormattingSheet.EditDataValidation(activeWorksheet);
                    retVal = true;
                }

            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, e);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Convert a localMember to a CustomMember. 
        /// Replace member auto for properties and account by the member itself
        /// Edit the report
        /// </summary>
        public static bool
            ConvertLocalMemberToCustomMember(Range range, LocalMember localMember, IDynamicReport report)
        {
            // A null argument, a report with no conversion candidate, or an empty currency code
            // from the replacement all yield false, with nothing saved or refreshed.
            if (localMember != null && report != null && range != null)
            {
                CustomMember customMember = report.GetCustomMemberCandidateForConversion(range, localMember);

                if (customMember != null)
                {
                    IConnection connection = ConnectionManager.GetConnection(report.ConnectionDescriptor);

                    // The candidate's expression is checked on the connection for the report's
                    // descriptor before any replacement is made. A rejected expression throws
                    // InvalidMDXExpressionException carrying the custom member's ID.
                    if (!connection.VerifyExpression(customMember.Expression, customMember.ID, report.ApplicationName))
                    {
                        throw new InvalidMDXExpressionException(customMember.ID);
                    }

                    string retCurrencyISOCode = report.ReplaceLocalMemberToCustomMember(range, customMember, localMember);
                    // A non-empty code is the only sign that the replacement succeeded. Only then
                    // are the custom members saved for the report's OLAP application, the local
                    // member removed by its ID, and the active report refreshed.
                    if (!string.IsNullOrEmpty(retCurrencyISOCode))
                    {
                        CustomMemberHelper.SaveCustomMembers(ConnectionManager.GetConnection(report.OlapApplication),
                                                             report.OlapApplication);
                        report.LocalMembers.Remove(localMember.ID);

                        RefreshActiveReport();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the OLE object carries add-in data. Its uncompressed text is first
        /// matched against the known serialization formats, then its uncompressed bytes are tested
        /// for a dynamic report. An object with no readable content, or content matching none of
        /// these, gives false.
        /// </summary>
        private static bool IsAnOrphanEPMControl(OLEObject oleObject)
        {
            string strOleObj = SheetPersistHelper.LoadUncompressedString(oleObject);

            if (!string.IsNullOrEmpty(strOleObj))
            {
                // Serialization not managed by the presentation layer
                if (strOleObj.Contains("IsNotAnEPMSheet")) return true;
                if (EPMReportManager.IsAConnectionDescriptorSerializedString(strOleObj)) return true;
                if (ReportSubmission.IsAReportSubmisssionSerialization(strOleObj)) return true;
                if (ReportSubmissionManager.IsAReportSubmissionManagerListSerialization(strOleObj)) return true;
                if (CustomMemberHelper.IsACustomMembersSetPersistencySerialization(strOleObj)) return true;
                if (EPMReportManager.IsAReportManagerSerialization(strOleObj)) return true;
            }

            byte[] byteOleObj = SheetPersistHelper.LoadUncompressedBytes(oleObject);

            if (byteOleObj != null)
            {
                if (DynamicReport.IsADynamicReportByteArray(byteOleObj)) return true;
            }

            return false;
        }

        /// <summary>
        /// Connect Queries and Variables.
        /// </summary>
        public static void ConnectQueries(_Workbook workbook, IConnection connection,
                                          IConnectionDescriptor connectionDescriptor)
        {
            // Only FireFly descriptors are handled. For them, the workbook's variable containers
            // are loaded before queries and variables are selected. For any other descriptor the
            // call does nothing.
            if (connectionDescriptor.IsFireFly())
            {
                VariablePersistHelper.LoadOfficeVariableContainers(new ExcelOfficeFile(workbook));
                FireflyLogon.SelectQueryAndVariables(connection, connectionDescriptor);
            }
        }

        /// <summary>
        /// Derives from AxHost only to reach its protected static picture conversion helpers. The
        /// private constructor means no instance is ever created.
        /// </summary>
        internal class AxHostConverter : AxHost
        {
            private AxHostConverter() : base(String.Empty) { }
            /// <summary>
            /// Converts a GDI+ Image to the COM IPictureDisp form. PictureDispToImage below does
            /// the reverse.
            /// </summary>
            public static stdole.IPictureDisp ImageToPictureDisp(Image image)
            {
                return (stdole.IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
            }
            public static Image PictureDispToImage(stdole.IPictureDisp pictureDisp)
            {
                return AxHost.GetPictureFromIPicture(pictureDisp);
            }
        }
    }
}
