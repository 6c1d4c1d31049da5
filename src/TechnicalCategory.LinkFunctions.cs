using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Excel;

using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Proxy;
using FPMXLClient.AddInState;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Interface;
using FPMXLClient.EvdreManagement;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using Proxy = FPMXLClient.Actions.Data.Proxy;

namespace FPMXLClient
{
    /// <summary>
    /// This class implements the add-in technical category, which is defined in the add-in manifest file.
    /// </summary>
    public partial class TechnicalCategory : IEPMUserDefinedFunctions
    {
        /// <summary>
        /// Displays a link.
        /// </summary>
        /// <param name="urlValue">The URL to display.</param>
        /// <param name="displayName">The display name.</param>
        /// <returns></returns>
        private object EVHNVAddIn(string urlValue, string displayName)
        {
            string result = string.IsNullOrEmpty(displayName) ? string.Format(Resources.EVFUNCTION_EVHNV_LABEL, urlValue) : displayName;
            try
            {
                _Worksheet outputSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
                FPMXlGlobals.EVFunctionCalculated = true;
                if (CanEvaluateWebEVFunctions == false)
                    return result;
                CanEvaluateWebEVFunctions = false;
                if (Uri.IsWellFormedUriString(urlValue, UriKind.Absolute))
                {
                    IeHelper.LaunchIeInNewWindow(urlValue);
                    return result;
                }
                // Build new feature EVHNV
                // make it run the Open Hot Link Action.
                if (ConnectionManager.HasConnectedBPC10Connection())
                {
                    IConnection conn = ConnectionManager.GetActiveConnection();
                    if (conn is BPC10Connection)
                    {
                        BPC10Connection bpc10Connection = conn as BPC10Connection;

                        if (outputSheet != null)
                        {
                            ActionLink action = ActionLinkFactory.BuildActionLink("OPEN_URL_FRAGMENT", true, ActionLinkType.GoTo,
                                bpc10Connection.GetAppSetName(), bpc10Connection.GetActiveApplicationName());
                            List<Proxy.Parameter> plist = new List<Proxy.Parameter>();
                            Proxy.Parameter parameter1 = new Proxy.Parameter()
                            {
                                Name = "LINK_FRAGMENT",
                                Value = urlValue
                            };
                            plist.Add(parameter1);
                            action.Parameters = plist.ToArray();

                            bpc10Connection.DoBPFAction(ActionLinkSetFactory.BuildActionLinkSet(new ActionLink[] { action }),
                                bpc10Connection.GetConnectionDescriptor());
                            return result;
                        }
                    }
                    else
                    {
                        return Resources.EVFUNCTION_ACTIVE_CONNECTION_NOT_BPC;
                    }
                }
                else
                {
                    return Resources.EVFUNCTION_NOT_CONNECTED_TO_BPC;
                }
            }
            catch (Exception e)
            {
                //Any error during formula evaluation will be silent.
                //nop.
            }
            return result;
        }

