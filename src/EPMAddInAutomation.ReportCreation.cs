/*
 * Creates dynamic reports on a worksheet, moves a report to another connection and adds or removes
 * page-axis members through automation calls. Each call runs PreInitialize, wraps the sheet in
 * EPMExcelSheet and gets that sheet's EPMReportManager; where needed it also resolves a connection
 * and OlapApplication from the connection string. A new report takes a free identifier from the
 * manager, axes and top-left cells derived from the optional start range, and is then saved or
 * refreshed through the manager. Page-axis edits work on a clone that is validated and pushed with
 * UpdateConnectedReport, and the original report is pushed back if that fails. Errors are logged
 * and rethrown as InvalidArgException or FPMXLClientException carrying only the message.
 */
namespace FPMXLClient
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Xml.Serialization;
    using Microsoft.Office.Interop.Excel;

    using FPMXLClient.BPCProxy;
    using FPMXLClient.Common;
    using FPMXLClient.Connection;
    using FPMXLClient.BOEIntegration;
    using FPMXLClient.DataManager;
    using FPMXLClient.Context;
    using FPMXLClient.Books;
    using FPMXLClient.EvdreManagement;
    using FPMXLClient.Forms;
    using FPMXLClient.Forms.Controls.Connection;
    using FPMXLClient.Interaction;
    using FPMXLClient.Logging;
    using FPMXLClient.Migration;
    using FPMXLClient.Migration.Access;
    using FPMXLClient.Migration.Ini;
    using FPMXLClient.Office;
    using FPMXLClient.OlapUtilities;
    using FPMXLClient.Persistence;
    using FPMXLClient.ReportManagement;
    using FPMXLClient.ReportManagement.ReportDefinition;
    using FPMXLClient.RibbonReader;
    using FPMXLClient.RibbonUtilies;
    using FPMXLClient.UILayer;
    using FPMXLClient.XLServices;
    using FPMXLClient.EvdreCommon;

    /// <summary>
    /// Add-in object that will be exposed to Excel.
    /// </summary>
    public partial class EPMAddInAutomation
    {   
        /// <summary>
        /// Deserializes the XML into a ReportDefinition and creates a report named after its
        /// reportName, with both axes' top-left at the start cell. The across axis is built from
        /// reportAxes[0] and the down axis from reportAxes[1], and the report is then saved.
        /// Returns true or throws.
        /// </summary>
        public bool CreateReportFromDefinition(Worksheet sheet, string connectionString, string reportDefinitionXml, [Optional]Range startRange)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ReportDefinition));
            // Runs before the try, so malformed XML leaves as the serializer's own exception,
            // without being logged or rewrapped.
            ReportDefinition reportDef = (ReportDefinition)serializer.Deserialize(new StringReader(reportDefinitionXml));
            try
            {
                PreInitialize();

                EPMExcelSheet epmEs = new EPMExcelSheet(sheet);
                IPersistHelper persistHelper = epmEs.GetPersistHelper();

                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(epmEs);
                ConnectionDescriptor connDescriptor = GetConnectionDescriptor(connectionString);
                IConnection conn = ConnectionManager.GetConnection(connDescriptor);
                OlapApplication app = conn.GetApplication(connDescriptor.GetApplicationName());

                string ident = reportManager.GetFreeReportIdentifier();
                DynamicReport newReport = new DynamicReport(persistHelper, connDescriptor, ident, app);
                newReport.Name = reportDef.reportName;

                // Init offsets
                int offsetCol = 1;
                int topLeftRowDown = 1;
                // A null or invalid start range keeps row 1, column 1; a start cell at row 5,
                // column 3 gives topLeftRowDown 5 and offsetCol 3.
                if (startRange != null)
                {
                    Cell startCell = new Cell(startRange);
                    if (startCell.IsValid())
                    {
                        offsetCol = startCell.GetCol();
                        topLeftRowDown = startCell.GetRow();
                    }
                }

                // Both axes share the same top-left cell in this method.
                newReport.AcrossAxis.TopLeft = new Cell(topLeftRowDown, offsetCol);
                newReport.DownAxis.TopLeft = new Cell(topLeftRowDown, offsetCol);
                newReport.OffsetRow = 1;
                newReport.OffsetColumn = 1;

                bool hasAdvMode = false;
                // hasAdvMode is overwritten by each GetAxisDefFromReportAxis call and goes
                // straight to the matching InitReportAxisFromDef, so each axis uses its own flag.
                // reportAxes needs at least two entries; otherwise the index throws and the error
                // surfaces as FPMXLClientException.
                var acrossDefinition = GetAxisDefFromReportAxis(reportDef.reportAxes[0], app, sheet, out hasAdvMode);
                InitReportAxisFromDef(newReport, acrossDefinition, true, hasAdvMode);

                var downDefinition = GetAxisDefFromReportAxis(reportDef.reportAxes[1], app, sheet, out hasAdvMode);
                InitReportAxisFromDef(newReport, downDefinition, false, hasAdvMode);

                reportManager.SaveReport(newReport, true);
            }
            catch (Exception exp)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exp);
                // The type is compared exactly, so only a plain InvalidArgException keeps its
                // type; subclasses and every other exception become FPMXLClientException. In both
                // cases only the message is carried over, not the inner exception or the stack
                // trace.
                if (exp.GetType() == typeof(InvalidArgException))
                {
                    throw new FPMXLClient.Common.InvalidArgException(exp.Message);
                }
                else
                {
                    throw new FPMXLClient.Common.FPMXLClientException(exp.Message);
                }
            }

            return true;
        }

        /// <summary>
        /// Opens a connection when none can be fetched, names the report from its identifier and
        /// registers the definition's custom members. It writes an optional filter block from
        /// reportAxes[2] above the report and loads each axis either as a dimension selection or as
        /// a tuple list. It then places the axes past each other's headers and applies the current
        /// view from the definition before saving.
        /// </summary>
        public bool CreateReportFromDefinition2(Worksheet sheet, string connectionString, string reportDefinitionXml, [Optional]Range startRange)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ReportDefinition));
            ReportDefinition reportDef = (ReportDefinition)serializer.Deserialize(new StringReader(reportDefinitionXml));
            try
            {
                PreInitialize();

                EPMExcelSheet epmEs = new EPMExcelSheet(sheet);
                IPersistHelper persistHelper = epmEs.GetPersistHelper();

                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(epmEs);
                ConnectionDescriptor connDescriptor = GetConnectionDescriptor(connectionString);
                IConnection conn;
                try
                {
                    // Any failure of GetConnection, not only a missing connection, falls through
                    // to CreateConnection.
                    conn = ConnectionManager.GetConnection(connDescriptor);
                }
                catch 
                {
                    conn = ConnectionManager.CreateConnection(connDescriptor);
                }
                OlapApplication app = conn.GetApplication(connDescriptor.GetApplicationName());

                string ident = reportManager.GetFreeReportIdentifier();
                DynamicReport newReport = new DynamicReport(persistHelper, connDescriptor, ident, app);
                // The name is generated from the free identifier rather than read from the
                // definition.
                newReport.Name = FPMXLClient.ReportManagement.DynamicReport.GenerateReportName(ident);

                // Init offsets
                int offsetCol = 1;
                int topLeftRowDown = 1;
                if (startRange != null)
                {
                    Cell startCell = new Cell(startRange);
                    if (startCell != null && startCell.IsValid())
                    {
                        offsetCol = startCell.GetCol();
                        topLeftRowDown = startCell.GetRow();
                    }
                }

                newReport.OffsetRow = 1;
                newReport.OffsetColumn = 1;
                
                // Use down/metric definition to check if it is valid
                bool isInvalidReport = reportDef.reportAxes[1].dimensions == null || reportDef.reportAxes[1].dimensions.Count == 0;

                // Add custom members
                if (reportDef.customMembers != null && reportDef.customMembers.Count > 0)
                {
                    reportDef.customMembers.ForEach(delegate(FPMXLClient.ReportManagement.ReportDefinition.CustomMember cm)
                    {
                        var hierarchy = app.GetHierarchyByMemberID(cm.hierarchy);
                        // The ID is the hierarchy followed by the bracketed name, so hierarchy
                        // "[H]" with name "X" gives "[H].[X]". Custom members are registered
                        // before any axis is built.
                        hierarchy.AddCustomMember(epmEs, new FPMXLClient.OlapUtilities.CustomMember(cm.name, cm.caption, cm.expression) { ID = string.Format("{0}.[{1}]", cm.hierarchy, cm.name), IsEnabled = true });
                    });
                }

                // Add dimensions
                if(reportDef.reportAxes.Count > 2 && !isInvalidReport)
                {
                    // This filter block runs only when a third axis exists and the down definition
                    // has dimensions. It writes one header for each dimension that has members,
                    // one row per header, in the start column, beginning at the report's top row.
                    int row = topLeftRowDown;
                    foreach (FPMXLClient.ReportManagement.ReportDefinition.Dimension dim in reportDef.reportAxes[2].dimensions)
                    {
                        CellInfo info = null;
                        // More than one member gives a MultiMemberCellInfo and exactly one gives a
                        // single CellInfo with POST expansion. A dimension with no members gets no
                        // header and uses no row.
                        if (dim.members.Count > 1)
                        {
                            MultiMemberCellInfo mmci = new MultiMemberCellInfo();
                            dim.members.ForEach(m => mmci.Members.Add(app.GetMemberFromUniqueName(m.name)));
                            info = mmci;
                        }
                        else if (dim.members.Count == 1)
                        {
                            info = new CellInfo(app.GetMemberFromUniqueName(dim.members[0].name), DynamicExpansionType.POST);
                        }

                        if (info != null)
                        {
                            // row++ uses the current row and then advances it, so the headers fill
                            // consecutive rows.
                            newReport.FilterAxis.Add(new Header(info, new Cell(row++, offsetCol), newReport));
                        }
                    }

                    // Leaves one blank row under the filters. With start row 1 and two headers,
                    // rows 1 and 2 are used, row ends at 3 and the report starts at row 4.
                    topLeftRowDown = row + 1;
                }

                // Init axis
                var across = GetAxisDefFromReportAxis2(reportDef.reportAxes[0], app, out isInvalidReport);
                // isInvalidReport now holds the value from GetAxisDefFromReportAxis2 for
                // reportAxes[0]; its earlier value only gated the filter block. True loads a tuple
                // list and false a dimension selection. In this method reportAxes[0] feeds
                // DownAxis and reportAxes[1] feeds AcrossAxis.
                if (isInvalidReport)
                {
                    newReport.DownAxis.InitFromTupleList(across);
                }
                else
                {
                    newReport.DownAxis.InitFromDimSelection(across);
                }

                var down = GetAxisDefFromReportAxis2(reportDef.reportAxes[1], app, out isInvalidReport);
                if (isInvalidReport)
                {
                    newReport.AcrossAxis.InitFromTupleList(down);
                }
                else
                {
                    newReport.AcrossAxis.InitFromDimSelection(down);
                }

                // Each axis starts past the other's header block. With start row 4, column 1,
                // down.Count 2 and across.Count 1, DownAxis starts at row 6, column 1 and
                // AcrossAxis at row 4, column 2.
                newReport.DownAxis.TopLeft = new Cell(topLeftRowDown + down.Count, offsetCol);
                newReport.AcrossAxis.TopLeft = new Cell(topLeftRowDown, offsetCol + across.Count);

                // Set current view
                InitCurrentViewFromDef(newReport, reportDef, app);

                // Reached only after the current view has been applied from the definition.
                reportManager.SaveReport(newReport, true);
            }
            catch (Exception exp)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exp);
                if (exp.GetType() == typeof(InvalidArgException))
                {
                    throw new FPMXLClient.Common.InvalidArgException(exp.Message);
                }
                else
                {
                    throw new FPMXLClient.Common.FPMXLClientException(exp.Message);
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a report with one column member and one row member, each wrapped with the
        /// DynamicExpansionType given by its integer argument. The across axis is placed one column
        /// right of the start cell and the down axis one row below it. The report is refreshed and
        /// its new identifier returned.
        /// </summary>
        public string CreateReport(Worksheet sheet, string connectionString, string reportName, string columnMemberName, int columnMemberDynamicRelation, string rowMemberName, int rowMemberDynamicRelation, [Optional]Range startRange)
        {
            string newReportId = string.Empty;
            try
            {
                PreInitialize();

                EPMExcelSheet epmEs = new EPMExcelSheet(sheet);
                IPersistHelper persistHelper = epmEs.GetPersistHelper();

                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(epmEs);
                ConnectionDescriptor connDescriptor = GetConnectionDescriptor(connectionString);
                IConnection conn = ConnectionManager.GetConnection(connDescriptor);
                OlapApplication app = conn.GetApplication(connDescriptor.GetApplicationName());

                CellInfo columnCellInfo;
                CellInfo rowCellInfo;

                FPMXLClient.OlapUtilities.Member memberColumn = app.GetMemberInfo(columnMemberName, epmEs);
                // On a big-volume connection, a member name that GetMemberInfo does not know can
                // be given as "hierarchy:member" and must contain both '[' and ':'. The text
                // before the first colon names the hierarchy, and the rest is created from an MDX
                // query if it does not exist yet. For example, "[H]:[H].[M]" splits into "[H]" and
                // "[H].[M]".
                if (memberColumn == null && conn.IsBigVolume && columnMemberName.Contains("[") && columnMemberName.Contains(":"))
                {
                    int indexOfColon = columnMemberName.IndexOf(':');
                    if (indexOfColon > -1)
                    {
                        string sHierarchyMdxUniqueName = columnMemberName.Substring(0, indexOfColon);
                        // The length Length - indexOfColon - 1 takes everything after the colon;
                        // for "[H]:[M]" the colon is at index 3, so 7 - 3 - 1 = 3 characters give
                        // "[M]".
                        string sMemberMdxUniqueName = columnMemberName.Substring(indexOfColon + 1, columnMemberName.Length - indexOfColon - 1);
                        Hierarchy columnHierarchy = app.GetHierarchyInfo(sHierarchyMdxUniqueName);
                        memberColumn = app.CreateMemberFromMDXQueryIfNotExist(sMemberMdxUniqueName, sMemberMdxUniqueName, sMemberMdxUniqueName, null, null, columnHierarchy);
                    }
                    else
                    {
                        throw new FPMXLClient.Common.InvalidArgException("the column member must contains its hierarchy with the separator ':'");
                    }
                }
                // A member that is still unresolved raises ArgumentNullException, which the catch
                // below turns into FPMXLClientException.
                if (memberColumn == null)
                {
                    throw new ArgumentNullException("columnMemberName", "The column member has not been recognized");
                }
                else
                {
                    // The integer is cast directly, so callers pass the enum's numeric value.
                    columnCellInfo = new CellInfo(memberColumn, (DynamicExpansionType)columnMemberDynamicRelation);
                }

                // The row member is resolved the same way as the column member, including the
                // big-volume "hierarchy:member" path.
                FPMXLClient.OlapUtilities.Member memberRow = app.GetMemberInfo(rowMemberName, epmEs);
                if (memberRow == null && conn.IsBigVolume && rowMemberName.Contains("[") && rowMemberName.Contains(":"))
                {
                    int indexOfColon = rowMemberName.IndexOf(':');
                    if (indexOfColon > -1)
                    {
                        string sHierarchyMdxUniqueName = rowMemberName.Substring(0, indexOfColon);
                        string sMemberMdxUniqueName = rowMemberName.Substring(indexOfColon + 1, rowMemberName.Length - indexOfColon - 1);
                        Hierarchy rowHierarchy = app.GetHierarchyInfo(sHierarchyMdxUniqueName);
                        memberRow = app.CreateMemberFromMDXQueryIfNotExist(sMemberMdxUniqueName, sMemberMdxUniqueName, sMemberMdxUniqueName, null, null, rowHierarchy);
                    }
                    else
                    {
                        throw new FPMXLClient.Common.InvalidArgException("the row member must contains its hierarchy with the separator ':'");
                    }
                }
                if (memberRow == null)
                {
                    throw new ArgumentNullException("rowMemberName", "The row member has not been recognized");
                }
                else
                {
                    rowCellInfo = new CellInfo(memberRow, (DynamicExpansionType)rowMemberDynamicRelation);
                }

                string ident = reportManager.GetFreeReportIdentifier();
                DynamicReport newReport = new DynamicReport(persistHelper, connDescriptor, ident, app);
                newReport.Name = reportName;

                //Case where no offset is defined
                int offsetCol = 1;
                int offsetLineReport = 1;
                if (startRange != null)
                {
                    Cell startCell = new Cell(startRange);
                    if (startCell.IsValid())
                    {
                        offsetCol = startCell.GetCol();
                        offsetLineReport = startCell.GetRow();
                    }
                }

                //Initialise the TopLeft of the down and of the across axis
                newReport.AcrossAxis.InitFromDimSelection(new List<List<FPMXLClient.ReportManagement.CellInfo>>() { new List<CellInfo>() { columnCellInfo } });
                // With a start cell at row 3, column 2, the column header goes to row 3, column 3
                // and the row header to row 4, column 2, leaving the corner cell at row 3, column
                // 2 empty.
                newReport.AcrossAxis.TopLeft = new Cell(offsetLineReport, offsetCol + 1);

                newReport.DownAxis.InitFromDimSelection(new List<List<FPMXLClient.ReportManagement.CellInfo>>() { new List<CellInfo>() { rowCellInfo } });
                newReport.DownAxis.TopLeft = new Cell(offsetLineReport + 1, offsetCol);

                newReport.OffsetRow = 1;
                newReport.OffsetColumn = 1;

                // The report is refreshed here, whereas the definition-based methods call
                // SaveReport.
                reportManager.RefreshReport(newReport);

                // Set only after the refresh succeeds; on any failure the method throws instead of
                // returning an identifier.
                newReportId = ident;
            }
            catch (Exception exp)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exp);
                if (exp.GetType() == typeof(InvalidArgException))
                {
                    throw new FPMXLClient.Common.InvalidArgException(exp.Message);
                }
                else
                {
                    throw new FPMXLClient.Common.FPMXLClientException(exp.Message);
                }
            }

            return newReportId;
        }

        /// <summary>
        /// Moves the report, and every report listed as dependent on it, from the report's current
        /// connection to the one named by connectionString. All the changes go as one batch for
        /// this sheet to ConnectionManagerActiveSheetConnectionUserControl.ChangeReportConnections.
        /// </summary>
        public void ChangeReportConnection(Worksheet sheet, string reportId, string connectionString)
        {
            try
            {
                PreInitialize();

                EPMExcelSheet epmEs = new EPMExcelSheet(sheet);
                IPersistHelper persistHelper = epmEs.GetPersistHelper();

                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(epmEs);
                ConnectionDescriptor connDescriptor = GetConnectionDescriptor(connectionString);
                IConnection conn = ConnectionManager.GetConnection(connDescriptor);

                IDynamicReport report = GetReport(sheet, reportId);

                List<string> lstSheetDependent = reportManager.GetDependentReportList(reportId);
                Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>> reportConnectionChanges = new Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>>();
                List<ReportConnectionChange> lstReportConnections = new List<ReportConnectionChange>();

                ReportConnectionChange chgDef = new ReportConnectionChange();
                chgDef.m_reportIdent = reportId;
                chgDef.m_reportPreviousConnection = report.ConnectionDescriptor;
                chgDef.m_reportNewConnection = connDescriptor;
                lstReportConnections.Add(chgDef);
                foreach (string sheetIdent in lstSheetDependent)
                {
                    chgDef = new ReportConnectionChange();
                    chgDef.m_reportIdent = sheetIdent;
                    // Each dependent entry records the main report's current connection as its
                    // previous connection.
                    chgDef.m_reportPreviousConnection = report.ConnectionDescriptor;
                    chgDef.m_reportNewConnection = connDescriptor;
                    lstReportConnections.Add(chgDef);
                }
                // The batch holds a single entry, keyed by the EPMExcelSheet that wraps this
                // sheet.
                reportConnectionChanges.Add(epmEs, lstReportConnections);

                ConnectionManagerActiveSheetConnectionUserControl.ChangeReportConnections(reportConnectionChanges, null);
            }
            catch (Exception exp)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exp);
                if (exp.GetType() == typeof(InvalidArgException))
                {
                    throw new FPMXLClient.Common.InvalidArgException(exp.Message);
                }
                else
                {
                    throw new FPMXLClient.Common.FPMXLClientException(exp.Message);
                }
            }
        }

        /// <summary>
        /// Adds the member as a POST-expansion filter header on the page axis. It returns without
        /// any change when the report has a non-empty PageAxisOwner. The clone is edited, validated
        /// and pushed with UpdateConnectedReport; if any of that throws, the original report is
        /// pushed back and the error is rethrown.
        /// </summary>
        public void AddMemberToPageAxis(Worksheet sheet, string reportId, string memberUniqueName)
        {
            try
            {
                PreInitialize();

                IDynamicReport report = GetReport(sheet, reportId);

                if (!String.IsNullOrEmpty(report.PageAxisOwner))
                    return;

                FPMXLClient.OlapUtilities.Member member = report.OlapApplication.GetMemberInfo(memberUniqueName, report.OfficeDocument);
                EPMExcelSheet epmEs = new EPMExcelSheet(sheet);
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(epmEs);

                try
                {
                    // Edits go to the clone; ReportOptions is assigned from the original report
                    // explicitly after cloning.
                    DynamicReport cloneReport = (report as ICloneable).Clone() as DynamicReport;
                    cloneReport.ReportOptions = report.ReportOptions;
                    // When there are no filters yet, the new header goes to row 1, column 1.
                    Cell filterCell = new Cell(1, 1);
                    if (cloneReport.FilterAxis.Count > 0)
                    {
                        // The second OrderByDescending re-sorts the whole sequence by column and
                        // is stable, so the highest column wins and ties go to the highest row.
                        // Filters at (1,1), (1,2) and (2,1) pick (1,2), so the new header goes to
                        // (1,3).
                        Cell lastFilterCell = cloneReport.FilterAxis.OrderByDescending(p => p.Cell.GetRow()).OrderByDescending(p => p.Cell.GetCol()).Select(p => p.Cell).First();
                        filterCell = new Cell(lastFilterCell.GetRow(), lastFilterCell.GetCol() + 1);
                    }
                    cloneReport.FilterAxis.Add(new Header(new CellInfo(member, DynamicExpansionType.POST), filterCell, cloneReport));
                    cloneReport.CheckReportValidity();

                    // ActiveReportID is switched to the clone's identifier before the update is
                    // pushed.
                    OfficeApplicationManager.ActiveReportID = cloneReport.ReportIdent;
                    reportManager.UpdateConnectedReport(cloneReport);
                }
                catch (Exception exp)
                {
                    // Restores the original report through the same update call before logging and
                    // rethrowing.
                    reportManager.UpdateConnectedReport(report);
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exp);
                    if (exp.GetType() == typeof(InvalidArgException))
                    {
                        throw new FPMXLClient.Common.InvalidArgException(exp.Message);
                    }
                    else
                    {
                        throw new FPMXLClient.Common.FPMXLClientException(exp.Message);
                    }
                } 
            }
            catch (Exception exp)
            {
                // Also catches the exceptions rewrapped by the inner handler, so those are logged
                // again and rewrapped with the same type and message.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exp);
                if (exp.GetType() == typeof(InvalidArgException))
                {
                    throw new FPMXLClient.Common.InvalidArgException(exp.Message);
                }
                else
                {
                    throw new FPMXLClient.Common.FPMXLClientException(exp.Message);
                }
            }
        }

        /// <summary>
        /// Removes the member's filter header using the same clone, validate, update and rollback
        /// steps as AddMemberToPageAxis. It returns without change when the report has a
        /// PageAxisOwner or when no header matches the member.
        /// </summary>
        public void RemoveMemberFromPageAxis(Worksheet sheet, string reportId, string memberUniqueName)
        {
            try
            {
                PreInitialize();

                IDynamicReport report = GetReport(sheet, reportId);

                if (!String.IsNullOrEmpty(report.PageAxisOwner))
                    return;

                FPMXLClient.OlapUtilities.Member member = report.OlapApplication.GetMemberInfo(memberUniqueName, report.OfficeDocument);
                EPMExcelSheet epmEs = new EPMExcelSheet(sheet);
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(epmEs);

                try
                {
                    DynamicReport cloneReport = (report as ICloneable).Clone() as DynamicReport;
                    cloneReport.ReportOptions = report.ReportOptions;


                    // When no header matches, the method returns before CheckReportValidity and
                    // UpdateConnectedReport, so nothing is pushed.
                    int indexFieldBag = GetIndexInHeader(member, cloneReport);
                    if (indexFieldBag >= 0)
                        cloneReport.FilterAxis.RemoveAt(indexFieldBag);
                    else
                        return;
                    cloneReport.CheckReportValidity();

                    OfficeApplicationManager.ActiveReportID = cloneReport.ReportIdent;
                    reportManager.UpdateConnectedReport(cloneReport);
                }
                catch (Exception exp)
                {
                    reportManager.UpdateConnectedReport(report);
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exp);
                    if (exp.GetType() == typeof(InvalidArgException))
                    {
                        throw new FPMXLClient.Common.InvalidArgException(exp.Message);
                    }
                    else
                    {
                        throw new FPMXLClient.Common.FPMXLClientException(exp.Message);
                    }
                }
            }
            catch (Exception exp)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exp);
                if (exp.GetType() == typeof(InvalidArgException))
                {
                    throw new FPMXLClient.Common.InvalidArgException(exp.Message);
                }
                else
                {
                    throw new FPMXLClient.Common.FPMXLClientException(exp.Message);
                }
            }
        }

        #region Helper Methods

        /// <summary>
        /// Returns the index of the first filter header whose member equals the given one under ==.
        /// If none matches and the application allows mixing hierarchy members, it looks again by
        /// same Dimension and same Code, so a member of another hierarchy with that code is found.
        /// Returns -1 when neither search matches.
        /// </summary>
        private static int GetIndexInHeader(FPMXLClient.OlapUtilities.Member member, DynamicReport report)
        {
            int indexFieldBag = report.FilterAxis.FindIndex(p => p.CellInfo.GetMember(report.OlapApplication) == member);
            if (indexFieldBag == -1 && report.OlapApplication.CanMixHierarchyMembers)
            {
                indexFieldBag = report.FilterAxis.FindIndex(p => p.CellInfo.GetMember(report.OlapApplication).Dimension == member.Dimension && p.CellInfo.GetMember(report.OlapApplication).Code == member.Code);
            }

            return indexFieldBag;
        }

        #endregion
    }
}
