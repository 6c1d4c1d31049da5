namespace FPMXLClient
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using FPMXLClient.Common;
    using FPMXLClient.Connection;
    using FPMXLClient.DataManager;
    using FPMXLClient.Logging;
    using FPMXLClient.Office;
    using FPMXLClient.Persistence;
    using FPMXLClient.ReportManagement;
    using FPMXLClient.UILayer;
    using FPMXLClient.Actions.Data;
    using FPMXLClient.ReportManagement.ReportDefinition;
    using System.Xml;
    using System.Xml.Serialization;
    using System.IO;
    using FPMXLClient.Automation;
    using ProgId = System.Runtime.InteropServices.ProgIdAttribute;
    using FPMXLClient.AddInState;

    [Guid("31F473AE-FE31-44A5-ACD7-DB00FB47B277")]
    [ProgIdAttribute("FPMXLClient.EPMAddInOOAutomation")]
    [ClassInterface(ClassInterfaceType.None)]
    [AutomationProxy(true)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IEPMOneOfficeCallbackInterface))]
    public class EPMAddInOOAutomation : EPMAddInAutomation, IEPMOneOfficeAutomation
    {
        /// <summary>
        /// Callback raised when the active report changes.
        /// </summary>
        public delegate void ActiveReportChangedDel();

        /// <summary>
        /// Occurs when the active report changes.
        /// </summary>
        public event ActiveReportChangedDel ActiveReportChanged;

        #region IEPMOneOfficeAutomation Members
        /// <summary>
        /// Sets the commandId visibility.
        /// </summary>
        /// <param name="commandId">commandId for which visibility has to be set.</param>
        /// <param name="visibility">if set to <c>true</c> commandId will be made visible.</param>
        public void SetCommandVisibility(string commandId, bool visibility)
        {
            AddInCommandManager.SetVisibility(commandId, visibility);
        }

        /// <summary>
        /// Check status of command visibility
        /// </summary>
        /// <param name="commandId"></param>
        public bool GetCommandVisibility(string commandId)
        {
            return AddInCommandManager.IsVisible(commandId);
        }

        /// <summary>
        /// Toggles the main ribbon control visibility, based on the specified control identifier
        /// </summary>
        /// <param name="commandId">commandId for which visibility has to be set.</param>
        public void ToggleCommandVisibility(string commandId)
        {
            AddInCommandManager.ToggleVisibility(commandId);
        }

        /// <summary>
        /// Show or hide the two Axis Task Panes
        /// </summary>
        /// <param name="isShown"></param>
        public void ShowHidePanes(bool isShown)
        {
            ITaskPaneManager resultTaskPaneManager = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager();
            resultTaskPaneManager.TaskPaneVisible = isShown;
            // Task 176974    Omiting this will cause an exception when trying to show the Task Pane after performing
            // SetUserPreferences that saves the preferences without reloading.
            UserPreferenceHelperBase.Load();
            UserPreferenceHelperBase.ShowCurrentViewPane = isShown;
            UserPreferenceHelperBase.ShowReportEditionPane = isShown;
            UserPreferenceHelperBase.Save(true);
            resultTaskPaneManager.ShowBothTaskPane(isShown);
        }
        /// <summary>
        /// Returns all the user connections that are available.
        /// </summary>
        /// <returns>XML string describing the available user connections.</returns>
        public string GetAllAvailableConnections()
        {
            List<IUserConnection> userConnections = UserConnectionManager.Instance.LoadAllUserConnections();
            XmlUserConnections xmlConnections = new XmlUserConnections();
            foreach (IUserConnection connection in userConnections)
            {
                xmlConnections.Connections.Add(new XmlUserConnection(connection));

            }
            return xmlConnections.ToString();
        }
        /// <summary>
        /// Gets the current floorplan.
        /// </summary>
        /// <returns>Start and end range of each report in the sheet</returns>
        public string[] GetCurrentFloorplan()
        {
            IOfficeConnectionContainer actSheet = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
            EPMExcelReportManager reportManager = (EPMExcelReportManager)EPMExcelReportManagerRepository.GetReportManager(actSheet);

            Dictionary<IDynamicReport, KeyValuePair<Cell, Cell>> reportArea = new Dictionary<IDynamicReport, KeyValuePair<Cell, Cell>>();
            var pageHeader = new Dictionary<string, List<Cell>>();

            List<string> reportList = reportManager.GetReportList();

            foreach (string reportName in reportList)
            {
                IDynamicReport report = reportManager.GetDynamicReport(reportName);

                if (report.DownAxis.ResultMembers == null || report.DownAxis.ResultMembers.Count == 0)
                {
                    reportArea.Add(report, EPMExcelHelper.GetOfflineReportArea(report));
                }
                else
                {
                    reportArea.Add(report, EPMExcelHelper.GetReportArea(report));
                }

                pageHeader.Add(reportName, EPMExcelHelper.GetReportPageHeader(report));
            }

            List<string> result = new List<string>();

            foreach (KeyValuePair<IDynamicReport, KeyValuePair<Cell, Cell>> entry in reportArea)
            {
                List<Cell> pageHeaderCells;
                pageHeader.TryGetValue(entry.Key.ReportIdent, out pageHeaderCells);
                KeyValuePair<Cell, Cell> area = entry.Value;

                Cell start = area.Key;
                Cell end = entry.Value.Value;

                int top = start.GetRow();
                int left = start.GetCol();

                if (pageHeaderCells != null)
                {
                    foreach (Cell pageHeaderCell in pageHeaderCells)
                    {
                        top = Math.Min(top, pageHeaderCell.GetRow());
                        left = Math.Min(left, pageHeaderCell.GetCol());
                    }
                }

                string xml = RangeUtil.GetRangeDesc(top, left, end.GetRow() + 2, end.GetCol() + 2);

                result.Add(xml);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Gets the report range from a report definition XML.
        /// </summary>
        /// <param name="reportDefinitionXml">The report definition XML.</param>
        /// <returns>Report Range associated with the Report Definition XML</returns>
        public string GetReportRangeFromDefinition(string reportDefinitionXml, [Optional] Microsoft.Office.Interop.Excel.Range StartRange)
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(ReportDefinition));
            XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            ReportDefinition rptDef = (ReportDefinition)xmlSer.Deserialize(XmlReader.Create(new StringReader(reportDefinitionXml), readerSettings));
            string range = null;
            try
            {
                int colOffset = 1;
                int rowOffset = 1;
                Cell start;
                if (StartRange != null)
                {
                    start = new Cell(StartRange);
                    if (start != null && start.IsValid())
                    {
                        colOffset = start.GetCol();
                        rowOffset = start.GetRow();
                    }
                }

                bool downAxisRepeatRev = rptDef.reportAxes[1].dimensions != null && rptDef.reportAxes[1].dimensions.Count > 0;
                if (rptDef.reportAxes.Count > 2 && downAxisRepeatRev)
                {
                    //Move row offset for revaluation members row
                    rowOffset += rptDef.reportAxes[2].dimensions.Count + 1;
                }

                KeyValuePair<int, int> sizeUp = GetAxisSize(rptDef.reportAxes[0], true);
                KeyValuePair<int, int> sizeDown = GetAxisSize(rptDef.reportAxes[1], false);

                range = RangeUtil.GetRangeDesc(rowOffset, colOffset, rowOffset + sizeUp.Value + sizeDown.Value, colOffset + sizeUp.Key + sizeDown.Key);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                else
                {
                    throw new FPMXLClientException(ex.Message);
                }
            }
            return range;
        }

        /// <summary>
        /// Returns the size of an axis in a report.
        /// </summary>
        /// <param name="reportAxis">The report axis.</param>
        /// <returns>Size of the axis of a report</returns>
        private KeyValuePair<int, int> GetAxisSize(ReportAxis reportAxis, bool downAxis)
        {
            KeyValuePair<int, int> axisSize;
            int rows;
            int cols;
            if (reportAxis.dimensions != null && reportAxis.dimensions.Count > 0)
            {
                rows = reportAxis.dimensions.Count;
                cols = 1;
                foreach (Dimension dim in reportAxis.dimensions)
                {
                    cols *= dim.members.Count;
                }
            }
            else
            {
                rows = reportAxis.tupleDefinition.tupleDimensions.Count;
                cols = reportAxis.tupleDefinition.tuples.Count;
            }

            int first = downAxis ? rows : cols;
            int second = downAxis ? cols : rows;

            axisSize = new KeyValuePair<int, int>(first, second);
            return axisSize;
        }

        /// <summary>
        /// Gets the reports of a sheet that use the given connection.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>Identifiers of the reports using the connection</returns>
        public string[] GetReportListFromConnection(Microsoft.Office.Interop.Excel._Worksheet sheet, string connectionString)
        {
            List<string> reportList = new List<string>();
            try
            {
                ConnectionDescriptor descriptor = EPMAddInAutomation.GetConnectionDescriptor(connectionString);
                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                EPMReportManager repMan = EPMExcelReportManagerRepository.GetReportManager(epmSheet);
                reportList = repMan.GetReportsUsingConnection(descriptor, true);
            }
            catch (Exception ex)
            {
                Logger.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }

            if (reportList != null)
            {
                return reportList.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Connects the report.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="reportId">The report id.</param>
        /// <param name="useScan">Scan the sheets in the background</param>
        public void ConnectReport(Microsoft.Office.Interop.Excel._Worksheet sheet, string reportId, bool useScan)
        {
            EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
            EPMReportManager repMan = EPMExcelReportManagerRepository.GetReportManager(epmSheet);
            repMan.LoadReport(reportId, false);
        }

        /// <summary>
        /// Generates the formatting sheet.
        /// </summary>
        /// <param name="formattingSheetName">Specifies the name to be applied on the generated formatting sheet</param>
        public void GenerateFormattingSheet(string formattingSheetName)
        {
            Microsoft.Office.Interop.Excel._Worksheet xlsheet = FormattingSheet.GenerateFormattingSheet(OfficeApplicationManager.GetExcelActiveWorkbook(), true);
            xlsheet.Name = formattingSheetName;
        }

        /// <summary>
        /// Registers the active report changed handler.
        /// </summary>
        public void RegisterActiveReportChangedHandler()
        {
            EPMExcelReportManagerRepository.ActiveReportChangedEvent -= EpmExcelReportManagerRepositoryActiveReportChangedEvent;
            EPMExcelReportManagerRepository.ActiveReportChangedEvent += EpmExcelReportManagerRepositoryActiveReportChangedEvent;
            Logger.Verbose(LoggingCategory.AnalyzerOneAutomation, "ActiveReportChanged event registered in EpmAddin");
        }

        /// <summary>
        /// Handles when a new report is calculated. 
        /// </summary>
        /// <param name="sender">Calling sender object.</param>
        /// <param name="e">Event Args.</param>
        private void EpmExcelReportManagerRepositoryActiveReportChangedEvent(object sender, bool e)
        {
            Logger.Verbose(LoggingCategory.AnalyzerOneAutomation, "ActiveReportChanged event firing");
            if (ActiveReportChanged != null)
            {
                Logger.Verbose(LoggingCategory.AnalyzerOneAutomation, "ActiveReportChanged event fired");
                this.ActiveReportChanged();
            }
            else
            {
                Logger.Verbose(LoggingCategory.AnalyzerOneAutomation, "ActiveReportChanged event not fired");
            }
        }


        /// <summary>
        /// Unregisters the active report changed handler.
        /// </summary>
        public void UnRegisterActiveReportChangedHandler()
        {
            EPMExcelReportManagerRepository.ActiveReportChangedEvent -= EpmExcelReportManagerRepositoryActiveReportChangedEvent;
        }

        /// <summary>
        /// Deletes a report from the current active sheet.
        /// </summary>
        /// <param name="reportIdentifiers">The report identifiers.</param>
        /// <param name="clearCells">if set to <c>true</c> [clear cells].</param>
        public void DeleteReportFromActiveSheet(string[] reportIdentifiers, bool clearCells)
        {
            BlockEvents blockUIUpdates = new BlockEvents();
            BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication()); 
            try
            {
                List<string> listReportIdentifiers = new List<string>(reportIdentifiers);

                IOfficeConnectionContainer worksheet = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(worksheet);
                blockUIUpdates.Block();
                blockScreenUpdate.Block();

                reportManager.RefreshAllReports(false, true);
                reportManager.LoadConnectionDescriptors(reportManager.GetReportList());
                reportManager.DeleteReport(listReportIdentifiers, clearCells);
                reportManager.RemoveReportSubmission(listReportIdentifiers);
                reportManager.RemoveReportConnectionDescriptor(listReportIdentifiers);

                
                 if (OfficeApplicationManager.GetExcelApplication() != null)
                {
                    Microsoft.Office.Interop.Excel.Range srcRange = OfficeApplicationManager.GetExcelApplication().ActiveCell;                   
                    // Fire the event manually after sheet selection
                    ExcelEvents.xlAppEvents_SheetSelectionChange(worksheet.GetOfficeDocument(), srcRange);
                }
                else
                {
                    EPMExcelReportManagerRepository.ActiveReportChanged(OfficeApplicationManager.GetCurrentDocument(), null);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            finally
            {
                blockUIUpdates.Unblock();
                blockScreenUpdate.Unblock();
            }
        }
        #endregion
    }
}
