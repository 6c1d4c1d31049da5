/*
 * Builds and shows a properties dialog for the current Excel selection. DisplayCellProperties
 * first looks for a cell whose formula contains EPMOlapMember. If one is found,
 * DisplayMemberProperties loads the report named in that formula and shows the member's
 * properties. Otherwise the dialog lists the selection address and, for a single cell, its text,
 * its tuple members, its filter axis values and its report and connection. Every step writes into
 * one PropertiesCell instance, which is reset at the start of each display and handed to the
 * window factory. When the member path cannot resolve a formula, report ident or report, it falls
 * back to the plain cell path with the member formula lookup switched off by a flag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Common;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Connection;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.Logging;
using WPFUILayer.Interfaces;

namespace FPMXLClient
{
    /// <summary>
    /// This class contains the logic related to showing the cell properties window.
    /// </summary>
    public class CellPropertiesManager : ICellPropertiesManager
    {
        #region Resources

        /// <summary>
        /// Data cell properties window title
        /// </summary>
        private static string DataCellPropertiesWindowTitle
        {
            get { return Common.Properties.Resources.DataCellPropertiesWindowTitle; }
        }

        /// <summary>
        /// Cell properties window title
        /// </summary>
        private static string CellPropertiesWindow
        {
            get { return Common.Properties.Resources.CellPropertiesWindowTitle; }
        }
        #endregion

        #region Const
        /// <summary>
        /// Cell Reference header value.
        /// </summary>
        const string CellReferenceHeaderValue = "Cell Reference";

        /// <summary>
        /// Cell Value header value.
        /// </summary>
        const string CellValueHeaderValue = "Cell Value";

        /// <summary>
        /// Report Id header value.
        /// </summary>
        const string ReportIdHeaderValue = "Report Id";

        /// <summary>
        /// Connection header value.
        /// </summary>
        const string ConnectionHeaderValue = "Connection";
        #endregion

        #region Properties

        /// <summary>
        /// When true, DisplayCellProperties skips GetMemberFormula. It is set only while
        /// DisplayCellPropertiesWithoutMemberFormula runs, so the fallback from
        /// DisplayMemberProperties cannot lead back into the member path.
        /// </summary>
        bool _ignoreMemberFormula;

        PropertiesCell _propertiesCell;
        /// <summary>
        /// Gets or sets the propertiesCell during this Change Cell Properties Manager.
        /// </summary>
        /// <value>The member properties.</value>
        internal PropertiesCell PropertiesCell
        {
            // Created lazily, so assigning null clears it and the next read yields a fresh empty
            // instance.
            get { return _propertiesCell ?? (_propertiesCell = new PropertiesCell()); }
            set
            {
                _propertiesCell = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Open Cell Properties window if cell selected is not a member cell, otherwise open the member properties window.
        /// </summary>
        public void DisplayCellProperties()
        {
            // Any exception in the whole flow, including those rethrown by
            // DisplayMemberProperties, is logged here and not passed on to the caller.
            try
            {
                //Clear the dictionary from previous executions.
                PropertiesCell = null;

                Worksheet sheet = OfficeApplicationManager.GetExcelApplication().ActiveSheet as Worksheet;
                if (sheet == null)
                {
                    return;
                }

                Range selection = OfficeApplicationManager.GetExcelApplication().Selection as Range;

                // A selection that is not a range makes the cast give null, and an empty range has
                // a count of zero; in both cases nothing is shown.
                if (selection == null || selection.Count == 0)
                {
                    return;
                }

                // Default title; FillDataCellProperties or DisplayMemberProperties may replace it
                // later.
                PropertiesCell.WindowTitle = CellPropertiesWindow;
                string memberFormula = _ignoreMemberFormula ? null : GetMemberFormula(selection, sheet); //Get the member function used to build the cell/s
                // A formula was found and the member path takes over. It either shows its own
                // window or reruns this method without the lookup, so nothing more is done here.
                // GetMemberFormula has already added a Cell Reference header for the found cell.
                if (memberFormula != null)
                {
                    DisplayMemberProperties(selection, memberFormula);
                    return;
                }

                // Address of the whole selection, which may span several areas.
                PropertiesCell.AddHeader(CellReferenceHeaderValue, RangeUtil.GetAddress(selection));

                // The cell value and report data are gathered only for a single cell; a multi-cell
                // selection shows just the reference header.
                if (selection.Count == 1)
                {
                    string text = selection.Text as string;
                    if (!string.IsNullOrEmpty(text))
                    {
                        PropertiesCell.AddHeader(CellValueHeaderValue, text);
                    }
                    FillDataCellProperties(selection);
                }

                DisplayPropertiesWindow();
            }
            catch (Exception e)
            {
                Logger.Error(LoggingCategory.AnalyzerOne, e);
            }
        }

        /// <summary>
        /// Reruns DisplayCellProperties with the member formula lookup off. The finally resets the
        /// flag even if the rerun throws, so later calls look for member formulas again. The rerun
        /// clears PropertiesCell, which drops any headers the member path had already added.
        /// </summary>
        private void DisplayCellPropertiesWithoutMemberFormula()
        {
            _ignoreMemberFormula = true;
            try
            {
                DisplayCellProperties();
            }
            finally
            {
                _ignoreMemberFormula = false;
            }
        }

        private void DisplayPropertiesWindow()
        {
            IWindowFactory windowFactory = ObjectHelper.Get<IWindowFactory>();

            // The window receives the shared PropertiesCell as its only argument, so every header
            // and value must be added before this call.
            var windowView = windowFactory.CreateView(WindowType.PropertiesCell, new object[]{PropertiesCell});

            windowView.ShowDialog(true);
        }

        /// <summary>
        /// Fill PropertiesCell with cell data
        /// </summary>
        internal void FillDataCellProperties(Range selection)
        {
            IReport report;
            IConnection connection;
            EpmTuple tuple;
            IEpmExcelSheetFactory factory = ContextObject.Get<IEpmExcelSheetFactory>();
            Microsoft.Office.Interop.Excel.Worksheet sheet = OfficeApplicationManager.GetExcelApplication().ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
            IEPMExcelSheet excelSheet = factory.CreateSheet(sheet);
            // Resolves the report, data tuple and connection the selection belongs to. Any of the
            // three may come back null, and each is checked separately below.
            excelSheet.GetReportAndTuple(selection, out report, out tuple, out connection);
            List<string> filterAxisIds = new List<string>();
            // Filter axis dimensions take their values from the header cells. Their IDs are
            // collected so the tuple loop below does not add those dimensions a second time.
            if (report != null)
            {
                if (report.FilterAxis != null)
                {
                    FillFilterAxisMembers(report, excelSheet);
                    foreach (Header header in report.FilterAxis)
                    {
                        filterAxisIds.Add(header.Dimension.ID);
                    }
                }
            }

            if (tuple != null)
            {
                // Only a cell that has a tuple is treated as a data cell and gets the data cell
                // title.
                PropertiesCell.WindowTitle = DataCellPropertiesWindowTitle;
                foreach (var member in tuple)
                {
                    if (!filterAxisIds.Contains(member.Dimension.ID))
                    {
                        PropertiesCell.AddValue(member.Dimension.ID, GetMemberValue(member, excelSheet));
                    }
                }
            }

            if( report != null)
            {
                PropertiesCell.AddHeader(ReportIdHeaderValue, report.ReportIdent);
            }

            if( connection != null)
            { 
                PropertiesCell.AddHeader(ConnectionHeaderValue, connection.ConnectionDescriptor.DefaultName);
            }
        }
        
        /// <summary>
        /// Reads the displayed text of each filter header's cell on the active sheet. If one header
        /// fails, the not available text is recorded for that dimension, the error is logged and
        /// the loop moves on to the next header.
        /// </summary>
        private void FillFilterAxisMembers(IReport report, IEPMExcelSheet excelSheet)
        {
            foreach (Header header in report.FilterAxis)
            {
                try
                {
                    Worksheet excelSheet2 = OfficeApplicationManager.GetExcelApplication().ActiveSheet as Worksheet;
                    PropertiesCell.AddValue(header.Dimension.ID, header.Cell.GetRange(excelSheet2).Text as string);
                }
                catch (Exception e)
                {
                    PropertiesCell.AddValue(header.Dimension.ID, Common.Properties.Resources.NotAvailable);
                    Logger.Error(LoggingCategory.AnalyzerOne, e);
                }
            }
        }

        /// <summary>
        /// gets formatted member value
        /// </summary>
        private static string GetMemberValue(Member member, IEPMExcelSheet excelSheet)
        {
            // Example: with the sheet set to show member IDs the result is member.ID; any other
            // display mode gives member.Description.
            DisplayNameMode displayNameModeInSheet = excelSheet.GetSheetOptions().DisplayName;
            string memberValue = member.ID;
            if (displayNameModeInSheet != DisplayNameMode.MemberID)
            {
                memberValue = member.Description;
            }
            return memberValue;
        }

        /// <summary>
        /// Open the member properties after getting the member and the connection going to be used
        /// Member function on an existing report
        /// </summary>
        /// <param name="formula">Formula used</param>
        /// <param name="selection">Selection included the selected squeue</param>
        internal void DisplayMemberProperties(Range selection, string formula)
        {
            // The parse result carries the member's full name and the report idents. A null
            // result, an empty ident list or a report that cannot be loaded each send the call to
            // the plain cell path.
            FormulaParams formulaParams = FormulaParams.ParseAnalyzerFunction(selection.Worksheet, formula, null);

            if (formulaParams == null)
            {
                DisplayCellPropertiesWithoutMemberFormula();
                return;
            }

            List<string> reportidentList = formulaParams.GetReportIdentList();

            if (reportidentList == null || reportidentList.Count == 0)
            {
                DisplayCellPropertiesWithoutMemberFormula();
                return;
            }

            // Only the first report ident is used.
            IDynamicReport report = EPMExcelReportManagerRepository.GetReportManager(selection.Worksheet).LoadReport(reportidentList[0]);

            if (report == null)
            {
                DisplayCellPropertiesWithoutMemberFormula();
                return;
            }

            PropertiesCell.WindowTitle = Common.Properties.Resources.MemberSelectorMemberProperties;
            PropertiesCell.AddHeader(ReportIdHeaderValue, report.ReportIdent);
            if (report.ConnectionDescriptor != null)
            {
                PropertiesCell.AddHeader(ConnectionHeaderValue, report.ConnectionDescriptor.DefaultName);
            }

            // Get the Member info
            Member member = report.OlapApplication.GetMemberInfo(formulaParams.fullName, report.OfficeDocument);
            // Loads the dimension's members at the report key date so the member's properties can
            // be listed. A server error is shown and rethrown only when its code matches the one
            // below, ignoring case. Other server errors are dropped and the properties are still
            // listed. A CSV error is always shown and rethrown, and it ends up in the log of
            // DisplayCellProperties.
            try
            {
                //Load dimension with hierarchies to get properties available
                member.Dimension.UpdateMembers(report.KeyDate);
            }
            catch (Common.Exception.CustomApplicationServerErrorException exception)
            {
                if (string.Compare(exception.Code, "UJXO_META_EXCEPTION_021", true) == 0)
                {
                    UILayer.ErrorMessageHelper.ShowErrorDialog(Common.SeverityIcon.Error, Common.Properties.Resources.Error, exception);
                    throw;
                }
            }
            catch (Common.InvalidCSVException olapException)
            {
                UILayer.ErrorMessageHelper.ShowErrorDialog(Common.SeverityIcon.Error, Common.Properties.Resources.Error, olapException);
                throw;
            }

            // Open the new MemberSelector
            if (report.OlapApplication.UseWpfMemberSelector)
            {
                // The WPF member selector shows the properties in its own dialog, so the headers
                // gathered above and the properties window are not used on this path.
                WPFUILayer.View.Factories.MemberSelectorFactory.ShowPropertiesListDialog(ConnectionManager.GetActiveConnection(),
                                                    report.OlapApplication,
                                                    member,
                                                    report.OlapApplication.IsBigVolume);
                return;
            }

            // Each property key and value becomes one row; a null result leaves only the headers.
            var propertyValues = member.GetAllPropertyValues(report.OlapApplication, true);
            if (propertyValues != null)
            {
                foreach (var propertyValue in propertyValues)
                {
                    PropertiesCell.AddValue(propertyValue.Key, propertyValue.Value);
                }
            }
            DisplayPropertiesWindow();
        }

        /// <summary>
        /// Get the full formula in epm syntax for EPMOlapMember formula
        /// </summary>
        /// <param name="selection">Current selection</param>
        /// <param name="activeSheet">Current worksheet</param>
        /// <returns>Full formula</returns>
        internal string GetMemberFormula(Range selection, Worksheet activeSheet)
        {
            // Only a non-null false result skips the scan; null or true goes on to check each
            // cell.
            object hasFormulaEpm = selection.HasFormulaEpm();
            if (hasFormulaEpm != null && !Convert.ToBoolean(hasFormulaEpm))
                return null;


            //selection can be single range or multi range(several a1:b5, c10:d11..etc) so we need to foreach on all
            foreach (Range area in selection.Areas)
            {
                // Walks every cell of every area row by row and builds an A1 address from the
                // 1-based row and column. For example, an area starting at row 3 with 2 rows
                // visits rows 3 and 4.
                for (int i = area.Row; i < area.Row + area.Rows.Count; i++)
                {
                    for (int j = area.Column; j < area.Column + area.Columns.Count; j++)
                    {
                        string addressString = RangeUtil.GetRangeDesc(i, j);

                        // Excel use 1 base index
                        Microsoft.Office.Interop.Excel.Range currentCell = activeSheet.Range[addressString, Type.Missing];

                        // A cell whose formula cannot be read is skipped silently so the scan
                        // continues.
                        try
                        {
                            string formula = ExcelWorkAround.GetIntlFormula(currentCell);
                            if (!String.IsNullOrEmpty(formula) && formula.Contains("EPMOlapMember"))
                            {
                                // The first match in area, then row, then column order becomes the
                                // cell reference header, and its formula is returned. Later
                                // matching cells are ignored.
                                PropertiesCell.AddHeader(CellReferenceHeaderValue, addressString);
                                return formula;
                            }
                        }
                        catch { }
                    }
                }
            }
            // No cell holds an EPMOlapMember formula, so the caller shows plain cell properties.
            return null;
        }

        #endregion
    }
}