        /// <summary>
        /// Target of macro in "EPMLink" parameter of EV functions.
        /// </summary>
        /// <param name="range">The Excel range of the EV function</param>
        public static void EPMLinkCallBack(Range range)
        {
            EPMExcelLockHelper epmExcelHelper = new EPMExcelLockHelper();

            // test if display alerts must be set to true to enable the EPM context menu
            object oldDisplayAlert = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
            try
            {
                // weird: If the cell has an EPM lock and that the worksheet is locked, the context menu will not appear during the Click thread...
                // ainsi...we unlock the workbook before displaying the context menu.
                epmExcelHelper.Unlock();

                // Info relative to the Bug 36177005, init EVFunctionCalculated to true before EPMLink processing to avoid uneeded recalculation
                // (only for full recalcuation)
                FPMXlGlobals.EVFunctionCalculated = true;

                // Info relative to the Bug 40666977. It is nessecary to reset _epmLinkParameters to null to be able to proccess pages more than once
                _epmLinkParameters = null;
                // do not want a "Form Read-Only" message because range are already locked and unlocked.
                // We force Worksheet Recalculation, which will re-execute EPM Formulas (Addin) Including EPM Link Parameters. 
                range.Formula = range.Formula;
                OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
                EPMLinkUtility.Process(_epmLinkParameters);
            }
            catch (FPMXLClientException clientEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, clientEx);
                // hotlinks (urls or ranges) errors set in the admin console are consolidated in one message with the number of occurrences
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.IDS_ADDIN_EVHOT_ERROR, clientEx.Message);

            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.IDSE_ERR_TITLE_GENERAL, Resources.EPMLinkGenericError);
            }
            finally
            {
                // Info relative to the Bug 40666977. It is nessecary to reset _epmLinkParameters to null to be able to proccess pages more than once
                _epmLinkParameters = null;
                epmExcelHelper.Lock();
                OfficeApplicationManager.OfficeApplication.SetDisplayAlert(oldDisplayAlert);
            }
        }

        /// <summary>
        /// Displays a hot link (based on target)
        /// </summary>
        /// <param name="connectionName"></param>
        /// <param name="reportName"></param>
        /// <param name="displayName"></param>
        /// <param name="memberNames"></param>
        /// <returns>displayName or its default value</returns>
        private object EVHOTAddin(string connectionName, string reportName, string displayName, string memberNames)
        {
            return EPMPathLinkAddin(connectionName, false, reportName, displayName, memberNames);
        }
        /// <summary>
        /// Displays a (new target) hot link 
        /// </summary>
        /// <param name="connectionName"></param>
        /// <param name="isEPMPathLink"></param>
        /// <param name="reportName"></param>
        /// <param name="displayName"></param>
        /// <param name="memberNames"></param>
        /// <returns>displayName or empty string</returns>
        private object EPMPathLinkAddin(string connectionName, bool isEPMPathLink, string reportName, string displayName, string memberNames)
        {
            if (!EvdreModeConst.UseEvdreMode)
            {
                return Resources.NoLongerSupported;
            }
            FPMXlGlobals.EVFunctionCalculated = true;
            object result = Resources.UDFUnexpected;

            try
            {
                if (_epmLinkParameters == null)
                {
                    _epmLinkParameters = new EPMLinkParameter();
                    _epmLinkParameters.ConnectionName = connectionName;
                    _epmLinkParameters.ReportName = reportName;
                    _epmLinkParameters.DisplayName = displayName;
                    _epmLinkParameters.MemberNames = memberNames;
                    _epmLinkParameters.IsEPMPathLink = isEPMPathLink;
                }

                result = displayName;
            }
            catch (Exception ex)
            {

                result = GetResult(ex);
            }
            return result;
        }

        /// <summary>
        /// Displays a link.
        /// </summary>
        /// <param name="applicationName">The name of the application</param>
        /// <param name="documentName">The name of the CL Document.</param>
        /// <param name="team">Defines the folder name in which the content library document is defined.
        ///     Valid Values: PERSONAL, TEAM, GLOBAL
        /// </param>
        /// <param name="type">Defines the type of content library document.
        ///     Default Value: AO_BOOK
        /// </param>
        /// <param name="targetWindow">Defines the target window of the explorer.
        ///      0-> AppSet active application
        ///      1-> Desktop Excel Web Form
        ///      2-> Web
        ///      Default Value: 0
        /// </param>
        /// <param name="displayName">The display name.</param>
        /// <returns></returns>
        public object OSCLDAddIn(string applicationName, string documentName, string team, string type, string targetWindow, string displayName)
        {
            string result = displayName;
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                string docName = documentName as string;
                if (string.IsNullOrEmpty(docName))
                    return Resources.EVFUNCTION_DOCUMENT_NAME_REQUIRED;
                if (string.IsNullOrEmpty(result))
                    result = string.Format(Resources.EVFUNCTION_OSCLD_LABEL, docName);
                if (CanEvaluateWebEVFunctions == false)
                    return result;
                CanEvaluateWebEVFunctions = false;

                // Build new feature OSCLD
                // make it run the OPEN_CONTENT_LIBRARY_DOCUMENT Action.
                if (ConnectionManager.HasConnectedBPC10Connection())
                {
                    IConnection conn = ConnectionManager.GetActiveConnection();
                    if (conn is BPC10Connection)
                    {
                        BPC10Connection bpc10Connection = conn as BPC10Connection;
                        string actualAppName = applicationName;
                        if (string.IsNullOrEmpty(actualAppName))
                            actualAppName = conn.GetActiveApplicationName();

                        ActionLink action = ActionLinkFactory.BuildActionLink("OPEN_CONTENT_LIBRARY_DOCUMENT", true, ActionLinkType.GoTo,
                            bpc10Connection.GetAppSetName(), actualAppName);
                        // Add dimension context time
                        BPC10Application bpcApp = conn.GetActiveApplication() as BPC10Application;
                        if (bpcApp != null)
                        {
                            List<Proxy.ActionContextItem> contextItemList = new List<Proxy.ActionContextItem>();
                            List<Dimension> dimensions = bpcApp.GetDimensionList();
                            foreach (Dimension dim in dimensions)
                            {
                                if (dim != null)
                                {
                                    var member = dim.GetCurrentViewMember(CurrentViewLevel.Active, bpcApp);
                                    if (member != null)
                                    {
                                        Proxy.ActionContextItem newContextItem = new Proxy.ActionContextItem()
                                        {
                                            MemberName = member.Code,
                                            DimName = member.Dimension.ID
                                        };
                                        contextItemList.Add(newContextItem);
                                    }
                                }
                            }

                            action.Context.ContextItem = contextItemList.ToArray();
                        }

                        List<Proxy.Parameter> plist = new List<Proxy.Parameter>();
                        Proxy.Parameter parameter1 = new Proxy.Parameter()
                        {
                            Name = "DOCUMENT_NAME",
                            Value = docName
                        };
                        plist.Add(parameter1);
                        string localTeam = team;
                        if (!string.IsNullOrEmpty(localTeam))
                        {
                            Proxy.Parameter parameter2 = new Proxy.Parameter()
                            {
                                Name = "TEAM",
                                Value = localTeam
                            };
                            plist.Add(parameter2);
                        }
                        string localType = type;
                        if (!string.IsNullOrEmpty(localType))
                        {
                            Proxy.Parameter parameter3 = new Proxy.Parameter()
                            {
                                Name = "TYPE",
                                Value = localType
                            };
                            plist.Add(parameter3);
                        }
                        string localTargetWindow = targetWindow;
                        Proxy.Parameter parameter4 = new Proxy.Parameter()
                        {
                            Name = "LAUNCH_OPTIONS",
                            Value = string.IsNullOrEmpty(localTargetWindow) ? "0" : localTargetWindow
                        };
                        plist.Add(parameter4);
                        action.Parameters = plist.ToArray();

                        bpc10Connection.DoBPFAction(ActionLinkSetFactory.BuildActionLinkSet(new ActionLink[] { action }),
                                bpc10Connection.GetConnectionDescriptor());
                        return result;
                    }
                    else
                    {
                        return Resources.EVFUNCTION_ACTIVE_CONNECTION_NOT_BPC;
                    }
                }
                else
                {
                    return Resources.EVFUNCTION_NOT_CONNECTED_TO_BPC;
                }
            }
            catch (Exception e)
            {
                //Any error during formula evaluation will be silent.
                //nop.
            }
            return result;
        }
        /// <summary>
        /// Displays a link.
        /// </summary>
        /// <param name="applicationName">The name of the Application</param>
        /// <param name="bookName">Defines the book containing the object.</param>
        /// <param name="sectionName">The name of the section relative to the book.</param>
        /// <param name="locationType">Defines the location of the book.
        ///     Valid Values: AO_USER, AO_PUBLIC
        /// </param>
        /// <param name="teamId">Defines the name of the team.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="members">
        /// An optional member set expression in the same syntax of the MDX that specifies single members or members grouped 
        /// by parentheses and curly braces, for example, (SALES, IBM, ANI_DOG_FOOD, &quot;CurYear&quot;). Member set expression also supports YTD function to define
        /// a member set including all periods from the first period of the year to the member.
        /// OK because if the book ctx has others members, the correct context should be the one set in the cell, not the default context
        /// </param>
        /// <returns></returns>
        private object EVBNVAddIn(string applicationName, string bookName, string sectionName, string locationType, string teamId, string displayName, string members)
        {
            string result = displayName;// Will be overridden if no error.

            // force recalculation to avoid live hotlinks to be nonfunctional after duplicate sheet.
            // fix 27218930

            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                _Worksheet outputSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
                if (string.IsNullOrEmpty(result))
                    result = string.Format(Resources.EVFUNCTION_EVBNV_LABEL, bookName);
                if (CanEvaluateWebEVFunctions == false)
                    return result;
                CanEvaluateWebEVFunctions = false;

                // build new Feature for EVBNV
                // make it run the Open Book Action.
                if (ConnectionManager.HasConnectedBPC10Connection() || ConnectionManager.HasConnectedFireFlyConnection())
                {

                    IConnection conn = ConnectionManager.GetActiveConnection();
                    IWebActionConnection iconn = conn as IWebActionConnection;
                    if (iconn != null)
                    {
                        if (outputSheet != null)
                        {
                            string actualAppName = applicationName;
                            if (string.IsNullOrEmpty(actualAppName))
                                actualAppName = conn.GetActiveApplicationName();

                            ActionLink action = ActionLinkFactory.BuildActionLink("OPEN_BOOK", true, ActionLinkType.GoTo,
                                conn.GetAppSetName(), actualAppName);

                            List<Proxy.ActionContextItem> contextItemList = new List<Proxy.ActionContextItem>();

                            BPC10Application bpcApp = conn.GetActiveApplication() as BPC10Application;
                            if (bpcApp != null)
                            {
                                List<Member> memberList = FunctionUtils.GetMembersFromParameters(bpcApp, members, ref outputSheet);
                                foreach (Member member in memberList)
                                {
                                    if (member != null && member != MemberBlank.Instance)
                                    {
                                        Proxy.ActionContextItem newContextItem = new Proxy.ActionContextItem()
                                        {
                                            MemberName = member.Code,
                                            DimName = member.Dimension.ID
                                        };
                                        contextItemList.Add(newContextItem);
                                    }
                                }

                                action.Context.ContextItem = contextItemList.ToArray();
                            }

                            List<Proxy.Parameter> plist = new List<Proxy.Parameter>();
                            Proxy.Parameter parameter1 = new Proxy.Parameter()
                            {
                                Name = "BOOK_NAME",
                                Value = bookName == null ? string.Empty : bookName
                            };
                            plist.Add(parameter1);
                            Proxy.Parameter parameter2 = new Proxy.Parameter()
                            {
                                Name = "SECTION_NAME",
                                Value = sectionName == null ? string.Empty : sectionName
                            };
                            plist.Add(parameter2);
                            string localLocationType = locationType;
                            if (!string.IsNullOrEmpty(localLocationType))
                            {
                                Proxy.Parameter parameter3 = new Proxy.Parameter()
                                {
                                    Name = "LOCATION_TYPE",
                                    Value = localLocationType
                                };
                                plist.Add(parameter3);
                            }
                            string localTeamId = teamId;
                            if (!string.IsNullOrEmpty(localTeamId))
                            {
                                Proxy.Parameter parameter4 = new Proxy.Parameter()
                                {
                                    Name = "TEAM_ID",
                                    Value = localTeamId
                                };
                                plist.Add(parameter4);
                            }
                            action.Parameters = plist.ToArray();

                            iconn.DoBPFAction(ActionLinkSetFactory.BuildActionLinkSet(new ActionLink[] { action }),
                                conn.GetConnectionDescriptor());
                            return result;
                        }
                    }
                    else
                    {
                        return Resources.EVFUNCTION_ACTIVE_CONNECTION_NOT_BPC;
                    }
                }
                else
                {
                    return Resources.EVFUNCTION_NOT_CONNECTED_TO_BPC;
                }
            }
            catch (Exception e)
            {
                //Any error during formula evaluation will be silent.
                //nop.
            }
            return result;
        }

        public object EVLST(object connectionName, object dimensionName, object memberSet, object targetRange, [System.Runtime.InteropServices.Optional] object ptyName)
        {
            return Resources.NoLongerSupported;
        }

        /// <summary>
        /// Adds an EVDRE item to the EVDRE items of the worksheet corresponding to the EVDRE() function result.
        /// </summary>
        /// <param name="connectionName"></param>
        /// <param name="valueRange"></param>
        /// <param name="parameterRange"></param>
        /// <returns></returns>
        private object EVDREAddIn(string connectionName, object valueRange, object parameterRange)
        {
            if (!FPMXlGlobals.SupportEVDRE)
            {
                return Resources.EVDRE_Deactivated;
            }
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                FPMXlGlobals.EVDREFunctionCalculated = true;
                bool evdreReportExistAlready = false;

                if (EvdreModeConst.UseEvdreMode)
                {
                    EvdreReader evdreReader = null;
                    try
                    {
                        Range sender = FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().get_Caller(Type.Missing) as Range;
                        EvdreManager evdreManager = EvdreManagerRepository.GetEvdreManager(sender.Worksheet, true);
                        try
                        {
                            evdreReader = new EvdreReader(sender, connectionName, valueRange as Range, parameterRange as Range);
                            evdreReader.LoadingUIShow += UILayer.UI.LoadBox.Show;
                            evdreReader.LoadingUIHide += UILayer.UI.LoadBox.Hide;
                            if (ConnectionManager.IsConnected() == false)
                            {
                                return "Evdre:Ok";
                            }
                            OlapApplication olapApplication = null;
                            _Worksheet workSheet = sender.Worksheet;
                            FunctionUtils.GetConnection(connectionName, ref olapApplication, ref workSheet, false);
                            evdreReader.BuildRanges(olapApplication);
                            evdreReader.CheckRangesValidity();
                        }
                        catch (EvdreCheckingException e)
                        {
                            return e.ToString();
                        }
                        if (EvdreManagerRepository.HasEvdreReports(sender.Worksheet) == false)
                        {
                            evdreReportExistAlready = true;
                        }
                        EvdreReport evdrereport = evdreReader.GetEvdreItem();
                        evdreManager.AddEvdreReport(evdrereport);
                        if (evdreReportExistAlready)
                        {
                            AddInStateManager.UpdateInputable(((Worksheet)sender.Worksheet).Parent as Workbook);
                        }
                        EvdreManagerRepository.ActiveSheetEvdreDetection(sender.Worksheet, false); // bug  27612906
                        return "Evdre:Ok";
                    }
                    finally
                    {
                        if (evdreReader != null)
                        {
                            evdreReader.LoadingUIShow -= UILayer.UI.LoadBox.Show;
                            evdreReader.LoadingUIHide -= UILayer.UI.LoadBox.Hide;
                        }
                    }
                }

                return Resources.NoLongerSupported;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }


        /// <summary>
        /// Used to add easily Excel Range to the Excel Manager associated to this worksheet.
        /// </summary>
        /// <param name="reportID"></param>
        /// <param name="range1"></param>
        /// <returns></returns>
        private object EPMReadOnlyDataAddIn(string reportID, object range1, object range2,
                                            object range3, object range4, object range5, object range6, object range7, object range8, object range9, object range10,
                                            object range11, object range12, object range13, object range14, object range15, object range16, object range17, object range18, object range19, object range20,
                                            object range21, object range22, object range23, object range24, object range25, object range26, object range27, object range28, object range29, object range30,
                                            object range31)
        {
            try
            {
                // PERF in P_N_S scenario, all EPM### functions are evaluated (we don't want that!!)
                FPMXlGlobals.ReadOnlyDataFunctionCalculated = true;
                if (string.IsNullOrEmpty(reportID) || !CheckReportIdentValidity(reportID))
                {
                    return Resources.FirstParamNotValid;
                }
                CheckIfForceRecalculationOnRefresh(range1);

                var worksheet = FunctionUtils.GetWorksheetCaller();

                var excelReportManager = EPMExcelReportManagerRepository.GetEpmExcelReportManager(worksheet);

                string output = string.Format(Resources.SubmitFilterDesc, reportID);

                //worksheet reset:
                if (excelReportManager == null)
                {
                    return output;
                }

                // required to indicate that a read only data range function was calculated
                if (FPMXlGlobals.IsOnSubmit == false)
                {
                    return output;
                }

                object[] rangeObjects =
                    GetReadOnlyDataRanges(reportID, excelReportManager, range1, range2,
                    range3, range4, range5, range6, range7, range8, range9, range10,
                    range11, range12, range13, range14, range15, range16, range17, range18, range19, range20,
                    range21, range22, range23, range24, range25, range26, range27, range28, range29, range30,
                    range31);

                if (rangeObjects != null)
                {
                    //append reportData Ranges
                    excelReportManager.AddReadOnlyRanges(reportID, rangeObjects);
                }

                return output;
            }
            catch (InvalidArgException)
            {
                //invalid arguments used for command EPMReadOnlyData: the range arguments must be xlRanges: e.g. EPMReadOnlyData("Report1", A1,A2,A3)
                return Resources.InvalidSubmitFilteringRange;
            }
            catch (Exception e)
            {
                string result = GetResult(e);
                return result;
            }
        }

        private void CheckIfForceRecalculationOnRefresh(object firstRange)
        {
            if (string.IsNullOrEmpty(firstRange as string))
            {
                // PERF P_N_S scenario needed when EPMReadOnlyData parameter is zero (InputProtection without ranges)
                // In that case we want to force all EV formula (like EVLST) to recalculate during the first form refresh 
                // after opening the book or after doing an Outpout Template
                FPMXlGlobals.EVFunctionCalculated = true;
            }
        }

        private object[] GetReadOnlyDataRanges(string reportID, IEPMExcelReportManager excelReportManager,
                    object range1, object range2,
                    object range3, object range4, object range5, object range6, object range7, object range8, object range9, object range10,
                    object range11, object range12, object range13, object range14, object range15, object range16, object range17, object range18, object range19, object range20,
                    object range21, object range22, object range23, object range24, object range25, object range26, object range27, object range28, object range29, object range30,
                    object range31)
        {
            string firstRange1UnqualifiedValue = range1 as string;

            //if not unqualified value (our unqualified range1 is empty) except if the report is missing, re-assigning filterRange to
            // the data range to make sure the data range is locked.

            if (string.IsNullOrEmpty(firstRange1UnqualifiedValue))
            {
                IDynamicReport dynamicReport = null;
                try
                {
                    dynamicReport = excelReportManager.GetDynamicReport(reportID);
                }
                catch (InvalidArgException)
                {
                    //nop.
                }
                if (dynamicReport == null)
                {
                    return null;
                }

                return new object[] { dynamicReport.GetDataRange() };
            }

            return GetRanges(range1, range2,
                        range3, range4, range5, range6, range7, range8, range9, range10,
                        range11, range12, range13, range14, range15, range16, range17, range18, range19, range20,
                        range21, range22, range23, range24, range25, range26, range27, range28, range29, range30,
                        range31);
        }

        private object[] GetRanges(params object[] ranges)
        {

            var rangeObjects = new List<object>(ranges.Length);

            foreach (object range in ranges)
            {
                rangeObjects.Add(GetRange(range));
            }
            return rangeObjects.ToArray();
        }

        /// <summary>
        /// Called by the EPMReadOnlyData overload (mapped to EPMTrueInputProtection) for the True Input protection to obtain Read Only Range.
        /// </summary>
        /// <param name="reportID"></param>
        /// <param name="range1"></param>
        /// <returns></returns>
        private object EPMReadOnlyDataAddIn(string reportID, object range1, object range2,
                                            object range3, object range4, object range5, object range6, object range7, object range8, object range9, object range10,
                                            object range11, object range12, object range13, object range14, object range15, object range16, object range17, object range18, object range19, object range20,
                                            object range21, object range22, object range23, object range24, object range25, object range26, object range27)
        {
            try
            {
                if (string.IsNullOrEmpty(reportID) || !CheckReportIdentValidity(reportID))
                {
                    return Resources.FirstParamNotValid;
                }

                var worksheet = FunctionUtils.GetWorksheetCaller();

                var reportManager = EPMExcelReportManagerRepository.GetReportManager(worksheet);
                var excelReportManager = reportManager as EPMExcelReportManager;

                //must create an array with all enumerated range1..n
                object[] rangesParameter = new object[] { range1, range2, range3, range4, range5, range6, range7, range8, range9, range10,
                                                       range11, range12, range13, range14, range15, range16, range17, range18, range19, range20,
                                                       range21, range22, range23, range24, range25, range26, range27};

                excelReportManager.AddReadOnlyRanges(reportID, rangesParameter);
                return string.Format(Resources.SubmitFilterDesc, reportID);
            }
            catch (InvalidArgException)
            {
                //invalid arguments used for command EPMReadOnlyData: the range arguments must be xlRanges: e.g. EPMReadOnlyData("Report1", A1,A2,A3)
                return Resources.InvalidSubmitFilteringRange;
            }
            catch (Exception e)
            {
                string result = GetResult(e);
                return result;
            }
        }

        public static object GetValueFromDataValue(DataValue dataValue, ref _Worksheet sheet)
        {
            return GetValueFromDataValue(dataValue, ref sheet, false);
        }

        public static object GetValueFromDataValue(DataValue dataValue, ref _Worksheet sheet, bool forceZeroIfNullOrEmpty)
        {
            if (dataValue.Type == DataValueType.Unauthorized)
            {
                if (sheet == null)
                {
                    //Returns the worksheet corresponding to the first argument of the formula. (uses the reference param)
                    sheet = FunctionUtils.GetWorksheetCaller();
                }
                SheetOptions sheetOptions = GetSheetOptions(sheet);
                return dataValue.GetValue(sheetOptions.VisualizeUnauthorizedCells);
            }

            var value = dataValue.GetValue();
            if (forceZeroIfNullOrEmpty && dataValue.Type != DataValueType.DateMember)
            {
                if (value == null || string.IsNullOrEmpty(value.ToString()))
                {
                    return 0;
                }
            }
            return value;
        }

        public static SheetOptions GetSheetOptions(_Worksheet sheet)
        {
            //Get the corresponding parameters
            SheetOptions sheetOptions = DocumentOptionsRepository.GetSheetOptions(new EPMExcelSheet(sheet));
            return sheetOptions;
        }

        public object EPMUnrecognizedMember(string fullName, string caption, string dimension, string isPageHeader)
        {
            return string.Format(Resources.UnrecognizedMember, fullName, caption, dimension);
        }

        /// <summary>
        /// Called by the EPMMemberID function. 
        /// </summary>
        /// <param name="epmOlapMemberRef"></param>
        /// <returns></returns>
        private object EPMMemberIDAddIn(object epmOlapMemberRef)
        {
            try
            {
                string epmCellReference = epmOlapMemberRef as string;

                string memberID;
                if (!string.IsNullOrEmpty(epmCellReference) && EPMExcelSheet.MapCellReferenceToMemberID.TryGetValue(epmCellReference, out memberID))
                {
                    //found a Worksheet (model) specific cached member id for the given EPMOlapMember string.
                    return memberID;
                }

                Range epmOlapRange = GetRange(epmOlapMemberRef);
                if (epmOlapRange == null)
                {
                    if (!string.IsNullOrEmpty(epmCellReference))
                    {
                        EPMExcelSheet.MapCellReferenceToMemberID.Add(epmCellReference, Resources.NotAnEPMOlapMemberFormula);
                    }
                    return Resources.NotAnEPMOlapMemberFormula;
                }
                string formula = epmOlapRange.Formula as string;
                if (string.IsNullOrEmpty(formula))
                {
                    if (!string.IsNullOrEmpty(epmCellReference))
                    {
                        EPMExcelSheet.MapCellReferenceToMemberID.Add(epmCellReference, Resources.NotAnEPMOlapMemberFormula);
                    }
                    return Resources.NotAnEPMOlapMemberFormula;
                }
                // note that the epmolapmember function may not have the right parameters
                // (ex: epmolapmember is a custom function not registered by an official Administrator - not allowed).
                bool errorOlapUdfProcessing = false;
                bool emptyCellConsolidationNotEnabled = false;

                string epmOlapCaption = string.Empty;

                var parameters = FormulaParams.ParseAnalyzerFunction(epmOlapRange.Worksheet, null, formula, null, out errorOlapUdfProcessing, false, out emptyCellConsolidationNotEnabled);

                if (emptyCellConsolidationNotEnabled)
                {
                    if (formula.Contains("EPMOlapMemberC")) // formula cellCalc support.
                    {
                        epmOlapCaption = parameters.previousFullName;
                    }
                    else
                    {
                        epmOlapCaption = string.Empty;
                    }
                }
                else if (parameters == null)
                {
                    epmOlapCaption = Resources.NotAnEPMOlapMemberFormula;
                }
                else
                {
                    epmOlapCaption = parameters.fullName;
                }
                if (!string.IsNullOrEmpty(epmCellReference))
                {
                    EPMExcelSheet.MapCellReferenceToMemberID.Add(epmCellReference, epmOlapCaption);
                }
                return epmOlapCaption;
            }
            catch (Exception)
            {
                return Resources.NotAnEPMOlapMemberFormula;
            }
        }

    }
}
